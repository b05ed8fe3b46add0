/*
 * Holds build-wide settings in one persistent singleton: the login platform, an invincible flag,
 * an analytics reference, the starting theme and stage, and the platform callbacks object. The
 * first Awake claims the static instance and caps the asset cache at 20 MB. Start keeps the object
 * across scene loads and finds the callbacks object by name. GetPlatformServerType turns the
 * platform into the server type string that other code reads.
 */
using UnityEngine;

public class PlatformSwitch : MonoBehaviour
{
    public enum PlatformType
    {
        /// <summary>
        /// Only PLATFORM_NONE counts as no platform account; UsePlatformAccount is true for every
        /// other value, negative ones included.
        /// </summary>
        PLATFORM_MAPTOOL = -3,
        PLATFORM_TESTPLAY = -2,
        PLATFORM_PLAY = -1,
        PLATFORM_NONE = 0,
        PLATFORM_91_IOS = 1,
        PLATFORM_91_AND = 2,
        PLATFORM_UC_IOS = 3,
        PLATFORM_DJ_IOS = 4,
        PLATFORM_MI_AND = 5,
        PLATFORM_QQ_AND = 6,
        PLATFORM_360_AND = 7,
        PLATFORM_DK_AND = 8,
        PLATFORM_DRGNCR_AND = 9,
        PLATFORM_DRGNCR_IOS = 10,
        PLATFORM_DRGSGR_AND = 11,
        PLATFORM_DRGSGR_IOS = 12,
        PLATFORM_DRGNCR_TW = 13,
    }

    public bool invincible;
    public PlatformType platformType;

    public GoogleAnalyticsV3 googleAnalytics;
    
    public int gameTheme = 1;
    public int gameStage = 1;

    private static PlatformSwitch m_instance = null;
    /// <summary>
    /// Before any Awake has run, this logs an error and returns null, so callers still need a null
    /// check.
    /// </summary>
    public static PlatformSwitch instance
    {
        get
        {
            if (m_instance == null)
            {
                Debug.LogError("PlatformSwitch instance is null");
            }
            return m_instance;
        }
    }

    public PlatformType LoginPlatform
    {
        get { return platformType; }
    }

    private PlatformCallbacks m_callbacks;
    public PlatformCallbacks PlatformCB
    {
        get { return m_callbacks; }
    }

    public bool UsePlatformAccount()
    {
        return LoginPlatform != PlatformType.PLATFORM_NONE;
    }

    void Awake()
    {
        // Only the first instance registers; a later copy's Awake leaves m_instance alone, yet its
        // Start still marks it persistent.
        if (m_instance == null)
        {
            m_instance = this;
            // 20Mb
            Caching.maximumAvailableDiskSpace = 20 * 1024 * 1024;
        }
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        // The lookup uses an exact object name; if it is absent or lacks the component, PlatformCB
        // returns null.
        GameObject obj = GameObject.Find("PlatformCallbacksObj");
        if(obj != null)
        {
            m_callbacks = obj.GetComponent<PlatformCallbacks>();
        }

        if (m_callbacks == null)
        {
            Debug.LogError("Null platform callbacks");
        }
    }

    public string GetPlatformServerType()
    {
        string platformParamServerType = "apple";

        // Values with no case fall through to "apple"; for example PLATFORM_DRGNCR_TW or
        // PLATFORM_TESTPLAY give "apple", and PLATFORM_91_AND gives "91".
        switch (platformType)
        {
            case PlatformType.PLATFORM_NONE:
            default:
                platformParamServerType = "apple";
            break;

            case PlatformType.PLATFORM_91_IOS:
            case PlatformType.PLATFORM_91_AND:
                platformParamServerType = "91";
                break;
            case PlatformType.PLATFORM_MI_AND:
                platformParamServerType = "xmi";
                break;
            case PlatformType.PLATFORM_UC_IOS:
                platformParamServerType = "uc";
                break;
            case PlatformType.PLATFORM_DK_AND:
                platformParamServerType = "dk";
                break;
            case PlatformType.PLATFORM_DJ_IOS:
                platformParamServerType = "dcn";
                break;
            case PlatformType.PLATFORM_QQ_AND:
                platformParamServerType = "qq";
                break;
            case PlatformType.PLATFORM_360_AND:
                platformParamServerType = "360";
                break;
        }

        return platformParamServerType;
    }

	void Update () {
	}
}
