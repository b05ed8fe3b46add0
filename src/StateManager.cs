/*
 * Keeps one persistent game controller that drives the active IStateBase object, handles native
 * and URI callbacks, and sets up ads, analytics and local notifications. Setting the state
 * property builds a new state object through SwitchState, and the controller then calls that
 * object's StateUpdate, ShowIt and StateLastUpdate every frame. Awake must run first because it
 * creates the URI and data managers that later callbacks, timers and ad rewards use. Hearts, stage
 * keys and refresh timing all go through the DataManager, while GameConf holds the cross-scene
 * settings that Restart, NextPlay and the ad callbacks read and write.
 */
using UnityEngine;
using System;
using System.Collections;
using JsonFx.Json;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using TapjoyUnity;

public class StateManager : MonoBehaviour {

	public enum STATE 
	{
		EDITOR = -1,
		BEGIN = 0,
		PLAY = 1,
		RESULT = 2,
		WON = 3,
		LOST = 4
	}

	private BannerView _bannerView;
	private InterstitialAd _interstitial;
	private bool _showInterstitialAD;
	private IStateBase activeState;
	private bool _loadChk = false;
	private DataManager dataMng = null;
	private URIManager uriMng = null;
	private AssetBundleManager _assetBundleManager = null;
	private LanguageManger _languageManger = null;
	private ADImageManager _adImageManger = null;
	private GameObject _globalLoading = null;
	// Music
	protected AudioSource _audioSource;

	private STATE _state = STATE.BEGIN;
	private static StateManager s_ins = null;
	
	public StateManager()
	{
	}
	
	public void onPresssStart()
	{
		activeState.Switch();
	}

	/// <summary>
	/// Raises the volume by one frame's deltaTime every 0.2 seconds until it reaches the target,
	/// and stops early if the source is gone. For example, with a deltaTime of 0.016 and a target
	/// of 1, this takes about 63 steps, or roughly 12.5 seconds.
	/// </summary>
	private IEnumerator fadeInSound (AudioSource _src, float volume)
	{
		float t = 0.0f;
		while (t < volume) 
		{
			if(_src == null)
				break;
			t += Time.deltaTime;
			_src.volume = t;
			yield return new WaitForSeconds(.2f);
		}		
	}

	public static StateManager getinstance 
	{
        get 
		{ 
			// Finds the scene's StateManager on first access and caches it. If none exists, it
			// throws instead of returning null.
			if (!s_ins)
			{
				s_ins = FindObjectOfType(typeof(StateManager)) as StateManager;
				if (!s_ins)
					throw new System.Exception("StateManager 는 싱글턴 클래스 입니다. StateManager.getinstance 를 통해 사용하세요.");
			}
			return s_ins; 
		}
    }

	public void onReceiveJava (string strJava) 
	{
		uriMng.uri(strJava);
	}

	public void onReceiveiOS (string striOS) 
	{
		StartCoroutine(startReceiveiOS(striOS));
	}

	IEnumerator startReceiveiOS(string striOS)
	{
		// Polls once per frame, so the URI is handled only after authentication has finished.
		while(!GameConf.authenticated)
		{
			yield return null;
		}
		uriMng.uri(striOS);
	}

	void Awake()
	{
		// Only the first instance initialises the helpers and survives scene loads. Any later copy
		// is destroyed at once.
		if( s_ins == null )
		{
			s_ins = this;
			GameConf.gameConfigSetting();
			DontDestroyOnLoad(gameObject);
			WWWHelper.getinstance = new WWWHelper(this);
			
			uriMng = new URIManager(this);
			dataMng = new DataManager();

			GAV.StartSession();
			// Both handlers detach both events, so only the first connect outcome is handled.
			Tapjoy.OnConnectSuccess += Handler_ConnectSuccess;
			Tapjoy.OnConnectFailure += Handler_ConnectFailure;
			
			GameConf.getPushMsg();
			// Id 2 is the same id that sendNoti schedules, so any pending "hearts full" reminder
			// is cleared on launch.
			CancelNotification(2);
			
		}else{
			DestroyImmediate(gameObject);//you dont need to make clone
		}
		Caching.maximumAvailableDiskSpace = 209715200;
	}

	public GoogleAnalyticsV3 GAV
	{
		get { return PlatformSwitch.instance.googleAnalytics; }
	}

