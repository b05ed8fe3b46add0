/*
 * Drives one pickup on the track (coin, star or power-up item). Start adds a sphere collider, a
 * shadow unless the floor is ScriptHandler.Dead, an animation controller and the particle paths
 * picked by objNum, then lifts the object 0.6 units and starts its idle animation after a random
 * delay. Stars spin every frame. The first collision hides the object, stops any homing, plays the
 * pickup sound and particle, reports objNum to GameCtrl.itemActive and removes the object two
 * seconds later. OnMoveToTarget pulls the pickup toward the player until that collision happens.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Common;
using Assets.Scripts.Model;

public class GameItemObj : GameObjectBase
{
	GameConfig.ItemPt								pt;
	float											moveSpeed;
	/// <summary>
	/// True from OnMoveToTarget until a collision; read by callers through getCoroutine.
	/// </summary>
	bool											bool_coroutine;
	/// <summary>
	/// Set on the first collision; it makes later collisions return early and it ends the
	/// CR_MoveToTarget loop.
	/// </summary>
	bool											bool_Destroy;
	/// <summary>
	/// Border particle created only for magnet, multi, shield and booster items; stays null for
	/// coins and stars.
	/// </summary>
	ParticleSystem									ps_boader;

	void aniStart()
	{
		aniCtrl.playFadeAt(0, 0.2f);
	}
	
	void Start()
	{
		SphereCollider sCol							= gameObject.AddComponent<SphereCollider>();
		// Raises the collider centre by its own radius so the sphere sits on the pivot instead of
		// being centred on it.
		sCol.center									+= new Vector3(0, sCol.radius, 0);
		if (floorType != ScriptHandler.Dead) {
			// The shadow offset grows with the placement height so the shadow stays on the floor
			// under a raised item.
			createShadow(floorType, 0.3f + _height);
		}

		aniCtrl                                                                     = new AnimationCtrl (gameObject.GetComponent<Animation> ());
		// objNum must already be set here; ItemDraw.setScript sets it right after AddComponent,
		// before Start runs.
		setPT();
		transform.position							+= transform.up * 0.6f;
		
		
		bool_coroutine								= false;
		bool_Destroy								= false;
		setLayer(gameObject);

		// The random 0.5–2 s delay keeps nearby pickups from starting their animation at the same
		// moment.
		Invoke("aniStart", Random.Range(0.5f, 2f));
	}

	void setGetParticle()
	{
		ParticleSystem _pSys						= PUtil.creatPs(pt.@get, gameObject.transform, gameObject.transform.up, gameObject.transform.position, 0.6f, gameObject.transform.rotation);
		// creatPs can return null, and then no pickup effect is shown.
		if (_pSys == null)
			return;
		_pSys.Play(true);
		// Both the particle object and its component are gone after 1.5 s, before the item's own 2
		// s removal.
		Destroy(_pSys.gameObject, 1.5f);
		Destroy(_pSys, 1.5f);
	}

	
	void Update()
	{
		UpdateRotation();
	}

	void OnCollisionEnter(Collision collisionInfo)
	{	
		if (bool_Destroy)
			return;
		switch(objNum)
		{
			case OBJECT_NUM.COIN_GOLD:		case OBJECT_NUM.COIN_SILVER:	case OBJECT_NUM.COIN_BRONZE:
				break;
			case OBJECT_NUM.ITEM_MAGNET:
				break;
			case OBJECT_NUM.STAR_GOLD:		case OBJECT_NUM.STAR_SILVER:	case OBJECT_NUM.STAR_BRONZE:
				break;
		}
		SoundHelper.Sound.PlayAudioClip("ingame_play_item_get", transform.position, GameCtrl.getinstance.effectVolume);
		bool_coroutine								= false;
		bool_Destroy								= true;
		// Hiding every child renderer makes the item vanish at once, while the object stays alive
		// two more seconds for the sound and particle.
		Renderer[] renderers						= gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
		{
			r.enabled								= false;
		}
		
		// Stopping by name works because OnMoveToTarget started the coroutine by the same string.
		StopCoroutine("CR_MoveToTarget");
		setGetParticle();
		GameCtrl.getinstance.itemActive(objNum, -1f);
		
		Destroy(obj_Shadow);
		Destroy(ps_boader);
		Destroy(gameObject, 2f);
		Destroy(this, 2f);
	}
	
	public void onMultiTem()
	{
		if(objNum > OBJECT_NUM.STAR_BRONZE)
			return ;
		if(objNum < OBJECT_NUM.STAR_GOLD)
			return ;
	}

	public void OnMoveToTarget()
	{
		// Homing speed is 1.5 times the run speed; CR_MoveToTarget reads it every frame.
		moveSpeed 										= GameConf.ruSpeed * 1.5f;

		// The shadow is dropped because the item leaves the floor while homing.
		Destroy(obj_Shadow);
		bool_coroutine 								= true;
		
		// The random 0–0.2 s delay is passed to CR_MoveToTarget as _delay, so items grabbed
		// together set off at slightly different times.
		StartCoroutine("CR_MoveToTarget", Random.Range(0, 0.2f));
	}

	/// <summary>
	/// Each frame it steps toward the player's collider centre by |moveSpeed − distance| × frame
	/// time. For example, with moveSpeed 15 and distance 5 it moves 10 units per second. When the
	/// item is heading the same way the player runs (positive dot product), it also gets the
	/// player's run speed added so it keeps pace. The loop stops only when bool_Destroy is set.
	/// </summary>
	IEnumerator CR_MoveToTarget(float _delay)
	{
		yield return new WaitForSeconds (_delay);
		GameObject target = GameCtrl.getinstance.getPlayer.transform.gameObject;
		while (!bool_Destroy) {
			Vector3 direction						= (target.collider.bounds.center - transform.position).normalized;
			float tempDistance						= Vector3.Distance (target.collider.transform.position, transform.position);

			transform.position						+= direction * Mathf.Abs (moveSpeed - tempDistance) * Time.smoothDeltaTime;
			float dot								= Vector3.Dot (direction, GameCtrl.getinstance.getMoveDirection);
			if (dot > 0) {
				transform.position					+= GameCtrl.getinstance.getMoveDirection * GameConf.ruSpeed * Time.smoothDeltaTime;
			}
			yield return 0;
		}
	}

	public bool getCoroutine
	{
		get { return bool_coroutine; }
	}
	
	public bool getDestroy
	{
		get { return bool_Destroy; }
	}

	/// <summary>
	/// Coins use the bronze star particle names. The four power-ups share the silver star names
	/// under the Item effect folder, and only they get a border particle.
	/// </summary>
	void setPT()
	{
		switch(objNum)
		{
			case OBJECT_NUM.COIN_GOLD:		case OBJECT_NUM.COIN_SILVER:	case OBJECT_NUM.COIN_BRONZE:
				pt										= getPT(GameConfig.pt_starBronze, "Prefabs/Star/Effect/");
				break;
			case OBJECT_NUM.STAR_GOLD:
				pt										= getPT(GameConfig.pt_starGold, "Prefabs/Star/Effect/");
				break;
			case OBJECT_NUM.STAR_SILVER:
				pt										= getPT(GameConfig.pt_starSilver, "Prefabs/Star/Effect/");
				break;
			case OBJECT_NUM.STAR_BRONZE:
				pt										= getPT(GameConfig.pt_starBronze, "Prefabs/Star/Effect/");
				break;
			case OBJECT_NUM.ITEM_MAGNET:
			case OBJECT_NUM.ITEM_MULTI:				case OBJECT_NUM.ITEM_SHIELD:	case OBJECT_NUM.ITEM_BOOSTER:
				pt										= getPT(GameConfig.pt_starSilver, "Prefabs/Item/Effect/");
				ps_boader								= PUtil.creatPs(pt.border , gameObject.transform, gameObject.transform.up, gameObject.transform.position, 0.5f, gameObject.transform.rotation);
				break;
		}
	}

	/// <summary>
	/// pPt needs at least three entries: index 0 is the pickup effect, 1 the multi effect and 2 the
	/// border, each prefixed with pPath.
	/// </summary>
	GameConfig.ItemPt getPT(string[] pPt, string pPath)
	{
		return new GameConfig.ItemPt(){@get = pPath + pPt[0], multi = pPath + pPt[1], border = pPath + pPt[2]}; 
	}

	void UpdateRotation()
	{
		if (gameObject == null) {
			return;
		}
		// Only stars spin, at 150 degrees per second about their local up axis.
		if(objNum == OBJECT_NUM.STAR_GOLD || objNum == OBJECT_NUM.STAR_SILVER || objNum == OBJECT_NUM.STAR_BRONZE)
			transform.Rotate(Vector3.up, Time.deltaTime * 150);
	}
}
