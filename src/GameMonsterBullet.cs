/*
 * Moves a monster projectile backward along the shared track path GameConf.path and keeps it 2.5 ×
 * transDown off the path point. Its speed and lifetime always come from the MONSTER_0 entry of
 * GameConf.monData. The spawner must set pathPosition and transDown.
 */
using UnityEngine;

public class GameMonsterBullet : MonoBehaviour
{
	public float pathPosition;
	public Vector3 transDown;
	
	float										sec_distance;
	float										total_distance;


	void Awake()
	{
		gameObject.layer                              = (int)GameLayer.OBJECT_EVENT;
		gameObject.AddComponent<SphereCollider>();
		sec_distance								= GameConf.monData[Assets.Scripts.Model.OBJECT_NUM.MONSTER_0].bulletSpeed;
		total_distance								= GameConf.totalMapLength;
	}

	void Start()
	{
		GameObject go = Instantiate(Resources.Load("Prefabs/Common/obj_shadow")as GameObject
		                                                   , transform.position
		                                                   , Quaternion.Euler(transform.eulerAngles)) as GameObject;
		go.transform.parent						= transform;
		go.transform.position						= transform.position + transform.TransformDirection(Vector3.down) * 0.4f;
		
		// The shadow, the object and this component are all removed after the same bulletTime.
		Destroy(go, GameConf.monData[Assets.Scripts.Model.OBJECT_NUM.MONSTER_0].bulletTime);
		Destroy(gameObject, GameConf.monData[Assets.Scripts.Model.OBJECT_NUM.MONSTER_0].bulletTime);
		Destroy(this, GameConf.monData[Assets.Scripts.Model.OBJECT_NUM.MONSTER_0].bulletTime);
	}
	
	// Update is called once per frame
	void Update()
	{
		// Dividing speed by the map length turns units per second into a fraction of the path. For
		// example, speed 10 and length 1000 give 0.01 per second. The clamp stops the projectile
		// at the path start.
		pathPosition								-= sec_distance * Time.deltaTime / total_distance;
		pathPosition								= Mathf.Clamp(pathPosition, 0f, 1f);
		Vector3 _coord								= iTween.PointOnPath(GameConf.path, pathPosition);
		transform.position						= _coord + transDown * 2.5f;
	}
}