	void Handler_ConnectSuccess()
	{
	    Debug.Log("Handler Connect Success");
	    Tapjoy.OnConnectSuccess -= Handler_ConnectSuccess;
	    Tapjoy.OnConnectFailure -= Handler_ConnectFailure;
	}

	void Handler_ConnectFailure()
	{
	    Debug.Log("Handler Connect Failure");
	    Tapjoy.OnConnectSuccess -= Handler_ConnectSuccess;
	    Tapjoy.OnConnectFailure -= Handler_ConnectFailure;
	}

	public void SendNotification(int id, long delay, string title, string message, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "") {
		AndroidJavaClass javaClass = new AndroidJavaClass(GameConf.javaClassName);
		Color32 color = new Color32(255, 68, 68, 255);
		
		if (javaClass != null)
		{
			// The delay is in seconds and is sent as milliseconds, so 30 becomes 30000. The colour
			// is packed as r*65536 + g*256 + b, which gives 255*65536 + 68*256 + 68 = 16729156.
			javaClass.CallStatic("SetNotification", id, GameConf.unityClass, delay*1000, title, message, message, (sound) ? 1 : 0, (vibrate) ? 1 : 0, (lights) ? 1 : 0, bigIcon, "notify_icon_small", color.r*65536 + color.g*256 + color.b);
		}
	}
	
	public void CancelNotification(int id) {
		AndroidJavaClass javaClass = new AndroidJavaClass(GameConf.javaClassName);
		
		if (javaClass != null)
		{
			javaClass.CallStatic("CancelNotification", id);
		}
	}
	
    void Start ()
	{
		_audioSource = gameObject.GetComponent<AudioSource>();

		// Assigning state builds the state object. The following OnLevelWasLoaded call then runs
		// that object's StateAwake.
		if(PlatformSwitch.instance.platformType != PlatformSwitch.PlatformType.PLATFORM_MAPTOOL)
			state = STATE.BEGIN;
		else
			state = STATE.EDITOR;
		
		OnLevelWasLoaded(1);
		
		_assetBundleManager = new AssetBundleManager();
		
		_languageManger = new LanguageManger();
		_languageManger.Init();

		lastPlayMode = GameMode.None;

		Debug.Log(PlatformSwitch.instance.platformType.ToString());
		// Only these three platform types get ad units. On any other platform _bannerView stays
		// null, and the ad loading below is skipped.
		if(PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_AND)
		{
			_bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID_DRGNCR_AND", AdSize.SmartBanner, AdPosition.Top);
			_interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_DRGNCR_AND");
		}
		else if(PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGSGR_AND)
		{
			_bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID_DRGSGR_AND", AdSize.SmartBanner, AdPosition.Top);
			_interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_DRGSGR_AND");
		}
		else if(PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_TW)
		{
			_bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID_DRGNCR_TW", AdSize.SmartBanner, AdPosition.Top);
			_interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_DRGNCR_TW");
		}
		
		if (_bannerView != null)
		{
			AdRequest request = new AdRequest.Builder().Build();
			_bannerView.LoadAd(request);
			// The banner starts hidden. The interstitial is loaded with the same request so it is
			// ready when ShowADMob is called for it.
			ShowADMob(false);
			_interstitial.LoadAd(request);
		}

		if(PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_AND)
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_DRGNCR_AND", false);

		if(PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGSGR_AND)
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_DRGSGR_AND", false);

		if(PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_TW)
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_DRGNCR_TW", false);

		_adImageManger = new ADImageManager();
		StartCoroutine(_adImageManger.startImageDown());
	}
	
	void Update()
	{
		if( activeState != null ) activeState.StateUpdate();
		// The data timer advances only outside PLAY, so time spent in a round does not count.
		if( state != STATE.PLAY )
		{
			if( dataMng != null ) dataMng.timeUpdate(Time.deltaTime);
		}
	}
	
	void OnGUI()
	{
		if( activeState != null ) activeState.ShowIt();
	}
	
	void LateUpdate()
	{
		if( activeState != null ) activeState.StateLastUpdate();
	}
	
	//delegate for scene status
	void OnLevelWasLoaded(int level)
	{
		_loadChk = true;

		if(_loadChk)
		{
			if( activeState != null )
					activeState.StateAwake();
		}
	}
	
	//------------------------------------
	
