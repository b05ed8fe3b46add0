/*
 * Keeps timed power-ups. itemList holds the seconds left for each item, itemTime the full duration
 * granted, and _time the sum of seconds left across all items. Callers run the countdown by
 * assigning a smaller value to time. The setter subtracts the gap from every item and calls
 * GameCtrl.ItemDeactive for each item that runs out, passing the items still active. addItem
 * starts or refreshes an item and calls GameCtrl.ItemSC only when the item is new. clear nulls
 * both dictionaries, and addItem recreates them.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model;

public class ItemManager : Object
{
	float _time;
	public Dictionary<OBJECT_NUM, float> itemList;
	public Dictionary<OBJECT_NUM, float> itemTime;

	public float time {
		get { return _time; }
		set {
			// Assignments are ignored while nothing is active.
			if (itemList == null || itemList.Count < 1 || _time <= 0) {
				return;
			}

			// Example: _time 10 assigned 9.5 takes 0.5 s off each item.
			float gapTime = _time - value;
			_time = value;

			// The keys are copied first so items can be removed during the loop.
			List<OBJECT_NUM> keyList				= new List<OBJECT_NUM>(itemList.Keys);
			foreach (OBJECT_NUM key in keyList) {
				itemList [key] -= gapTime;
				if (itemList [key] <= 0) {
					itemList.Remove (key);
					itemTime.Remove (key);
					GameCtrl.getinstance.ItemDeactive (key, new List<OBJECT_NUM> (itemList.Keys).ToArray ());
				}
			}

			if (itemList.Count < 1) {
				_time = 0;
			}
		}
	}
	
	public ItemManager ()
	{
		_time							= 0;
		itemList						= new Dictionary<OBJECT_NUM, float>();
		itemTime						= new Dictionary<OBJECT_NUM, float>();
	}
	
	public bool addItem(OBJECT_NUM on, float time)
	{
		// Types below ITEM_MAGNET are rejected. Types with no case below keep baseTime 0 and fail
		// the 0.5 s check.
		if (on < OBJECT_NUM.ITEM_MAGNET) {
			return false;
		}

		float baseTime					= 0;
		string sc						= string.Empty;
		bool isRefresh					= false;

		if (itemList == null) 
			itemList = new Dictionary<OBJECT_NUM, float> ();
		if (itemTime == null)
			itemTime = new Dictionary<OBJECT_NUM, float> ();
		if (_time < 0)
			_time = 0;

		switch (on) {
			case OBJECT_NUM.ITEM_MAGNET:
				// A negative time means use the default duration from GameConf.
				baseTime					= time < 0 ? GameConf.itemTime_magnet : time;
				sc							= ScriptHandler.OnCR_Magnet;
				break;
			case OBJECT_NUM.ITEM_MULTI:
				baseTime					= time < 0 ? GameConf.itemTime_multi : time;
				sc							= ScriptHandler.OnStar_Multi;
				break;
			case OBJECT_NUM.ITEM_SHIELD:
				baseTime					= time < 0 ? GameConf.itemTime_shield : time;
				sc							= ScriptHandler.OnHero_Shield;
				break;
			case OBJECT_NUM.ITEM_BOOSTER:
				baseTime					= time < 0 ? GameConf.itemTime_booster : time;
				sc							= ScriptHandler.OnHero_Booster;
				break;
		}

		if (baseTime < 0.5f) {
			return isRefresh;
		}

		// On refresh the total swaps the old remainder for the new duration. Example: _time 8 with
		// 5 s of magnet left, refreshed to 10, gives 8 + 10 − 5 = 13. itemTime only ever grows.
		_time							+= baseTime;
		if (itemList.ContainsKey(on)) {
			_time						-= itemList[on];
			itemList[on]				= baseTime;
			if (itemTime[on] < baseTime) {
				itemTime[on]			= baseTime;
			}
			isRefresh						= true;
		} else {
			itemList.Add(on, baseTime);
			itemTime.Add(on, baseTime);
		}

		if (!isRefresh && sc != string.Empty) {
			GameCtrl.getinstance.ItemSC(sc);
		}
		
		return isRefresh;
	}
	
	/// <summary>
	/// Returns seconds left, or −1 when the item is inactive or the manager is cleared.
	/// </summary>
	public float getItem(OBJECT_NUM on)
	{
		if (itemList == null)
			return -1;
		if (itemList.ContainsKey(on))
			return itemList[on];
		return -1;
	}

	/// <summary>
	/// Returns the longest duration granted since activation, or −1.
	/// </summary>
	public float getTotalItem(OBJECT_NUM on)
	{
		if (itemList == null)
			return -1;
		if (itemList.ContainsKey(on))
			return itemTime[on];
		return -1;
	}

	public bool contain(OBJECT_NUM on)
	{
		if (itemList == null || _time < 0)
			return false;
		return itemList.ContainsKey(on);
	}

	public bool isAcitve
	{
		get {
			return _time > 0;
		}
	}

	public void itemAllDeactive()
	{
		if (itemList == null) 
			return;
		List<OBJECT_NUM> keyList				= new List<OBJECT_NUM>(itemList.Keys);
		foreach (OBJECT_NUM key in keyList) {
			// null is passed as the remaining list because every item is being switched off.
			GameCtrl.getinstance.ItemDeactive (key, null);
			itemList.Remove(key);
			itemTime.Remove(key);
		}

		clear ();
	}

	public void clear()
	{
		if (itemList == null)
			return;
		itemList.Clear ();
		itemTime.Clear ();
		itemList = null;
		itemTime = null;
		_time = 0;
	}

	public void destroy()
	{
		clear ();
	}


}
