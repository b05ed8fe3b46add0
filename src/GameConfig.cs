/*
 * Gathers compile-time constants and small holder types: the API base address, version numbers,
 * package identifiers and store links per game and OS, map segment names, resource and prefab
 * paths, persisted data keys, URI tokens and effect/animation name tables. Paths are built by
 * concatenating constants, so a change to a parent folder reaches every path under it. The package
 * strings repeat the values GameConf.gameConfigSetting assigns per platform, so the two must be
 * kept in step by hand.
 */
using UnityEngine;

public class GameConfig: Object {

	#region Server Field

	/// <summary>
	/// Base address for server API calls; request paths are appended to it elsewhere.
	/// </summary>
	public const string URL_API = "http://api.example/BlueApiService/service/";
	#endregion

	#region Version Field

	/// <summary>
	/// verCode and version are separate constants, and neither is derived from the other.
	/// </summary>
	public const int verCode = 15;
	public const string version = "2.0.1";
	
	#endregion

	#region Game Field

	#region FullClassName
	/// <summary>
	/// The same strings GameConf assigns to fullClassName per platform; changing only one copy lets
	/// them diverge.
	/// </summary>
	public const string fullClassName_NCR = "com.valtatix.dragonicarun";
	public const string fullClassName_SGR = "com.valtatix.dragonsagarun";
	public const string fullClassName_NCRTW = "com.valtatix.dragonicarunTW";
	public const string unityClass = "com.unity3d.player.UnityPlayerNativeActivity";
	#endregion
	
	#region AppURL
	/// <summary>
	/// Each game has a store link for Android and one for iOS.
	/// </summary>
	public const string appURL_NCR_Android = "https://play.google.com/store/apps/details?id=com.valtatix.dragonicarun";
	public const string appURL_NCR_iOS = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=1004912640";

	public const string appURL_SGR_Android = "https://play.google.com/store/apps/details?id=com.valtatix.dragonsagarun";
	public const string appURL_SGR_iOS = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=1004913270";
	
	public const string appURL_NCRTW_Android = "https://play.google.com/store/apps/details?id=com.valtatix.dragonicarunTW";
	public const string appURL_NCRTW_iOS = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=1016823170";
	#endregion

	#region Map Data

	/// <summary>
	/// Names that identify map segment kinds.
	/// </summary>
	public const string MAP_START = "Start";
	public const string MAP_DEAD = "Dead";
	public const string MAP_ROAD = "Road";
	public const string MAP_GUARD = "Guard";
	public const string MAP_FINISH = "Finish";
	public const string MAP_END = "End";
	#endregion

	#endregion

	#region Resources Path

	/// <summary>
	/// Compile-time concatenation builds the nested folders, for example PATH_HEROEFFECT becomes
	/// "Prefabs/Hero/Effect/"; all paths are relative and end in a slash.
	/// </summary>
	public const string PATH_PREFAB = "Prefabs/";
	private const string PATH_EFFECT = "Effect/";
	public const string PATH_COMMON = PATH_PREFAB + "Common/";
	public const string PATH_HERO = PATH_PREFAB + "Hero/";
	public const string PATH_HEROEFFECT = PATH_HERO + "Effect/";
	public const string PATH_COIN = PATH_PREFAB + "Coin/";
	public const string PATH_COINEFFECT = PATH_COIN + "Effect/";
	public const string PATH_STAR = PATH_PREFAB + "Star/";
	public const string PATH_STAREFFECT = PATH_STAR + "Effect/";
	public const string PATH_ITEM = PATH_PREFAB + "Item/";
	public const string PATH_ITEMEFFECT = PATH_ITEM + "Effect/";
	public const string PATH_MONSTER = PATH_PREFAB + "Monster/";
	public const string PATH_MONSTEREFFECT = PATH_MONSTER + "Effect/";
	public const string PATH_OBSTACLE = PATH_PREFAB + "Obstacles/";
	public const string PATH_OBSTACLEEFFECT = PATH_OBSTACLE + "Effect/";

	#endregion

	#region Prefabs Path

	/// <summary>
	/// Prefab paths without file extensions, under the folder constants above. PRB_MON_0 and
	/// PRB_MON_3 resolve to the same prefab, as do PRB_OBS_1 and PRB_OBS_2.
	/// </summary>
	public const string PRB_HERO = PATH_HERO + "MC";
    public const string PRB_HERO_TRANSFORM = PATH_HERO + "MC_Booster";
    public const string PRB_MON_0 = PATH_MONSTER + "monster_StoneStatue";
    public const string PRB_MON_1 = PATH_MONSTER + "monster_Bulldog";
    public const string PRB_MON_2 = PATH_MONSTER + "monster_Mushroom";
    public const string PRB_MON_3 = PATH_MONSTER + "monster_StoneStatue";

    public const string PRB_OBS_0 = PATH_OBSTACLE + "obs_Iceberg";
    public const string PRB_OBS_1 = PATH_OBSTACLE + "obs_Stone";
    public const string PRB_OBS_2 = PATH_OBSTACLE + "obs_Stone";

    public const string PRB_COIN_GOLD = PATH_COIN + "coin_gold";
    public const string PRB_COIN_SILVER = PATH_COIN + "coin_silver";
    public const string PRB_COIN_BRONZE = PATH_COIN + "coin_bronze";