	public AssetBundleManager getAssetBundleManager
	{
		get
		{
			return _assetBundleManager;
		}
	}
	
	public LanguageManger getLanguageManger
	{
		get
		{
			return _languageManger;
		}
	}


	//------------------------------------
	public void SwitchState(IStateBase newState)
	{
		// Clears _loadChk, so it stays false until the next OnLevelWasLoaded call wakes the new
		// state.
		activeState = newState;

		System.GC.Collect();
		_loadChk = false;
	}
	
	public void Restart()
	{
		// Both item charges depend on beforItem_invincible. When it is false, an owned invincible
		// item costs 10 hearts and an owned dragon item costs 15.
		if(data.hasIteminvincible && GameConf.beforItem_invincible == false)
			data.useHeart(10,"use_Iteminvincible");
		if(data.hasItemDragon && GameConf.beforItem_invincible == false )
			data.useHeart(15,"use_ItemDragon");
		state = StateManager.STATE.BEGIN;
	}

	public void RePlay ()
	{
		state = StateManager.STATE.RESULT;
		data.useHeart (1, string.Empty);
	}

	public void NextPlay ()
	{
		state = StateManager.STATE.RESULT;
		// Moves to the next GameMode value and mirrors its integer as the theme. For example,
		// theme 3 and stage 2 give the stage key "3_2".
		GameConf.selectMode = ( GameMode ) ( ( int ) GameConf.selectMode + 1 );
		GameConf.theme = ( int ) GameConf.selectMode;
		getinstance.lastPlayMode = GameConf.selectMode;
		data.currentStage = GameConf.theme.ToString() + "_" + GameConf.stage.ToString();
		data.useHeart(1, string.Empty);
	}

	public STATE state
	{
		get { return _state; }
		set 
		{
			_state = value;
			
			// Periodic data refresh runs only in BEGIN: first after 1 second, then every 30
			// seconds. Leaving BEGIN cancels it.
			if(_state != StateManager.STATE.BEGIN)
			{
				CancelInvoke("repeatRefresh");
			}else{
				InvokeRepeating("repeatRefresh",1,30);
			}
			
			// WON and LOST have no case here, so setting them changes _state but leaves the
			// previous state object active.
			switch(_state)
			{
			case StateManager.STATE.BEGIN:	
				this.SwitchState(new BeginState(this));
				break;
			case StateManager.STATE.PLAY:
				this.SwitchState(new PlayState(this));
				break;
			case StateManager.STATE.RESULT:
				this.SwitchState(new ResultState(this));
				break;
			case StateManager.STATE.EDITOR:
				this.SwitchState(new EditorState(this));
				break;
			}

		}
	}
	
	void repeatRefresh()
	{
		data.refresh();
	}

	public void ShowUnityAds()
	{ 
		if (Advertisement.isReady())
		{
			// Set to false here and back to true in AdShowResult, so callers can poll whether the
			// ad has finished.
			lsGetUnityAdRes = false;
			string zoneId = "rewardedVideoZone";
			var  options = new ShowOptions();
			options.resultCallback = AdShowResult;
			
			Advertisement.Show(zoneId, options);                
		}
	}
		
		void AdShowResult (ShowResult result) {
			lsGetUnityAdRes = true;
			switch (result) {
			// A finished view grants GameConf.uadHeartReward hearts. A skipped or failed view only
			// clears unityAdContinueRun.
			case ShowResult.Finished:
				data.addHeart("UAD",GameConf.uadHeartReward);
				break;
			case ShowResult.Skipped:
				GameConf.unityAdContinueRun = false;
				break;
			case ShowResult.Failed:
				GameConf.unityAdContinueRun = false;
				break;
			}
		}

	public void ShowADMob (bool show, bool isInterstitialAD = false)
	{
		
		// The interstitial branch runs only when ShowADMobInterstitial has armed it and the caller
		// asks for it. It fires once, then disarms. If lsFirstModeClear is set, the banner is
		// shown instead.
		if(_showInterstitialAD && isInterstitialAD)
		{
			if(getinstance.lsFirstModeClear)
				_bannerView.Show();
			else
				_interstitial.Show ();
			
			_showInterstitialAD = false;
		}
		else 
		{
			if(show)
				_bannerView.Show();
			else
				_bannerView.Hide();
		}
	}

