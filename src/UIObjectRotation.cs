/*
 * Each frame, lowers the object's local z angle by rotateSpeed degrees per second of smoothed
 * frame time.
 */
using UnityEngine;

public class UIObjectRotation : MonoBehaviour
{
	public float rotateSpeed = 90.0f;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void Update()
	{
		Vector3 eulerAngles = gameObject.transform.localEulerAngles;
		eulerAngles.z -= Time.smoothDeltaTime * rotateSpeed;
		gameObject.transform.localEulerAngles = eulerAngles;
	}
}
