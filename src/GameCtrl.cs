/*
 * Runs one stage of a path-following runner. After the map loads, it decodes the stage's object
 * set and places items and monsters along the spline. Each frame it moves this object to a
 * normalized position on the path, rolls it by the player's angle, and raycasts down to place the
 * player or change the game step. The step property acts as the state machine, and every
 * assignment triggers player, tween, UI or end-of-run side effects. Update reads input and places
 * the player, LateUpdate advances progress and the camera, and item effects run as coroutines that
 * poll ItemManager every 0.2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using System.Linq;
using Assets.Scripts.Model;

/// <summary>
/// Method : GameCtrl
/// Desc : 게임 진행에 관한 클래스
/// </summary>
public class GameCtrl : MonoBehaviour {

	public enum DIRECTION
	{
		NORMAL = -1,
		LEFT = 0,
		RIGHT = 1
	}

	/// <summary>
	/// Numeric order matters: code compares steps with &gt;= GAMECOMPLETE and &lt; FALL. So
	/// GAMECOMPLETE, GAMEEND, FALL and GAMEOVER all count as finished-run steps, and inserting or
	/// renumbering a value changes those checks.
	/// </summary>
	public enum STEP
	{
		NONE = -1,
		STAND = 0,
		RUN = 1,
		JUMP = 2,
		MISS = 3,
		BACK = 4,
		GAMECOMPLETE = 5,
		GAMEEND = 6,
		FALL = 7,
		GAMEOVER = 8
	}
	/// <summary>
	/// Game Manager
	/// </summary>
	[System.NonSerialized]
	private static GameCtrl	s_ins;
	/// <summary>
	/// Returns the instance set in Awake, or searches the scene when it is unset or the stored
	/// object was destroyed, since Unity's overloaded bool treats a destroyed object as false.
	/// Throws if no GameCtrl exists.
	/// </summary>
	public static GameCtrl getinstance
	{
		get {
			if( !s_ins )
			{
				s_ins = FindObjectOfType( typeof(GameCtrl) ) as GameCtrl;
				
				if (!s_ins)
				{
					throw new System.Exception( "GameCtrl 는 싱글턴 클래스 입니다. GameCtrl.getinstance 를 통해 사용하세요." );
				}
			}
			return s_ins;
		}
	}

	/// <summary>
	/// Backing field of step; write through the step property so the per-step side effects run.
	/// </summary>
	private STEP _step = STEP.NONE;

	/// <summary>
	/// 플레이어 제어
	/// </summary>
	private PlayerControl _player;
	private CameraControl _camera;

	private bool didInit = false;
	/// <summary>
	/// Seconds accumulated in Update since the step left NONE; handed to the UI's gameReady each
	/// frame.
	/// </summary>
	private float step_timer = 0;

	/// <summary>
	/// iTween ValueTo argument tables built once in Init: jumpHash rises from 0 to jumpForce over
	/// 30% of jumpTime, and landHash falls back over the other 70%. shakeHash drives the camera
	/// shake.
	/// </summary>
	private Hashtable jumpHash;
    private Hashtable landHash;
    private Hashtable shakeHash;

	/// <summary>
	/// Normalized progress along GameConf.path, 0 at the start and 1 at the end, advanced in
	/// pathManager and clamped in FindPath.
	/// </summary>
	private float pathPosition = 0.0f;
	/// <summary>
	/// Offset of the player from the ground hit point, written by the jump tween callback and reset
	/// to 0 whenever the step is set to RUN.
	/// </summary>
	private float jumpHeight = 0.0f;
	private float jumpForce = 0.0f;
	private float jumpTime = 0.0f;
	/// <summary>
	/// World length of the map, used to turn a per-second speed into a change of pathPosition.
	/// </summary>
	private float total_distance = 0.0f;
	private float _effectVolume = 0.0f;

	// 아이템 매니저
	private ItemManager _itemMng = null;
	// 아이템 드로어블 클래스
	private ItemDraw _itemDrawble = null;
	// 이전 방향을 유지시키기 위한 임시변수
	private Vector3 _beforeV = Vector3.zero;
	/// <summary>
	/// Last transform position and the unit direction of the last nonzero move, both kept by
	/// UpdateMoveDirection.
	/// </summary>
	private Vector3 _prevPosition = Vector3.zero;
	private Vector3 _moveDirection = Vector3.zero;

	private bool bool_touch = false;
	/// <summary>
	/// True from the jump apex until landing; lets DetectJump buffer a press made just before
	/// touchdown.
	/// </summary>
	private bool bool_land = false;

    /// <summary>
    /// Buffered jump request, consumed in jumpComplete when the landing finishes.
    /// </summary>
    private bool _nextJump = false;

    /// <summary>
    /// Continue popups already offered this run; the GAMEOVER step offers at most two.
    /// </summary>
    private int continueCount = 0;
    /// <summary>
    /// Monster Material List
    /// </summary>
    public Dictionary<string, Material> _monsterMaterialDictionary = null;

    /// <summary>
    /// Warning Check Object List
    /// </summary>
    private List<GameObjectBase> _warningObjList = null;

	// UI Manager
    public UIRoot UIRoot;
    public UISprite Button;
    public UISprite ButtonBG;
    private GameUIManager _uiManager = null;
    //맵 매니저
    private MapManager MapManager;
    private TouchInputManager TouchInputManager;

    public ItemManager itemManager
    {
        get { return _itemMng; }
    }

	// Use this for initialization
	public void LevelLoadingComplete()
	{
        // Requires an object tagged gameUI carrying GameUIManager, otherwise GetComponent is
        // called on null and throws.
        _uiManager = GameObject.FindGameObjectWithTag( "gameUI" ).GetComponent<GameUIManager>();
	    this.MapManager = new MapManager(StateManager.getinstance.getAssetBundleManager);
        this.TouchInputManager = new TouchInputManager();
        this.TouchInputManager.SetUI(UIRoot, Button, ButtonBG);
        // Invoke calls LoadStage by name after 0.2 s, so renaming that method silently stops the
        // stage from loading.
        Invoke("LoadStage", 0.2f);
	}

	private void LoadStage()
	{
        // Loads the theme and stage chosen in GameConf and puts the map root on the Stage layer
        // before Init waits for the map to be ready.
        this.MapManager.LoadStage(GameConf.theme, GameConf.stage);
        this.MapManager.GetMapRoot().layer = (int)GameLayer.Stage;
		StartCoroutine( Init () );
	}

	/// <summary>
	/// Until this coroutine finishes, _player, _camera, _itemMng and _itemDrawble are still null;
	/// it first waits frame by frame for MapManager.IsMap.
	/// </summary>
	public IEnumerator Init()
	{
		// didInit lets the body run only once; later starts exit at once.
		if (didInit)
		{
			yield break;
		}
        while(!this.MapManager.IsMap) yield return null;
		// Resets timeScale so the run starts at normal speed whatever value it had before.
		Time.timeScale = 1;

		_effectVolume = 1.0f;

		string objSet = string.Empty;
		try
		{
		    objSet = PUtil.Decrypt(this.MapManager.GetObjectSetDat, GameConf.privateKey);
		}
		catch(System.Exception ex)
		{
			Debug.LogError("GetObjectSetDat : " + ex.ToString());
            // When decrypting the object set throws, the error is logged and a set with an empty
            // obj list is used, so the stage loads with no items or monsters.
            objSet = "{\"ver\":0,\"obj\":[]}";
        }

        GameConf.setMonData();
        // Publishes the map's path points through GameConf so FindPath, the camera code and
        // ItemDraw share one spline.
        GameConf.path = this.MapManager.GetPathList;
		GameConf.item = JsonFx.Json.JsonReader.Deserialize<List_Object>( objSet );

		jumpForce = GameConf.jHeight;
		// Seconds a whole jump lasts: jump distance over the boosted run speed. For example,
		// jDistance 6, ruSpeed 10 and jumpAdd 1.5 give 0.4 s, split below into 0.12 s up and 0.28
		// s down.
		jumpTime = (GameConf.jDistance / (GameConf.ruSpeed * GameConf.jumpAdd));
		total_distance = GameConf.totalMapLength;
		_beforeV = Vector3.zero;
		step_timer = 0;
		// Starts five unit distances into the path rather than at 0.
		pathPosition = 0.0f + (5.0f * GameConf.unitDist);
		jumpHeight = 0.0f;
		bool_touch = false;
		bool_land = false;


		// Requires a Player-tagged object with PlayerControl and a main camera with CameraControl.
		_player = GameObject.FindGameObjectWithTag("Player").GetComponent< PlayerControl >();
		_camera = Camera.main.gameObject.GetComponent< CameraControl >();

        // Jump Hash
        this.jumpHash = new Hashtable();
        this.jumpHash.Add("from", 0.0f);
        this.jumpHash.Add("to", this.jumpForce);
        this.jumpHash.Add("time", this.jumpTime * 0.3f);
        this.jumpHash.Add("loopType", iTween.LoopType.none);
        // iTween calls onupdate and oncomplete by method name on this gameObject, so
        // jumpUpdateCallBack and jumpComplete must keep their names.
        this.jumpHash.Add("onupdate", "jumpUpdateCallBack");
		this.jumpHash.Add("oncomplete", "jumpComplete");
        this.jumpHash.Add("easetype", iTween.EaseType.easeOutCubic);
        // Land Hash
        this.landHash = new Hashtable();
        this.landHash.Add("from", this.jumpForce);
        this.landHash.Add("to", 0.0f);
        this.landHash.Add("time", this.jumpTime * 0.7f);
        this.landHash.Add("loopType", iTween.LoopType.none);
        this.landHash.Add("onupdate", "jumpUpdateCallBack");
        this.landHash.Add("oncomplete", "jumpComplete");
        this.landHash.Add("easetype", iTween.EaseType.easeInCubic);
        // Shake Hash
        this.shakeHash = new Hashtable();
        this.shakeHash.Add("from", -0.3f);
        this.shakeHash.Add("to", 0.0f);
        this.shakeHash.Add("time", 0.3f);
        this.shakeHash.Add("loopType", iTween.LoopType.none);
        this.shakeHash.Add("onupdate", "shakeUpdateCallBack");
        // No oncomplete here: the shake only settles from -0.3 to 0 over 0.3 s.
        this.shakeHash.Add("easetype", iTween.EaseType.easeOutBounce);
        // ItemManager
        _itemMng = new ItemManager();
		_itemDrawble = new ItemDraw( GameConf.path );
		// Makes the drawn objects a sibling of this controller rather than a child, so they do not
		// move with the path follower.
		_itemDrawble.getGameObject().transform.SetParent(this.transform.parent);

        // 데이타 기반으로 3D Object 로드.
        int itemTotCnt = GameConf.item.length;
        for( int idx=0; idx < itemTotCnt; idx++ )
        {
            _itemDrawble.objAlign( GameConf.item.getObjectInfoAt( idx ) );
        }

        _monsterMaterialDictionary = new Dictionary<string, Material>();

        _warningObjList = new List<GameObjectBase>();

        // Builds the warning list and, once per distinct monster name, a shield material: a copy
        // of Materials/ShieldNoFlicker carrying that monster's main texture, later returned by
        // GetMonsterMaterial.
        foreach (Transform t in _itemDrawble.getMonsterGO.transform)
        {
            GameObject obj = t.gameObject;
            GameObjectBase objComponent = obj.GetComponent<GameObjectBase>();
            // Added before the null check, so the list can hold null entries; UpdateWarningCheck
            // skips them.
            _warningObjList.Add(objComponent);

            if (objComponent == null)
                continue;

            if (!_monsterMaterialDictionary.ContainsKey(obj.name))
            {
                // GetComponentInChildren ignores inactive objects by default, so the monster is
                // switched on while its renderer is read and switched off again afterwards.
                obj.SetActive(true);
                Material shieldmaterial = Resources.Load("Materials/ShieldNoFlicker") as Material;
                Material newMaterial = new Material(shieldmaterial);
                Renderer renderer = obj.GetComponentInChildren<Renderer>();
                if (renderer != null)
                {
                    Texture texture = renderer.material.GetTexture("_MainTex");
                    newMaterial.SetTexture("_MainTex", texture);
                    // A name whose object has no Renderer gets no entry here.
                    _monsterMaterialDictionary.Add(obj.name, newMaterial);
                }
                obj.SetActive(false);
            }

        }
        

		_uiManager.score = 0;
		_uiManager.gold = 0;

		didInit = true;
	}

    public bool isMapLoaded
    {
        get { return MapManager.IsMap; }
    }

	public void gameStart()
    {
        // STAND gives the ready pose, slow intro movement and the intro camera; playStart switches
        // to RUN after GameConf.readyTime seconds.
        this.step = STEP.STAND;
        Invoke("playStart", GameConf.readyTime);
    }

	private void playStart()
	{
        // Marks the UI as started and starts GameConf's run; from RUN on, DetectKeys accepts
        // input.
        _uiManager.gameState = GameUIManager.STATE.START;
		GameConf.gameStart();
		bool_touch = true;
        this.step = STEP.RUN;
	}

	void OnDrawGizmos()
    {
        // Draws GameConf.path in the editor's Scene view.
        iTween.DrawPath(GameConf.path, Color.blue);
	}

    void Awake()
    {
        // Claims the singleton slot during Awake, before Start runs, so getinstance needs no scene
        // search afterwards.
        s_ins = this;
    }

	// Use this for initialization
	void Start()
    {
		LevelLoadingComplete();
	}

	public void rePlay()
	{
		// Returns to STAND at path position 0 and resets player, camera, jump height and the step
		// timer; items and monsters are not touched here.
		this.step = STEP.STAND;
		jumpHeight = 0;
		step_timer = 0;
		_player.reset();
		_camera.reset();
		pathPosition = 0;
	}

	public void itemActive( OBJECT_NUM obj, float time = -1 )
	{
		// The item is registered with ItemManager first; when addItem returns true, no effect
		// below is applied. time defaults to -1 and is passed on unchanged.
		if ( _itemMng.addItem( obj, time ) == true )
		{
			return;
		}

		// 아이템 효과
		switch( obj )
		{
        case OBJECT_NUM.COIN_BRONZE:
			_uiManager.gold += 5;
			break;
		case OBJECT_NUM.COIN_SILVER:
			_uiManager.gold += 10;
			break;
		case OBJECT_NUM.COIN_GOLD:
			_uiManager.gold += 30;
			break;
		case OBJECT_NUM.STAR_GOLD:
		        // Star scores scale with GameConf.selectStep: a gold star at selectStep 2 adds 200
		        // and a bronze star adds 20.
		        _uiManager.score += 100 * GameConf.selectStep;
			break;
		case OBJECT_NUM.STAR_SILVER:
		        _uiManager.score += 50 * GameConf.selectStep;
			break;
		case OBJECT_NUM.STAR_BRONZE:
		        _uiManager.score += 10 * GameConf.selectStep;
			break;
        case OBJECT_NUM.ITEM_MAGNET:
        case OBJECT_NUM.ITEM_MULTI:
        case OBJECT_NUM.ITEM_SHIELD:
				// Magnet, multi and shield are handed to the player and get a cooldown icon on the
				// UI.
				_player.itmeActive( obj );
				_uiManager.AddCooltime(obj);
			break;

		case OBJECT_NUM.ITEM_BOOSTER:
			_player.itmeActive( obj );
            _uiManager.SetDashMode(true);
            StateManager.getinstance.data.achievStep3(1f);
            GameConf.ruSpeed = GameConf.transRuSpeed;
            // The booster forces the JUMP step, which gives jump speed and starts a jump tween.
            // OnHero_Booster sets RUN (unless the run has ended) and the normal speed again once the
            // booster time runs out.
            this.step = STEP.JUMP;
			_uiManager.AddCooltime(obj);
		break;

		}
	}

	public void ItemSC( string fnc )
	{
		// StartCoroutine with a string finds a coroutine method on this component by name, which
		// lets outside code start the private On... coroutines below; a wrong name starts nothing.
		StartCoroutine( fnc );
	}

    public void ItemDeactive(OBJECT_NUM on, OBJECT_NUM[] arr_on)
    {
        // Once the run has finished, expiring items are left as they are.
        if( step >= STEP.GAMECOMPLETE )
        {
            return;
        }
        // Item 효과 끝날 때. 그 다음 아이템이 있다면.
        _player.itmeDeActive( on );
        if( arr_on == null || arr_on.Length < 1 )
        {
            return;
        }
        for( int idx=0; idx < arr_on.Length; idx++ )
        {
            _player.itmeActive( arr_on[ idx ]);
        }
    }

    public Material GetMonsterMaterial(string objName)
    {
        // The indexer throws KeyNotFoundException for a name Init did not cache.
        return _monsterMaterialDictionary[objName];
    }

    
    public int GetThemeNum()
    {
        return MapManager.GetThemeNum;
    }
    public string GetThemeStageName()
    {
        return MapManager.GetThemeStageName;
    }

	// Update is called once per frame
	void Update()
    {
        if (this.step == STEP.NONE)
            return;

		step_timer += Time.deltaTime;
		_uiManager.gameReady(step_timer);
		// Counts the item timer toward zero; only a value at or below zero snaps to 0, so it can
		// dip below 0 for one frame. For example, 0.01 with a 0.02 s frame becomes -0.01, then 0.
		_itemMng.time = (_itemMng.time <= 0 ? 0 : _itemMng.time - Time.deltaTime);

        // Order matters: touch input is polled before DetectKeys reads InputType, and FindPath
        // moves this transform before UpdateMoveDirection measures the move.
        this.TouchInputManager.Update();
        this.MapManager.UpdateActiveDecoration(transform.position);
        FindPath();
        UpdateMoveDirection();
        DetectKeys();
        UpdateWarningCheck();
	}

	private void UpdateMoveDirection()
	{
		// Updates only when the position changed, so a still frame keeps the previous direction
		// instead of normalizing a zero vector.
		if ( _prevPosition != this.gameObject.transform.position )
		{
			_moveDirection = (this.gameObject.transform.position - _prevPosition);
			_moveDirection.Normalize();
			_prevPosition = this.gameObject.transform.position;
		}
	}

	private void UpdateWarningCheck()
	{
		// Warnings run only in Easy mode with selectStep 1 or less, and are off while a booster or
		// shield is active. warningStep is cleared each frame and then raised to 1 or 2.
		if ( GameConf.selectStep > 1 ) return;
        if (_uiManager.gameMode != GameMode.Easy) return;
		_uiManager.warningStep = 0;
        if (_itemMng.contain(OBJECT_NUM.ITEM_BOOSTER) || _itemMng.contain(OBJECT_NUM.ITEM_SHIELD))
            return;
        for ( int idx=0; idx < _warningObjList.Count; idx++ )
        {
            GameObjectBase obj = _warningObjList[ idx ];
            if (obj == null) continue;
            if ( !obj.gameObject.activeSelf ) continue;
            
            // A monster counts when it lies ahead within warningPathRatio of progress and its
            // angle around the path is close to the player's.
            if ( obj.pathPosition >= pathPosition &&
                 obj.pathPosition < (pathPosition + GameConf.warningPathRatio) )
            {
                // C# % keeps the sign of the left side, so both angles stay within -360..360. The
                // second test covers wrap-around: with Ox 350, Px 15 and warningRadius 30, the
                // first test gives 365, but Ox-360+Px gives 5, so it warns.
                float Ox = (obj.GetX_Axis % 360);
                float Px = (_player.x_Axis % 360);
                if ( Mathf.Abs(Ox+Px) < GameConf.warningRadius ||
                     Mathf.Abs(Ox-360+Px) < GameConf.warningRadius )
                {
                    if (_uiManager.warningStep == 0)
                    {
                        _uiManager.warningStep = 1;
                    }

                    // Monsters within warning2StepRatio ahead raise the level to 2. Level 1 is
                    // written only from 0, so a later monster never lowers a 2 back to 1.
                    if ( obj.pathPosition >= pathPosition &&
                         obj.pathPosition < (pathPosition + GameConf.warning2StepRatio) )
                    {
                        _uiManager.warningStep = 2;
                    }
                }
            }
        }
	}

	public Vector3 getMoveDirection
	{
		get { return _moveDirection; }
	}

	public void DetectJump( int type )
	{
        // Type 0 is a press and 1 a release, as DetectKeys passes them. A press made while landing
        // with jumpHeight between 0.001 and 0.4 is buffered in _nextJump, even if the checks below
        // refuse the jump.
        if( bool_land &&
            jumpHeight < 0.4f && jumpHeight > 0.001f )
            _nextJump = true;

        // Ignored while the UI state is PAUSE or lower, during a booster, or outside RUN and JUMP.
        if (_uiManager.gameState <= GameUIManager.STATE.PAUSE ||
            _itemMng.contain(OBJECT_NUM.ITEM_BOOSTER) ||
            (step != STEP.RUN && step != STEP.JUMP) )
            return;

        bool_touch = type != 0;
		// Only a press starts a jump, and only while _player.getJumpState is true; assigning JUMP
		// starts the rise tween.
		if( _player.getJumpState == false || type != 0 )
		{
			return;
		}
        this.step = STEP.JUMP;
    }

	void DetectKeys()
	{
        // The editor uses Space and the arrow keys; Windows player, Android and iPhone read
        // TouchInputManager.InputType; other platforms get no input. Left and right store
        // _beforeV, which FindPath uses to steer a fall.
        if (step != STEP.RUN && step != STEP.JUMP)
            return;

		switch( Application.platform )
		{
        case RuntimePlatform.WindowsEditor:
			if( Input.GetKeyDown( KeyCode.Space ) )
			{
				DetectJump( 0 );
			}
			else if( Input.GetKeyUp( KeyCode.Space ) )
			{
				DetectJump( 1 );
			}
			if( Input.GetKey( KeyCode.LeftArrow ) )
			{
				_beforeV = Vector3.left;
				_player.run_left( 1f );
			}
			else if( Input.GetKey( KeyCode.RightArrow ) )
			{
				_beforeV = Vector3.right;
				_player.run_right( 1f );
			}
			else
			{
				// With no steering key, the player runs straight only when getJumpState is true.
				if( _player.getJumpState == true )
				{
					_beforeV = Vector3.forward;
					_player.run();
				}
			}
			break;
		case RuntimePlatform.WindowsPlayer:
            switch (this.TouchInputManager.InputType)
            {
		        case InputType.Jump:
			        DetectJump(0);
			break;
                case InputType.JumpRelease:
                    DetectJump(1);
                break;
                case InputType.Left:
					_beforeV = Vector3.left;
					_player.run_left( 1f );
				break;
				case InputType.Right:
					_beforeV = Vector3.right;
					_player.run_right( 1f );
				break;
                case InputType.None:
					if( _player.getJumpState )
					{
						_beforeV = Vector3.forward;
						_player.run();
					}
                break;
            }
			break;
		case RuntimePlatform.Android:
			switch (this.TouchInputManager.InputType)
            {
		        case InputType.Jump:
			        DetectJump(0);
			break;
                case InputType.JumpRelease:
                    DetectJump(1);
                break;
                case InputType.Left:
                    _beforeV = Vector3.left;
                    _player.run_left( 1f );
                break;
                case InputType.Right:
                    _beforeV = Vector3.right;
                    _player.run_right( 1f );
                break;
                case InputType.None:
                    if( _player.getJumpState )
					{
						_beforeV = Vector3.forward;
						_player.run();
					}
                break;
            }
			break;
        case RuntimePlatform.IPhonePlayer:
            switch (this.TouchInputManager.InputType)
            {
                case InputType.Jump:
                    DetectJump(0);
                    break;
                case InputType.JumpRelease:
                    DetectJump(1);
                break;
                case InputType.Left:
                    _beforeV = Vector3.left;
                    _player.run_left( 1f );
                break;
                case InputType.Right:
                    _beforeV = Vector3.right;
                    _player.run_right( 1f );
                break;
                case InputType.None:
                    if (_player.getJumpState == true)
                    {
                        _beforeV = Vector3.forward;
                        _player.run();
                    }
                break;
            }
            break;
        }
	}

	/// <summary>
	/// 맵 경로를 탐색하여 플레이어가 경로를 따라갈 수 있도록 함.
	/// </summary>
	public void FindPath()
	{
		// Clamped so PointOnPath always gets a value in 0..1, even when pathPosition overshoots 1.
		float clampedPosition = Mathf.Clamp( pathPosition, 0.0f, 1.0f );

		if (!_itemMng.contain(OBJECT_NUM.ITEM_BOOSTER) && !_itemMng.contain(OBJECT_NUM.ITEM_SHIELD))
		{
			//Rotate image - anti clockwise
			_uiManager.UpdateRotate(this._player.s_Axis);
		}
		//Find position on path
		Vector3 TargetPosition = iTween.PointOnPath (GameConf.path, clampedPosition);
		
		//Find second position on path
		Vector3 lookAtPosition = iTween.PointOnPath (GameConf.path, clampedPosition + GameConf.lookAheadAmount);
		
        //Set the skybox position
		MapManager.SkyBoxPosition = TargetPosition;
		//Set position
		this.transform.position = TargetPosition;

		//Get second look position, so player is looking down the path
		this.transform.LookAt (lookAtPosition);

		// LookAt can add roll. Keeping only pitch and yaw, then rolling by _player.x_Axis degrees
		// about forward, sets this transform at the player's angle around the path.
		var x = transform.eulerAngles.x;
		var y = transform.eulerAngles.y;
		this.transform.eulerAngles = new Vector3 (x, y, 0);
		this.transform.Rotate (Vector3.forward * _player.x_Axis);
		// Down in the rolled frame, so the ray points at the surface under the player's current
		// angle.
		Vector3 pos_Ray_Direction = this.transform.TransformDirection( Vector3.down );
		
		RayData data = PUtil.RaycastHitPoz(this.transform, pos_Ray_Direction);

		// While falling, the player drifts along the last move direction plus the last steering
		// direction, and no landing or zone checks run.
		if( this.step == STEP.FALL )
		{
            Vector3 moveDirection = getMoveDirection + this.transform.TransformDirection( _beforeV );
            _player.fallTranslate( moveDirection, pos_Ray_Direction );
        }
        else if (data.zoneType != string.Empty)
        {
            
            // On a Guard zone, a second ray tilted 30° about forward decides the push: left at 1.5
            // on Dead, right at 1.5 on any other non-empty zone. The roll and ray are then rebuilt
            // with the new x_Axis before the player is placed.
            if (!_itemMng.contain(OBJECT_NUM.ITEM_BOOSTER) && _player.getJumpState && data.zoneType == "Guard")
            {
                Vector3 pos_Ray_DirectionTemp = Vector3.Normalize(Quaternion.AngleAxis(30, this.transform.TransformDirection(Vector3.forward)) * pos_Ray_Direction);
                data = PUtil.RaycastHitPoz(this.transform, pos_Ray_DirectionTemp);
                if (data.zoneType != string.Empty && data.zoneType == "Dead")
                {
                    _player.run_left(1.5f);
                }
                else if (data.zoneType != string.Empty && data.zoneType != "Dead")
                {
                    _player.run_right(1.5f);
                }
                this.transform.eulerAngles = new Vector3(x, y, 0);
                this.transform.Rotate(Vector3.forward * _player.x_Axis);
                pos_Ray_Direction = this.transform.TransformDirection(Vector3.down);

                data = PUtil.RaycastHitPoz(this.transform, pos_Ray_Direction);
                _player.applyTrans(data.poz + -(pos_Ray_Direction) * jumpHeight, this.transform.rotation);
            }
            else   
            {
                // A fall starts only while the run is active, with no booster, getJumpState true,
                // every landFloorChk ray on Dead and the player not invi.
                if (step < STEP.GAMECOMPLETE && 
                !_itemMng.contain(OBJECT_NUM.ITEM_BOOSTER) &&
                    _player.getJumpState &&
                    landFloorChk() &&
                    !_player.invi)
                {
                    this.step = STEP.FALL;
                    _player.run_fall();
                }
                else
                {
                    // Finish and End zones set their step once; the step checks keep the setter's
                    // side effects from running again every frame.
                    if (step != STEP.GAMECOMPLETE && data.zoneType == "Finish")
                    {
                        this.step = STEP.GAMECOMPLETE;
                    }
                    else
                    {
                        if (step != STEP.GAMEEND && data.zoneType == "End")
                        {
                            this.step = STEP.GAMEEND;
                        }
                        else
                        {
                            // 부스터 모드에선 Y축 교정이 필요 없다.
                            if (_itemMng.contain(OBJECT_NUM.ITEM_BOOSTER))
                            {
                                _player.applyTrans(transform.position, this.transform.rotation);
                            }
                            else
                            {
                                // Places the player at the hit point moved back along the ray by
                                // jumpHeight; with jumpHeight 2 the player sits 2 units off the
                                // surface toward this transform.
                                _player.applyTrans(data.poz + -pos_Ray_Direction* jumpHeight, this.transform.rotation);
                            }
                        }
                    }
                }
            }
        }
	}
    /// <summary>
    /// 8방향 체크. 주변이 모두 Dead 이면 true, 아니면 false.
    /// </summary>
    private bool landFloorChk()
    {
        // The base ray is local down tilted 5° about local left. Rays 1 to 7 spin it about local
        // up in 45° steps, from 45 to 315, while ray 0 is a separate down ray tilted 12°. The
        // first ray that does not report Dead returns false.
        Vector3 ray = Vector3.Normalize(Quaternion.AngleAxis(5, this.transform.TransformDirection(Vector3.left)) * this.transform.TransformDirection(Vector3.down));
        for( int i=0; i<8; i ++ )
        {
            Vector3 rayDirection;
            if (i > 0)
            {
                rayDirection = Vector3.Normalize(Quaternion.AngleAxis(45 * i, this.transform.TransformDirection(Vector3.up)) * ray);
            }
            else
            {
                rayDirection = Vector3.Normalize(Quaternion.AngleAxis(12, this.transform.TransformDirection(Vector3.left)) * this.transform.TransformDirection(Vector3.down));
            }
            


	        RayData data = PUtil.RaycastHitPoz(this.transform, rayDirection);
            if (data.zoneType != "Dead")
            {
                return false;
            }
        }

        return true;
    }

    private void shakeUpdateCallBack(float newValue)
    {
	    
        // Receives shake tween values moving from -0.3 to 0.
        _camera.shake_camera = newValue;
    }
    private void jumpUpdateCallBack(float newValue)
    {
        // Both jump tweens write here; FindPath reads it every frame to lift the player.
        jumpHeight = newValue;
    }

    public void jumpComplete()
    {
        // A height above 1 is treated as the end of the rise, which stops at jumpForce, so the
        // fall tween starts. Otherwise the fall tween has ended near 0 and the landing is handled.
        if (jumpHeight > 1)
        {
	        bool_land = true;
	        // In GAMEOVER the land animation is skipped, but the fall tween still runs.
	        if (this.step != STEP.GAMEOVER) _player.run_land();
            iTween.ValueTo(gameObject, landHash);
        }
        else
        {
            // No landing is handled during NONE or after the run has finished.
            if (step == STEP.NONE || step >= STEP.GAMECOMPLETE) return;

            bool_land = false;
	        _player.run_landed();
            this.step = STEP.RUN;
            // Stops every iTween on this object before starting the landing shake.
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, shakeHash);

            // A press buffered by DetectJump during the landing starts the next jump at once.
            if (_nextJump)
            {
                _nextJump = false;
                this.step = STEP.JUMP;
            }
        }
    }

    void LateUpdate()
    {
        // Runs after Update: progress advances here and is used by the next frame's FindPath,
        // while the camera follows the transform FindPath set this frame.
        this.pathManager();
        this.cameraManager();
    }

    /// <summary>
    /// Progress at which objectActive scans next while playing; it starts at 0 so the first call
    /// scans.
    /// </summary>
    private float regPathPosition;
    private void objectActive( bool _IsPlay = true )
    {
        // While playing, scans are throttled: the next one waits until progress passes half the
        // activation window. With objActivePathRatio 0.02 at pathPosition 0.30, the next scan
        // happens at 0.31.
        if ( _IsPlay == true && regPathPosition > pathPosition )
        {
            return;
        }
        if(_IsPlay == true )
        {
            regPathPosition = pathPosition + ( GameConf.objActivePathRatio * 0.5f );
            foreach (Transform t in _itemDrawble.getItemGO.transform)
            {
                GameObject obj = t.gameObject;

                GameObjectBase objComponent = obj.GetComponent<GameObjectBase>();

                if (obj == null ||
                    objComponent == null)
                    continue;

                // Items more than objDeActivePathRatio behind are destroyed, and items within
                // objActivePathRatio ahead are activated.
                if (objComponent.pathPosition < (this.pathPosition - GameConf.objDeActivePathRatio))
                {
                    objComponent.exDestory();
                }
                if (objComponent.pathPosition >= this.pathPosition &&
                    objComponent.pathPosition < (this.pathPosition + GameConf.objActivePathRatio))
                {
                    obj.SetActive(true);
                }
            }
        }
        // Monsters use the same window. With _IsPlay false, as gameOverPage passes, the throttle
        // and item loop are skipped, and monsters in the window get _IsPlay false.
        foreach (Transform t in _itemDrawble.getMonsterGO.transform)
        {
            GameObject obj = t.gameObject;

            GameObjectBase objComponent = obj.GetComponent<GameObjectBase>();

            if (obj == null ||
                objComponent == null)
                continue;

            if ( objComponent.pathPosition < (this.pathPosition -  GameConf.objDeActivePathRatio ) )
            {
                objComponent.exDestory();
            }
            if ( objComponent.pathPosition >= this.pathPosition && 
                 objComponent.pathPosition < (this.pathPosition + GameConf.objActivePathRatio))
            {
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }

                if (!_IsPlay)
                {
                    GameMonsterObj monObj = obj.GetComponent<GameMonsterObj>();
                    if (monObj != null)
                        monObj._IsPlay = _IsPlay;
                }
            }
        }
    }

	void pathManager()
	{
        // Progress stops at NONE, at GAMEEND, or at the end of the path.
        if (this.step == STEP.NONE || this.step == STEP.GAMEEND) return;
		if( pathPosition >= 1.0f )
		{
			return;
		}
		switch( this.step )
		{
		case STEP.STAND:
			// Each step adds speed times frame time over the map length. For example, ruSpeed 10,
			// a 0.02 s frame and total_distance 1000 add 0.0002 per frame; JUMP also multiplies by
			// jumpAdd.
			pathPosition += GameConf.nonPlay_ruSpeed * Time.deltaTime / total_distance;
			break;
		case STEP.JUMP:
			pathPosition += GameConf.ruSpeed * GameConf.jumpAdd * Time.deltaTime / total_distance;
			break;
		case STEP.RUN:
			pathPosition += GameConf.ruSpeed * Time.deltaTime / total_distance;
			break;
		case STEP.FALL:
            pathPosition += GameConf.nonPlay_ruSpeed * Time.deltaTime / total_distance;
            break;
        case STEP.GAMECOMPLETE:
            pathPosition += GameConf.nonPlay_ruSpeed * Time.deltaTime / total_distance;
            break;
        case STEP.GAMEEND:
            break;
        case STEP.GAMEOVER:
            break;
		}
        this.objectActive();
        // navi gets the raw progress every frame, while playDistance stops changing once it
        // reaches 1.
        _uiManager.navi = this.pathPosition;

        if (_uiManager.playDistance >= 1f)
            return;

        if (step == STEP.GAMECOMPLETE || step == STEP.GAMEEND)
        {
            // Finishing or reaching the End zone sets playDistance to 1; FALL and GAMEOVER keep
            // the last value.
            _uiManager.playDistance = 1f;
        }
        else if (step < STEP.FALL)
        {
            _uiManager.playDistance = pathPosition;    
        }
	}

	void cameraManager()
	{
		switch( this.step )
		{
		case STEP.NONE:
			break;
		case STEP.STAND:
			// During STAND the camera looks at a point at 60% of current progress while framing
			// the player.
			Vector3 lookAtPosition = iTween.PointOnPath (GameConf.path, pathPosition * 0.6f);
			_camera.intro( _player.getTranPlayer.position, lookAtPosition );
			break;
		case STEP.RUN:
		case STEP.JUMP:
			if( _itemMng.contain( OBJECT_NUM.ITEM_BOOSTER ) )
			{
				_camera.boosterFollow( transform.position, this.transform.eulerAngles, jumpHeight );
			}
			else
			{
				_camera.follow( transform.position, this.transform.eulerAngles, jumpHeight );
			}
			break;
		case STEP.GAMECOMPLETE:
			_camera.result( transform.position, this.transform.eulerAngles, jumpHeight, true );
			break;
		case STEP.FALL:
			_camera.fall( transform.position, _player.getTranPlayer.position );
			break;
        case STEP.GAMEEND:
            break;
        case STEP.GAMEOVER:
			_camera.result( transform.position, this.transform.eulerAngles, jumpHeight, false );
			break;
        default:
			_camera.follow( transform.position, this.transform.eulerAngles, jumpHeight );
			break;
		}
	}

	/// <summary>
	/// GameCtrl.STEP Setter
	/// </summary>
	public STEP step
	{
        set
        {
            // Every assignment runs the side effects below, even with the same value: setting RUN
            // again zeroes jumpHeight, and setting JUMP again starts another rise tween.
            this._step = value;

            // Any step from GAMECOMPLETE on, including FALL and GAMEOVER, calls GameConf.gameEnd.
            if (this._step >= STEP.GAMECOMPLETE)
            {
                GameConf.gameEnd();
            }

            switch (this._step)
            {
                case STEP.NONE:
                    break;
                case STEP.STAND:
                    _player.ready();
                    break;
                case STEP.RUN:
                    _player.run();
                    jumpHeight = 0;
                    break;
                case STEP.JUMP:
                    _player.run_jump();
                    iTween.ValueTo(gameObject, jumpHash);
                    break;
                case STEP.MISS:                    
                    break;
                case STEP.BACK:
                    break;
                case STEP.GAMECOMPLETE:
                    this.itemManager.destroy();
					_uiManager.gameState = GameUIManager.STATE.RESULT;
                    break;
                case STEP.GAMEEND:
                    break;
                case STEP.FALL:
                    _uiManager.invisibleCooltime();
                    break;
                case STEP.GAMEOVER:
                    _uiManager.invisibleCooltime();
                    _player.dead();
                    _itemMng.itemAllDeactive();

                    // Outside Easy mode a continue popup is offered at most twice per run, and
                    // only when heart plus uadHeartReward is at least 5. Otherwise gameOverPage
                    // runs after 3 s through Invoke by name.
                    if (GameConf.selectMode != GameMode.Easy &&
                        continueCount < 2 && StateManager.getinstance.data.heart + GameConf.uadHeartReward >= 5)
                    {
                        continueCount++;
                        _uiManager.openContinuePopup();
                    }
                    else
                    {
                        Invoke("gameOverPage", 3);
                    }

                    break;
            }
        }
        get
        {
            return this._step;
        }
	}

    public void continuePlay()
    {
        // Revives with a shield lasting revivalTime, then resumes running.
        getinstance.itemActive(OBJECT_NUM.ITEM_SHIELD, GameConf.revivalTime);
        this.step = STEP.RUN;
    }

    public void gameOverPage()
    {
        // Shows the game over UI, destroys the player and items, and stops the monsters in range
        // through objectActive(false).
        _uiManager.gameState = GameUIManager.STATE.GAMEOVER;

        _player.destroy();
        itemManager.destroy();
        objectActive(false);
    }

    public PlayerControl getPlayer
    {
        get { return _player; }
    }

    public GameObject getPlayerObj
    {
        get { return _player.getPlayerObj; }
    }

    public CameraControl getCamera
    {
        get { return _camera; }
    }

    public float effectVolume
    {
        get
        {
            // Reports 0 while the effect option is off; the stored volume is kept for when it is
            // turned back on.
            return StateManager.getinstance.data.opt_effect ? _effectVolume : 0;
        }

        set { _effectVolume = value; }
    }

    private IEnumerator OnHero_Booster()
	{
		// Every 0.2 s while the booster lasts, pulls items ahead of the player within
		// magnetRageRadius that are neither destroyed nor already moving.
		while( _itemMng.getItem( OBJECT_NUM.ITEM_BOOSTER ) > 0 )
		{
			Transform[] itemList = _itemDrawble.getItemGO.GetComponentsInChildren<Transform>(); 
			// Index 0 is skipped because GetComponentsInChildren returns the root's own Transform
			// first.
			for( int idx=1; idx < itemList.Length; idx++ )
			{
				GameObject item = itemList[ idx ].gameObject;
				
                GameItemObj itemComponent = item.GetComponent<GameItemObj>();
				float tempDistance = Vector3.Distance( _player.getTranPlayer.position, item.transform.position );
				if ( itemComponent != null &&
					 pathPosition < itemComponent.pathPosition &&
					 tempDistance < GameConf.magnetRageRadius &&
                     itemComponent.getDestroy == false &&
                     itemComponent.getCoroutine == false )
				{
					itemComponent.OnMoveToTarget();
				}
			}
			yield return new WaitForSeconds( 0.2f );
		}
		if( step < STEP.GAMECOMPLETE ) this.step = STEP.RUN;
		// Speed and dash mode are restored whether or not the run is still active.
		GameConf.ruSpeed = GameConf.heroRuSpeed;
        _uiManager.SetDashMode(false);
    }

	private IEnumerator OnHero_Shield()
	{
        Transform[] monList = null;
		// While the shield lasts, the monster list is rebuilt every 0.2 s and each monster gets
		// its shield material and dopey state; once the shield ends, both are reverted in one
		// pass.
		while( _itemMng.getItem( OBJECT_NUM.ITEM_SHIELD ) > 0 )
		{
			monList = _itemDrawble.getMonsterGO.GetComponentsInChildren<Transform>();
			for( int idx=0; idx < monList.Length; idx++ )
			{
				GameObject obj = monList[ idx ].gameObject;

                GameObjectBase objComponent = obj.GetComponent<GameObjectBase>();

                if (obj != null && objComponent != null)
                    objComponent.ChangeMaterial();

                GameMonsterObj gmoComponent = obj.GetComponent<GameMonsterObj>();

                if (obj != null && gmoComponent != null)
                    gmoComponent.ActiveDopey();
			}
			yield return new WaitForSeconds( 0.2f );
		}
		monList = _itemDrawble.getMonsterGO.GetComponentsInChildren<Transform>();
		for( int idx=0; idx < monList.Length; idx++ )
		{
			GameObject obj = monList[ idx ].gameObject;

            GameObjectBase objComponent = obj.GetComponent<GameObjectBase>();

            if (obj != null && objComponent != null)
                objComponent.RestoreMaterial();

            GameMonsterObj gmoComponent = obj.GetComponent<GameMonsterObj>();

            if (obj != null && gmoComponent != null)
                gmoComponent.DeActiveDopey();
		}
	}

    private IEnumerator OnStar_Multi()
    {
        bool isStartEffect = true;
        // Delay between animated star changes: distance over speed, each rounded to thousandths,
        // times 0.1. For example, objectDistance 2 and ruSpeed 10 give 2000/10000*0.1 = 0.02 s.
        float secondTime = Mathf.Round(GameConf.objectDistance * 1000) / Mathf.Round(GameConf.ruSpeed * 1000) * 0.1f;
        while(_itemMng.getItem( OBJECT_NUM.ITEM_MULTI ) > 0)
        {
		    Transform[] itemList = _itemDrawble.getItemGO.GetComponentsInChildren<Transform>();
		    List<GameItemObj> gameItemObjList = new List<GameItemObj>();
		    for( int idx=1; idx < itemList.Length; idx++ )
		    {
		        if( itemList[ idx ] == null )
		        {
		            continue;
		        }
                GameObject item = itemList[idx].gameObject;
                
			    if( item == null )
			    {
				    continue;
			    }
				
                GameItemObj itemComponent = item.GetComponent<GameItemObj>();
                if (itemComponent != null)
                {
                    if (itemComponent.objNum == OBJECT_NUM.STAR_BRONZE ||
                        itemComponent.objNum == OBJECT_NUM.STAR_SILVER)
                    {
				        MeshRenderer meshRender = itemComponent.GetComponentInChildren<MeshRenderer>();
                        if (meshRender != null)
                        {
                            // Only on the first pass are bronze and silver stars from
                            // lookAheadAmount behind onward queued for the animation. Stars
                            // further behind, and every star found on later passes, turn gold at
                            // once.
                            if (isStartEffect && itemComponent.pathPosition >= (pathPosition - GameConf.lookAheadAmount))
                            {
                                gameItemObjList.Add(itemComponent);
                            }
                            else
                            {
                                itemComponent.objNum = OBJECT_NUM.STAR_GOLD;
                                meshRender.material = MapManager.starMaterialDictionary[ "star_gold" ];
                            }
                            
                        }
                    }
                }
            }
            isStartEffect = false;

            // Sorted by path position so stars change in path order, one every secondTime; this
            // pass lasts count times secondTime before the next poll.
            gameItemObjList.Sort((GameItemObj lhs, GameItemObj rhs) => (lhs.pathPosition.CompareTo(rhs.pathPosition)));

            for(int idx = 0; idx < gameItemObjList.Count; idx++)
            {
                gameItemObjList[idx].objNum = OBJECT_NUM.STAR_GOLD;
                StartCoroutine(ChangeStar(gameItemObjList[idx].gameObject));
                yield return new WaitForSeconds(secondTime);
            }
                
            yield return new WaitForSeconds( 0.2f );
        }
		// When the item ends, stars whose original type was bronze or silver get that type back
		// and animate to their original material.
		Transform[] itemLister = _itemDrawble.getItemGO.GetComponentsInChildren<Transform>();
		for( int idx=1; idx < itemLister.Length; idx++ )
		{
		    if( itemLister[ idx ] == null )
		    {
		        continue;
		    }
            GameObject item = itemLister[idx].gameObject;
            
			if( item == null )
			{
				continue;
			}

            GameItemObj itemComponent = item.GetComponent<GameItemObj>();
			if( itemComponent == null )
			{
				continue;
			}
			if (itemComponent.objNum_ori == OBJECT_NUM.STAR_BRONZE)
			{
				itemComponent.objNum = OBJECT_NUM.STAR_BRONZE;
                StartCoroutine(RestoreStar(itemComponent.gameObject, "star_bronze"));
            }
			if (itemComponent.objNum_ori == OBJECT_NUM.STAR_SILVER)
            {
				itemComponent.objNum = OBJECT_NUM.STAR_SILVER;
                StartCoroutine(RestoreStar(itemComponent.gameObject, "star_silver"));
            }
		}
    }
    private IEnumerator ChangeStar(GameObject go)
    {
        Vector3 scale = go.transform.localScale;
        // Scale change per second; with objectDistance 2 and ruSpeed 10 it is 8, so shrinking from
        // 1 to 0.01 takes about 0.12 s.
        float speed = GameConf.objectDistance * GameConf.ruSpeed * 0.4f;

        while(scale.x > 0.01f)
        {
            scale.x -= Time.smoothDeltaTime * speed;
            scale.x = Mathf.Max(scale.x, 0.01f);
            scale.y = scale.x;
            scale.z = scale.x;
            // A destroyed object compares equal to null in Unity, so the animation stops if the
            // star is collected or removed partway.
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }
        if(go == null)
        {
            yield break;
        }
        // The gold material is swapped in at the smallest scale, then the star bounces through
        // 1.5, 0.85 and 1.25 and settles at 1.
        MeshRenderer meshRender = go.GetComponentInChildren<MeshRenderer>();
        if (meshRender != null)
        {
            meshRender.material = MapManager.starMaterialDictionary["star_gold"];
        }

        while(scale.x < 1.5f)
        {
            scale.x += Time.smoothDeltaTime * speed;
            scale.x = Mathf.Min(scale.x, 1.5f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }


        while(scale.x > 0.85f)
        {
            scale.x -= Time.smoothDeltaTime * speed;
            scale.x = Mathf.Max(scale.x, 0.85f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;
            yield return null;
        }


        while(scale.x < 1.25f)
        {
            scale.x += Time.smoothDeltaTime * speed;
            scale.x = Mathf.Min(scale.x, 1.25f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }


        while(scale.x > 1f)
        {
            scale.x -= Time.smoothDeltaTime * speed;
            scale.x = Mathf.Max(scale.x, 1f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }
    }
    private IEnumerator RestoreStar(GameObject go, string materialName)
    {
        if(go == null)
        {
            yield break;
        }
        // Here the ratio is multiplied by 10, and speed is three times that: with objectDistance 2
        // and ruSpeed 10, secondTime is 2 and speed is 6 per second.
        float secondTime = Mathf.Round(GameConf.objectDistance * 1000) / Mathf.Round(GameConf.ruSpeed * 1000) * 10f;
        float speed = secondTime * 3;
        Vector3 scale = go.transform.localScale;

        while(scale.x > 0.01f)
        {
            scale.x -= Time.smoothDeltaTime * speed;
            scale.x = Mathf.Max(scale.x, 0.01f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;
            yield return null;
        }
        if(go == null)
        {
            yield break;
        }
        MeshRenderer meshRender = go.GetComponentInChildren<MeshRenderer>();
        if (meshRender != null)
        {
            // materialName must be a key of starMaterialDictionary; OnStar_Multi passes
            // star_bronze or star_silver.
            meshRender.material = MapManager.starMaterialDictionary[materialName];
        }

        while(scale.x < 1.5f)
        {
            scale.x += Time.smoothDeltaTime * speed;
            scale.x = Mathf.Min(scale.x, 1.5f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }


        while(scale.x > 0.85f)
        {
            scale.x -= Time.smoothDeltaTime * speed;
            scale.x = Mathf.Max(scale.x, 0.85f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }


        while(scale.x < 1.25f)
        {
            scale.x += Time.smoothDeltaTime * speed;
            scale.x = Mathf.Min(scale.x, 1.25f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;

            yield return null;
        }


        while(scale.x > 1f)
        {
            scale.x -= Time.smoothDeltaTime * speed;
            scale.x = Mathf.Max(scale.x, 1f);
            scale.y = scale.x;
            scale.z = scale.x;
            if(go == null)
            {
                yield break;
            }
            go.transform.localScale = scale;
            yield return null;
        }

        yield return null;
    }

	private IEnumerator OnCR_Magnet()
	{
		// Same pull as during the booster, but it ends with no cleanup when the magnet runs out.
		while( _itemMng.getItem( OBJECT_NUM.ITEM_MAGNET ) > 0 )
		{
			Transform[] itemList = _itemDrawble.getItemGO.GetComponentsInChildren<Transform>(); 
			for( int idx=1; idx < itemList.Length; idx++ )
			{
				GameObject item = itemList[ idx ].gameObject;
				
                GameItemObj itemComponent = item.GetComponent<GameItemObj>();
				float tempDistance = Vector3.Distance( _player.getTranPlayer.position, item.transform.position );
				if ( itemComponent != null &&
					 pathPosition < itemComponent.pathPosition &&
					 tempDistance < GameConf.magnetRageRadius &&
                     itemComponent.getDestroy == false &&
                     itemComponent.getCoroutine == false )
				{
					itemComponent.OnMoveToTarget();
				}
			}
			yield return new WaitForSeconds( 0.2f );
		}
	}

	public void ChangeTouchMode()
	{
        this.TouchInputManager.ChangeTouchMode();
	}

	void OnDestroy()
	{
        // Clears the map, destroys the item managers and resets GameConf's path and item data so a
        // later load starts fresh; s_ins is cleared so getinstance searches again, and timeScale
        // returns to 1.
        this.MapManager.ClearMap();
		_itemMng.destroy();
		_itemDrawble.destroy();
		_itemMng = null;
		_itemDrawble = null;
		GameConf.pathReset();

        GameConf.item.reset();
        GameConf.item = null;

        s_ins = null;

        Time.timeScale = 1.0f;
	}
}