	public void ShowADMobInterstitial (bool show = true)
	{
		_showInterstitialAD = show;
	}
	//------------------------------------
	//--------- getter & setter ----------
	//------------------------------------
	public GameMode lastPlayMode
	{
		get;
		set;
	}

	public bool lsFirstModeClear
	{
		get;
		set;
	}

	public bool lsFirstStepClear
	{
		get;
		set;
	}

	public bool lsGetUnityAdRes
	{
		get;
		set;
	}

	public DataManager data
	{
		get { return dataMng; }
	}
	
	public URIManager uri
	{
		get { return uriMng; }
	}

	//------------------------------------
	//---------- Popup method ------------
	//------------------------------------
	public MessagePopupComponent CreateMessagePopup(string text, UIButtonHandler confirmButton, PopupType type = PopupType.YesNo, UIButtonHandler cancelButton = null)
	{
		// Only one message popup may exist at a time. A second request returns null.
		if (MessagePopupComponent.IsCreate == true)
		{
			return null;
		}

		MessagePopupComponent inst = MessagePopupComponent.Create();
		inst.SetVisibleUI (type);

		if (inst != null)
		{
			inst.SetMessage(text);
			inst.SetConfirmButton(confirmButton);

			if (cancelButton != null)
			{
				inst.SetCancelButton(cancelButton);
			}
		}
		
		return inst;
	}

	public void CreateGlobalLoading()
	{
		// Only one loading overlay is kept at a time.
		if (_globalLoading != null)
			return ;

		GameObject loadingObj = Instantiate (Resources.Load ("Prefabs/UI/globalLoading")) as GameObject;
		GameObject uiRoot = GameObject.Find("UIRoot");
		// The loading object is kept only when it is parented under UIRoot; else it is destroyed.
		if (uiRoot != null)
		{
			loadingObj.transform.parent = uiRoot.transform;
			loadingObj.transform.localPosition = Vector3.zero;
			loadingObj.transform.localScale = Vector3.one;
			
			_globalLoading = loadingObj;
		}
		else
		{
			_globalLoading = loadingObj;
			DestroyGlobalLoading ();
		}
	}

	public void DestroyGlobalLoading()
	{
		if (_globalLoading == null)
			return ;
		
		GameObject.Destroy(_globalLoading);
	}

	//-------------------------------
	public ADImageInfo GetADImageInfo()
	{
		return _adImageManger.GetADImageInfo ();
	}
	//-------------------------------
	public void openAppURL()
	{
		if( PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_AND)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dragonicarun");
		else if( PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGSGR_AND)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dragonsagarun");
		else if( PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_TW)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dragonicarunTW");
	}

	void OnDestroy()
	{
		// A duplicate destroying itself in Awake leaves the live instance and its session alone.
		if (s_ins != this) return;
		GAV.StopSession();
		s_ins = null;
		Debug.Log (": OnDestroy :");
	}
	void OnApplicationFocus(bool focused)
	{
		Debug.Log (": OnApplicationFocus focused :" + focused);
		if(focused)
		{
			// Reloads the interstitial on return if the previous one has been used or did not
			// load.
			if( _interstitial != null && !_interstitial.IsLoaded() )
			{
				AdRequest request = new AdRequest.Builder().Build();
				_interstitial.LoadAd(request);
			}

			// Refreshes data on resume only when not in a round, then clears the reminder because
			// the player is back.
			if( state != STATE.PLAY ) data.refresh(false);
			CancelNotification(2);
		}else{
			// Losing focus schedules the reminder, the same as quitting does.
			sendNoti();
		}
	}
	void OnApplicationPause()
	{
		Debug.Log (": OnApplicationPause :");
	}
	void OnApplicationQuit()
	{
		Debug.Log(": OnApplicationQuit :");
		sendNoti();
	}
	
	private void sendNoti()
	{
		float fullLeftTime = data.getFullLeftTime;
		
		// No reminder is sent when the remaining time is zero or less. For example, 1800.7 seconds
		// is cast to 1800 and sent as 1800000 milliseconds.
		if(fullLeftTime <= 0) return;
		
		Debug.Log (": getFullLeftTime : " + fullLeftTime);
		SendNotification(2, (long)fullLeftTime, GameConf.gameName, _languageManger.GetText(1026), true, true, true, "app_icon");
	}
}
