/*
 * Holds the game's static configuration and runtime state: platform identifiers, the Google Play
 * Games login flow, run and rotation speeds, item durations, path-derived ratios, rewards and a
 * play timer. gameConfigSetting must run before restGPGS, getEmail or getPushMsg, because the Java
 * class names they use stay null until then. Setting theme reads selectStep, derives the run,
 * hero, transform and rotation speeds, and then calls setItemTime, which rescales every item
 * duration from the new rotation speed. Assigning path recomputes the map length and every ratio
 * derived from it. A successful login passes the account details through userInfo, which compares
 * them with the stored user id in StateManager data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Model;

public class GameConf:UnityEngine.Object
{
    /// <summary>
    /// Used as the first MonsterProperty argument for MONSTER_1 in setMonData, and exposed
    /// read-only as nonPlay_ruSpeed.
    /// </summary>
    private const float _nonPlay_ruSpeed = 2.5f;

    #region //SET_FUNC:GameConfigSetting
    private static string _gameName = null;
    private static string _fullClassName = null;
    /// <summary>
    /// The Java and main class names stay null until gameConfigSetting runs, and the Android bridge
    /// methods below build their AndroidJavaClass from them.
    /// </summary>
    private static string _javaClassName = null, _mainClassName = null, _privateKey = "YOUR_PRIVATE_KEY";
    public static void gameConfigSetting()
    {
        // The two Java class names are set for every platform; the game name and package name are
        // set only for the three platform types in the switch, so any other platform leaves them
        // unchanged, which is null unless set earlier.
        _javaClassName = "com.valtatix.dragonrun.DRAlramManager";
        _mainClassName = "com.valtatix.dragonrun.MainActivity";
        switch (PlatformSwitch.instance.platformType)
        {
            case PlatformSwitch.PlatformType.PLATFORM_DRGNCR_AND:
                _gameName = "DRAGONICA RUNNER";
                _fullClassName = "com.valtatix.dragonicarun";
                break;

            case PlatformSwitch.PlatformType.PLATFORM_DRGSGR_AND:
                _gameName = "DRAGONSAGA RUNNER";
                _fullClassName = "com.valtatix.dragonsagarun";
                break;

            case PlatformSwitch.PlatformType.PLATFORM_DRGNCR_TW:
				_gameName = "夢幻龍族傳說";
                _fullClassName = "com.valtatix.dragonicarunTW";
				break;
		}
	}

	public static string javaClassName{ get{ return _javaClassName; } }
	public static string mainClassName{ get{ return _mainClassName; } }
    public static string fullClassName { get { return _fullClassName; } }
    public static string unityClass { get { return "com.unity3d.player.UnityPlayerNativeActivity"; } }
    public static string gameName { get { return _gameName; } }

	#endregion

	private static string _pushMsg = null;
	public static string pushMsg{ 
		// Reading pushMsg consumes the payload: the first read returns it and clears the field, so
		// any later read returns null until getPushMsg stores a new one.
		get { string s = _pushMsg; _pushMsg = null; return s; }
	}

    private static string _user_id = string.Empty, _user_name = string.Empty, _user_email= string.Empty;
    public static string user_id { get{ return _user_id; } }
    public static string user_name { get{ return _user_name; } }
    public static string user_email { get{ return _user_email; } }

    /// <summary>
    /// Stores the account details and syncs them with the persisted user id. It returns false only
    /// when a non-empty stored id differs from the new one, and it overwrites the stored id before
    /// returning. Examples: stored "" with new "A" stores "A" and returns true; stored "A" with new
    /// "A" returns true; stored "A" with new "B" stores "B" and returns false.
    /// </summary>
    public static bool userInfo(string _id, string _name, string _email)
    {
        _user_id = _id;
        _user_name = _name;
        _user_email = _email;

		// The field is checked directly, but the argument passed on is the pushMsg property, so
		// the payload is handed to the URI handler once and then cleared.
		if( _pushMsg != null )
		{
			StateManager.getinstance.uri.uri( pushMsg );
		}

        if (StateManager.getinstance.data.user_id == string.Empty)
        {// 기존 GPGS&LocalUserID 없을시 GPGS ID 로 대체
            StateManager.getinstance.data.user_id = _id;
        }
        else if (StateManager.getinstance.data.user_id != _id)
        {// 기존 GPGS&LocalUserID 와 GPGS ID가 다를시. -> 다른 게정 즉 초기화 및 데이터 재 다운로드
            StateManager.getinstance.data.user_id = _id;
            
            return false;
        }

        return true;
    }

    //  0:none 1:achievement 2:leaderboard
    #region PlayGameService Login/LoginCallBack/[ Match && Invit released! ]/Achievement/LeaderBoard
    public static bool PGP_Login(int type = 0)
    {
        // Authenticate completes through a callback that can run after this method has returned,
        // so the returned value is authenticated as it stands at return time, which may come from
        // an earlier attempt. type 1 opens the achievements UI and 2 opens the leaderboard UI; 0,
        // 3 and 99 do nothing extra.
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) =>
        {
            // A negative type exits before the global loading indicator is destroyed.
            if (type < 0)
            {
                return;
            }

            if (success)
            { 
                authenticated = true;

                bool sameGPGS = userInfo( Social.localUser.id, Social.localUser.userName, getEmail() );
                // A different account than the stored one resets the local data, calls the Java
                // restGPGS bridge and restarts the state manager.
                if( !sameGPGS )
                {
                    StateManager.getinstance.data.dataReset();
                    restGPGS();
                    StateManager.getinstance.Restart();
                }
                else if (StateManager.getinstance.data.firstGame)
                {
                    // Shown once, on the first game of a matching account; the text token is
                    // filled with the user name, not the email, and confirming the popup starts
                    // play.
                    StateManager.getinstance.data.firstGame = false;
                    string str = StateManager.getinstance.getLanguageManger.GetText(1042);
                    str = str.Replace("%emaillID%", _user_name);
                    StateManager.getinstance.CreateMessagePopup(str, null, PopupType.Confirm, () => { MainUIManager.getinstance.onClickPlay(true); });
                    restGPGS();
                }

                string userInfoText = "Username: " + Social.localUser.userName +
                        "\nUser ID: " + Social.localUser.id +
                        "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfoText);

                // user_id was just set by userInfo, so both the ad SDK id and the heart request
                // use the authenticated account id.
                TapjoyUnity.Tapjoy.SetUserID(user_id);

                WWWHelper.getinstance.getHeart(user_id, true);

                switch (type)
                {
                    case 1:
                        Social.ShowAchievementsUI();
                        break;
                    case 2:
                        Social.ShowLeaderboardUI();
                        break;
                    case 3:
                        break;
                    
                    case 99:
                        break;
                }
            }
            else
            {
                authenticated = false;
                // On failure a Yes/No popup is shown with PGP_LoginCallBack as its handler, which
                // retries the login with type 0.
                StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1029), PGP_LoginCallBack, PopupType.YesNo, null);
            }
            // The lambda captures type, so setting it to -1 makes any further call of this same
            // callback stop at the negative-type check.
            type = -1;
            StateManager.getinstance.DestroyGlobalLoading();
        });

        return authenticated;
    }
    #endregion

    /// <summary>
    /// When this is at least 0.01, the theme setter uses it directly as the run speed and skips the
    /// theme/step formula.
    /// </summary>
    public static float _inputSpeed = 0;

    static void restGPGS()
    {
        // Requires gameConfigSetting to have run first, since javaClassName is null before it.
        using (AndroidJavaClass gameJC = new AndroidJavaClass(javaClassName))
        {
            gameJC.CallStatic("restGPGS", user_email);
        }
    }

    /// <summary>
    /// Returns whatever the static Java getEmail returns; the value is passed to userInfo during
    /// login.
    /// </summary>
    static string getEmail()
    {
        string email = null;

        using (AndroidJavaClass gameJC = new AndroidJavaClass(javaClassName))
        {
            email = gameJC.CallStatic<string>("getEmail");
        }
        return email;
    }

    static void PGP_LoginCallBack() { PGP_Login(); }

    /// <summary>
    /// Stores the payload from the main activity class so that userInfo or the pushMsg getter can
    /// consume it later.
    /// </summary>
    public static void getPushMsg()
    {
        using (AndroidJavaClass gameJC = new AndroidJavaClass(mainClassName))
        {
            _pushMsg = gameJC.CallStatic<string>("getPayLoad");
        }
    }

    static void PGP_Match(GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch match, bool shouldAutoLaunch)
    {
        Debug.Log("googleMatch : " + match + "   ||  shouldAutoAccept : " + shouldAutoLaunch);
    }

    static void PGP_Invit(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept)
    {
        Debug.Log("googleInvit : " + invitation + "   ||  shouldAutoAccept : " + shouldAutoAccept);
    }
    
    #region ItemTime [ _itemTime_magnet ]
    /// <summary>
    /// These initial durations apply only until setItemTime overwrites them through the theme
    /// setter.
    /// </summary>
    static float _inviTime = 2;
    static float _revivalTime = 3;

    static float _itemTime_magnet = 7;
    static float _itemTime_multi = 7;
    static float _itemTime_shield = 7;
    static float _itemTime_booster = 5;

    static float _beforItemTime_shield = 10;
    static float _beforItemTime_booster = 10;

    
    public static bool beforItem_dragon = false;
    public static bool beforItem_invincible = false;
    public static bool unityAdContinueRun = false;

    /// <summary>
    /// Any later theme assignment calls setItemTime, which overwrites these four values, so call
    /// this after setting theme if the values must persist.
    /// </summary>
    public static void setItemData(float magnet, float multi, float shield, float booster)
    {
        _itemTime_magnet = magnet;
        _itemTime_multi = multi;
        _itemTime_shield = shield;
        _itemTime_booster = booster;
    }

    /// <summary>
    /// Each duration is a multiple of 360 / roSpeed, the time for one full turn at the current
    /// rotation speed. With roSpeed 40 the base is 9: item 10.494, booster 7.497, invincible 2.997,
    /// revive 4.5 and the pre-run items 14.994.
    /// </summary>
    static void setItemTime()
    { 
        float itemTime = 360f / roSpeed * 1.166f;
        float boosterTime = 360f / roSpeed * 0.833f;

        float invincibleTime = 360f / roSpeed * 0.333f;
        float reviveTime = 360f / roSpeed * 0.5f;

        float beforeItemTime = 360f / roSpeed * 1.666f;

        _itemTime_magnet = itemTime;
        _itemTime_multi  = itemTime;
        _itemTime_shield = itemTime;
        _itemTime_booster = boosterTime;

        _inviTime = invincibleTime;
        _revivalTime = reviveTime;

        _beforItemTime_booster = beforeItemTime;
        _beforItemTime_shield = beforeItemTime;
    }
    #endregion

    #region monData [ MONSTER_1 - AsuraStatue ]
    static Dictionary<OBJECT_NUM, MonsterProperty> _monData;
    /// <summary>
    /// Builds a new dictionary on each call, so monData is null until the first call. Each key is
    /// added once, so Add never meets a duplicate key here.
    /// </summary>
    public static void setMonData()
    {
        _monData = new Dictionary<OBJECT_NUM,MonsterProperty>();

        //  Stone
        _monData.Add(OBJECT_NUM.MONSTER_0, new MonsterProperty(0, 0, 3f, 2f, 10, 0, 4f, 2f, 1.2f));
        //  Asura
        _monData.Add(OBJECT_NUM.MONSTER_1, new MonsterProperty(_nonPlay_ruSpeed, 0, 0, 0, 0, 12, 1.4f, 0.7f, 1.54f));
        //  Mushroom
        _monData.Add(OBJECT_NUM.MONSTER_2, new MonsterProperty(0, 60, 0, 0, 0, 0, 7f/4, 0.7f, 0.7f));

        _monData.Add(OBJECT_NUM.OBS_0, new MonsterProperty(0, 0, 0, 0, 0, 0, 1, 1, 1));
        _monData.Add(OBJECT_NUM.OBS_1, new MonsterProperty(0, 0, 0, 0, 0, 0, 1.5f, 1, 1));
    }
    public static Dictionary<OBJECT_NUM, MonsterProperty> monData { get { return _monData; } }
    #endregion

    #region Get/Set [ _theme ]
    private static int _theme = 1;

    public static int theme
    {
        get { return _theme; }
        set
        {
            // The formula branch runs only when no input speed override is set.
            if (_inputSpeed < 0.01)
            {
                // _theme stores the raw value before it is clamped; any value below -1 returns
                // here, so the speeds and item times stay unchanged.
                _theme = value;

                if (_theme < -1) return;

                // Only the local value is clamped to at least 1 for the formula; _theme keeps 0 or
                // -1, and 0 later forces a run speed of 6.
                if (value < 1) value = 1;
                
                // selectStep bands the speed: step 1, steps 2 to 7, steps 8 to 13, and everything
                // else, including 0 and negative steps. With theme 3: step 1 gives 8.8, step 5
                // gives 13.4, step 10 gives 17.2 and step 14 gives 19.1.
                int _step = selectStep;
                
		        if(_step==1){
                    _ruSpeed = 8 + ((value) * 0.4f - 0.4f);
                } else if(_step>=2 && _step<8){
                    _ruSpeed = 8 + ((value) * 0.2f - 0.2f) + (selectStep-1) + (1f);
		        } else if(_step>=8 && _step<14){
                    _ruSpeed = 8 + ((value) * 0.1f - 0.1f) + (selectStep-1) * (0.5f) + (4.5f);
		        } else {
                    _ruSpeed = 8 + ((value) * 0.05f - 0.05f) + (selectStep-1) * (0.25f) + (7.75f);
                }

                if (_theme == 0)
                {
                    _ruSpeed = 6f;
                }
		        
	            // Hero speed equals the run speed and transform speed is 1.5 times it; rotation
	            // speed is 2 + 5.5 * run speed, so a run speed of 8.8 gives 50.4 and 6 gives 35.
	            _heroRuSpeed = _ruSpeed;
	            _transRuSpeed = _ruSpeed * 1.5f;
	            _roSpeed = 2 + 5.5f*_ruSpeed;
            }
            else
            {
                _ruSpeed = _inputSpeed;
                _heroRuSpeed = _ruSpeed;
                _transRuSpeed = _ruSpeed * 1.5f;
                _roSpeed = 2 + 5.5f * _ruSpeed;
            }

            // Called after roSpeed is updated, so item durations always follow the new rotation
            // speed.
            setItemTime();
	        Debug.Log("_ruSpeed : " + _ruSpeed + "    ||    _roSpeed : " + _roSpeed);
        }
    }

    #endregion

    #region Get/Set [ _stage ]

    private static int _stage = 0;
    public static int stage
    {
        get { return _stage; }
        set { _stage = value; }
    }

    #endregion

    #region Get/Set [ _path(list) , _totalMapLength ]

    private static List<Vector3> _path = new List<Vector3>();
    private static float _totalMapLength = 0;

    public static Vector3[] path
    {
        // Returns a new array each time, so changing it does not change the stored path.
        get { return _path.ToArray(); }
        set
        {
            // The input is copied into a new list; a null array throws from the List constructor.
            _path = new List<Vector3>(value);

            // Every ratio below is a distance divided by the total length, clamped to 0..1. With a
            // length of 500: unitDist 0.002, warning 0.035, step-2 warning 0.0175, activate 0.2,
            // deactivate 0.01. A zero length makes each division infinite, which clamps to 1.
            _totalMapLength = iTween.PathLength(_path.ToArray());

            _unitDist = Mathf.Clamp(1.0f / _totalMapLength, 0, 1);
            _warningPathRatio = Mathf.Clamp(_warningPathDistance / _totalMapLength, 0, 1);
            // Step 2 starts at half the warning distance.
            _warning2StepRatio = Mathf.Clamp(_warningPathRatio * 0.5f, 0, 1);
            _objActivePathRatio = Mathf.Clamp(100 / _totalMapLength, 0, 1);
            _objDeActivePathRatio = Mathf.Clamp(5 / _totalMapLength, 0, 1);
        }
    }
    public static void pathReset()
    {
        // Releasing capacity frees the storage, but _totalMapLength and the derived ratios keep
        // the values from the last path assignment.
        _path.Clear();
        _path.Capacity = 0;
    }

    public static float totalMapLength { get { return _totalMapLength; } }

    #endregion
    
    #region Get/Set [ _item ]
    private static List_Object _item = null;
    private static List_Point _itemPoint;

    public static List_Object item
    {
        get { return _item; }
        set { _item = value; }
    }
    public static List_Point ItemPoint
    {
        get { return _itemPoint; }
        set { _itemPoint = value; }
    }
    public static float itemTime_magnet { get { return _itemTime_magnet; } }
    public static float itemTime_multi { get { return _itemTime_multi; } }
    public static float itemTime_shield { get { return _itemTime_shield; } }
    public static float itemTime_booster { get { return _itemTime_booster; } }
    
    public static float beforItemTime_shield { get { return _beforItemTime_shield; } }
    public static float beforItemTime_booster { get { return _beforItemTime_booster; } }
    
    public static float revivalTime { get { return _revivalTime; } }
    public static float inviTime { get { return _inviTime; } }

    public static string privateKey { get { return _privateKey; } }
	#endregion
    
    #region --- Property ---

    public static float magnetRageRadius { get { return _magnetRageRadius; } }

    public static int showADFailCount { get { return _showADFailCount; } }

    public static bool authenticated { get { return _authenticated; } set { _authenticated = value; } }

    /// <summary>
    ///  Property _ruSpeed:float - (Get/Set, Default = 6)
    /// </summary>
    public static float ruSpeed { get { return GameConf._ruSpeed; } set { GameConf._ruSpeed = value; } }

    /// <summary>
    ///  Property _heroRuSpeed:float - (Get/Set, Default = 0)
    /// </summary>
    public static float heroRuSpeed { get { return GameConf._heroRuSpeed; } set { GameConf._heroRuSpeed = value; } }

    /// <summary>
    ///  Property _transRuSpeed:float - (Get/Set, Default = 0)
    /// </summary>
    public static float transRuSpeed { get { return GameConf._transRuSpeed; } set { GameConf._transRuSpeed = value; } }

    /// <summary>
    ///  Property _roSpeed:float - (Get/Set, Default = default_roSpeed = 40)
    /// </summary>
    public static float roSpeed { get { return GameConf._roSpeed; } set { GameConf._roSpeed = value; } }

    /// <summary>
    ///  Property _jHeight:float - (Get/Set, Default = 2)
    /// </summary>
    public static float jHeight { get { return GameConf._jHeight; } set { GameConf._jHeight = value; } }

    /// <summary>
    ///  Property _jDistance:float - (Get/Set, Default = 7)
    /// </summary>
    public static float jDistance { get { return GameConf._jDistance; } set { GameConf._jDistance = value; } }

    public static float objectRotate { get { return _objectRotate; } }
    public static float objectDistance { get { return _objectDistance; } }
    public static float nonPlay_ruSpeed { get { return _nonPlay_ruSpeed; } }
    public static float readyTime { get { return _readyTime; } }
    public static float rayLength { get { return _rayLength; } }
    public static float lookAheadAmount { get { return _lookAheadAmount; } }
    public static float jumpAdd { get { return _jumpAdd; } }

    public static float unitDist { get { return _unitDist; } }
    public static float objActivePathRatio { get { return _objActivePathRatio; } }
    public static float objDeActivePathRatio { get { return _objDeActivePathRatio; } }
    public static float warningPathRatio { get { return _warningPathRatio; } }
    public static float warningRadius { get { return _warningRadius; } }
    public static float warning2StepRatio { get { return _warning2StepRatio; } }

    public static int uadMinCount { get { return _uadMinCount; } set { _uadMinCount = value; } }
    public static int uadMaxCount { get { return _uadMaxCount; } set { _uadMaxCount = value; } }
    public static int uadHeartReward { get { return _uadHeartReward; } set { _uadHeartReward = value; } }
    public static float uadProbability { get { return _uadProbability; } set { _uadProbability = value; } }

    public static int[] getClearReward
    {
        get
        {
            // Parses an underscore-separated list such as "10_0_x" into [10, 0, 0]; TryParse
            // leaves 0 for any entry that does not parse. Null or empty returns null.
            if (_clearReward == null || _clearReward == string.Empty) return null;

            string[] parts = _clearReward.Split('_');
            int[] rewards = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                int.TryParse(parts[i], out rewards[i]);
            }
            return rewards;
        }
    }
    public static string setClearReward { set { _clearReward = value; } }
    #endregion

    #region Get\Set [ _playTicks ]
    static long _playTicks = 0;
    public static long playTicks { get { return _playTicks; } set { _playTicks = value; } }
    #endregion

    #region Get/Set [ _playSec ]

    /// <summary>
    /// MinValue marks a stopped timer; together with _playSec &gt;= 0 it means a frozen result, and
    /// before any gameStart it yields 0.
    /// </summary>
    static System.DateTime _playTime = System.DateTime.MinValue;
    static int _playSec = 0;

    public static void gameStart()
    {
        _playTime = System.DateTime.UtcNow;
        // -1 makes getPlayTime measure live elapsed time instead of returning a frozen value.
        _playSec = -1;
    }

    public static int getPlayTime()
    {
        // After gameEnd, the frozen seconds are returned (0 for a run under half a second).
        if (_playTime == System.DateTime.MinValue && _playSec >= 0)
        {
            return _playSec;
        }
        else
        {
            // Elapsed UTC seconds, rounded to the nearest whole second.
            return Mathf.RoundToInt( (float)((System.DateTime.UtcNow - _playTime).TotalSeconds) );
        }
    }

    public static int gameEnd()
    {
        // Freezes the elapsed seconds and marks the timer stopped, so later getPlayTime calls
        // return this same value until gameStart runs again.
        int playSec = getPlayTime();

        _playSec = playSec;
        _playTime = System.DateTime.MinValue;

        return playSec;
    }
    #endregion

    #region Get/Set [ _selectMode ]

    public static GameMode selectMode
    {
        get { return _selectMode; }
        set { _selectMode = value; }
    }

    #endregion

    #region Get/Set [ _selectStep ]
    /// <summary>
    /// The theme setter reads this, so set the step before assigning theme.
    /// </summary>
    private static int _selectStep = 1;

    public static int selectStep
    {
        get { return _selectStep; }
        set { _selectStep = value; }
    }

    #endregion
    
    #region [ __FIXED__ ]

    #region public const int
    public const float distanceScoreEasy    = 4000;
    public const float distanceScoreNormal  = 8000;
    public const float distanceScoreExpert  = 12000;
    public const float distanceScoreHard    = 16000;
    public const float distanceScoreCrazy   = 20000;

    public const float clearScoreEasy       = 1000;
    public const float clearScoreNormal     = 2000;
    public const float clearScoreExpert     = 3000;
    public const float clearScoreHard       = 4000;
    public const float clearScoreCrazy      = 5000;

    /// <summary>
    /// Heart costs for starting a run, continuing one and each pre-run item.
    /// </summary>
    public const int playUseHeart           = 1;
    public const int continueRunUseHeart    = 5;
    public const int shieldUseHeart         = 10;
    public const int dragonUseHeart         = 15;
    #endregion

	#region [private const float]
	private const float default_ruSpeed = 8;// Road Unit Speed
	private const float default_roSpeed = 40;// Rotate Speed

	private const float _objectDistance = 2;
	private const float _objectRotate = 11.8f;

	private const float _readyTime = 5;  
	private const float _rayLength = 8;

	private const float _lookAheadAmount = 0.0005f;
	private const float _jumpAdd = 0.7f;

	private const float _magnetRageRadius = 9;
	#endregion

	#region [[ Get - Unit/用戶 Scaling ]]
	/// <summary>
	/// Until the theme setter runs, run speed is 6 and rotation speed 40, so item times stay at
	/// their initial values.
	/// </summary>
	private static float _ruSpeed = 6,// Road Unit Speed
						 _heroRuSpeed = 0, _transRuSpeed = 0,
						 _roSpeed = 40;// Rotate Speed

	private static float _jHeight = 2,
						 _jDistance = 7;

	/// <summary>
	/// These stay 0 until a path is assigned.
	/// </summary>
	private static float _unitDist = 0, _objActivePathRatio = 0, _objDeActivePathRatio = 0;
	
	/// <summary>
	/// _warningPathDistance is converted into _warningPathRatio when a path is set; _warningRadius
	/// is exposed as it is.
	/// </summary>
	private static float _warningRadius = 25, _warningPathDistance = 17.5f;
	private static float _warningPathRatio = 0;
	/// <summary>
	/// This initial 0.5 is a ratio that the path setter replaces with half of the warning ratio.
	/// </summary>
	private static float _warning2StepRatio = 0.5f;
	#endregion

	#region [User-Authenticated]
	private static string _clearReward = string.Empty;

	/// <summary>
	/// Bounds, heart reward and probability values, all exposed with public setters so they can be
	/// replaced at runtime.
	/// </summary>
	private static int _uadMinCount = 3, _uadMaxCount = 5;
	private static int _uadHeartReward = 3;

	private static float _uadProbability = 40;

	private static bool _authenticated = false;
	#endregion

	/// <summary>
	/// Read-only through showADFailCount; nothing in this class changes it.
	/// </summary>
	private static int _showADFailCount = 3;

	private static GameMode _selectMode = GameMode.Easy;
    #endregion
}
