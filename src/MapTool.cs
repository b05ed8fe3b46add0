/*
 * Drives a map editor scene. setStage loads a theme and stage, their path and the decrypted object
 * list into list_obj, and writePoint encrypts and saves that list back. Once a map is loaded,
 * Update reads keys each frame, moves this object to SlideView along GameConf.path with roll
 * RoteView, drops the Target object onto the ground below it, and places the camera. panelPage
 * selects one of four UI pages, slides the NGUI panel and raises OnScroll for MapToolPage
 * subclasses; setPage picks which page keyChk refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using Assets.Scripts.Model;
using Assets.Scripts.Common;


public class MapTool : MonoBehaviour {
	private List_Object  list_obj;
	private MapManager MapManager;
	private MapToolPage	_page;
	public	delegate void	ScrollDelegate(int page);
	public	event	ScrollDelegate	OnScroll;

	public UIPanel uiPanel;
	public UIInput txt_state;

	private int _panelPage;

	private Transform _camera;

	private float pathRotate;
	private float pathPosition;

	private ItemDraw itemDrawble;
	private GameObject target;

	private GameObject gObj_item;

	private bool	_dataLoadChk;

	void OnDrawGizmos ()
	{
		iTween.DrawPath(GameConf.path, Color.blue);
	}

	void Start()
	{
		Init();
	}

	private void Init()
	{
		// Negative theme and stage mean nothing is loaded, so the first setStage always loads and
		// getFilePath stays empty until then.
		GameConf.theme = -1;
		GameConf.stage = -1;
		
		// Target has not been looked up yet; the panelPage setter checks it before hiding the
		// marker.
		panelPage = 0;
		
		pathRotate = 0f;
		pathPosition = 0f;

		_dataLoadChk = false;

		showState = string.Empty;

		target = GameObject.Find("Target");
		
		_camera = Camera.main.gameObject.GetComponent<Transform>();

		if(target)	target.transform.GetChild(0).renderer.enabled = false;
	}

	private string getFilePath
	{
		get
		{
			if(GameConf.theme < 0 || GameConf.stage < 0) return string.Empty;
			
			
			// Example: theme 1, stage 3 gives .../Map/1/1_3/objectSetdat1_3.txt under the
			// documents folder.
			return PUtil.pathForDocumentsFile( "Blue_MapEditor/Assets/AssetBundleSource/Map/" + GameConf.theme.ToString() + "/" + GameConf.theme.ToString() + "_" + GameConf.stage.ToString() + "/objectSetdat" + GameConf.theme.ToString() + "_" + GameConf.stage.ToString() +".txt");
		}
	}

	public	AssetBundleManager	mapManager
	{
		set
		{
			// Wraps the given bundle manager in a new MapManager; Update stays idle until this is
			// set and it reports a map.
			MapManager = new MapManager(value);
		}
	}
	
	void	Update()
	{
		if(MapManager == null || !MapManager.IsMap) return;
		
		keyChk ();

		targetPoz();

		// Page 3 uses a chase camera trailing 0.004 of the path behind. Other pages put the camera
		// 2 units behind and 1.6 below this object's own pose.
		if(panelPage > 2)
			follow (0.004f, 1f, 0.0f);
		else	follow (this.transform.position, this.transform.eulerAngles, 0.0f);
	}

	void targetPoz()
	{
		Vector3	trnPoz = iTween.PointOnPath (GameConf.path, pathPosition);
		// Path positions run from 0 to 1; the look point sits lookAheadAmount further on, so the
		// object faces along the path.
		Vector3 trgPoz = iTween.PointOnPath (GameConf.path, pathPosition + GameConf.lookAheadAmount);
		
		MapManager.SkyBoxPosition = trnPoz;
		
		transform.position = trnPoz;
		transform.LookAt (trgPoz);
		
		float rotX = this.transform.eulerAngles.x;
		float rotY = this.transform.eulerAngles.y;
		
		// Zeroing the z angle removes any roll from LookAt before RoteView is applied as roll
		// around the forward axis.
		this.transform.eulerAngles = new Vector3(rotX, rotY, 0f);
		this.transform.Rotate (Vector3.forward * RoteView);
		
		// The Target rests where a ray along this object's local down hits, or at the world origin
		// if nothing is hit within rayLength.
		target.transform.position = RaycastHitPoz (this.transform.TransformDirection (Vector3.down));
		target.transform.rotation = this.transform.rotation;
	}

	void follow(float _back, float _down, float _height)
	{
		// Example: at pathPosition 0.002 with back 0.004, the time clamps to 0, the start of the
		// path.
		float time = Mathf.Clamp (pathPosition - _back, 0f, 1f);
		Vector3	znPoz = iTween.PointOnPath (GameConf.path, time);
		Vector3 trgPoz = target.transform.position;
		
		_camera.position = znPoz;
		
		_camera.position += target.transform.up * _down;
		
		_camera.LookAt(trgPoz);	
	}

	void follow(Vector3 _poz, Vector3 _rot, float _height)
	{
		// With height 0 this is 1.6; each unit of height lowers the offset by 0.4.
		float	upPoz		= 1.6f	+ _height * -0.40f;
		float	forwardPoz	= 2;
		
		_camera.position	= _poz;
		_camera.eulerAngles	= _rot;
		
		_camera.position += _camera.transform.up * -upPoz +  _camera.transform.forward * -forwardPoz;	
	}

	void keyChk()
	{
		// Either shift multiplies the speed by 20. The else-if chain handles only one key action
		// per frame.
		float fast = 1f;
		if (Input.GetKey(KeyCode.LeftShift)) fast = 20f;
		else if (Input.GetKey(KeyCode.RightShift)) fast = 20f;
		
		if (Input.GetKeyDown(KeyCode.PageUp))
		{
			// PageUp acts only from page 2 up, and PageDown only up to page 2, so paging by key
			// stays within 1 to 3.
			if(panelPage < 2) return;
			panelPage-- ;
		}
		else if (Input.GetKeyDown(KeyCode.PageDown))
		{
			if(panelPage > 2) return;
			panelPage++ ;
		}
		else if (Input.GetKey(KeyCode.KeypadPlus))
		{
			if(SlideView >= 1f || panelPage < 2) return;
			// The rate per second is 0.01 on page 2 and 0.001 on page 3, times 20 with shift; for
			// example, shift on page 2 moves 0.2 of the path per second.
			SlideView += panelPage > 2 ? 0.001f * fast * Time.deltaTime : 0.01f * fast * Time.deltaTime;
			
			if(_page != null && _panelPage == 2)
				_page.reFresh(); 
		}
		else if (Input.GetKey(KeyCode.KeypadMinus))
		{
			if(SlideView <= 0f || panelPage < 2) return; 
			SlideView -= panelPage > 2 ? 0.001f * fast * Time.deltaTime : 0.01f * fast * Time.deltaTime;
			
			if(_page != null && _panelPage == 2)
				_page.reFresh(); 			
		}
		else if (Input.GetKey(KeyCode.KeypadMultiply))
		{
			// Before page 2, or past 360, the roll is set to 360 and nothing else happens.
			if(RoteView > 360f || panelPage < 2) { RoteView = 360f; return; }
			// For rotation, shift gives 2 instead of 20, so the roll turns 45 degrees per second,
			// or 90 with shift.
			fast = fast > 1f ? fast * 0.1f : 1f;
			RoteView += 45f * fast  * Time.deltaTime;
			if(_page != null && _panelPage == 2)
				_page.reFresh();
		}
		else if (Input.GetKey(KeyCode.KeypadDivide))
		{
			// Setting 0 here is wrapped by the RoteView setter to 360 when a path exists.
			if(RoteView < 1f || panelPage < 2) { RoteView = 0f; return;}
			fast = fast > 1f ? fast * 0.1f : 1f;
			RoteView -= 45f * fast  * Time.deltaTime;
			
			if(_page != null && _panelPage == 2)
				_page.reFresh();
		}	
		else if (Input.GetKeyUp(KeyCode.A))
		{
			if(MapManager.getMaterialAlpha)
				MapManager.ChangeMapRenderMaterial(false);
			else 
				MapManager.ChangeMapRenderMaterial(true);
		}	
	}

	public float RoteView
	{
		get
		{
			return pathRotate;
		}
		set
		{
			if(GameConf.path == null || GameConf.path.Length < 1) return;
			
			// Wraps into (0, 360] with a single step: -10 becomes 350, 0 becomes 360 and 370
			// becomes 10.
			if(value <= 0f) value = 360f + value;
			else if(value > 360f) value -= 360f;
			pathRotate = value;
		}
	}

	public float SlideView
	{
		get
		{
			return pathPosition;
		}
		set
		{
			if(GameConf.path == null || GameConf.path.Length < 1) return;
			
			pathPosition = Mathf.Clamp(value, 0f, 1f);
		}
	}

	Vector3 RaycastHitPoz(Vector3 direcDown)
	{
		RaycastHit hit;
		
		// The ray is cast against every layer except 2, 8 and 9.
		LayerMask	rayLayer = (1 << 2) | (1 << 8) | (1 << 9);
		rayLayer = ~ rayLayer;
		
		Vector3 hitPoz = Vector3.zero;
		
		if( Physics.Raycast(this.transform.position, direcDown, out hit, GameConf.rayLength, rayLayer) )
		{
			Debug.DrawRay(this.transform.position, direcDown * GameConf.rayLength, Color.green);
			hitPoz = hit.point;
		}
		return hitPoz;
	}

	public void setStage(int pTheme, int pStage, bool lType)
	{
		// The map, path, item drawer and monster data reload only when the theme or stage changes;
		// choosing the same stage again only rereads the object list.
		if(GameConf.theme != pTheme || GameConf.stage != pStage)
		{
			GameConf.theme = pTheme;
			GameConf.stage = pStage;

			MapManager.ClearMap();
			
			MapManager.LoadStage(GameConf.theme, GameConf.stage);

			// A stage without a path is marked unloaded again and its object list is skipped.
			if(MapManager.GetPathList.Length < 1) { GameConf.theme = -1; GameConf.stage = -1; return; }
			GameConf.path = MapManager.GetPathList;

			itemDrawble = new ItemDraw(GameConf.path);
			
			GameConf.setMonData();
		}

		// Fallback used when no object data is read: version 0 with an empty object list.
		string	objJsonStr = "{\"ver\":0,\"obj\":[]}";

		string	filePah		= string.Empty;
		string	objReadStr	= string.Empty;
		// lType reads the object list bundled with the map; otherwise the local file at
		// getFilePath is read.
		if(lType)  
		{
			objReadStr = MapManager.GetObjectSetDat;
		}
		else  
		{
			filePah = getFilePath;
			if(filePah == string.Empty)
			{
				showState = "Not Find Local ItemSet File";
			}
			else
			{
				objReadStr = PUtil.readStringFromFile (filePah);
			}
		}

		if(objReadStr != null) 
		{
			_dataLoadChk = true;
			// Stored object data is encrypted with GameConf.privateKey and decrypted before
			// parsing.
			objJsonStr = PUtil.Decrypt(objReadStr, GameConf.privateKey);
		}
		else 
		{
			showState = "Not Find Local ItemSet File";
		}

		list_obj = JsonReader.Deserialize<List_Object> (objJsonStr);
		panelPage = 2;

	}

	/// <summary>
	/// 전달받은 오브젝트정보를 이용하여 아이템정보를 작성후 업데이트(호출)
	/// </summary>
	public void objAlign(ObjectInfo _objInfo)
	{
		// The drawer's root object is cached on first use, so objReset knows there is something to
		// destroy.
		if (gObj_item == null) gObj_item = itemDrawble.getGameObject ();
		
		itemDrawble.objAlign (_objInfo);	
	}

	/// <summary>
	/// 화면에 아이템 리셋
	/// </summary>
	public void objReset()
	{
		if (gObj_item != null) 
		{			
			Destroy (gObj_item.gameObject);
			Destroy (gObj_item);
			gObj_item = null;
			itemDrawble.reset();			
		}				
	}

	public int panelPage
	{
		get{return _panelPage;}
		set
		{			
			_panelPage = value;
			// Only page 3 shows the Target marker.
			if(_panelPage > 2 && _panelPage < 4) target.transform.GetChild(0).renderer.enabled = true;
			else if(target) target.transform.GetChild(0).renderer.enabled = false;
		
			// Each page is 720 units wide, so page 3 springs the panel to x = -2160.
			SpringPanel.Begin(uiPanel.cachedGameObject, new Vector3(_panelPage * -720, 0f, 0f), 6);
			
			if (OnScroll != null)
			{
				OnScroll(_panelPage);
			}
		}
	}
	
	public List_Object getList_obj
	{
		get{ return list_obj;}
	}

	public void writePoint()
	{
		// An empty list is reported and not written.
		if(list_obj.length > 0) showState = "Write...";
		else
		{
			showState = "Missing Save Data";
			return;
		}
		list_obj.ver = 0;
		// Saved as JSON stamped version 0 and encrypted with the same key that setStage decrypts
		// with.
		string _objSetStr = PUtil.Encrypt(JsonWriter.Serialize(list_obj), GameConf.privateKey);
		PUtil.writeStringToFile(_objSetStr, getFilePath);
		showState = "Save Complete!!";
	}

	public void objReFresh()
	{
		// Clearing first keeps items from being drawn twice; each list entry is then drawn in
		// order.
		objReset();

		int objListLegth = getList_obj.length;
			
		for(int i = 0 ; i < objListLegth ; i++)
			objAlign (getList_obj.getObjectInfoAt (i));
	}

	public void	setPage(MapToolPage page)
	{
		// The page component is chosen by the current page index 0 to 3; any other index keeps the
		// previous page.
		switch(_panelPage)
		{
		case 0 :
			_page = page.GetComponent<MTPage_Load> ();		
			break;
		case 1 :
			_page = page.GetComponent<MTPage_StageChoice> ();		
			break;
		case 2 :
			_page = page.GetComponent<MTPage_MapView> ();
			break;
		case 3 :
			_page = page.GetComponent<MTPage_Editor> ();
			break;
		}
	}

	public string showState
	{
		get
		{
			return txt_state.label.text;
		}
		set
		{
			if(value == string.Empty) txt_state.gameObject.SetActive(false);
			else txt_state.gameObject.SetActive(true);
			
			txt_state.label.text = value;
			
			// Every non-empty message schedules its own clear after 5 seconds, replacing any earlier one.
			CancelInvoke("timeOut");
			if(value != string.Empty) Invoke("timeOut", 5f);
		}
	}

	public bool dataLoadChk
	{
		get{return _dataLoadChk;}
		set{_dataLoadChk = value;}
	}

	private void timeOut()
	{
		showState = string.Empty;
	}

	public Dictionary<OBJECT_NUM, int> getObjectList
	{
		// Counts of drawn objects by type, held by the item drawer, which exists only after a
		// stage with a path has loaded.
		get{return itemDrawble.objectList;}
	}
}
