/*
 * Places pickups, monsters and obstacles along a spline given as path points. getGameObject must
 * be called first: it builds the root with "item" and "monster" children, and createObject parents
 * new objects under them. objAlign walks the path in 0.0001 steps and asks objectAlignHandler to
 * lay out one group in the chosen ALIGN_TYPE each time the walk reaches the next slot.
 * createObject loads the prefab, orients it along the path, snaps it to the floor, leaves it
 * inactive and attaches the matching GameObjectBase script. objectList counts spawned objects by
 * type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Model;

public class ItemDraw : UnityEngine.Object
{
	/// <summary>
	/// Points fed to iTween.PointOnPath; kept by reset and cleared only by destroy.
	/// </summary>
	Vector3[]													_path;
	GameObject													_gameObject;
	GameObject													_goItem;
	GameObject													_goMonster;
	
	/// <summary>
	/// Count of spawned objects per type, filled by addObjectList.
	/// </summary>
	public Dictionary<OBJECT_NUM, int> objectList;

	public GameObject getItemGO
	{
		get { return _goItem; }
	}

	public GameObject getMonsterGO
	{
		get { return _goMonster; }
	}

	public void reset()
	{
		_goItem										= null;
		_goMonster									= null;
		_gameObject									= null;
		objectList.Clear ();
		objectList									= new Dictionary<OBJECT_NUM, int>();
	}

	public void destroy()
	{
		_path										= null;
		_goItem										= null;
		_goMonster									= null;
		_gameObject									= null;
		objectList.Clear ();
		// After destroy, objectList is null, so objAlign must not run again on this instance.
		objectList									= null;
	}

	public ItemDraw(Vector3[] p_path)
	{
		_path				= p_path;
		objectList = new Dictionary<OBJECT_NUM, int>();
	}

	public GameObject getGameObject()
	{
		_gameObject								= new GameObject();
		_gameObject.name							= "Object";
		_goItem										= new GameObject();
		_goItem.name								= "item";
		_goMonster									= new GameObject();
		_goMonster.name							= "monster";

		_goItem.transform.parent					= _gameObject.transform;
		_goMonster.transform.parent				= _gameObject.transform;
		
		return _gameObject;
	}

	public void objAlign(ObjectInfo _objInfo)
	{
		// startPoz is a fraction of the path, clamped to 0–1.
		_objInfo.startPoz							= Mathf.Clamp (_objInfo.startPoz, 0, 1);

		float pathPercent							= _objInfo.startPoz;
		float x_Axis								= _objInfo.rotate;
		int arc										= _objInfo.arc;
		bool direc									= arc < 0;
		
		float offset								= GameConf.objectDistance;
		int curIndex								= 0;
		int orderIndex								= 0;
		OBJECT_NUM objectNum_Order							= OBJECT_NUM.NONE;
		float incrementAmount						= 0;
		float curve									= 0;
		float height								= 0f;
		
		float bufferPathPercent						= _objInfo.startPoz;
		// A jump always places half of jDistance, rounded; for example, jDistance 20 gives 10
		// objects and ignores cunt.
		_objInfo.cunt								= _objInfo.type == ALIGN_TYPE.JUMP ? Mathf.RoundToInt (GameConf.jDistance * 0.5f) : _objInfo.cunt;
		float halfCount								= _objInfo.cunt * 0.5f;
		int orderCount								= _objInfo.oderList.Length;
		while(curIndex < _objInfo.cunt)
		{
			// bufferPathPercent is the next slot position. It starts equal to pathPercent, so the
			// first object lands one 0.0001 step after startPoz.
			if(bufferPathPercent < pathPercent)
			{
				if(_objInfo.type == ALIGN_TYPE.JUMP)
				{
					// The fraction runs 0 to 1 within each half. With 10 objects (halfCount 5),
					// indexes 0–4 give 0, 0.25, … 1 and ease up to jHeight; indexes 5–9 restart at
					// 0 and ease back down to 0, which forms an arc.
					height					= Mathf.Clamp01(curIndex % halfCount / (halfCount - 1));
					height					= curIndex < halfCount ? easeOutCubic(0f, GameConf.jHeight, height) : easeInCubic(GameConf.jHeight, 0f, height);
				}

				objectNum_Order							= _objInfo.oderList[orderIndex];
				switch(objectNum_Order)
				{
					case OBJECT_NUM.MONSTER_0:
					case OBJECT_NUM.MONSTER_1:
					case OBJECT_NUM.MONSTER_2:
						// Monsters add their own size_z to the gap, so the next slot is pushed
						// further along the path.
						incrementAmount 				= GameConf.unitDist * (GameConf.monData[objectNum_Order].size_z + offset);
						break;
					default:
						incrementAmount 				= GameConf.unitDist * offset;
						break;
				}
				
				// LINER spreads the whole curve over the count; for example, curve 90 over 10
				// objects turns 9 degrees per object.
				curve									= _objInfo.type == ALIGN_TYPE.LINER ? _objInfo.curve / _objInfo.cunt : GameConf.objectRotate;
				// The returned angle is carried into the next call, which is how screw and linear
				// rows keep turning.
				x_Axis									= objectAlignHandler(_objInfo.type, x_Axis, pathPercent , arc, curve, curIndex, direc, height, _objInfo.oderList);
				curIndex++;
					
				// Object types cycle through oderList in order.
				orderIndex								= curIndex % orderCount;
				bufferPathPercent						= pathPercent + incrementAmount;
			}
			// The walk is fixed at 0.0001 of the path per step and ends at the path end, even if
			// fewer than cunt objects have been placed.
			pathPercent									+= 0.0001f;
			pathPercent									= Mathf.Clamp(pathPercent, 0f, 1f);
			if(pathPercent >= 1f)
				break;
		}
	}
	
	float objectAlignHandler(ALIGN_TYPE type, float x_Axis, float pathPercent, int arc, float curve, int _index, bool direc, float height, OBJECT_NUM[] oderList)
	{
		Vector3 _coord, _lookAt;
		
		// Ring slots are 20 degrees wide. CIRCLE has 360 / 20 = 18 slots, and an arc of 180 gives
		// 9. All objects in a ring share one path point and differ only in roll angle.
		int circleCount								= type == ALIGN_TYPE.CIRCLE ? 360 : arc;
		int div											= 20;
		int slotCount									= Mathf.FloorToInt(circleCount / div);
		int orderCount									= oderList.Length;
		int orderIndex									= _index % orderCount;
		float angleCount								= 0;
		switch(type)
		{
			case ALIGN_TYPE.CIRCLE:
			case ALIGN_TYPE.HALFCIRCLE:
				for(int i = 0; i < slotCount; i++)
				{
					orderIndex					= i % orderCount;
					_coord						= iTween.PointOnPath(_path, pathPercent);
					_lookAt						= iTween.PointOnPath(_path, pathPercent + GameConf.lookAheadAmount);
					
					OBJECT_NUM _objNum				= oderList[orderIndex];
					createObject(oderList[orderIndex], _coord, _lookAt, x_Axis + angleCount, height , pathPercent);
					switch(_objNum)
					{
						case OBJECT_NUM.MONSTER_0:
						case OBJECT_NUM.MONSTER_1:
						case OBJECT_NUM.MONSTER_2:
						case OBJECT_NUM.OBS_0:
						case OBJECT_NUM.OBS_1:
							// Monsters and obstacles advance the ring by size_x slots, so a wider
							// one takes up more of the circle.
							angleCount				+= GameConf.monData[_objNum].size_x * div;
							break;
						default:
							angleCount				+= div;
							break;
					}
					if(angleCount >= circleCount)
						break;
				}
				break;
			case ALIGN_TYPE.SCREW:
			case ALIGN_TYPE.LINER:
			case ALIGN_TYPE.SCREWCW:
				// SCREWCW turns the opposite way to SCREW.
				curve								= curve * (type == ALIGN_TYPE.SCREWCW ? -1 : 1);
				
				_coord								= iTween.PointOnPath(_path, pathPercent);
				_lookAt								= iTween.PointOnPath(_path, pathPercent + GameConf.lookAheadAmount);
				createObject(oderList[orderIndex], _coord, _lookAt, x_Axis, height , pathPercent);
				// Wraps the angle; for example, 350 + 20 gives 10. A negative curve can leave a
				// negative angle, because C# % keeps the sign.
				x_Axis								= (x_Axis + curve) % 360;
			break;
			case ALIGN_TYPE.JUMP:
				_coord								= iTween.PointOnPath(_path, pathPercent);
				_lookAt								= iTween.PointOnPath(_path, pathPercent + GameConf.lookAheadAmount);
				createObject(oderList[orderIndex], _coord, _lookAt, x_Axis, height , pathPercent);
			break;
			case ALIGN_TYPE.CENTER:
				_coord								= iTween.PointOnPath(_path, pathPercent);
				_lookAt								= iTween.PointOnPath(_path, pathPercent + GameConf.lookAheadAmount);
				// CENTER objects skip the floor raycast in createObject.
				createObject(oderList[orderIndex], _coord, _lookAt, x_Axis, height , pathPercent, true);
			break;
		}
		
		return x_Axis;
	}

	void addObjectList(OBJECT_NUM on)
	{
		if (objectList.ContainsKey (on)) {
			objectList [on]++;
		} else {
			objectList.Add (on, 1);
		}
	}
	
	void createObject(OBJECT_NUM objnum, Vector3 _coord, Vector3 _lookAt, float _x_Axis, float height, float _pathPercent, bool centerType = false)
	{
		string inputString							= getObject(objnum);
		// The object is named after the last path segment; for example, "Prefabs/Coin/coin_gold"
		// becomes coin_gold.
		int nameIndex								= inputString.LastIndexOf('/') + 1;

		addObjectList (objnum);

		GameObject _go								= Instantiate(Resources.Load(inputString)as GameObject)as GameObject;
		_go.transform.parent						= getParent(objnum);
		_go.transform.name							= inputString.Substring(nameIndex, inputString.Length - nameIndex);
		_go.transform.position						= _coord;
		
		_go.transform.LookAt(_lookAt);
		
		// Turns the object 180 degrees from facing the look-ahead point and drops pitch and roll.
		// The roll by _x_Axis then sets its angle around the track.
		float newYAxis								= _go.transform.eulerAngles.y + 180;
		_go.transform.eulerAngles					= new Vector3(0f, newYAxis, 0f);
		_go.transform.Rotate(Vector3.forward * _x_Axis);

		string floorType							= string.Empty;
		Vector3 down								= _go.transform.TransformDirection(Vector3.down);
		if (centerType) {
			_go.transform.position					+= down * 0.6f;
			floorType								= ScriptHandler.Center;
		} else {
			RayData rd								= PUtil.RaycastHitPoz(_go.transform, down);
			floorType								= rd.zoneType;
			_go.transform.position					= rd.poz + -down * height;
		}

		// Left inactive; setScript still attaches and fills its component.
		_go.SetActive(false);
		setScript(_go, _pathPercent, objnum, floorType, height, _x_Axis);
	}

	/// <summary>
	/// Example: start 0, end 2, value 0.5 gives value −0.5 and 2 × (−0.125 + 1) = 1.75, so it rises
	/// fast and then slows.
	/// </summary>
	float easeOutCubic(float start, float end, float value){
		value--;
		end							-= start;
		return end * (value * value * value + 1) + start;
	}

	/// <summary>
	/// Example: start 2, end 0, value 0.5 gives −2 × 0.125 + 2 = 1.75, so it falls slowly at first.
	/// </summary>
	float easeInCubic(float start, float end, float value){
		end							-= start;
		return end * value * value * value + start;
	}
	
	Transform getParent(OBJECT_NUM objNum)
	{
		switch(objNum)
		{
			case OBJECT_NUM.ITEM_MAGNET:	case OBJECT_NUM.ITEM_MULTI:		
			case OBJECT_NUM.ITEM_SHIELD:	case OBJECT_NUM.ITEM_BOOSTER:	
			case OBJECT_NUM.COIN_GOLD:	case OBJECT_NUM.COIN_SILVER:	case OBJECT_NUM.COIN_BRONZE:
			case OBJECT_NUM.STAR_GOLD:	case OBJECT_NUM.STAR_SILVER:	case OBJECT_NUM.STAR_BRONZE:
				return _goItem.transform;
			case OBJECT_NUM.MONSTER_0:	case OBJECT_NUM.MONSTER_1:	case OBJECT_NUM.MONSTER_2:	case OBJECT_NUM.MONSTER_3:
			case OBJECT_NUM.OBS_0:		case OBJECT_NUM.OBS_1:		case OBJECT_NUM.OBS_2:
				return _goMonster.transform;
		}
		// Types not listed go directly under the root object.
		return _gameObject.transform;
	}
	
	string getObject(OBJECT_NUM objNum)
	{
		switch(objNum)
		{
		case OBJECT_NUM.COIN_GOLD:					return "Prefabs/Coin/coin_gold";
		case OBJECT_NUM.COIN_SILVER:				return "Prefabs/Coin/coin_silver";
		case OBJECT_NUM.COIN_BRONZE:				return "Prefabs/Coin/coin_bronze";
		case OBJECT_NUM.STAR_GOLD:					return "Prefabs/Star/star_gold";
		case OBJECT_NUM.STAR_SILVER:				return "Prefabs/Star/star_silver";
		case OBJECT_NUM.STAR_BRONZE:				return "Prefabs/Star/star_bronze";
		case OBJECT_NUM.ITEM_MAGNET:				return "Prefabs/Item/item_Magnet";
		case OBJECT_NUM.ITEM_MULTI:					return "Prefabs/Item/item_Multi";
		case OBJECT_NUM.ITEM_SHIELD:				return "Prefabs/Item/item_Shield";
		case OBJECT_NUM.ITEM_BOOSTER:				return "Prefabs/Item/item_Transform";

		case OBJECT_NUM.MONSTER_0:					return "Prefabs/Monster/monster_StoneStatue";
		case OBJECT_NUM.MONSTER_1:					return "Prefabs/Monster/monster_Bulldog";
		case OBJECT_NUM.MONSTER_2:					return "Prefabs/Monster/monster_Mushroom";
		case OBJECT_NUM.MONSTER_3:					return "Prefabs/Monster/monster_StoneStatue";
		
		case OBJECT_NUM.OBS_0:						return "Prefabs/Obstacles/obs_Iceberg";
		case OBJECT_NUM.OBS_1:						return "Prefabs/Obstacles/obs_Stone";
		case OBJECT_NUM.OBS_2:						return "Prefabs/Obstacles/obs_Stone";
		default:									return "Prefabs/Coin/coin_gold";
		}
	}

	/// <summary>
	/// Types not matched get no script and keep the defaults. MONSTER_3 gets the base
	/// GameMonsterObj.
	/// </summary>
	void setScript(GameObject go, float _pathPercent, OBJECT_NUM objNum, string floorType, float height, float f_Axis)
	{
		GameObjectBase gObj							= null;
		switch(objNum)
		{
		case OBJECT_NUM.ITEM_MAGNET:	case OBJECT_NUM.ITEM_MULTI:		
		case OBJECT_NUM.ITEM_SHIELD:	case OBJECT_NUM.ITEM_BOOSTER:	
		case OBJECT_NUM.COIN_GOLD:		case OBJECT_NUM.COIN_SILVER:	case OBJECT_NUM.COIN_BRONZE:
		case OBJECT_NUM.STAR_GOLD:		case OBJECT_NUM.STAR_SILVER:	case OBJECT_NUM.STAR_BRONZE:
			gObj									= go.AddComponent<GameItemObj>();
			break;
		case OBJECT_NUM.MONSTER_0:
			gObj									= go.AddComponent<GameMonsterT0Obj>();
			break;
		case OBJECT_NUM.MONSTER_1:
			gObj									= go.AddComponent<GameMonsterT1Obj>();
			break;
		case OBJECT_NUM.MONSTER_2:
			gObj									= go.AddComponent<GameMonsterT2Obj>();
			break;
		case OBJECT_NUM.MONSTER_3:
			gObj									= go.AddComponent<GameMonsterObj>();
			break;
		case OBJECT_NUM.OBS_0:							
		case OBJECT_NUM.OBS_1:							
		case OBJECT_NUM.OBS_2:						
			gObj									= go.AddComponent<GameObstacleObj>();
			break;
		}

		if (gObj == null) {
			return;
		}

		gObj.setObjNum(objNum);
		gObj._height							= height;
		gObj.floorType						= floorType;
		gObj.pathPosition						= _pathPercent;
		gObj.pathRotate						= f_Axis;		
	}
}
