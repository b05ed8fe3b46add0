/*
 * Builds one stage's scene from asset bundles and keeps its runtime state. LoadStage reads the
 * stage's map XML into MapObjectInfo entries. A coroutine then runs createRoad, createMapObject
 * and removeColliderMesh in that order, and sets IsMap when all three finish. createRoad must run
 * first: it fills the collider list and the path, and SetPositionNumber uses that list to tag each
 * decoration with its nearest collider's number, which UpdateActiveDecoration compares against.
 * All created objects hang under one "map" root, and the lists and material cache are shared
 * across steps until ClearMap empties them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

public class MapManager
{
	/// <summary>
	/// Road path points in track order: the first collider piece's position, then each piece's
	/// "Pt_E" child, so N pieces give N+1 points.
	/// </summary>
	private List<Vector3> _pathList = new List<Vector3>();
	/// <summary>
	/// Every entry parsed from the map XML, in file order; each build step picks out the types it
	/// handles.
	/// </summary>
	private List<MapObjectInfo> _mapObjectInfoList = new List<MapObjectInfo>();
	private List<MapObjectInfo> _mapRenderList = new List<MapObjectInfo>();
	/// <summary>
	/// Decorations except guard_1_R and guard_1_L; each one's Info holds its nearest collider
	/// number, and UpdateActiveDecoration shows or hides them.
	/// </summary>
	private List<MapObjectInfo> _decoObjectList = new List<MapObjectInfo>();
	/// <summary>
	/// Collider pieces; their GameObject names must parse as integers, since sorting and decoration
	/// numbering call int.Parse on them.
	/// </summary>
	private List<MapObjectInfo> _colliderList = new List<MapObjectInfo>();
	
	/// <summary>
	/// Decorations up to this many collider numbers past the nearest piece are switched on.
	/// </summary>
	private const int _decoActiveDistance = 15;
	
	private FogManger _fogManger = new FogManger();
	
	/// <summary>
	/// Each bundle name requested through getAssetBundle, recorded once with its first result, even
	/// when that is null.
	/// </summary>
	private Dictionary<string,AssetBundle> _useAssetBundleDictionary = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Material instances keyed by material name plus texture list (or "MapAlpha" plus texture
	/// list); equal keys share one instance.
	/// </summary>
	private Dictionary<string,Material> _createMaterialDictionary = new Dictionary<string, Material>();
	private bool _isMap = false;
	
	private int _currentTheme;
	private int _currentStageNo;
	private string _objectSetDat;
	
	private GameObject _mapRoot;
	
	private Transform _skyBoxTransform;
	
	private AssetBundleManager _assetBundleManager;
	
	/// <summary>
	/// True while ChangeMapRenderMaterial has alpha mode on.
	/// </summary>
	private bool _materialAlpha = false;
	
	/// <summary>
	/// Star materials loaded once in the constructor from Resources, keyed by their resource name.
	/// </summary>
	public Dictionary<string, Material> starMaterialDictionary = new Dictionary<string, Material>();
	
	public MapManager (AssetBundleManager assetBundleManager)
	{
		this._isMap = false;
		this._assetBundleManager = assetBundleManager;
		
		Material gold = Resources.Load("Materials/star_gold") as  Material;
		Material bronze = Resources.Load("Materials/star_bronze") as  Material;
		Material silver = Resources.Load("Materials/star_silver") as  Material;
		starMaterialDictionary.Add("star_gold", gold);
		starMaterialDictionary.Add("star_bronze", bronze);
		starMaterialDictionary.Add("star_silver", silver);
	}
	
	public GameObject GetMapRoot ()
	{
		return _mapRoot;
	}
	
	
	public Vector3[] GetPathList {
		get {
			// ToArray returns a new array, so callers cannot change the stored path.
			return this._pathList.ToArray ();
		}
	}
	
	public Vector3 SkyBoxPosition {
		get {
			return _skyBoxTransform.position;
		}
		
		set {
			// Writes are dropped when the stage had no SkyBox item.
			if (this._skyBoxTransform == null)
				return;
			this._skyBoxTransform.position = value;
		}
	}
	
	public int GetThemeNum {
		get {
			return this._currentTheme;
		}
	}
	
	public string GetThemeStageName {
		get {
			// For theme 2, stage 5 this gives "2_5", the suffix used to build the stage's asset
			// names.
			return _currentTheme  + "_" + _currentStageNo;
		}
	}
	
	public string GetObjectSetDat {
		get {
			return this._objectSetDat;
		}
	}
	
	/// <summary>
	/// The lists are appended to, not reset, so ClearMap must run before another stage loads. If
	/// info loading fails, the empty "map" root stays and IsMap stays false.
	/// </summary>
	public void LoadStage (int themeName, int stageNo)
	{
		Debug.Log(themeName+"_"+stageNo);
		_mapRoot = new GameObject();
		_mapRoot.name = "map";
		
		_currentTheme = themeName;
		_currentStageNo = stageNo;
		
		_fogManger.Init(_currentTheme,_currentStageNo);
		
		//Load Map Infomations
		bool infoLoad = loadMapInfo ();
		if (!infoLoad) {
			Debug.LogError("Asset Map " + _currentTheme+"_" + _currentStageNo + " Data Load Fail !!! ");
			return;
		}
	
		// Building runs as a coroutine on GameCtrl.getinstance, so LoadStage returns before the
		// map exists; IsMap reports when it is done.
		GameCtrl.getinstance.StartCoroutine(startCreateMap());
		
	}

	private IEnumerator startCreateMap ()
	{
		// Order matters: createMapObject reads _colliderList filled by createRoad, and
		// removeColliderMesh strips meshes only after the pieces exist.
		yield return GameCtrl.getinstance.StartCoroutine(createRoad());
		yield return GameCtrl.getinstance.StartCoroutine(createMapObject());
		yield return GameCtrl.getinstance.StartCoroutine(removeColliderMesh());

		this._isMap = true;
	}
	
	/// <summary>
	/// Bundles recorded in _useAssetBundleDictionary are forgotten here, not unloaded.
	/// </summary>
	public void ClearMap ()
	{
		this._isMap = false;
		// Object.Destroy is deferred until the end of the frame, so the old map stays in the scene
		// until then.
		UnityEngine.Object.Destroy (_mapRoot);
		_pathList.Clear ();
		_createMaterialDictionary.Clear ();
		_mapObjectInfoList.Clear ();
		_mapRenderList.Clear ();
		_decoObjectList.Clear ();
		_colliderList.Clear ();
		_useAssetBundleDictionary.Clear ();
	}
	
	public bool IsMap {
		get {
			return this._isMap;
		}
	}
	
	/// <summary>
	/// Picks the collider piece closest to the given position, then toggles decorations by their
	/// stored piece number relative to it. Example: if the nearest piece is "10", decorations
	/// numbered 0–8 turn off, 9–24 turn on, and 25 and above keep their current state.
	/// </summary>
	public void UpdateActiveDecoration (Vector3 gameCrtPos)
	{
		GameObject gameCrt = null;
		for (int i=0;i<this._colliderList.Count;i++) {
			if (_colliderList [i].GameObject == null)
				continue;
			
			if (gameCrt == null) {
				gameCrt = _colliderList [i].GameObject;
			} else {
				float distance = Vector3.Distance (_colliderList [i].GameObject.transform.position, gameCrtPos);
				float oldDistance = Vector3.Distance (gameCrt.transform.position, gameCrtPos);
				if (distance < oldDistance) {
					gameCrt = _colliderList [i].GameObject;
				}
			}
		}
		if (gameCrt == null)
			return;
		int standardDecoNum = int.Parse (gameCrt.name);
		for (int i=0;i<_decoObjectList.Count;i++) {
			if (this._decoObjectList [i].GameObject == null)
				continue;
			
			GameObject crtObj = this._decoObjectList [i].GameObject;
			int crtDecoNum = int.Parse (this._decoObjectList [i].Info);
			if (crtDecoNum < standardDecoNum-1) {
				if (crtObj.activeSelf)
					crtObj.SetActive (false);
			} else if (crtDecoNum < standardDecoNum + _decoActiveDistance) {
				if (!crtObj.activeSelf)
					crtObj.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Loads the "map{theme}_{stage}" XML into _mapObjectInfoList, then the
	/// "objectSetdat{theme}_{stage}" text into _objectSetDat; a missing bundle or asset returns
	/// false.
	/// </summary>
	private bool loadMapInfo ()
	{
		// load Map Xml
		string mapXmlName = "map" + GetThemeStageName;
		AssetBundle mapXmlBundle = getAssetBundle (mapXmlName);
		if (mapXmlBundle == null || !mapXmlBundle.Contains (mapXmlName)) {
			Debug.LogError ("No have " + GetThemeStageName + " Asset or map xml !!! ");
			return false;
		}
		
		TextAsset mapObjText = mapXmlBundle.Load (mapXmlName) as TextAsset;
		XmlDocument mapXml = new XmlDocument ();
		mapXml.LoadXml (mapObjText.text);
		// Each mapobjectinfo node under the xml root becomes one entry.
		XmlNodeList mapObjectNodelist = Helper.Xml.GetXmlNodes (mapXml, "xml/mapobjectinfo");
		foreach (XmlNode node in mapObjectNodelist) {
			MapObjectInfo mapObjInfo = new MapObjectInfo ();
			mapObjInfo.LoadFromXmlNode (node);
			this._mapObjectInfoList.Add (mapObjInfo);
		}
		
		// GameObject사용한 ObjectSetDat로드
		string objectSetDatName = "objectSetdat" + GetThemeStageName;
		AssetBundle objectSetDatBundle = getAssetBundle (objectSetDatName);
		if (objectSetDatBundle == null || !objectSetDatBundle.Contains (objectSetDatName)) {
			Debug.LogError ("No have " + objectSetDatName + " Asset or map xml !!! ");
			return false;
		}
		
		TextAsset encodeText = objectSetDatBundle.Load (objectSetDatName) as TextAsset;
		// When the asset exists but does not load as text, a fixed built-in string is stored
		// instead and loading still succeeds.
		if (encodeText == null) {
			Debug.LogError("objectSetDat null");
			this._objectSetDat = "CKHRxLMlESKpw6cwp54bgPB07dH519g0xy2cgzEbCf8=";
			
		} else
			this._objectSetDat = encodeText.text;
		
		
		return true;
	}
	
	/// <summary>
	/// Instantiates every non-road item under "map_object" in one pass and yields once at the end,
	/// so all the work happens in a single frame.
	/// </summary>
	private IEnumerator createMapObject ()
	{
		GameObject mapObjectRoot = new GameObject ();
		mapObjectRoot.name = "map_object";
		mapObjectRoot.transform.parent = _mapRoot.transform;
		
		foreach (MapObjectInfo item in _mapObjectInfoList) {
			// Decorations start hidden and are tagged with their nearest collider number;
			// guard_1_R and guard_1_L are left active and untracked.
			if (item.Type == ObjectType.Decoration) {
				GameObject mapObj = loadGameObect (item);
				setTransform (mapObj, mapObjectRoot, item);
				item.GameObject = mapObj;
				
				MeshRenderer meshRenderer = mapObj.GetComponentInChildren<MeshRenderer> ();
				
				if (item.Material != string.Empty) {
					SetMeshRenderer(meshRenderer, item);
				}
				if(item.GameObject.name == "guard_1_R" || item.GameObject.name == "guard_1_L"){
					continue;
				}
				SetPositionNumber (item);
				item.GameObject.SetActive (false);
				this._decoObjectList.Add (item);
			} else if (item.Type == ObjectType.Light) {
				// Info is "Type_intensity[_r,g,b]". For example, "Point_1.5_1,0.8,0.6" gives a
				// point light with intensity 1.5 and color (1, 0.8, 0.6). Without the third part
				// the light keeps its default color.
				string[] infos = item.Info.Split(new char[]{'_'});
				LightType lightType = (LightType)Enum.Parse(typeof(LightType), infos[0]);
				float lightIntensity = float.Parse(infos[1], CultureInfo.InvariantCulture);
				
				GameObject go = new GameObject("Light");
				setTransform (go, mapObjectRoot, item);
				go.AddComponent<Light>();
				go.light.type = lightType;
				go.light.intensity = lightIntensity;
				// -33 sets every layer bit except bit 5, so objects on layer 5 are not lit by map
				// lights.
				go.light.cullingMask = -33;
				
				if(infos.Length >= 3){
					string colors = infos[2];
					float r = float.Parse(colors.Split(new Char[]{','})[0], CultureInfo.InvariantCulture);
					float g = float.Parse(colors.Split(new Char[]{','})[1], CultureInfo.InvariantCulture);
					float b = float.Parse(colors.Split(new Char[]{','})[2], CultureInfo.InvariantCulture);
					go.light.color = new Color(r,g,b);
				}
			} else if (item.Type == ObjectType.LensFlare) {
				// Info is "brightness_fadeSpeed", e.g. "0.8_3" sets brightness 0.8 and fade speed
				// 3; the prefab must carry a LensFlare component.
				float brightness = float.Parse(item.Info.Split(new char[]{'_'})[0], CultureInfo.InvariantCulture);
				float fedeSpeed = float.Parse(item.Info.Split(new char[]{'_'})[1], CultureInfo.InvariantCulture);
				GameObject flareObj = loadGameObect(item);
				setTransform (flareObj, mapObjectRoot, item);
				LensFlare lensFlare = flareObj.GetComponent<LensFlare>();
				lensFlare.brightness = brightness;
				lensFlare.fadeSpeed = fedeSpeed;
			} else if (item.Type == ObjectType.SkyBox) {
				// The sky root is an empty object; SkyBoxPosition moves it, and its children
				// follow.
				GameObject skyRoot = new GameObject (item.Name);
				setTransform (skyRoot, mapObjectRoot, item);
				this._skyBoxTransform = skyRoot.transform;
			} else if (this._skyBoxTransform != null && item.Type == ObjectType.SkyBoxChild) {
				GameObject childSkyObj = loadGameObect(item);
				setTransform (childSkyObj, this._skyBoxTransform.gameObject, item);
				
				MeshRenderer meshRend = childSkyObj.GetComponentInChildren<MeshRenderer> ();
				if (item.Material != string.Empty) {
					SetMeshRenderer (meshRend, item);
				}
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Builds collider and render pieces, orders the collider pieces by numeric name, derives the
	/// path from them and renames marker children.
	/// </summary>
	private IEnumerator createRoad ()
	{
		GameObject colliderRoot = new GameObject ();
		colliderRoot.name = "map_collider";
		colliderRoot.transform.parent = _mapRoot.transform;
		
		GameObject renderRoot = new GameObject ();
		renderRoot.name = "map_render";
		renderRoot.transform.parent = _mapRoot.transform;
		
		List<GameObject> mapColliderList = new List<GameObject> ();
		for(int i=0 ;i< _mapObjectInfoList.Count;i++){
			MapObjectInfo mapObjectInfo = _mapObjectInfoList[i];
			if (mapObjectInfo.Type == ObjectType.MapCollider) {
				GameObject mapCollider = loadGameObect (mapObjectInfo);
				setTransform (mapCollider, colliderRoot, mapObjectInfo);
				mapCollider.layer = (int)GameLayer.Stage;
				mapColliderList.Add (mapCollider);
				mapObjectInfo.GameObject = mapCollider;
				_colliderList.Add (mapObjectInfo);
				
				bool isNoGuard = false;
				// Info "-1" means the piece keeps none of its guards.
				if(mapObjectInfo.Info == "-1"){
					isNoGuard = true;
				}
				
				// Info lists one flag per guard index, joined by "_", and the appended "_-1" adds
				// one more index that is removed. Example: Info "3_0" gives ["3","0","-1"], so
				// Guard_0 is kept and renamed "Guard", while Guard_1 (flag "0") and Guard_2 ("-1")
				// are destroyed.
				string[] GuardInfo = (mapObjectInfo.Info+"_-1").Split(new Char[]{'_'});
				foreach(Transform childObj in mapCollider.GetComponentsInChildren<Transform>())
				{
					if(childObj.gameObject.name.Contains("Guard") )
					{
						if(isNoGuard){
							GameObject.Destroy(childObj.gameObject);
						}else{
							// Guard children must be named "<text>_<index>" with the index inside
							// the flag list, or int.Parse or the array lookup throws.
							int guardNo = int.Parse(childObj.gameObject.name.Split(new Char[]{'_'})[1]);
							string info = GuardInfo[guardNo];
							if(info == "-1" || info=="0"){
								GameObject.Destroy(childObj.gameObject);
							}else{
								childObj.gameObject.name="Guard";
							}
						}
					}
				}
				
			} else if (mapObjectInfo.Type == ObjectType.MapRender) {
				GameObject mapRender = loadGameObect (mapObjectInfo);
				setTransform (mapRender, renderRoot, mapObjectInfo);
				MeshRenderer meshRenderer = mapRender.GetComponentInChildren<MeshRenderer> ();
				
				if (mapObjectInfo.Material != string.Empty) {
					SetMeshRenderer (meshRenderer, mapObjectInfo);
				}
				mapObjectInfo.GameObject = mapRender;
				
				_mapRenderList.Add (mapObjectInfo);
			}
		}
		
		// Sorts in numeric order, not string order, so "10" comes after "9". At least one collider
		// piece is needed, since element 0 is read next.
		mapColliderList.Sort((GameObject lhs,GameObject rhs ) => {return int.Parse(lhs.name).CompareTo(int.Parse(rhs.name));});
		
		
		this._pathList.Add (mapColliderList [0].transform.position);
		for (int i=0;i<mapColliderList.Count;i++) {
			GameObject crtMapObject = mapColliderList[i];
			
			// Every collider piece must have a "Pt_E" child; it is removed at once after its
			// position is recorded.
			GameObject childObject = crtMapObject.transform.FindChild ("Pt_E").gameObject;
			this._pathList.Add (childObject.transform.position);
			UnityEngine.Object.DestroyImmediate (childObject);

			// Markers go by position. With 20 pieces, the road of index 4 becomes "Start", index
			// 12 becomes "Finish" and index 18 becomes "End". A piece lacking "Road" skips the
			// rest of the loop body, including the Dead layer step.
			if (i == 4) {
				Transform roadTrans = crtMapObject.transform.FindChild("Road");
                if (roadTrans == null)
                    continue;

				GameObject roadObj = roadTrans.gameObject;
                roadObj.name = "Start";
			}
			if(i==mapColliderList.Count-8){
                Transform roadTrans = crtMapObject.transform.FindChild("Road");
                if (roadTrans == null)
                    continue;
                
				GameObject roadObj = roadTrans.gameObject;
                roadObj.name = "Finish";
			}
			
			if(i==mapColliderList.Count-2){
                Transform roadTrans = crtMapObject.transform.FindChild("Road");
                if (roadTrans == null)
                    continue;
                
				GameObject roadObj = roadTrans.gameObject;
                roadObj.name = "End";
			}
			
			if (crtMapObject != null) {
				
				// The "Dead" child is moved to the StageDead layer.
				Transform deadTrans = crtMapObject.transform.FindChild("Dead");
				if(deadTrans == null)
					continue;
				deadTrans.gameObject.layer = (int)GameLayer.StageDead;
			}
		}
		yield return null;
	}
	
	public bool getMaterialAlpha {
		get {
			return this._materialAlpha;
		}
	}
	
	/// <summary>
	/// Alpha mode puts a "MapAlpha" instance on every render mesh, one per set of textures, so
	/// items with the same textures share it. Turning the mode off reapplies each item's own
	/// material.
	/// </summary>
	public void ChangeMapRenderMaterial (bool isAlphaMode)
	{
		// A call with the current mode does nothing, so materials are reassigned only when the
		// mode changes.
		if (this._materialAlpha == isAlphaMode)
			return;
		
		this._materialAlpha = isAlphaMode;
		
		foreach (MapObjectInfo item in this._mapRenderList) {
			MeshRenderer itemMeshRend = item.GameObject.GetComponentInChildren<MeshRenderer> ();
			if (isAlphaMode) {
				string alphaKey = "MapAlpha" + item.Textures;
				if (!this._createMaterialDictionary.ContainsKey (alphaKey)) {
					Material renderMaterial = Resources.Load ("Materials/MapAlpha") as  Material;
					Material createMaterial = new Material (renderMaterial);
					this._createMaterialDictionary.Add (alphaKey, createMaterial);
				}
				
				Material mat = this._createMaterialDictionary [alphaKey];
				// Texture strings of two or fewer characters are treated as empty.
				if (item.Textures.Length > 2) {
					string[] textures = item.Textures.Split (new char[]{'|'});
					for (int i=0; i<textures.Length; i++) {
						string[] texinfo = textures [i].Split (new char[]{','});
						
						string texKey = texinfo [0];
						string texName = texinfo [1];
						mat.SetTexture (texKey, loadTexture (texName));
					}
				}
				
				itemMeshRend.material = mat;
				continue;
			}
			
			if (item.Material != string.Empty) {
				SetMeshRenderer (itemMeshRend, item);
			}
		}
	}
	
	/// <summary>
	/// Replaces the decoration's XML Info with the name of the nearest collider piece; with no
	/// colliders, Info is left unchanged.
	/// </summary>
	private void SetPositionNumber (MapObjectInfo mapObjectInfo)
	{
		if (mapObjectInfo.Type != ObjectType.Decoration)
			return;
		
		GameObject gameCrt = null;
		for (int i=0;i<this._colliderList.Count;i++) {
			if (gameCrt == null) {
				gameCrt = _colliderList [i].GameObject;
			} else {
				float distance = Vector3.Distance (_colliderList [i].GameObject.transform.position, mapObjectInfo.GameObject.transform.position);
				float oldDistance = Vector3.Distance (gameCrt.transform.position, mapObjectInfo.GameObject.transform.position);
				if (distance < oldDistance) {
					gameCrt = _colliderList [i].GameObject;
				}
			}
		}
		if (gameCrt != null) {
			mapObjectInfo.Info = gameCrt.name;
		}
	}
	
	/// <summary>
	/// One material instance is cached per material name and textures, and shared by every object
	/// using both.
	/// </summary>
	private void SetMeshRenderer (MeshRenderer meshRenderer, MapObjectInfo mapObjectInfo)
	{
		// Example: material "road" with textures "_MainTex,r01" is cached under
		// "road_MainTex,r01".
		string matKey = mapObjectInfo.Material + mapObjectInfo.Textures;
		if (!this._createMaterialDictionary.ContainsKey (matKey)) {
			Material renderMaterial = Resources.Load ("Materials/" + mapObjectInfo.Material) as  Material;
			Material createMaterial = new Material (renderMaterial);
			this._createMaterialDictionary.Add (matKey, createMaterial);
		}
		
		Material mat = this._createMaterialDictionary [matKey];
		// Textures are "key,name|key,name". For example, "_MainTex,road01|_BumpMap,road01_n" fills
		// two shader slots from the "Texture" bundle.
		if (mapObjectInfo.Textures.Length > 2) {
			string[] textures = mapObjectInfo.Textures.Split (new char[]{'|'});
			for (int i=0; i<textures.Length; i++) {
				string[] texinfo = textures [i].Split (new char[]{','});
				
				string texKey = texinfo [0];
				string texName = texinfo [1];
				mat.SetTexture (texKey, loadTexture (texName));
			}
		}
		
		meshRenderer.material = mat;
	}
	
	/// <summary>
	/// Copies name and pose from the entry; position and rotation are set in world space, scale in
	/// local space. Pieces placed under "map_collider" get their colliders before they are
	/// parented.
	/// </summary>
	private void setTransform (GameObject obj, GameObject rootObj, MapObjectInfo mapObjectInfo)
	{
		obj.name = mapObjectInfo.Name;
		if (rootObj.name == "map_collider") {
			setCollider (obj);
		}
		obj.transform.parent = rootObj.transform;
		obj.transform.position = mapObjectInfo.Position;
		obj.transform.rotation = mapObjectInfo.Rotation;
		obj.transform.localScale = mapObjectInfo.Scale;
	}
	
	private void setCollider (GameObject go)
	{
		Transform[] childs = go.GetComponentsInChildren<Transform> ();
		int len = childs.Length;
		// Index 0 is the root itself, so only descendants are marked static, put on the Stage
		// layer and given a MeshCollider if they lack one.
		for (int i=1; i<len; i++) {
			GameObject obj = childs [i].gameObject;
			obj.isStatic = true;
			obj.layer = (int)GameLayer.Stage;

			if (obj.GetComponent<MeshCollider> () == null) {
				obj.AddComponent<MeshCollider> ();
			}
		}
	}
	
	private AssetBundle getAssetBundle (string name)
	{
		// The bundle is fetched from the AssetBundleManager on every call; only the name is
		// recorded for this map.
		AssetBundle ab = _assetBundleManager.GetAssetBundle (name);
		if (!_useAssetBundleDictionary.ContainsKey (name)) {
			_useAssetBundleDictionary.Add (name, ab);
		}
		return ab;
	}
	/// <summary>
	/// Chooses the bundle by item type: "Collider", "Render", or "Environment" for decorations,
	/// flares and sky items. It then instantiates the prefab named in the entry.
	/// </summary>
	private GameObject loadGameObect (MapObjectInfo mapObjectInfo)
	{
		AssetBundle assetBundle = null;
		if (mapObjectInfo.Type == ObjectType.MapCollider) {
			assetBundle = getAssetBundle ("Collider");
		} else  if (mapObjectInfo.Type == ObjectType.MapRender) {
			assetBundle = getAssetBundle ("Render");
		} else if (mapObjectInfo.Type == ObjectType.Audio) {
		} else if (mapObjectInfo.Type == ObjectType.Decoration) {
			assetBundle = getAssetBundle ("Environment");
		} else if (mapObjectInfo.Type == ObjectType.Item) {
		} else if (mapObjectInfo.Type == ObjectType.LensFlare) {
			assetBundle = getAssetBundle("Environment");
		} else if (mapObjectInfo.Type == ObjectType.SkyBox) {
			assetBundle = getAssetBundle ("Environment");
		} else if (mapObjectInfo.Type == ObjectType.SkyBoxChild) {
			assetBundle = getAssetBundle ("Environment");
		}

		
		return UnityEngine.Object.Instantiate (assetBundle.Load (mapObjectInfo.Prefab)) as GameObject;
	}
	private Texture loadTexture (string name)
	{
		AssetBundle assetBundle = getAssetBundle ("Texture");
		
		return assetBundle.Load (name) as Texture;
	}
	private void unloadMapAssetBundles ()
	{
		// Unload(true) also destroys every asset already loaded from these bundles.
		foreach (AssetBundle ab in _useAssetBundleDictionary.Values) {
			if (ab != null) {
				ab.Unload (true);
			}
		}
	}
	
	/// <summary>
	/// Removes the MeshRenderer and MeshFilter components from each collider piece and its
	/// descendants, so the pieces still collide but are no longer drawn.
	/// </summary>
	private IEnumerator removeColliderMesh ()
	{
		GameObject mapCollider = GameObject.Find ("map_collider");
		Transform[] transforms = mapCollider.GetComponentsInChildren<Transform>();
		for (int i=0; i< transforms.Length; i++) {
			// Only direct children of "map_collider" pass this check, and their
			// GetComponentsInChildren calls cover deeper levels. The root itself fails it because
			// its parent is "map".
			if (transforms [i].transform.parent.gameObject == mapCollider.gameObject) {
				MeshRenderer[] meshRenderers  = transforms [i].gameObject.GetComponentsInChildren<MeshRenderer> ();
				for (int j=0; j< meshRenderers.Length; j++) {
					GameObject.Destroy (meshRenderers [j]);
				}
				MeshFilter[] meshFilters  = transforms [i].gameObject.GetComponentsInChildren<MeshFilter> ();
				for (int j=0; j< meshFilters.Length; j++) {
					GameObject.Destroy (meshFilters [j]);
				}
			}
		}
		yield return null;
	}
}