    public const string PRB_STAR_GOLD = PATH_STAR + "star_gold";
    public const string PRB_STAR_SILVER = PATH_STAR + "star_silver";
    public const string PRB_STAR_BRONZE = PATH_STAR + "star_bronze";

    public const string PRB_ITEM_MAGNET = PATH_ITEM + "item_Magnet";
    public const string PRB_ITEM_MULTI = PATH_ITEM + "item_Multi";
    public const string PRB_ITEM_SHIELD = PATH_ITEM + "item_Shield";
    public const string PRB_ITEM_BOOSTER = PATH_ITEM + "item_Transform";

    public const string PRB_MON_2_LAUNCH = PATH_MONSTER + "monster_StoneStatue_launch";

    public const string PRB_COM_SHADOW = PATH_COMMON + "obj_shadow";
	#endregion

	#region Data Key

	#region User
	/// <summary>
	/// Key names for persisted user, option, play and achievement values.
	/// </summary>
	public const string DATA_USER_ID = "data_user_id";
	#endregion
	
	#region Option
	public const string DATA_OPT_COUNTRY = "data_opt_country";
	public const string DATA_OPT_BGM = "data_opt_bgm";
	public const string DATA_OPT_EFFECT = "data_opt_effect";
    #endregion

	#region PlayData
	public const string DATA_STAGE_NUM = "data_stage_num";
	public const string DATA_LASTSTAGE = "data_laststage";
	public const string DATA_BEST = "data_bestScore";
	public const string DATA_BEST2 = "data_bestScore2";
	public const string DATA_SCORE = "data_score_"; //data_score_[MODE_STEP]

    /// <summary>
    /// DATA_STAR uses the same mode/step suffix as DATA_SCORE, followed by the star grade index.
    /// </summary>
    public const string DATA_STAR = "data_star_";	//data_star_[MODE_STEP]_[0] = gold, [1] silver, [2] bronze

	public const string DATA_FAILCOUNT 		= "data_failCount";	
	public const string DATA_ADMOBCOUNT 	= "data_admobCount";

	public const string DATA_CLEAR_STEP		= "data_clearStep";	// bool[][]

	public const string DATA_ACHIEVEMENT = "data_achievement_";     //+ [index]
	public const string DATA_CHKREVIEW = "data_chkreview";
    #endregion

    #region Achievement Data
    public const string DATA_ACV_ADDSCORE = "data_acv_addscore";

    public const string DATA_ACV_TRANSCOUNT = "data_acv_transCount";
    public const string DATA_ACV_ROTATECOUNT = "data_acv_rotateCount";
    public const string DATA_ACV_USEHEARTCOUNT = "data_acv_useHeartCount";
    public const string DATA_ACV_COMPLETECOUNT = "data_acv_completeCount";
    #endregion
	
	#endregion

	#region URI

	public const string URI_CATE_EVENT = "EVENT";
	public const string URI_PAGE_PUSH = "PUSH";
	public const string URI_REWARD_HEART = "HEART";

	#endregion
	
	#region Pt
	#region Hero
	/// <summary>
	/// The ten entries line up by position with the ten HeroPt fields, from run to crush; position
	/// 7, the multi slot, holds an empty string.
	/// </summary>
	public static string[] pt_hero = new string[] {
		"pt_Run", "pt_Run_Guard", "pt_Run_Jump", "pt_Run_Landing",
		"pt_item_booster", "pt_item_boosterEnd","pt_item_Magnet",string.Empty,"pt_item_shield", "pt_fail_Crush" };

    public class HeroPt
    {
        public string run = null;
        public string guard = null;
        public string jump = null;
        public string land = null;
        public string item_booster = null;
        public string item_boosterOff = null;
        public string item_magnet = null;
        public string item_multi = null;
        public string item_shield = null;
        public string crush = null;
    }
	#endregion

	#region Star
	/// <summary>
	/// Each star grade has three names in the same order: pickup effect, glow and border.
	/// </summary>
	public static string[] pt_starGold = new string[] {"pt_Get_GoldStar", "pf_star_gold_glow", "item_Border" };
	public static string[] pt_starSilver = new string[] {"pt_Get_SilverStar", "pf_star_silver_glow", "item_Border" };
	public static string[] pt_starBronze = new string[] {"pt_Get_BronzeStar", "pf_star_bronze_glow", "item_Border" };
	#endregion
	
	#region Item
    public struct ItemPt
    {
        public string get;
        public string border;
        public string multi;
    }
	#endregion
	
	#region Monster
    public struct MonPt
    {
        public string attack;
        public string after;
        public string damaged;
        public string dopey;
    }
    
    /// <summary>
    /// Four names per monster, one for each MonPt field in order; every entry is currently "idle".
    /// </summary>
    public static string[] pt_Mon_0 = new string[] { "idle", "idle", "idle", "idle" };
    public static string[] pt_Mon_1 = new string[] {"idle", "idle", "idle", "idle"};
    public static string[] pt_Mon_2 = new string[] {"idle", "idle", "idle", "idle"};
	#endregion
	
	#region Obstacle
    public struct ObsPt
    {
        public string dopey;
    }

    /// <summary>
    /// One name per obstacle, matching the single ObsPt field.
    /// </summary>
    public static string[] pt_Obs_0 = new string[] { "idle" };
    public static string[] pt_Obs_1 = new string[] { "idle" };
	#endregion
	#endregion
}
