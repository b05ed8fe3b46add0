using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TapjoyUnity;

/// <summary>
/// Reachable as a scene singleton through getinstance; its members fall into a main section, then
/// heart, how-to and mode-select sections, each with its own inspector binder.
/// </summary>
public class MainUIManager : MonoBehaviour {
	/// <summary>
	/// Inspector-filled NGUI references for the main screen. [Serializable] lets Unity show and
	/// save the nested class under the MainUI field, so these references are bound in the scene,
	/// and renaming a field drops the reference assigned to it.
	/// </summary>
	[Serializable]
	public class MainUIBinder {
		public UIRoot uiRoot;
		public UIPanel pn_loadingPanel;
		public UIPanel pn_popupPanel;
		public GameObject go_loadingProgress;
		public UISprite spr_loadingBar;
		public UISprite spr_loadingBarEffect;
		public UITexture tex_loadingLogo1;
		public UITexture tex_loadingLogo2;
		public UITexture tex_loadingLogo3;
		public UILabel lb_loading;
		public GameObject go_rankGroup;
		public GameObject btn_rankGroupOpen;
		public GameObject btn_rankGroupClose;
		public GameObject btn_ranking;
		public GameObject btn_achievement;
		public GameObject go_optionGroup;
		public GameObject btn_optionGroupOpen;
		public GameObject btn_optionGroupClose;
		public GameObject btn_option;
		public GameObject btn_optionClose;
		public GameObject btn_language;
		public GameObject btn_languageClose;
		public GameObject btn_howto;
		public GameObject btn_howtoClose;
		public GameObject btn_play;
		public GameObject btn_bgm;
		public GameObject btn_effect;
		public GameObject btn_bgmOnOff;
		public GameObject btn_effectOnOff;
		public GameObject btn_optionBlackBG;
		public GameObject btn_languageBlackBG;
		public GameObject btn_howtoBlackBG;
		public GameObject spr_rankGroupBG;
		public GameObject spr_optionGroupBG;
		public GameObject go_languagePopup;
		public GameObject go_optionPopup;
		public GameObject spr_languageCheck;
		/// <summary>
		/// The ten language buttons are bound in Start to Language values in index order, and
		/// updateLanguageSelectPosition maps them back the same way, so the button order and both
		/// lists must agree.
		/// </summary>
		public GameObject btn_language0;
		public GameObject btn_language1;
		public GameObject btn_language2;
		public GameObject btn_language3;
		public GameObject btn_language4;
		public GameObject btn_language5;
		public GameObject btn_language6;
		public GameObject btn_language7;
		public GameObject btn_language8;
		public GameObject btn_language9;
		public GameObject spr_languageSelect;
		/// <summary>
		/// Full-screen blocker switched on during the opening carousel animations so taps cannot
		/// reach the menu before they finish.
		/// </summary>
		public GameObject spr_touchProhibition;
		public UILabel lb_heartRecharge;
		public UILabel lb_languageTitle;
		public UILabel lb_optionTitle;
		public UILabel lb_bgm;
		public UILabel lb_effectSound;
		public UILabel lb_version;
		/// <summary>
		/// Shows the heart cost of pressing play: -1 alone, -11 with the shield item, -16 with the
		/// dragon item.
		/// </summary>
		public UILabel lb_useHeartCount;
	}

	/// <summary>
	/// Heart counter widgets; lb_free and spr_heartFreeBG are switched on and off by
	/// UpdateHeartImageChange so the FREE label alternates with the count.
	/// </summary>
	[Serializable]
	public class HeartUIBinder {
		public UILabel lb_heartCount;
		public UILabel lb_heartTime;
		public UILabel lb_free;
		public UISprite spr_heartFreeBG;
		public GameObject btn_heartAdd;
	}

	/// <summary>
	/// How-to overlay widgets: two pages that slide in from x = 850, three character sprites
	/// animated on them, and two page dots; btn_Scroll1 leads to page two and btn_Scroll2 starts a
	/// practice game.
	/// </summary>
	[Serializable]
	public class HowtoUIBinder {
		public UIPanel pn_howto;
		public UISprite spr_character1;
		public UISprite spr_character2;
		public UISprite spr_character3;
		public UISprite spr_scroll1Dot;
		public UISprite spr_scroll2Dot;
		public UITexture tex_scroll1;
		public UITexture tex_scroll2;
		public UITexture tex_scrollBtn1;
		public UITexture tex_scrollBtn2;
		public GameObject go_Scroll1;
		public GameObject go_Scroll2;
		public GameObject btn_Scroll1;
		public GameObject btn_Scroll2;
		public GameObject btn_howtoClose;
	}
	
	/// <summary>
	/// Carousel cards for the six modes, step labels and per-mode item buttons. Each card is
	/// expected to have children named spr_lock, spr_item1Check and spr_item2Check, which are
	/// looked up by name at run time.
	/// </summary>
	[Serializable]
	public class ModeSelectUIBinder {
		public GameObject btn_ModeLeft;
		public GameObject btn_ModeRight;
		public GameObject btn_stepLeft;
		public GameObject btn_stepRight;
		public GameObject go_practice;
		public GameObject go_easy;
		public GameObject go_normal;
		public GameObject go_expert;
		public GameObject go_hard;
		public GameObject go_crazy;
		public UILabel lb_practiceDesc;
		public UILabel lb_step1;
		public UILabel lb_step2;
		public UILabel lb_bestScore;
		public UISprite spr_stepIcon;
		public UISprite spr_stepEffect;
		public GameObject go_stepRotateEffect;
		public GameObject btn_easyShield;
		public GameObject btn_easyDragon;
		public GameObject btn_normalShield;
		public GameObject btn_normalDragon;
		public GameObject btn_expertShield;
		public GameObject btn_expertDragon;
		public GameObject btn_hardShield;
		public GameObject btn_hardDragon;
		public GameObject btn_crazyShield;
		public GameObject btn_crazyDragon;
	}

	/// <summary>
	/// Which overlay is open. Only one value is held, so the back key closes one overlay per press;
	/// UpdateModeSelectTouch reads swipes only at None, and each group's open button refuses while
	/// the other group is open.
	/// </summary>
	public enum PopupState
	{
		None,
		OptionGruopOpen,
		RankGruopOpen,
		OptionOpen,
		LangageOpen,
		HowtoOpen
	}

	public MainUIBinder MainUI;
	/// <summary>
	/// Hearts the play button requires: 1, or 11 with the shield, or 16 with the dragon. Only
	/// onClickPlay compares against it.
	/// </summary>
	private int _useHeart;
	/// <summary>
	/// Set by loadingComplete after its one-time setup; it also decides whether a language pick
	/// applies at once and whether returning to PopupState.None shows the banner ad.
	/// </summary>
	private bool _isInitComplete;
	/// <summary>
	/// Copy of Data.firstPlay taken in Start; the tutorial path (how-to on load, no banner, locked
	/// how-to close) follows this copy, while some checks read data.firstPlay live.
	/// </summary>
	private bool _isFirstPlay;
	private PopupState _popupState = PopupState.None;
	/// <summary>
	/// _prevLanguage keeps the language last reported and _selectLanguage the latest pick;
	/// OnLanguageRequest compares them to decide whether to show the language-changed message.
	/// </summary>
	private Language _prevLanguage;
	private Language _selectLanguage;
	/// <summary>
	/// Easing curve handed to every TweenScale that uiTweenScale sets up.
	/// </summary>
	public AnimationCurve AnimationCurve;
	private AssetBundleManager _assetBundleManager;
	private LanguageManger _languageManger;
	/// <summary>
	/// The open exit-confirmation popup, or null; the back key creates it when no overlay is open
	/// and destroys it on the next press.
	/// </summary>
	private MessagePopupComponent _exitGameMessage;

	private static MainUIManager m_ins = null;
	/// <summary>
	/// Lazy singleton: Awake claims the slot for the first instance, this getter falls back to a
	/// scene search when the slot is empty or refers to a destroyed object (Unity's overloaded bool
	/// test), and OnDestroy clears it.
	/// </summary>
	public static MainUIManager getinstance {
		get {
			if (!m_ins) {
				m_ins = FindObjectOfType(typeof(MainUIManager)) as MainUIManager;
			}
			return m_ins;
		}	  
    }

    /// <summary>
    /// Only the first instance claims the slot; a later instance leaves the existing reference in
    /// place.
    /// </summary>
    void Awake() {
        if (m_ins == null) {
            m_ins = this;
        }
    }

	/// <summary>
	/// Wires the screen and starts the load chain. InitEnglishTexture must run before any language
	/// pack is applied, because it stores the scene's how-to textures that OnLanguageRequest
	/// restores for English.
	/// </summary>
	void Start () {
		GameConf.unityAdContinueRun = false;
		Application.targetFrameRate = 60;
		// Cached because the download and loading callbacks later use these managers through the
		// fields.
		_assetBundleManager = StateManager.getinstance.getAssetBundleManager;
		_languageManger = StateManager.getinstance.getLanguageManger;
		_isFirstPlay = Data.firstPlay;

		// init_Heart subscribes to static placement events; destroy_Heart, called from OnDestroy,
		// removes them again.
		init_Heart();
		initOptionButtionPosition();
		
		// UI ButtonHandler Init 
		UIHelper.RegisterUIButtonHandler(MainUI.btn_play, gameObject, new UIButtonHandler(delegate() { onClickPlay(); }), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_rankGroupOpen, gameObject, new UIButtonHandler(onClickRankGroupOpen), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_rankGroupClose, gameObject, new UIButtonHandler(onClickRankGroupClose), UIButtonMessage.Trigger.OnClick, false);
		// Tapping the dimmed group backgrounds closes the group the same way as its close button.
		UIHelper.RegisterUIButtonHandler(MainUI.spr_rankGroupBG, gameObject, new UIButtonHandler(onClickRankGroupClose), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_optionGroupOpen, gameObject, new UIButtonHandler(onClickOptionGroupOpen), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_optionGroupClose, gameObject, new UIButtonHandler(onClickOptionGroupClose), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.spr_optionGroupBG, gameObject, new UIButtonHandler(onClickOptionGroupClose), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_ranking, gameObject, new UIButtonHandler(onClickRank), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_achievement, gameObject, new UIButtonHandler(onClickAchievement), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_option, gameObject, new UIButtonHandler(onClickOption), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_optionClose, gameObject, new UIButtonHandler(onClickOptionClose), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_optionBlackBG, gameObject, new UIButtonHandler(onClickOptionClose), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language, gameObject, new UIButtonHandler(onClickLanguage), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_languageClose, gameObject, new UIButtonHandler(onClickLanguageClose), UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_howto, gameObject, new UIButtonHandler(onClickHowto), UIButtonMessage.Trigger.OnClick);
		// Each language button passes a fixed Language value; the highlight in
		// updateLanguageSelectPosition uses the same button order.
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language0, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.English); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language1, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Korea); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language2, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.France); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language3, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Germany); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language4, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Portugal); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language5, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Spain); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language6, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Japan); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language7, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Thailand); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language8, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.China); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_language9, gameObject, new UIButtonHandler(delegate() { onClickLangaugeSelect(Language.Taiwan); }), UIButtonMessage.Trigger.OnClick, false);
		// The BGM and effect settings can be flipped from the knob or from the on/off button; both
		// call the same handler, so one press flips the setting once.
		UIHelper.RegisterUIButtonHandler(MainUI.btn_bgm, gameObject, new UIButtonHandler(onClickBGM), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_effect, gameObject, new UIButtonHandler(onClickEffectSound), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_bgmOnOff, gameObject, new UIButtonHandler(onClickBGM), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(MainUI.btn_effectOnOff, gameObject, new UIButtonHandler(onClickEffectSound), UIButtonMessage.Trigger.OnClick, false);

		// Two platform builds swap the default loading logo for another one; every other platform
		// keeps tex_loadingLogo1.
		if (PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGSGR_AND) {
			MainUI.tex_loadingLogo1.gameObject.SetActive(false);
			MainUI.tex_loadingLogo2.gameObject.SetActive(true);
		} else if (PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_TW) {
			MainUI.tex_loadingLogo1.gameObject.SetActive(false);
			MainUI.tex_loadingLogo3.gameObject.SetActive(true);
		}
		
		InitEnglishTexture();
				
		// Both start at the current language, so the first OnLanguageRequest after start-up finds
		// no change and shows no language-changed message.
		_selectLanguage = _languageManger.Language;
		_prevLanguage = _languageManger.Language;
		
		// Clears the static popup flag, which UpdateModeSelectTouch checks before reading swipes.
		MessagePopupComponent.IsCreate = false;
		
		// 튜토리얼일경우 언어선택 세팅
		if(StateManager.getinstance.data.firstPlay) {
			StateManager.getinstance.GAV.LogScreen("Language");
			// Depth 13 lifts the popup panel while the language is chosen; startMainUI lowers it
			// to 5. Hiding the highlight and the close button leaves a pick as the only way out,
			// and the pick itself closes the popup.
			MainUI.pn_popupPanel.depth = 13;
			MainUI.go_languagePopup.SetActive(true);
			MainUI.go_loadingProgress.SetActive(false);
			MainUI.spr_languageSelect.SetActive(false);
			MainUI.btn_languageClose.SetActive(false);
		} else {
			// Reselecting the saved language runs the same path as a tap: with _isInitComplete
			// still false the popup closes at once and setLanguage starts the pack download, which
			// later leads to the asset load.
			onClickLangaugeSelect(_languageManger.Language);
		}

		MainUI.lb_version.text = "Ver.2.0.1";
		// Base cost of one heart without items; itemCheckReset and the item toggles keep this
		// label and _useHeart in step.
		MainUI.lb_useHeartCount.text = "-" + 1;
		_useHeart = 1;
	}
	
	/// <summary>
	/// Refreshes the fixed labels of the language and option popups from text ids; setLanguage
	/// calls it right after storing the new language.
	/// </summary>
	private void initLanguageText() {
		MainUI.lb_languageTitle.text = GetText(1016);
		MainUI.lb_optionTitle.text = GetText(1013);
		MainUI.lb_effectSound.text = GetText(1015);
		MainUI.lb_bgm.text = GetText(1014);
	}

	/// <summary>
	/// Goes through the singleton rather than the cached _languageManger field, so it does not
	/// depend on Start having run.
	/// </summary>
	private string GetText(int id) {
		return StateManager.getinstance.getLanguageManger.GetText(id);
	}

	/// <summary>
	/// Per-frame work: back key, heart timer text, how-to and carousel swipes, then the heart/FREE
	/// label swap, the only step that needs the frame time.
	/// </summary>
	void Update()
	{
		float deltaTime = Time.deltaTime;
		UpdateBackButton();
		UpdateHeartTime();
		UpdateHowtoTouch();
		UpdateModeSelectTouch();
		UpdateHeartImageChange(deltaTime);
	}

	/// <summary>
	/// Carousel motion advances on the fixed step, so the distance covered per step does not depend
	/// on frame rate.
	/// </summary>
	void FixedUpdate()
	{
		UpdateModeAnimation();
	}

	/// <summary>
	/// Escape closes the topmost overlay in the order how-to, language, option, ranking group,
	/// option group; only with none open does it create the exit popup, and a press while that
	/// popup exists destroys it instead.
	/// </summary>
	private void UpdateBackButton()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            if (_popupState == PopupState.HowtoOpen) {
                onClickHowtoClose();
            } 
            else if (_popupState == PopupState.LangageOpen) {
                onClickLanguageClose();
            } 
            else if (_popupState == PopupState.OptionOpen) {
                onClickOptionClose();
            } 
            else if (_popupState == PopupState.RankGruopOpen) {
                onClickRankGroupClose();
            } 
            else if (_popupState == PopupState.OptionGruopOpen) {
                onClickOptionGroupClose();
            } 
            else if (_exitGameMessage == null) {
				// The %GameName% placeholder in text 1010 is replaced with GameConf.gameName.
				string text = GetText(1010);
				text = text.Replace("%GameName%", GameConf.gameName);
				// ExitGame is the yes action, so confirming this popup quits the application.
				_exitGameMessage = StateManager.getinstance.CreateMessagePopup(text, new UIButtonHandler(ExitGame), PopupType.ADYesNo, null);
				// With another popup open none is made, and that popup stays as it is.
				if (_exitGameMessage != null) {
					_exitGameMessage.SetADImageInfo(StateManager.getinstance.GetADImageInfo());
					StateManager.getinstance.ShowADMob(false, false);
				}
			} else {
				_exitGameMessage.DestroyPopUp();
			}
		}
	}
	
	/// <summary>
	/// Shorthands that read through the singleton on every access, so they always see the current
	/// StateManager and DataManager.
	/// </summary>
	private StateManager StateManager {
		get {return StateManager.getinstance;}
	}
	private DataManager Data {
		get {return StateManager.getinstance.data;}
	}
	
	private void ExitGame() {
		Application.Quit();
	}

	/// <summary>
	/// Second half of the load chain, reached after every language download. When the bundles are
	/// not loaded yet, the progress callback is attached before the loading coroutine starts, so no
	/// report is missed; when they are already loaded, as after a later language change,
	/// loadingComplete runs directly.
	/// </summary>
	private void startMainUI() {
		MainUI.pn_popupPanel.depth = 5;
		if (!_assetBundleManager.IsLoaded) {
			_assetBundleManager.OnLoadRequest += OnMapLoadRequest;
			StartCoroutine(_assetBundleManager.StartLoadAssetBundles(this));
		} else {
			loadingComplete();
		}
	}

    /// <summary>
    /// Shows the global loading overlay, asks GameConf.PGP_Login to sign in and finishes loading
    /// without waiting for the sign-in result.
    /// </summary>
    private void googleLogin() {
        StateManager.getinstance.CreateGlobalLoading();
		GameConf.PGP_Login(99);
		loadingComplete();
    }

	/// <summary>
	/// Progress callback from the asset bundle manager. The bar is floored at 5% so it is visible
	/// from the first report: a report of 0.01 is drawn as 0.05. Nothing else happens until isLoad
	/// is true.
	/// </summary>
	void OnMapLoadRequest(bool isLoad, float progress) {
		if (progress < 0.05f) {
			progress = 0.05f;
		}
		updateLoadingProgress(progress);
		if (!isLoad) {
			return;
		}
		if (!_assetBundleManager.IsLoaded) {
			_assetBundleManager.OnLoadRequest -= OnMapLoadRequest;
		}

		// First play waits half a second before finishing; Invoke finds loadingComplete by its
		// name string, so renaming that method silently breaks this path. Later plays sign in and
		// finish at once.
		if (_isFirstPlay) {
            Invoke("loadingComplete", 0.5f);
        } else {
            googleLogin();
        }
	}

	/// <summary>
	/// Completion callback of the download started by setLanguage. On success the handler
	/// unsubscribes itself, so each setLanguage adds one subscription that is used once; then the
	/// overlay goes, loading resumes through startMainUI and the how-to textures follow the new
	/// language.
	/// </summary>
	void OnLanguageRequest(bool isLoad) {
		if (!isLoad) {
			return;
		}
		_languageManger.OnLanguageRequest -= OnLanguageRequest;
		StateManager.getinstance.DestroyGlobalLoading();
		if (MainUI.go_loadingProgress != null) {
			MainUI.go_loadingProgress.SetActive(true);
		}
		startMainUI();
		
		// Language에 따른 Texture 변환
		if (_languageManger.Language != Language.English) {
			// Non-English pages come from the downloaded pack keyed by the current language; the
			// four asset names must exist in every pack, or the cast leaves the texture null.
			AssetBundle assetbundle = _languageManger._languagePackList[_languageManger.Language];
			
			HowtoUI.tex_scroll1.mainTexture = assetbundle.Load("howto_page1") as Texture2D;
			HowtoUI.tex_scroll2.mainTexture = assetbundle.Load("howto_page2") as Texture2D;
			HowtoUI.tex_scrollBtn1.mainTexture = assetbundle.Load("btn_howto_next1") as Texture2D;
			HowtoUI.tex_scrollBtn2.mainTexture = assetbundle.Load("btn_howto_practice") as Texture2D;
			
		} else {
			// English gets back the textures saved from the scene by InitEnglishTexture, undoing
			// any earlier swap.
			HowtoUI.tex_scroll1.mainTexture = tex_scroll1eng;
			HowtoUI.tex_scroll2.mainTexture = tex_scroll2eng;
			HowtoUI.tex_scrollBtn1.mainTexture = tex_scrollBtn1eng;
			HowtoUI.tex_scrollBtn2.mainTexture = tex_scrollBtn2eng;
		}
		
		// Refreshes the practice description in the new language; on first load InitModeSelect
		// sets the same text afterwards.
		if (ModeSelectUI != null && ModeSelectUI.lb_practiceDesc != null)
			ModeSelectUI.lb_practiceDesc.text = "[32180a]" + GetText(1032);
		
		// No message while the tutorial data flag is set, when the language did not change, or
		// during a first play; _prevLanguage is updated before the _isFirstPlay check, so a change
		// made during first play is not reported later.
		if (StateManager.getinstance.data.firstPlay) {
			return;
		}
		
		if (_selectLanguage == _prevLanguage) {
			return;
		}
		
		_prevLanguage = _selectLanguage;
		
		if (_isFirstPlay) {
			return;
		}
		
		// 언어 변경 메시지
		switch (_selectLanguage) {
		case Language.English:
			StateManager.getinstance.CreateMessagePopup(GetText(1017), null, PopupType.Confirm);
			break;
		case Language.Korea:
			StateManager.getinstance.CreateMessagePopup(GetText(1018), null, PopupType.Confirm);
			break;
		case Language.France:
			StateManager.getinstance.CreateMessagePopup(GetText(1019), null, PopupType.Confirm);
			break;
		case Language.Germany:
			StateManager.getinstance.CreateMessagePopup(GetText(1020), null, PopupType.Confirm);
			break;
		case Language.Portugal:
			StateManager.getinstance.CreateMessagePopup(GetText(1021), null, PopupType.Confirm);
			break;
		case Language.Spain:
			StateManager.getinstance.CreateMessagePopup(GetText(1022), null, PopupType.Confirm);
			break;
		case Language.Japan:
			StateManager.getinstance.CreateMessagePopup(GetText(1023), null, PopupType.Confirm);
			break;
		case Language.Thailand:
			StateManager.getinstance.CreateMessagePopup(GetText(1024), null, PopupType.Confirm);
			break;
		case Language.China:
			StateManager.getinstance.CreateMessagePopup(GetText(1025), null, PopupType.Confirm);
			break;
		case Language.Taiwan:
			StateManager.getinstance.CreateMessagePopup(GetText(1039), null, PopupType.Confirm);
			break;
		}
	}
	
	/// <summary>
	/// End of the load chain; it runs after every completed load, including each later language
	/// change. The part guarded by _isInitComplete runs once; background music, the dark-background
	/// handler of the language popup, the screen log and the how-to or banner ad repeat each time.
	/// </summary>
	void loadingComplete() {
		if (StateManager.getinstance.data.opt_bgm) {
			SoundHelper.Sound.PlayBGM("BGM_MAIN");
		}

		// 외부적으로 팝업 처리가 되는 기능을 재정의
		if (MainUI.btn_languageBlackBG != null) {
			UIHelper.RegisterUIButtonHandler(MainUI.btn_languageBlackBG, gameObject, new UIButtonHandler(onClickLanguageClose), UIButtonMessage.Trigger.OnClick, false);
		}

		if (!_isInitComplete) {
			if (MainUI.pn_loadingPanel != null) {
				// The loading panel is destroyed, not hidden; InitModeSelect and InitHowto then
				// run once, and InitHowto records the character start positions that ResetHowtoUI
				// later restores.
				Destroy(MainUI.pn_loadingPanel.gameObject);
			}
			InitModeSelect();
			InitHowto();
		}
		// 20140908 파일카드 등을 통해 게임이 처음 로딩 된 상태에서, 메인을 호출 했을 때의 오류 보정
		if (StateManager.getinstance.lastPlayMode != GameMode.Practice && !_isInitComplete) {
			// Data.refresh runs only on the first completion and only when the last mode played
			// was not Practice.
			Data.refresh();
		}
		_isInitComplete = true;
		
		// First play goes straight into the how-to overlay; other plays log the main screen and
		// show the banner ad.
		if (_isFirstPlay) {
			StateManager.getinstance.GAV.LogScreen("Tutorial");
			onClickHowto();
		} else {
			StateManager.getinstance.GAV.LogScreen("Main");
			StateManager.getinstance.ShowADMob(true, false);
		}
	}

	/// <summary>
	/// Fills the bar and moves the glow along it at x = progress × 470 − 270, clamped at −250: 0.05
	/// gives −246.5, 0.5 gives −35 and 1.0 gives 200. The label shows the checked and total file
	/// counts of the bundle manager.
	/// </summary>
	void updateLoadingProgress(float progress) {
		MainUI.spr_loadingBar.fillAmount = progress;
		MainUI.lb_loading.text = "NOW LOADING(" + _assetBundleManager.CheckCount + "/" + _assetBundleManager.FileCount + ")";
		MainUI.lb_loading.MakePixelPerfect();
		
		Vector3 pos = MainUI.spr_loadingBarEffect.transform.localPosition;
		pos.x = progress * (470f) - 270f;
		if (pos.x < -250f) {
			pos.x = -250f;
		}
		MainUI.spr_loadingBarEffect.transform.localPosition = pos;
	}

	/// <summary>
	/// Checks run in order: opening animation done, sign-in, practice or how-to request, mode lock
	/// at step 1, stage lock at later steps, hearts, then the review offer or the heart offer. Only
	/// the first matching branch acts.
	/// </summary>
	public void onClickPlay(bool isHowtoPlay = false) {
		if (!_isStartAnimationEnd) return;
		
        // Without sign-in nothing is played: first play only calls the login, later plays go
        // through googleLogin, which also reruns loadingComplete.
        if (!Social.localUser.authenticated) {
			if (_isFirstPlay) {
				GameConf.PGP_Login(3);
			} else {
            	googleLogin();
			}
            return;
        }
		
		// Practice, also forced by the how-to's last button, charges zero hearts; GameConf.theme
		// takes the mode's integer value, so currentStage becomes that value, an underscore and
		// GameConf.stage.
		if (GameConf.selectMode == GameMode.Practice || isHowtoPlay) {
			GameConf.selectMode = GameMode.Practice;
			
			StateManager.getinstance.CreateGlobalLoading();
			
			GameConf.theme = (int)GameConf.selectMode;
			StateManager.getinstance.lastPlayMode = GameConf.selectMode;
			Data.currentStage = GameConf.theme + "_" + GameConf.stage;
			Data.firstGame = true;
			
			Data.useHeart(0,string.Empty);
			
		} else if (GameConf.selectStep == 1 && _lastClearMode < GameConf.selectMode-1 && _isStartAnimationEnd) {
			// At step 1 a mode is refused while it lies more than one past _lastClearMode, the
			// highest mode with stars.
			StateManager.getinstance.CreateMessagePopup(GetText(1004), null, PopupType.Confirm);
		} else if (GameConf.selectStep >= 2 && (Data.stage_num+1) < ((GameConf.selectStep-1)*5+(int)GameConf.selectMode) ) {
			// From step 2 on, play needs stage_num + 1 ≥ (step − 1) × 5 + mode value; for step 2
			// and a mode whose value is 2 that means stage_num ≥ 6.
			StateManager.getinstance.CreateMessagePopup(GetText(1004), null, PopupType.Confirm);
		} else if (Data.heart >= _useHeart) {
			// Hearts are compared with _useHeart, which includes any item cost; Data.useHeart is
			// called with 1 and its return value becomes the counter text.
			int remainHeart = Data.useHeart(1, string.Empty);
			
			GameConf.theme = (int)GameConf.selectMode;
			StateManager.getinstance.lastPlayMode = GameConf.selectMode;
			HeartUI.lb_heartCount.text = remainHeart.ToString();
			Data.currentStage = GameConf.theme + "_" + GameConf.stage;
		} else if (Data.getChkReview() == false) {
			// Out of hearts: a player who has not been marked as reviewed is first offered the
			// review; otherwise the popup's yes button leads to the free-heart video through
			// onClickHeartAdd.
			StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1036), new UIButtonHandler(openReviewURL), PopupType.YesNo, new UIButtonHandler(cancelReviewURL));
		} else {
			StateManager.getinstance.CreateMessagePopup(GetText(1005), new UIButtonHandler(onClickHeartAdd), PopupType.YesNo);
		}
	}

	/// <summary>
	/// Opens the platform leaderboard when signed in, otherwise starts a login; the ranking group
	/// closes in both cases.
	/// </summary>
	void onClickRank() {
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();			// 리더보드 보기 코드
		} else {
			GameConf.PGP_Login(2);
		}
		
		onClickRankGroupClose();
	}
	
	/// <summary>
	/// Same pattern as onClickRank, for the achievements screen.
	/// </summary>
	void onClickAchievement() {
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();		// 업적 보기 코드
		} else {
			GameConf.PGP_Login(1);
		}

		onClickRankGroupClose();
	}
	
	/// <summary>
	/// onClickOptionGroupClose sets the state to None, so it must run before
	/// setPopupState(OptionOpen); reversing the two calls would leave the state at None and the
	/// back key would not close the popup.
	/// </summary>
	void onClickOption() {
		onClickOptionGroupClose();
		MainUI.go_optionPopup.SetActive(true);
		
		setPopupState(PopupState.OptionOpen);
	}
	
	void onClickOptionClose() {
		MainUI.go_optionPopup.SetActive(false);
		
		setPopupState(PopupState.None);
	}
	
	/// <summary>
	/// Same order as onClickOption: close the group, then mark the language popup open. The
	/// highlight is placed before the popup appears so it already sits on the current language.
	/// </summary>
	void onClickLanguage()
	{
		onClickOptionGroupClose();
		updateLanguageSelectPosition();
		MainUI.go_languagePopup.SetActive(true);
		MainUI.btn_languageClose.SetActive(true);

		setPopupState(PopupState.LangageOpen);
	}
	
	/// <summary>
	/// Every way out of the language popup (close button, dark background, back key, or a pick
	/// during the tutorial or before init) applies the selection through setLanguage, so closing
	/// always starts a language download, even when nothing changed.
	/// </summary>
	void onClickLanguageClose()
	{
		MainUI.go_languagePopup.SetActive(false);
		onClickOptionGroupClose();

		setPopupState(PopupState.None);

		setLanguage();
	}

	/// <summary>
	/// Returning to None shows the banner ad again, but only after loading has completed and never
	/// during a first play.
	/// </summary>
	void setPopupState(PopupState state) {
		_popupState = state;
		if (_popupState == PopupState.None && !_isFirstPlay && _isInitComplete) {
			StateManager.getinstance.ShowADMob(true, false);
		}
	}

	/// <summary>
	/// Flips the saved music option. Turning on starts the main track only if the camera's
	/// AudioSource has no clip yet, otherwise restores volume 1; turning off mutes by setting
	/// volume 0. The knob sits at x = −99 when on and −220 when off.
	/// </summary>
	void onClickBGM()
	{
		Data.opt_bgm = !Data.opt_bgm;
		
		if(Data.opt_bgm) {
			if (Camera.main.gameObject.audio.clip == null) {
				SoundHelper.Sound.PlayBGM("BGM_MAIN");
			} else {
				Camera.main.gameObject.audio.volume = 1;
			}
			MainUI.btn_bgm.transform.localPosition = new Vector3(-99f, -13f, 0f);
		} else {
			Camera.main.gameObject.audio.volume = 0;
			MainUI.btn_bgm.transform.localPosition = new Vector3(-220f, -13f, 0f);
		}
	}
	
	/// <summary>
	/// Only the saved flag and the knob (220 on, 99 off) change here; nothing is played or muted.
	/// </summary>
	void onClickEffectSound() {
		Data.opt_effect = !Data.opt_effect;

		if(Data.opt_effect) {
			MainUI.btn_effect.transform.localPosition = new Vector3(220f, -13f, 0f);
		} else {
			MainUI.btn_effect.transform.localPosition = new Vector3(99f, -13f, 0f);
		}
	}

	/// <summary>
	/// Places both knobs from the saved options at start; the coordinates must match those in
	/// onClickBGM and onClickEffectSound.
	/// </summary>
	private void initOptionButtionPosition() {
		if (Data.opt_bgm) {
			MainUI.btn_bgm.transform.localPosition = new Vector3(-99f, -13f, 0f);
		} else {
			MainUI.btn_bgm.transform.localPosition = new Vector3(-220f, -13f, 0f);
		}
		
		if (Data.opt_effect) {
			MainUI.btn_effect.transform.localPosition = new Vector3(220f, -13f, 0f);
		} else {
			MainUI.btn_effect.transform.localPosition = new Vector3(99f, -13f, 0f);
		}
	}
	
	/// <summary>
	/// Resets the pages, shows the panel and slides in page one; the option group is closed before
	/// HowtoOpen is set, for the same reason as in onClickOption.
	/// </summary>
	void onClickHowto() {
		ResetHowtoUI();
		
		HowtoUI.pn_howto.gameObject.SetActive(true);
		onClickOptionGroupClose();
		
		StartCoroutine(StartHowtoScroll1());

		setPopupState(PopupState.HowtoOpen);
	}

	/// <summary>
	/// Refused while the option group is open, so at most one group opens. The open button first
	/// shrinks from 1 to 0, and only when that tween ends does the group grow from 0 to 1; closing
	/// runs the two tweens in reverse.
	/// </summary>
	void onClickRankGroupOpen() {
		if(_popupState == PopupState.OptionGruopOpen) 
			return;
		setPopupState(PopupState.RankGruopOpen);
		StartCoroutine(uiTweenScale(MainUI.btn_rankGroupOpen.gameObject, 1f, 0f, rankGroupOpenDelegate));
	}
	
	void rankGroupOpenDelegate() {
		StartCoroutine(uiTweenScale(MainUI.go_rankGroup.gameObject, 0f, 1f, null));
		
	}
	
	void onClickRankGroupClose() {
		setPopupState(PopupState.None);
		StartCoroutine(uiTweenScale(MainUI.go_rankGroup.gameObject, 1f, 0f, rankGroupCloseDelegate));
		
	}
	
	void rankGroupCloseDelegate() {
		StartCoroutine(uiTweenScale(MainUI.btn_rankGroupOpen.gameObject, 0f, 1f, null));
	}
	
	/// <summary>
	/// Mirror of onClickRankGroupOpen, refused while the ranking group is open.
	/// </summary>
	void onClickOptionGroupOpen() {
        if (_popupState == PopupState.RankGruopOpen)
			return;
		setPopupState(PopupState.OptionGruopOpen);
		StartCoroutine(uiTweenScale(MainUI.btn_optionGroupOpen, 1f, 0f, optionGroupOpenDelegate));
	}
	
	void optionGroupOpenDelegate() {
		StartCoroutine(uiTweenScale(MainUI.go_optionGroup.gameObject, 0f, 1f, null));
	}
	
	/// <summary>
	/// Besides its own button and background, this runs from the option, language and how-to paths,
	/// and it always resets the state to None.
	/// </summary>
	void onClickOptionGroupClose() {
		setPopupState(PopupState.None);
		StartCoroutine(uiTweenScale(MainUI.go_optionGroup.gameObject, 1f, 0f, optionGroupCloseDelegate));
	}
	
	void optionGroupCloseDelegate() {
		StartCoroutine(uiTweenScale(MainUI.btn_optionGroupOpen, 0f, 1f, null));
	}

	/// <summary>
	/// Applies a language pick. Each listed case stores the value in the language manager; a value
	/// outside the ten cases leaves the manager unchanged but still becomes _selectLanguage. While
	/// the tutorial data flag is set or before init the popup closes at once, which applies the
	/// pick; otherwise the player can keep choosing and closing applies it.
	/// </summary>
	void onClickLangaugeSelect(Language lang) {
		MainUI.spr_languageSelect.SetActive(true);
		
		Debug.Log(lang);
		switch (lang)
		{
		case Language.English:
			_languageManger.Language = lang;
			break;
		case Language.Korea:
			_languageManger.Language = lang;
			break;
		case Language.France:
			_languageManger.Language = lang;
			break;
		case Language.Germany:
			_languageManger.Language = lang;
			break;
		case Language.Portugal:
			_languageManger.Language = lang;
			break;
		case Language.Spain:
			_languageManger.Language = lang;
			break;
		case Language.Japan:
			_languageManger.Language = lang;
			break;
		case Language.Thailand:
			_languageManger.Language = lang;
			break;
		case Language.China:
			_languageManger.Language = lang;
			break;
		case Language.Taiwan:
			_languageManger.Language = lang;
			break;
		}
		
		_selectLanguage = lang;
		
		updateLanguageSelectPosition();
		
		if (StateManager.getinstance.data.firstPlay || !_isInitComplete) {
			onClickLanguageClose();
		}
	}
	
	/// <summary>
	/// Stores the language as its integer in opt_country, refreshes the static labels, shows the
	/// global overlay and subscribes OnLanguageRequest before the download coroutine starts, so
	/// completion is never missed; OnLanguageRequest removes both overlay and subscription.
	/// </summary>
	void setLanguage() {
		StateManager.getinstance.data.opt_country = (int)_selectLanguage;
		
		initLanguageText();

		StateManager.getinstance.CreateGlobalLoading();
		_languageManger.OnLanguageRequest += OnLanguageRequest;
		StartCoroutine(_languageManger.DownLanguagePack());
	}
	
	/// <summary>
	/// Moves the highlight onto the button for the manager's language, using the same button order
	/// as the registrations in Start.
	/// </summary>
	void updateLanguageSelectPosition() {
		switch (_languageManger.Language)
		{
		case Language.English:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language0.transform.localPosition;
			break;
		case Language.Korea:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language1.transform.localPosition;
			break;
		case Language.France:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language2.transform.localPosition;
			break;
		case Language.Germany:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language3.transform.localPosition;
			break;
		case Language.Portugal:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language4.transform.localPosition;
			break;
		case Language.Spain:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language5.transform.localPosition;
			break;
		case Language.Japan:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language6.transform.localPosition;
			break;
		case Language.Thailand:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language7.transform.localPosition;
			break;
		case Language.China:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language8.transform.localPosition;
			break;
		case Language.Taiwan:
			MainUI.spr_languageSelect.transform.localPosition = MainUI.btn_language9.transform.localPosition;
			break;
		}
	}

	private void playButtonScaleTweenStart() {
		StartCoroutine(startPlayButtonScale());
	}


	/// <summary>
	/// Pulses the first child widget of the play button: scale falls from 1 to 0.8 at 2.5 per
	/// second (0.08 s) and climbs back at the same rate. RealTime.deltaTime is NGUI's unscaled
	/// frame time, so the pulse also runs when Time.timeScale is 0.
	/// </summary>
	private IEnumerator startPlayButtonScale() {
		UIWidget sprite = MainUI.btn_play.GetComponentInChildren<UIWidget>();
		float fromValue = 1;
		float toValue = 0.8f;
		while (toValue < fromValue) {
			fromValue -= RealTime.deltaTime * 2.5f;
			if (fromValue < toValue) {
				fromValue = toValue;
			}
			sprite.transform.localScale = Vector3.one * fromValue;
			yield return null;
		}
		toValue = 1;
		while (toValue > fromValue) {
			fromValue += RealTime.deltaTime * 2.5f;
			if (fromValue > toValue) {
				fromValue = toValue;
			}
			sprite.transform.localScale = Vector3.one * fromValue;
			yield return null;
		}
	}

	public delegate void ButtonDelegate();
	/// <summary>
	/// Scales an object with NGUI's TweenScale over 0.14 s, reusing the component when one exists,
	/// and calls bd once the tweener has switched itself off. Two calls on the same object share
	/// that component, so a later call restarts it from its own start value.
	/// </summary>
	private IEnumerator uiTweenScale(GameObject gameObj, float fromValue, float toValue, ButtonDelegate bd) {
		TweenScale tweenScale = gameObj.GetComponent<TweenScale>();
		if (tweenScale == null) {
			tweenScale = gameObj.gameObject.AddComponent<TweenScale>();			
		}
		tweenScale.duration = 0.14f;
		tweenScale.style = UITweener.Style.Once;
		tweenScale.from = Vector3.one * fromValue;
		tweenScale.to = Vector3.one * toValue;
		tweenScale.animationCurve = AnimationCurve;
		tweenScale.tweenFactor = 0;	// 중요 : 기존것을 사용하기 때문에 초기화가 필요하다
		tweenScale.Play(true);
		while (tweenScale.enabled) yield return null;
		if (bd != null) {
			bd();
		}
	}

	/// <summary>
	/// Ends the tutorial's first-play mode for this object, detaches the static placement handlers
	/// so they no longer reach a destroyed object, and frees the singleton slot.
	/// </summary>
	void OnDestroy() {
		// 튜토리얼에서 Easy 플레이를 한 후에, 돌아왔을때 플레이 가능하도록 선처리
		if (_isFirstPlay && StateManager.getinstance.lastPlayMode == GameMode.Practice){
			StateManager.getinstance.lastPlayMode = GameMode.None;
		}
		
		_isFirstPlay = false;
		
		destroy_Heart();
		m_ins = null;
	}
	
	
	// test
	private void tempAddHeart() {
		Data.addHeart("UAD", 30);
	}
	
	
	
	// heart
	private bool _isShowHeartCount;
	/// <summary>
	/// UpdateHeartImageChange alternates the count (heartCountShowTime, 4 s) with the FREE label
	/// (heartFreeShowTime, 2 s), and _heartImageChangeTime counts down the current view.
	/// _currentTime holds Time.realtimeSinceStartup from the moment focus was lost.
	/// </summary>
	private float _currentTime;
	private float _heartImageChangeTime;
	private readonly float heartCountShowTime = 4f;
	private readonly float heartFreeShowTime = 2f;

	public HeartUIBinder HeartUI;

	/// <summary>
	/// Starts on the count view, caps the shown count at 999 (1200 shows 999), attaches the
	/// placement handlers and binds the add button. UpdateHeartTime rewrites the count every frame
	/// without the cap, so the cap holds only until the first Update.
	/// </summary>
	public void init_Heart() {
		_isShowHeartCount = true;
		_heartImageChangeTime = heartCountShowTime;
		HeartUI.lb_free.enabled = false;
		HeartUI.spr_heartFreeBG.enabled = false;

		if (Data.heart > 999) {
			HeartUI.lb_heartCount.text = "999";
		} else {
			HeartUI.lb_heartCount.text = Data.heart.ToString();
		}
		
		//Delegate Setting
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		// These placement events are static, so each handler added here keeps a reference to this
		// object until destroy_Heart removes it; both lists must name the same seven handlers.
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;
		
		UIHelper.RegisterUIButtonHandler(HeartUI.btn_heartAdd, gameObject, new UIButtonHandler(onClickHeartAdd), UIButtonMessage.Trigger.OnClick, false);
	}
	
	void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId) {
		
		Debug.Log("Handler HandleOnPurchaseRequest");
	}
	
	void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity) {

		Debug.Log("Handler HandleOnRewardRequest");
	}
	
	void HandlePlacementRequestSuccess(TJPlacement placement)  {
		
		Debug.Log("Handler HandlePlacementRequestSuccess");
	}
	
	/// <summary>
	/// A failed request has to remove the overlay that onClickHeartAdd put up, otherwise the screen
	/// stays covered.
	/// </summary>
	void HandlePlacementRequestFailure(TJPlacement placement, string error) {

		Debug.Log("Handler HandlePlacementRequestFailure");
		StateManager.getinstance.DestroyGlobalLoading();
	}
	
	void HandlePlacementContentReady(TJPlacement placement) {
		
		Debug.Log("Handler HandlePlacementContentReady");

		// The ad is shown only once the placement reports that its content is ready; the overlay
		// is removed either way.
		if (placement.IsContentReady())
		{
			placement.ShowContent();
			StateManager.getinstance.DestroyGlobalLoading();
		}else {
			 // 비디오광고가 준비 되지 못했습니다
			StateManager.getinstance.DestroyGlobalLoading();
		}
	}
	
	void HandlePlacementContentShow(TJPlacement placement) {

		Debug.Log("Handler HandlePlacementContentShow");
	}
	
	void HandlePlacementContentDismiss(TJPlacement placement) {
		
		Debug.Log("Handler HandlePlacementContentDismiss type :  " + placement.GetName());
		if (placement.GetName() == "FreeHeart") {
		}
	}


	/// <summary>
	/// Requests the FreeHeart placement; the content comes back through
	/// HandlePlacementContentReady, which shows it and lifts the overlay. Without sign-in the login
	/// is tried first, and on success the Tapjoy user id is set to GameConf.user_id before the
	/// request.
	/// </summary>
	void onClickHeartAdd() {
		if (!Social.localUser.authenticated) {
			if (GameConf.PGP_Login(0)) {
				Tapjoy.SetUserID(GameConf.user_id);
			} else {
				// 로그인 중에 Heart Add눌러서 강제 종료됨 방지.
				return;
			}
		}
		
		// The loading overlay stays up until the ad content is shown or the request fails.
		StateManager.getinstance.CreateGlobalLoading();

		//VIDEO AD
		TJPlacement videoPlacement  = TJPlacement.CreatePlacement("FreeHeart");
		videoPlacement.RequestContent();
	}

	

	/// <summary>
	/// From start the count shows for 4 s, then FREE (text 1031) with its background for 2 s, then
	/// the count again, a 6 s cycle. At each switch the timer is reset to the full duration, so any
	/// overshoot of the frame is dropped.
	/// </summary>
	void UpdateHeartImageChange(float deltaTime) {
		if (_isShowHeartCount) {
			_heartImageChangeTime -= deltaTime;
			if (_heartImageChangeTime <= 0) {
				_isShowHeartCount = false;
				_heartImageChangeTime = heartFreeShowTime;
				HeartUI.lb_free.text = GetText(1031);
				HeartUI.lb_free.enabled = true;
				HeartUI.spr_heartFreeBG.enabled = true;
			}
		} else {
			_heartImageChangeTime -= deltaTime;
			if (_heartImageChangeTime <= 0) {
				_isShowHeartCount = true;
				_heartImageChangeTime = heartCountShowTime;
				HeartUI.lb_free.enabled = false;
				HeartUI.spr_heartFreeBG.enabled = false;
			}
		}
	}

	/// <summary>
	/// At 5 hearts or more the timer text is blank; below that Data.heartTime seconds are shown as
	/// (m:ss), for example 125.7 gives (2:05). Minutes are not padded, so 605 s gives (10:05).
	/// </summary>
	void UpdateHeartTime() {
		HeartUI.lb_heartCount.text = Data.heart.ToString();
		if (Data.heart >= 5) {
			HeartUI.lb_heartTime.text = string.Empty;
		} else {
			string heartMin = ((int)(Data.heartTime / 60)).ToString();
			string heart = ((int)(Data.heartTime % 60)).ToString();
			if (heart.Length == 1) {
				heart = "0" + heart;
			}
			HeartUI.lb_heartTime.text = "(" + heartMin + ":" + heart + ")";
		}
	}

	/// <summary>
	/// Counts time out of focus against the refill timer: focus lost at 100 s and regained at 160 s
	/// takes 60 s off Data.heartTime.
	/// </summary>
	void OnApplicationFocus(bool focused) {
		if (focused) {
			float awayTime = Time.realtimeSinceStartup - _currentTime;
			Data.heartTime -= awayTime;
		} else {
			_currentTime = Time.realtimeSinceStartup;
		}
	}
	
	void OnApplicationPause(bool paused) {
		// App을 종료하지 않고 홈버튼등 시스템 호출 시 호출되는 부분
	}

	/// <summary>
	/// Removes exactly the handlers that init_Heart added; removing a handler that is not attached
	/// does nothing for a C# event.
	/// </summary>
	public void destroy_Heart() {
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
	}
	
	
	
	
	
	// Howto
	void InitHowto() {
		// Runs once from loadingComplete: clears swipe state, records the scene positions of the
		// three characters that ResetHowtoUI and the page coroutines return to, and binds the page
		// buttons; btn_Scroll1 goes to page two and btn_Scroll2 plays practice.
		_begenIndex = -1;
		_isMoveScroll = false;
		_character1OriginPosition = HowtoUI.spr_character1.transform.localPosition;
		_character2OriginPosition = HowtoUI.spr_character2.transform.localPosition;
		_character3OriginPosition = HowtoUI.spr_character3.transform.localPosition;
		UIHelper.RegisterUIButtonHandler(HowtoUI.btn_Scroll1, gameObject, new UIButtonHandler(onClickScroll2Button), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(HowtoUI.btn_Scroll2, gameObject, new UIButtonHandler(onClickScroll3Button), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(HowtoUI.btn_howtoClose, gameObject, new UIButtonHandler(onClickHowtoClose), UIButtonMessage.Trigger.OnClick, false);
	}
	
	/// <summary>
	/// Saves the textures placed in the scene as the English set; it has to run before
	/// OnLanguageRequest first replaces them.
	/// </summary>
	void InitEnglishTexture() {
		tex_scroll1eng = HowtoUI.tex_scroll1.mainTexture;
		tex_scroll2eng= HowtoUI.tex_scroll2.mainTexture;
		tex_scrollBtn1eng = HowtoUI.tex_scrollBtn1.mainTexture;
		tex_scrollBtn2eng = HowtoUI.tex_scrollBtn2.mainTexture;
	}
	
	/// <summary>
	/// English how-to textures kept for switching back from a downloaded pack.
	/// </summary>
	private Texture tex_scroll1eng;
	private Texture tex_scroll2eng;
	private Texture tex_scrollBtn1eng;
	private Texture tex_scrollBtn2eng;
	
	/// <summary>
	/// _isMoveScroll blocks a second page animation and closing while one runs. _begenIndex is the
	/// finger id that began the current swipe, or −1 once handled or ended, and _begenPosition is
	/// its start point; both are shared with the carousel swipe reader. _howtoScrollNum is the page
	/// shown, 1 or 2.
	/// </summary>
	private bool _isMoveScroll;
	private int _begenIndex;
	private Vector2 _begenPosition;
	private Vector3 _character1OriginPosition;
	private Vector3 _character2OriginPosition;
	private Vector3 _character3OriginPosition;
	private int _howtoScrollNum;

	public HowtoUIBinder HowtoUI;

	/// <summary>
	/// Puts both pages off screen at x = 850 and the characters at their saved positions, and marks
	/// page one, so StartHowtoScroll1 takes its slide-in branch.
	/// </summary>
	void ResetHowtoUI() {
		_howtoScrollNum = 1;
		HowtoUI.spr_character1.transform.localPosition = _character1OriginPosition;
		HowtoUI.spr_character2.transform.localPosition = _character2OriginPosition;
		HowtoUI.spr_character3.transform.localPosition = _character3OriginPosition;
		HowtoUI.go_Scroll1.transform.localPosition = new Vector3(850, 0, 0);
		HowtoUI.go_Scroll2.transform.localPosition = new Vector3(850, 0, 0);
	}

	/// <summary>
	/// Swipes on the how-to pages, read only while the panel is active. A move more than 20 pixels
	/// left of the touch start turns page one into page two, more than 20 right turns page two into
	/// page one; the finger id is then cleared, so one swipe gives one page change.
	/// </summary>
	void UpdateHowtoTouch() {
		if (HowtoUI.pn_howto.gameObject.activeSelf == false)
			return;
		
		for (int i = 0; i < Input.touches.Length; i++) {
			Touch touch = Input.touches[i];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				_begenIndex = touch.fingerId;
				_begenPosition = touch.position;
				break;
				
			case TouchPhase.Moved:
				if (_begenIndex == touch.fingerId) {
					if (_begenPosition.x-20 > touch.position.x) {
						if (_howtoScrollNum == 1) {
							StartCoroutine(StartHowtoScroll2());
						}
						_begenIndex = -1;
					} 
					if (_begenPosition.x+20 < touch.position.x) {
						if (_howtoScrollNum == 2) {
							StartCoroutine(StartHowtoScroll1());
						}
						_begenIndex = -1;
					}
				}
				break;
			case TouchPhase.Stationary:
				break;
			case TouchPhase.Ended:
				_begenIndex = -1;
				break;
			case TouchPhase.Canceled:
				break;
			}
		}
	}

	void onClickScroll1Button() {
		StartCoroutine(StartHowtoScroll1());
	}
	
	void onClickScroll2Button() {
		StartCoroutine(StartHowtoScroll2());
	}
	
	/// <summary>
	/// The last page's button starts practice directly through onClickPlay(true).
	/// </summary>
	void onClickScroll3Button() {
		onClickPlay(true);
	}
	
	/// <summary>
	/// During first play the overlay cannot be closed: the call only starts a login and returns.
	/// Otherwise closing is ignored while a page slides.
	/// </summary>
	void onClickHowtoClose() {
		
		if (_isFirstPlay) {
			GameConf.PGP_Login(3);
			return;	
		}
		
		if (_isMoveScroll) {
			return;
		}
		
		HowtoUI.pn_howto.gameObject.SetActive(false);

		setPopupState(PopupState.None);
	}

	/// <summary>
	/// Shows page one. Coming from page two it fades character 3 and the close button at
	/// _alphaSpeed (4 per second, 0.25 s from full), then slides page one in from the left with
	/// page two kept 850 to its right; from the reset state page one slides in from x = 850.
	/// Characters 1 and 2 then move in.
	/// </summary>
	IEnumerator StartHowtoScroll1() {
		if (_isMoveScroll) {
			yield break;
		}

		_isMoveScroll = true;
		UISprite Btn = HowtoUI.btn_howtoClose.GetComponentInChildren<UISprite>();
		if (_howtoScrollNum == 2) {
			float value = HowtoUI.spr_character3.alpha;
			while (value > 0) {
				value -= _alphaSpeed * Time.smoothDeltaTime;
				if (value < 0) {
					value = 0;
				}
				HowtoUI.spr_character3.alpha = value;
				Btn.alpha = value;
				yield return null;
			}

			GameObject obj = HowtoUI.go_Scroll1;
			// Speed starts at 1000 and grows by 200 every frame, applied through
			// Time.smoothDeltaTime: at 60 fps the first frame moves about 1200 / 60 = 20 units and
			// the fifth about 2000 / 60 ≈ 33.
			float moveSpeed = 1000;
			Vector3 pos = obj.transform.localPosition;
			
			while (obj.transform.localPosition.x < 0) {
				moveSpeed += 200;
				pos = obj.transform.localPosition;
				pos.x += moveSpeed * Time.smoothDeltaTime;
				if (pos.x > 0) {
					pos.x = 0;
				}
				obj.transform.localPosition = pos;
				pos.x += 850;
				HowtoUI.go_Scroll2.transform.localPosition = pos;
				yield return null;
			}
		}
		// Characters 1 and 2 are put back at their saved positions with full alpha before moving
		// in, so the motion always starts from the same place.
		HowtoUI.spr_character1.transform.localPosition = _character1OriginPosition;
		HowtoUI.spr_character2.transform.localPosition = _character2OriginPosition;
		HowtoUI.spr_character1.alpha = 1;
		HowtoUI.spr_character2.alpha = 1;
		HowtoUI.spr_scroll1Dot.spriteName = "howto_scene_on";
		HowtoUI.spr_scroll2Dot.spriteName = "howto_scene_off";

		if (_howtoScrollNum == 1) {
			Btn.alpha = 0;

			GameObject obj = HowtoUI.go_Scroll1;
			float moveSpeed = 1000;
			Vector3 pos = obj.transform.localPosition;
			
			while (obj.transform.localPosition.x > 0) {
				moveSpeed += 200;
				pos = obj.transform.localPosition;
				pos.x -= moveSpeed * Time.smoothDeltaTime;
				if (pos.x < 0) {
					pos.x = 0;
				}
				obj.transform.localPosition = pos;
				pos.x -= 850;
				yield return null;
			}
		}

		{
			GameObject obj = HowtoUI.spr_character1.gameObject;
			float moveSpeed = 1000;
			Vector3 pos = obj.transform.localPosition;
			
			// The character moves equally in x and y each frame and is set exactly on its end
			// point, (−319, −155) here and (300, 108) for character 2, once x passes the limit, so
			// the end does not depend on the starting offset.
			while (obj.transform.localPosition.x < -319) {
				moveSpeed += 150;
				pos = obj.transform.localPosition;
				pos.x += moveSpeed * Time.smoothDeltaTime;
				pos.y += moveSpeed * Time.smoothDeltaTime;
				if (pos.x > -319) {
					pos.x = -319;
					pos.y = -155;
				}
				obj.transform.localPosition = pos;
				yield return null;
			}
		}

		{
			GameObject obj = HowtoUI.spr_character2.gameObject;
			float moveSpeed = 1000;
			Vector3 pos = obj.transform.localPosition;
			
			while (obj.transform.localPosition.x > 300) {
				moveSpeed += 150;
				pos = obj.transform.localPosition;
				pos.x -= moveSpeed * Time.smoothDeltaTime;
				pos.y -= moveSpeed * Time.smoothDeltaTime;
				if (pos.x < 300) {
					pos.x = 300;
					pos.y = 108;
				}
				obj.transform.localPosition = pos;
				yield return null;
			}
		}
		// The close button reappears and page one is recorded only after every movement has
		// finished.
		Btn.alpha = 1;
		_howtoScrollNum = 1;
		_isMoveScroll = false;
	}
	
	/// <summary>
	/// Shows page two: fades characters 1 and 2 with the close button, swaps the page dots, slides
	/// page two from 850 to 0 with page one kept 850 to its left, then moves character 3 from its
	/// saved position to the right until x = −315.
	/// </summary>
	IEnumerator StartHowtoScroll2() {
		if (_isMoveScroll) {
			yield break;
		}
		
		_isMoveScroll = true;
		UISprite Btn = HowtoUI.btn_howtoClose.GetComponentInChildren<UISprite>();
		float value = HowtoUI.spr_character1.alpha;
		while (value > 0) {
			value -= _alphaSpeed * Time.smoothDeltaTime;
			if (value < 0) {
				value = 0;
			}
			HowtoUI.spr_character1.alpha = value;
			HowtoUI.spr_character2.alpha = value;
			Btn.alpha = value;
			yield return null;
		}
		
		HowtoUI.spr_scroll1Dot.spriteName = "howto_scene_off";
		HowtoUI.spr_scroll2Dot.spriteName = "howto_scene_on";

		{
			GameObject obj = HowtoUI.go_Scroll2;
			float moveSpeed = 1000;
			Vector3 pos = obj.transform.localPosition;
			
			while (obj.transform.localPosition.x > 0) {
				moveSpeed += 200;
				pos = obj.transform.localPosition;
				pos.x -= moveSpeed * Time.smoothDeltaTime;
				if (pos.x < 0) {
					pos.x = 0;
				}
				obj.transform.localPosition = pos;
				pos.x -= 850;
				HowtoUI.go_Scroll1.transform.localPosition = pos;
				yield return null;
			}
		}
		// Character 3 restarts from its saved position with full alpha on every visit to page two.
		HowtoUI.spr_character3.transform.localPosition = _character3OriginPosition;
		HowtoUI.spr_character3.alpha = 1;
		
		{
			GameObject obj = HowtoUI.spr_character3.gameObject;
			float moveSpeed = 1000;
			Vector3 pos = obj.transform.localPosition;
			
			while (obj.transform.localPosition.x < -315) {
				moveSpeed += 150;
				pos = obj.transform.localPosition;
				pos.x += moveSpeed * Time.smoothDeltaTime;
				if (pos.x > -315) {
					pos.x = -315;
				}
				obj.transform.localPosition = pos;
				yield return null;
			}
		}
		Btn.alpha = 1;
		_isMoveScroll = false;
		_howtoScrollNum = 2;
	}

	
	
	// Mode Select
	public ModeSelectUIBinder ModeSelectUI;
	
	/// <summary>
	/// Base carousel speed in units per second before _speedRatio; StartMoveAnimation raises it to
	/// 3500 for its fast spins and sets 2000 again for the last move.
	/// </summary>
	float _moveSpeed = 2000;
	/// <summary>
	/// Starts at 1 for each move and drops by 0.04 per fixed step, so every move eases out.
	/// </summary>
	float _speedRatio = 1;
	/// <summary>
	/// The six cards in the order UpdateModeSelect lists them; the index, not the card, decides how
	/// each one moves in UpdateModeAnimation.
	/// </summary>
	List<GameObject> _modeList = new List<GameObject>();
	/// <summary>
	/// False until the opening carousel animation ends; play, the step buttons and swipes are
	/// ignored until then.
	/// </summary>
	bool _isStartAnimationEnd = false;
	/// <summary>
	/// Fade rate of the how-to characters and close button, in alpha per second.
	/// </summary>
	float _alphaSpeed = 4;
	/// <summary>
	/// True while a carousel move runs; onClickLeft and onClickRight ignore input meanwhile, and
	/// the start coroutines wait on it between moves.
	/// </summary>
	bool _isPlayModeAnim;
	/// <summary>
	/// _isDepthStart turns on when the leaving card passes halfway (beyond ±150); _isDepthComplete
	/// makes the depth reassignment happen only once per move.
	/// </summary>
	bool _isDepthStart;
	bool _isDepthComplete;
	bool _isClickRight;
	/// <summary>
	/// Item part of the heart cost: 10 for the shield, 15 for the dragon, else 0.
	/// </summary>
	int _useItemHeart;
	float _currentMoveSpeed;
	/// <summary>
	/// Highest mode with at least one star, set by setModeUI.
	/// </summary>
	GameMode _lastClearMode;
	
	/// <summary>
	/// One-time setup of the mode selector, called from loadingComplete. The start animation is
	/// chosen from StateManager flags: a cleared step plays the step effect alongside the intro
	/// spin, a first mode clear plays the unlock animation, and otherwise the intro spin runs
	/// alone.
	/// </summary>
	void InitModeSelect() {
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_ModeLeft, gameObject, new UIButtonHandler(onClickLeft), UIButtonMessage.Trigger.OnClick, true);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_ModeRight, gameObject, new UIButtonHandler(onClickRight), UIButtonMessage.Trigger.OnClick, true);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_stepLeft, gameObject, new UIButtonHandler(onClickStepLeft), UIButtonMessage.Trigger.OnClick, true);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_stepRight, gameObject, new UIButtonHandler(onClickStepRight), UIButtonMessage.Trigger.OnClick, true);
		// The bracketed prefix is NGUI colour markup, so the description is drawn in that colour.
		ModeSelectUI.lb_practiceDesc.text = "[32180a]" + GetText(1032);
		ModeSelectUI.lb_step1.text = "STEP " + GameConf.selectStep;
		
		setBestScore();

		// 아이템 버튼 처리
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_easyShield, gameObject, new UIButtonHandler(delegate() { onClickShieldItem(GameMode.Easy); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_easyDragon, gameObject, new UIButtonHandler(delegate() { onClickDragonItem(GameMode.Easy); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_normalShield, gameObject, new UIButtonHandler(delegate() { onClickShieldItem(GameMode.Normal); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_normalDragon, gameObject, new UIButtonHandler(delegate() { onClickDragonItem(GameMode.Normal); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_expertShield, gameObject, new UIButtonHandler(delegate() { onClickShieldItem(GameMode.Expert); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_expertDragon, gameObject, new UIButtonHandler(delegate() { onClickDragonItem(GameMode.Expert); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_hardShield, gameObject, new UIButtonHandler(delegate() { onClickShieldItem(GameMode.Hard); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_hardDragon, gameObject, new UIButtonHandler(delegate() { onClickDragonItem(GameMode.Hard); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_crazyShield, gameObject, new UIButtonHandler(delegate() { onClickShieldItem(GameMode.Crazy); }), UIButtonMessage.Trigger.OnClick, false);
		UIHelper.RegisterUIButtonHandler(ModeSelectUI.btn_crazyDragon, gameObject, new UIButtonHandler(delegate() { onClickDragonItem(GameMode.Crazy); }), UIButtonMessage.Trigger.OnClick, false);
		
		setModeUI(GameMode.Easy, Data.getStarStage("1_0"));
		setModeUI(GameMode.Normal, Data.getStarStage("2_0"));
		setModeUI(GameMode.Expert, Data.getStarStage("3_0"));
		setModeUI(GameMode.Hard, Data.getStarStage("4_0"));
		setModeUI(GameMode.Crazy, Data.getStarStage("5_0"));

		// The two coroutines run together; StartMoveAnimation may replace the lastPlayMode set
		// here when clear_step is above 1, and GameConf.selectStep is assigned only after both
		// coroutines have run to their first yield.
		if (StateManager.getinstance.lsFirstStepClear) {
			StateManager.getinstance.lastPlayMode = GameMode.Easy;
			StartCoroutine(StartStepClearAnimation());
			StartCoroutine(StartMoveAnimation());
			GameConf.selectStep = Data.clear_step;
			Debug.LogError(GameConf.selectStep);
		} else if (StateManager.getinstance.lsFirstModeClear) {
			StartCoroutine(StartFirstClearModeAnimation());
		} else {
			StartCoroutine(StartMoveAnimation());
		}
		
		// checkStepClearMode first hides every lock, so afterwards the locks shown depend on the
		// step and stage_num rather than on the star-based unlocks of setModeUI.
		checkStepClearMode();
		Debug.LogError("Data.stage_num = " + Data.stage_num);
	}

	/// <summary>
	/// Inserts a comma every three digits from the right, skipping the leading position: 1234567
	/// becomes 1,234,567 and 123 stays 123.
	/// </summary>
	void setBestScore() {
		string value = Data.bestScore.ToString();
		string strScore = string.Empty;
		int count = 0;
		for (int i = value.Length-1; i >= 0; i--)
		{
			strScore = value[i] + strScore;
			if(i == 0)
				continue;
			
			count++;
			if (count == 3) {
				count = 0;
				strScore = "," + strScore;
			}
		}
		int strLength = strScore.Length;
		ModeSelectUI.lb_bestScore.text = strScore;
		// Label and step icon are placed by the text length: 9 characters put the label at x = 9 +
		// 15 = 24 and the icon at x = −54 − 18 = −72.
		ModeSelectUI.lb_bestScore.transform.localPosition = new Vector3((strLength*1) + 15f, ModeSelectUI.lb_bestScore.transform.localPosition.y, 1);
		ModeSelectUI.spr_stepIcon.transform.localPosition = new Vector3((strLength*-6) - 18f, ModeSelectUI.spr_stepIcon.transform.localPosition.y, 1);
	}

	/// <summary>
	/// Toggles the shield only from the selected mode's card and, at the current step, only when
	/// stage_num % 5 + 1 is at least the mode value (stage_num 7 allows values up to 3). It needs
	/// 10 hearts, turns the dragon off, and sets the cost to 11: one for play plus ten for the
	/// item.
	/// </summary>
	void onClickShieldItem(GameMode clickMode) {
		Debug.Log("onclick shield" + Data.stage_num);
		if (GameConf.selectMode != clickMode) {
			return;
		}
		if (GameConf.selectStep == Data.clear_step) {
			int i = Data.stage_num%5+1;
			if (i < (int)GameConf.selectMode) {
				return;
			}
		}
		if (Data.heart < 10) {
			StateManager.getinstance.CreateMessagePopup(GetText(1005), new UIButtonHandler(onClickHeartAdd), PopupType.YesNo);
			return;
		}

		if (GameConf.beforItem_dragon) {
			GameConf.beforItem_dragon = false;
		}
		GameConf.beforItem_invincible = !GameConf.beforItem_invincible;
		if (GameConf.beforItem_invincible == true) {
			MainUI.lb_useHeartCount.text = "-" + 11;
			_useHeart = 11;
			_useItemHeart = 10;
		} else {
			MainUI.lb_useHeartCount.text = "-" + 1;
			_useHeart = 1;
			_useItemHeart = 0;
		}

		itemCheckUpdate();
	}
	/// <summary>
	/// Same checks as the shield with a 15-heart requirement and a total cost of 16; each item
	/// turns the other one off, so at most one is chosen.
	/// </summary>
	void onClickDragonItem(GameMode clickMode) {
		Debug.Log("onclick dragon");
		if (GameConf.selectMode != clickMode) {
			return;
		}
		if (GameConf.selectStep == Data.clear_step) {
			int i = Data.stage_num%5+1;
			if (i < (int)GameConf.selectMode) {
				return;
			}
		}

		if (Data.heart < 15) {
			StateManager.getinstance.CreateMessagePopup(GetText(1005), new UIButtonHandler(onClickHeartAdd), PopupType.YesNo);
			return;
		}

		if (GameConf.beforItem_invincible) {
			GameConf.beforItem_invincible = false;
		}
		GameConf.beforItem_dragon = !GameConf.beforItem_dragon;
		if (GameConf.beforItem_dragon == true) {
			MainUI.lb_useHeartCount.text = "-" + 16;
			_useHeart = 16;
			_useItemHeart = 15;
		} else {
			MainUI.lb_useHeartCount.text = "-" + 1;
			_useHeart = 1;
			_useItemHeart = 0;
		}
		
		itemCheckUpdate();
	}
	
	void itemCheckReset() {
		// Resetting clears both items and their heart cost.
		GameConf.beforItem_invincible = false;
		GameConf.beforItem_dragon = false;
		_useItemHeart = 0;
		_useHeart = 1;
		HeartUI.lb_heartCount.text = Data.heart.ToString();
		
		// Check marks are found by child name: spr_item1Check shows the shield and spr_item2Check
		// the dragon; a card without them ends in a null reference.
		UISprite spr_easy_cb1C = ModeSelectUI.go_easy.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
		UISprite spr_easy_cb2C = ModeSelectUI.go_easy.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
		spr_easy_cb1C.enabled = false;
		spr_easy_cb2C.enabled = false;
		
		UISprite spr_normal_cb1C = ModeSelectUI.go_normal.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
		UISprite spr_normal_cb2C = ModeSelectUI.go_normal.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
		spr_normal_cb1C.enabled = false;
		spr_normal_cb2C.enabled = false;
		
		UISprite spr_expert_cb1C = ModeSelectUI.go_expert.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
		UISprite spr_expert_cb2C = ModeSelectUI.go_expert.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
		spr_expert_cb1C.enabled = false;
		spr_expert_cb2C.enabled = false;
		
		UISprite spr_hard_cb1C = ModeSelectUI.go_hard.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
		UISprite spr_hard_cb2C = ModeSelectUI.go_hard.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
		spr_hard_cb1C.enabled = false;
		spr_hard_cb2C.enabled = false;
		
		UISprite spr_crazy_cb1C = ModeSelectUI.go_crazy.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
		UISprite spr_crazy_cb2C = ModeSelectUI.go_crazy.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
		spr_crazy_cb1C.enabled = false;
		spr_crazy_cb2C.enabled = false;
		
		MainUI.lb_useHeartCount.text = "-" + 1;
	}
	
	/// <summary>
	/// Shows at most one check mark, on the selected mode's card only: the shield turns item1 on
	/// and item2 off, the dragon the reverse, and with neither both are off. Practice has no
	/// branch, so nothing changes there.
	/// </summary>
	void itemCheckUpdate() {
		if (GameConf.selectMode == GameMode.Easy) {
			UISprite spr_cb1C = ModeSelectUI.go_easy.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
			UISprite spr_cb2C = ModeSelectUI.go_easy.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
			if (GameConf.beforItem_invincible) {
				spr_cb1C.enabled = true;
				spr_cb2C.enabled = false;
			} else {
				spr_cb1C.enabled = false;
			}
			if (GameConf.beforItem_dragon) {
				spr_cb1C.enabled = false;
				spr_cb2C.enabled = true;
			} else {
				spr_cb2C.enabled = false;
			}
		} else if (GameConf.selectMode == GameMode.Normal) {
			UISprite spr_cb1C = ModeSelectUI.go_normal.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
			UISprite spr_cb2C = ModeSelectUI.go_normal.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
			if (GameConf.beforItem_invincible) {
				spr_cb1C.enabled = true;
				spr_cb2C.enabled = false;
			} else {
				spr_cb1C.enabled = false;
			}
			if (GameConf.beforItem_dragon) {
				spr_cb1C.enabled = false;
				spr_cb2C.enabled = true;
			} else {
				spr_cb2C.enabled = false;
			}
		} else if (GameConf.selectMode == GameMode.Expert) {
			UISprite spr_cb1C = ModeSelectUI.go_expert.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
			UISprite spr_cb2C = ModeSelectUI.go_expert.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
			if (GameConf.beforItem_invincible) {
				spr_cb1C.enabled = true;
				spr_cb2C.enabled = false;
			} else {
				spr_cb1C.enabled = false;
			}
			if (GameConf.beforItem_dragon) {
				spr_cb1C.enabled = false;
				spr_cb2C.enabled = true;
			} else {
				spr_cb2C.enabled = false;
			}
		} else if (GameConf.selectMode == GameMode.Hard) {
			UISprite spr_cb1C = ModeSelectUI.go_hard.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
			UISprite spr_cb2C = ModeSelectUI.go_hard.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
			if (GameConf.beforItem_invincible) {
				spr_cb1C.enabled = true;
				spr_cb2C.enabled = false;
			} else {
				spr_cb1C.enabled = false;
			}
			if (GameConf.beforItem_dragon) {
				spr_cb1C.enabled = false;
				spr_cb2C.enabled = true;
			} else {
				spr_cb2C.enabled = false;
			}
		} else if (GameConf.selectMode == GameMode.Crazy) {
			UISprite spr_cb1C = ModeSelectUI.go_crazy.transform.FindChild("spr_item1Check").GetComponent<UISprite>();
			UISprite spr_cb2C = ModeSelectUI.go_crazy.transform.FindChild("spr_item2Check").GetComponent<UISprite>();
			if (GameConf.beforItem_invincible) {
				spr_cb1C.enabled = true;
				spr_cb2C.enabled = false;
			} else {
				spr_cb1C.enabled = false;
			}
			if (GameConf.beforItem_dragon) {
				spr_cb1C.enabled = false;
				spr_cb2C.enabled = true;
			} else {
				spr_cb2C.enabled = false;
			}
		}
	}
	
	
	/// <summary>
	/// Moves one step down, never below 1; at the limit the counter is restored and nothing else
	/// happens, so chosen items stay. A real change clears items, redraws locks and slides the
	/// labels.
	/// </summary>
	void onClickStepLeft() {
		if (!_isStartAnimationEnd) return;
		
		GameConf.selectStep--;
		if (GameConf.selectStep < 1) {
			GameConf.selectStep = 1;
			return;
		}

		itemCheckReset();
		checkStepClearMode();
		StartCoroutine(stepLeftAnimation());

	}
	
	/// <summary>
	/// Moves one step up to at most Data.clear_step; with clear_step 3 at step 3 the increment to 4
	/// is undone and the press does nothing.
	/// </summary>
	void onClickStepRight() {
		if (!_isStartAnimationEnd) return;
		
		GameConf.selectStep++;
		if (GameConf.selectStep > Data.clear_step) {
			GameConf.selectStep = Data.clear_step;
			return;
		}

		itemCheckReset();
		checkStepClearMode();
		StartCoroutine(stepRightAnimation());
	}
	
	/// <summary>
	/// Redraws the locks for the step being viewed, after first hiding the locks on Normal to
	/// Crazy.
	/// </summary>
	void checkStepClearMode() {
		ModeSelectUI.go_normal.transform.FindChild("spr_lock").gameObject.SetActive(false);
		ModeSelectUI.go_expert.transform.FindChild("spr_lock").gameObject.SetActive(false);
		ModeSelectUI.go_hard.transform.FindChild("spr_lock").gameObject.SetActive(false);
		ModeSelectUI.go_crazy.transform.FindChild("spr_lock").gameObject.SetActive(false);
		
		// Steps below clear_step are fully open, so only the step in progress shows locks.
		if (GameConf.selectStep < Data.clear_step) {
			return;
		}
		
		
		// t_mode is the highest mode open at this step: stage_num 7 gives 3, so Hard and Crazy get
		// locks; t_mode 1 locks Normal to Crazy and t_mode 5 locks none.
		int t_mode = (Data.stage_num%5)+1;
		if (t_mode <= 1) {
			UISprite lock_normal = ModeSelectUI.go_normal.transform.FindChild("spr_lock").gameObject.GetComponent<UISprite>();
			lock_normal.gameObject.SetActive(true);
			if (GameConf.selectMode == GameMode.Normal) {
				// Depth keeps its last digit and moves to the 30s band for the selected mode's
				// lock or the 10s band otherwise, and the colour goes full or grey 0.4: a depth of
				// 17 becomes 37 or 17. Offsets must stay within 0 to 9 for this to hold.
				lock_normal.depth = lock_normal.depth%10 + 30;
				lock_normal.color = new Color(1f, 1f, 1f);
			} else {
				lock_normal.depth = lock_normal.depth%10 + 10;				
				lock_normal.color = new Color(0.4f, 0.4f, 0.4f);
			}
		}
		if (t_mode <= 2) {
			UISprite lock_expert = ModeSelectUI.go_expert.transform.FindChild("spr_lock").gameObject.GetComponent<UISprite>();
			lock_expert.gameObject.SetActive(true);
			if (GameConf.selectMode == GameMode.Expert) {
				lock_expert.depth = lock_expert.depth%10 + 30;
				lock_expert.color = new Color(1f, 1f, 1f);
			} else {
				lock_expert.depth = lock_expert.depth%10 + 10;
				lock_expert.color = new Color(0.4f, 0.4f, 0.4f);
			}
		}
		if (t_mode <= 3) {
			UISprite lock_hard = ModeSelectUI.go_hard.transform.FindChild("spr_lock").gameObject.GetComponent<UISprite>();
			lock_hard.gameObject.SetActive(true);
			if (GameConf.selectMode == GameMode.Hard) {
				lock_hard.depth = lock_hard.depth%10 + 30;
				lock_hard.color = new Color(1f, 1f, 1f);
			} else {
				lock_hard.depth = lock_hard.depth%10 + 10;
				lock_hard.color = new Color(0.4f, 0.4f, 0.4f);
			}
		}
		if (t_mode <= 4) {
			UISprite lock_crazy = ModeSelectUI.go_crazy.transform.FindChild("spr_lock").gameObject.GetComponent<UISprite>();
			lock_crazy.gameObject.SetActive(true);
			if (GameConf.selectMode == GameMode.Crazy) {
				lock_crazy.depth = lock_crazy.depth%10 + 30;
				lock_crazy.color = new Color(1f, 1f, 1f);
			} else {
				lock_crazy.depth = lock_crazy.depth%10 + 10;
				lock_crazy.color = new Color(0.4f, 0.4f, 0.4f);
			}
		}
	}



	/// <summary>
	/// lb_step1 takes the new, lower step and lb_step2 the old one. Over 0.2 s (alpha at 5 per
	/// second) lb_step1 fades in, moves from x = −220 to 0 and grows from 0.2 to 1, while lb_step2
	/// fades out, moves from 0 to 220 and shrinks to 0.2; y is kept.
	/// </summary>
	IEnumerator stepLeftAnimation() {
		ModeSelectUI.lb_step1.text = "STEP " + GameConf.selectStep;
		ModeSelectUI.lb_step2.text = "STEP " + (GameConf.selectStep + 1);
		ModeSelectUI.lb_step1.alpha = 0f;
		ModeSelectUI.lb_step2.alpha = 1f;
		ModeSelectUI.lb_step1.transform.localScale = Vector3.one * 0.2f;
		ModeSelectUI.lb_step2.transform.localScale = Vector3.one;
		while (ModeSelectUI.lb_step1.alpha < 1f) {
			ModeSelectUI.lb_step1.alpha += Time.smoothDeltaTime * 5;
			if (ModeSelectUI.lb_step1.alpha > 1f) {
				ModeSelectUI.lb_step1.alpha = 1f;
			}
			ModeSelectUI.lb_step2.alpha = 1 - ModeSelectUI.lb_step1.alpha;
			ModeSelectUI.lb_step1.transform.localPosition = ModeSelectUI.lb_step1.alpha * Vector3.right * 220 + ModeSelectUI.lb_step1.transform.localPosition.y * Vector3.up + Vector3.left * 220;
			ModeSelectUI.lb_step2.transform.localPosition = ModeSelectUI.lb_step1.alpha * Vector3.right * 220 + ModeSelectUI.lb_step2.transform.localPosition.y * Vector3.up;
			ModeSelectUI.lb_step1.transform.localScale = Vector3.one * ModeSelectUI.lb_step1.alpha * 0.8f + Vector3.one * 0.2f;
			ModeSelectUI.lb_step2.transform.localScale = Vector3.one * ModeSelectUI.lb_step2.alpha * 0.8f + Vector3.one * 0.2f;
			yield return null;
		}
	}
	
	/// <summary>
	/// Mirror of stepLeftAnimation: lb_step1 holds the old step and leaves from 0 to −220, lb_step2
	/// brings the new step from 220 to 0, again over 0.2 s. Afterwards lb_step2 shows the current
	/// step, whereas after a left move lb_step1 does.
	/// </summary>
	IEnumerator stepRightAnimation() {
		ModeSelectUI.lb_step1.text = "STEP " + (GameConf.selectStep - 1);
		ModeSelectUI.lb_step2.text = "STEP " + GameConf.selectStep;
		ModeSelectUI.lb_step1.alpha = 1f;
		ModeSelectUI.lb_step2.alpha = 0f;
		ModeSelectUI.lb_step1.transform.localScale = Vector3.one;
		ModeSelectUI.lb_step2.transform.localScale = Vector3.one * 0.2f;
		while (ModeSelectUI.lb_step1.alpha > 0f) {
			ModeSelectUI.lb_step1.alpha -= Time.smoothDeltaTime * 5;
			if (ModeSelectUI.lb_step1.alpha < 0f) {
				ModeSelectUI.lb_step1.alpha = 0f;
			}
			ModeSelectUI.lb_step2.alpha = 1 - ModeSelectUI.lb_step1.alpha;
			ModeSelectUI.lb_step1.transform.localPosition = ModeSelectUI.lb_step2.alpha * Vector3.left * 220 + ModeSelectUI.lb_step1.transform.localPosition.y * Vector3.up;
			ModeSelectUI.lb_step2.transform.localPosition = ModeSelectUI.lb_step2.alpha * Vector3.left * 220 + ModeSelectUI.lb_step2.transform.localPosition.y * Vector3.up + Vector3.right * 220;
			ModeSelectUI.lb_step1.transform.localScale = Vector3.one * ModeSelectUI.lb_step1.alpha * 0.8f + Vector3.one * 0.2f;
			ModeSelectUI.lb_step2.transform.localScale = Vector3.one * ModeSelectUI.lb_step2.alpha * 0.8f + Vector3.one * 0.2f;
			yield return null;
		}
	}

	
	/// <summary>
	/// Swipes on the carousel, read only after the intro and only with no how-to, language, option
	/// or message popup and no group open. The threshold is 30 pixels: a finger moving left selects
	/// the next mode through onClickRight, moving right the previous one.
	/// </summary>
	void UpdateModeSelectTouch() {
		if (!_isStartAnimationEnd) {
			return;
		}
		if (HowtoUI.pn_howto.gameObject.activeSelf == true) {
			return;
		}
		
		if (MainUI.go_languagePopup.gameObject.activeSelf == true) {
			return;
		}
		
		if (MainUI.go_optionPopup.gameObject.activeSelf == true) {
			return;
		}
		
		if (MessagePopupComponent.IsCreate == true) {
			return;
		}

		if (_popupState != PopupState.None) {
			return;
		}
		
		// This loop writes the same _begenIndex as UpdateHowtoTouch; it returns early while the
		// how-to panel is shown, so only one of the two readers acts in a frame.
		for (int i = 0; i < Input.touches.Length; i++) {
			Touch touch = Input.touches[i];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				_begenIndex = touch.fingerId;
				_begenPosition = touch.position;
				break;
				
			case TouchPhase.Moved:
				if (_begenIndex == touch.fingerId) {
					if (_begenPosition.x-30 > touch.position.x) {
						onClickRight();
						_begenIndex = -1;
					} 
					if (_begenPosition.x+30 < touch.position.x) {
						onClickLeft();
						_begenIndex = -1;
					}
				}
				break;
			case TouchPhase.Stationary:
				break;
			case TouchPhase.Ended:
				_begenIndex = -1;
				break;
			case TouchPhase.Canceled:
				break;
			}
		}
	}
	
	/// <summary>
	/// Records mode as _lastClearMode when it has stars and hides the lock on the next card; for
	/// Crazy it hides its own lock. InitModeSelect calls it from Easy upward, so a later cleared
	/// mode overwrites an earlier one.
	/// </summary>
	void setModeUI(GameMode mode, int starCount) {
		GameObject currentMode = null;
		if (mode == GameMode.Easy) {
			currentMode = ModeSelectUI.go_easy;
			if (starCount > 0) {
				_lastClearMode = GameMode.Easy;
				ModeSelectUI.go_normal.transform.FindChild("spr_lock").gameObject.SetActive(false);
			}
		} 
		if (mode == GameMode.Normal) {
			currentMode = ModeSelectUI.go_normal;
			if (starCount > 0) {
				_lastClearMode = GameMode.Normal;
				ModeSelectUI.go_expert.transform.FindChild("spr_lock").gameObject.SetActive(false);
			}
		} 
		if (mode == GameMode.Expert) {
			currentMode = ModeSelectUI.go_expert;
			if (starCount > 0) {
				_lastClearMode = GameMode.Expert;
				ModeSelectUI.go_hard.transform.FindChild("spr_lock").gameObject.SetActive(false);
			}
		} 
		if (mode == GameMode.Hard) {
			currentMode = ModeSelectUI.go_hard;
			if (starCount > 0) {
				_lastClearMode = GameMode.Hard;
				ModeSelectUI.go_crazy.transform.FindChild("spr_lock").gameObject.SetActive(false);
			}
		} 
		if (mode == GameMode.Crazy) {
			currentMode = ModeSelectUI.go_crazy;
			if (starCount > 0) {
				_lastClearMode = GameMode.Crazy;
				ModeSelectUI.go_crazy.transform.FindChild("spr_lock").gameObject.SetActive(false);
			}
		} 
	}
	
	/// <summary>
	/// Steps the selection back one mode, wrapping from Practice to Crazy; the index arithmetic and
	/// Enum.Parse of the number string rely on Practice to Crazy being consecutive integers. Play
	/// is greyed when the mode lies more than one past _lastClearMode, but only after the intro.
	/// </summary>
	void onClickLeft() {
		if (_isPlayModeAnim)
			return;
		
		int modeIndex = (int)GameConf.selectMode;
		modeIndex--;
		if (modeIndex < (int)GameMode.Practice) {
			modeIndex = (int)GameMode.Crazy;
		}
		
		_isClickRight = false;
		GameConf.selectMode = (GameMode)System.Enum.Parse(typeof(GameMode), modeIndex.ToString(), true);
		
		if ((int)_lastClearMode < modeIndex-1 && _isStartAnimationEnd) {
			SetPlayButtonActive(false);
		} else {
			SetPlayButtonActive(true);
		}
		
		UpdateModeSelect();
		itemCheckReset();
	}
	
	/// <summary>
	/// Forward counterpart, wrapping from Crazy to Practice.
	/// </summary>
	void onClickRight() {
		if (_isPlayModeAnim)
			return;
		
		int modeIndex = (int)GameConf.selectMode;
		modeIndex++;
		if (modeIndex > (int)GameMode.Crazy) {
			modeIndex = (int)GameMode.Practice;
		}
		
		_isClickRight = true;
		GameConf.selectMode = (GameMode)System.Enum.Parse(typeof(GameMode), modeIndex.ToString(), true);
		
		if ((int)_lastClearMode < modeIndex-1 && _isStartAnimationEnd) {
			SetPlayButtonActive(false);
		} else {
			SetPlayButtonActive(true);
			
			// At the current step play is also greyed when the mode exceeds stage_num % 5 + 1, the
			// same limit checkStepClearMode locks; this second check is made only on this path.
			if (GameConf.selectStep == Data.clear_step) {
				int t_mode = Data.stage_num%5;
				if (t_mode+1 < (int)GameConf.selectMode) {
					SetPlayButtonActive(false);
				}
			}
		}
		
		UpdateModeSelect();
		itemCheckReset();
	}
	
	/// <summary>
	/// Swaps the play sprite between btn_play and btn_play_2 and shows the cost label only when
	/// playable; Practice always ends on btn_play_practice with the cost hidden. If the play button
	/// has no child sprite, nothing changes, the label included.
	/// </summary>
	void SetPlayButtonActive(bool active) {
		UISprite btn = MainUI.btn_play.GetComponentInChildren<UISprite>();
		if (active == true) {
			if (btn != null) {
				btn.spriteName = "btn_play";
				btn.MakePixelPerfect();
				MainUI.lb_useHeartCount.enabled = true;
			}
		} else {
			if (btn != null) {
				btn.spriteName = "btn_play_2";
				btn.MakePixelPerfect();
				MainUI.lb_useHeartCount.enabled = false;
			}
		}
		
		if (GameConf.selectMode == GameMode.Practice) {
			if (btn != null) {
				btn.spriteName = "btn_play_practice";
				btn.MakePixelPerfect();
				MainUI.lb_useHeartCount.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Prepares one carousel move. The list order gives each card its role in UpdateModeAnimation:
	/// index 0 leaves the centre, the arriving card is index 5 for a left move and index 1 for a
	/// right move, and the card crossing the edge of the six-slot ring is index 3 for a left move
	/// and index 4 for a right move. Setting _isPlayModeAnim last starts the motion on the next
	/// fixed step.
	/// </summary>
	void UpdateModeSelect() {
		if (_isStartAnimationEnd)
			playButtonScaleTweenStart();

		_speedRatio = 1;
		_isDepthStart = false;
		_isDepthComplete = false;
		_modeList.Clear();
		
		if (GameConf.selectMode == GameMode.Practice) {
			if (!_isClickRight) {
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
			} else {
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
			}
		} else if (GameConf.selectMode == GameMode.Normal) {
			if (!_isClickRight) {
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
			} else {
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
			}
		} else if (GameConf.selectMode == GameMode.Hard) {
			if (!_isClickRight) {
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
			} else {
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
			}
		} else if (GameConf.selectMode == GameMode.Crazy) {
			if (!_isClickRight) {
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
			} else {
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
			}
		} else if (GameConf.selectMode == GameMode.Easy) {
			if (!_isClickRight) {
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
			} else {
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
			}
		} else if (GameConf.selectMode == GameMode.Expert) {
			if (!_isClickRight) {
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
			} else {
				_modeList.Add(ModeSelectUI.go_normal);
				_modeList.Add(ModeSelectUI.go_expert);
				_modeList.Add(ModeSelectUI.go_hard);
				_modeList.Add(ModeSelectUI.go_crazy);
				_modeList.Add(ModeSelectUI.go_practice);
				_modeList.Add(ModeSelectUI.go_easy);
			}
		}
		
		_isPlayModeAnim = true;
	}
	
	/// <summary>
	/// Moves all six cards by the same distance per fixed step: _moveSpeed × _speedRatio ×
	/// fixedDeltaTime, cut to a fifth once the ratio is below 0.64 and never under 1.5 units. With
	/// _moveSpeed 2000 and a 0.02 s step, the first step moves 2000 × 0.96 × 0.02 = 38.4 units,
	/// while a step at ratio 0.6 moves only 4.8, so most of each 300-unit move happens in the first
	/// nine or so steps.
	/// </summary>
	void UpdateModeAnimation() {
		if (!_isPlayModeAnim) {
			return;
		}

		_speedRatio -= 0.04f;
		if (_speedRatio < 0.64f) {
			_currentMoveSpeed = _moveSpeed * _speedRatio * Time.fixedDeltaTime * 0.2f;
		} else {
			_currentMoveSpeed = _moveSpeed * _speedRatio * Time.fixedDeltaTime;
		}
		
		_currentMoveSpeed = Mathf.Max(_currentMoveSpeed, 1.5f);
		
		for (int i = 0; i < _modeList.Count; i++) {
			GameObject mode = _modeList[i];
			Vector3 pos = mode.transform.localPosition;
			Vector3 scale = mode.transform.localScale;
			float MoveMaxPoint = 300;
			
			// Index 0 ends the move: it stops exactly at ±300, shrinks to 0.75 and dims to grey
			// 0.4 through colour = 1 + (scale − 1) × 2.4; at ±150, scale 0.875 and grey 0.7, it
			// also triggers the depth swap.
			if (i == 0) {
				if (!_isClickRight) {
					pos.x += _currentMoveSpeed;
					if (pos.x > 300) {
						pos.x = 300;
						_isPlayModeAnim = false;
					}
					if (pos.x > 150) {
						_isDepthStart = true;
					}
					scale.x = (1-(pos.x/MoveMaxPoint) *0.25f);
				} else {
					pos.x -= _currentMoveSpeed;
					if (pos.x < -300) {
						pos.x = -300;
						_isPlayModeAnim = false;
					}
					if (pos.x < -150) {
						_isDepthStart = true;
					}
					scale.x = (1+(pos.x/MoveMaxPoint) *0.25f);
				}
				UIWidget[] sprites = mode.GetComponentsInChildren<UIWidget>();
				for (int j = 0; j < sprites.Length; j++) {
					float colorValue = (1 + (scale.x-1) *2.4f);
					Color color = new Color(colorValue, colorValue, colorValue);
					sprites[j].color = color;
				}
			} else if (i == 1) {
				// For a right move index 1 is the arriving card and stops at 0 with scale 1 and
				// full colour; for a left move it only shifts right, capped at 900.
				if (!_isClickRight) {
					pos.x += _currentMoveSpeed;
					if (pos.x > 900) {
						pos.x = 900;
					}
				} else {
					pos.x -= _currentMoveSpeed;
					if (pos.x < 0) {
						pos.x = 0;
					}
					scale.x = ((MoveMaxPoint-(pos.x))/MoveMaxPoint) *0.25f + 0.75f;
					UIWidget[] sprites = mode.GetComponentsInChildren<UIWidget>();
					for (int j = 0; j < sprites.Length; j++) {
						float colorValue = (1 + (scale.x-1) *2.4f);
						Color color = new Color(colorValue, colorValue, colorValue);
						sprites[j].color = color;
					}
				}
			} else if (i == 2) {
				if (!_isClickRight) {
					pos.x += _currentMoveSpeed;
					if (pos.x > 900) {
						pos.x = 900;
						pos.x += _currentMoveSpeed;
					}
				} else {
					pos.x -= _currentMoveSpeed;
					if (pos.x < 300) {
						pos.x = 300;
					}
				}
			} else if (i == 3) {
				// For a left move index 3 crosses the right edge: on passing 900 it jumps to −900
				// plus the step and carries on from there.
				if (!_isClickRight) {
					pos.x += _currentMoveSpeed;
					if (pos.x > 900) {
						pos.x = -900;
						pos.x += _currentMoveSpeed;
					}
					if (pos.x > -300) {
						pos.x = -300;
					}
				} else {
					pos.x -= _currentMoveSpeed;
					if (pos.x < 300) {
						pos.x = 300;
					}
				}
			} else if (i == 4) {
				// For a left move index 4 trails the arriving card by one slot and uses the same
				// scale and grey formula, which gives 0.75 at x = −300.
				if (!_isClickRight) {
					pos.x += _currentMoveSpeed;
					if (pos.x > 0) {
						pos.x = 0;
					}
					scale.x = ((pos.x+MoveMaxPoint)/MoveMaxPoint) *0.25f + 0.75f;
					UIWidget[] sprites = mode.GetComponentsInChildren<UIWidget>();
					for (int j = 0; j < sprites.Length; j++) {
						float colorValue = (1 + (scale.x-1) *2.4f);
						Color color = new Color(colorValue, colorValue, colorValue);
						sprites[j].color = color;
					}
				} else {
					// For a right move index 4 leaves past the left side; in the step in which
					// index 0 ends the move it is placed at 900, the empty slot on the right,
					// which works because index 0 is handled first in the loop.
					pos.x -= _currentMoveSpeed;
					if (!_isPlayModeAnim) {
						pos.x = 900;
					} else {
						if (pos.x < -900) {
							pos.x = -900;
						}
					}
				}
			} else if (i == 5) {
				if (!_isClickRight) {
					pos.x += _currentMoveSpeed;
					if (pos.x > 0) {
						pos.x = 0;
					}
					scale.x = ((pos.x+MoveMaxPoint)/MoveMaxPoint) *0.25f + 0.75f;
					UIWidget[] sprites = mode.GetComponentsInChildren<UIWidget>();
					for (int j = 0; j < sprites.Length; j++) {
						float colorValue = (1 + (scale.x-1) *2.4f);
						Color color = new Color(colorValue, colorValue, colorValue);
						sprites[j].color = color;
					}
				} else {
					pos.x -= _currentMoveSpeed;
					
					if (pos.x < -1200) {
						pos.x = -1200;
					}
				}
			}
			
			// Scale stays uniform: y and z copy x, so cards without a scale rule keep their
			// current scale.
			scale.y = scale.x;
			scale.z = scale.x;
			mode.transform.localPosition = pos;
			mode.transform.localScale = scale;
		}
		
		if (!_isDepthStart)
			return;
		
		// Runs once per move, after the halfway point: every widget keeps its last depth digit and
		// goes into the 30s band if its card is the arriving one (index 5 left, index 1 right) and
		// the 10s band otherwise, so the new centre card draws on top.
		if(!_isDepthComplete) {
			_isDepthComplete = true;
			for (int i = 0; i < _modeList.Count; i++) {
				GameObject mode = _modeList[i];
				UIWidget[] sprites = mode.GetComponentsInChildren<UIWidget>();
				
				for (int j = 0; j < sprites.Length; j++) {
					UIWidget sp = sprites[j];
					if (i == 1) {
						if (!_isClickRight) {
							sp.depth = sp.depth%10;
							sp.depth = sp.depth + 10;
						} else {
							sp.depth = sp.depth%10;
							sp.depth = sp.depth + 30;
						}
					} else if (i == 0 || i == 2) {
						sp.depth = sp.depth%10;
						sp.depth = sp.depth + 10;
					} else if (!_isClickRight) {
						if (i == 3 || i == 4) {
							sp.depth = sp.depth%10;
							sp.depth = sp.depth + 10;
						} else {
							sp.depth = sp.depth%10;
							sp.depth = sp.depth + 30;
						}
					} else {
						sp.depth = sp.depth%10;
						sp.depth = sp.depth + 10;
					}
				}
			}
		}
	}

	/// <summary>
	/// Opening spin: the ring is laid out with the mode after lastPlayMode in the centre, then five
	/// right moves follow; five forward steps on a six-card ring land one slot behind the start, on
	/// lastPlayMode itself. For example lastPlayMode Hard starts at Crazy and ends on Hard. Input
	/// stays blocked until the last move ends.
	/// </summary>
	IEnumerator StartMoveAnimation() {
		// After the first step is cleared the end mode comes from progress: stage_num % 5 + 1 cast
		// to GameMode, so stage_num 12 gives the value 3.
		if (Data.clear_step > 1) {
			var t_mode = (Data.stage_num % 5) + 1;
			StateManager.getinstance.lastPlayMode = (GameMode)t_mode;
		}
		MainUI.spr_touchProhibition.SetActive(true);
		// All cards start dimmed to 0.48; the centre card is lit again in the branch below, and
		// each move recolours the cards it scales.
		setUIWidetColor(ModeSelectUI.go_practice, 0.48f);
		setUIWidetColor(ModeSelectUI.go_easy, 0.48f);
		setUIWidetColor(ModeSelectUI.go_normal, 0.48f);
		setUIWidetColor(ModeSelectUI.go_expert, 0.48f);
		setUIWidetColor(ModeSelectUI.go_hard, 0.48f);
		setUIWidetColor(ModeSelectUI.go_crazy, 0.48f);
		
		// With no mode played yet, the spin ends on the mode after the highest cleared one; Crazy
		// stays Crazy.
		if (StateManager.getinstance.lastPlayMode == GameMode.None) {
			if (_lastClearMode == GameMode.Practice) {
				StateManager.getinstance.lastPlayMode = GameMode.Easy;
			} else if (_lastClearMode == GameMode.Easy) {
				StateManager.getinstance.lastPlayMode = GameMode.Normal;
			} else if (_lastClearMode == GameMode.Normal) {
				StateManager.getinstance.lastPlayMode = GameMode.Expert;
			} else if (_lastClearMode == GameMode.Expert) {
				StateManager.getinstance.lastPlayMode = GameMode.Hard;
			} else if (_lastClearMode == GameMode.Hard) {
				StateManager.getinstance.lastPlayMode = GameMode.Crazy;
			} else if (_lastClearMode == GameMode.Crazy) {
				StateManager.getinstance.lastPlayMode = GameMode.Crazy;
			}
		}
		
		// Each branch places the six cards 300 apart at y = −211 from −600 to 900, the centre one
		// at scale 1 and full colour and the rest at 0.75.
		if (StateManager.getinstance.lastPlayMode == GameMode.Practice) {
			GameConf.selectMode = GameMode.Easy;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one;
			setUIWidetColor(ModeSelectUI.go_easy, 1.0f);
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Easy) {
			GameConf.selectMode = GameMode.Normal;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one;
			setUIWidetColor(ModeSelectUI.go_normal, 1.0f);
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Normal) {
			GameConf.selectMode = GameMode.Expert;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one;
			setUIWidetColor(ModeSelectUI.go_expert, 1.0f);
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Expert) {
			GameConf.selectMode = GameMode.Hard;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one;
			setUIWidetColor(ModeSelectUI.go_hard, 1.0f);
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Hard) {
			GameConf.selectMode = GameMode.Crazy;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one;
			setUIWidetColor(ModeSelectUI.go_crazy, 1.0f);
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Crazy) {
			GameConf.selectMode = GameMode.Practice;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one;
			setUIWidetColor(ModeSelectUI.go_practice, 1.0f);
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		}

		// The first four moves run at 3500 to keep the spin short; the last uses the normal 2000
		// so it settles like a manual move.
		_moveSpeed = 3500;
		onClickRight();
		while (_isPlayModeAnim) {
			yield return null;
		}
		onClickRight();
		while (_isPlayModeAnim) {
			yield return null;
		}
		onClickRight();
		while (_isPlayModeAnim) {
			yield return null;
		}
		onClickRight();
		while (_isPlayModeAnim) {
			yield return null;
		}
		_moveSpeed = 2000;
		onClickRight();
		while (_isPlayModeAnim) {
			yield return null;
		}
		_isStartAnimationEnd = true;
		MainUI.spr_touchProhibition.SetActive(false);
	}

	/// <summary>
	/// No handler of the review prompts; it takes no action, so the review flag stays unset and the
	/// prompt can return.
	/// </summary>
	void cancelReviewURL() {

	}

	/// <summary>
	/// Yes handler of the review prompts from onClickPlay and StartFirstClearModeAnimation: it
	/// opens the app URL through StateManager.openAppURL and calls Data.addHeart with the key
	/// "80_0" and −1.
	/// </summary>
	void openReviewURL() {
		StateManager.getinstance.openAppURL();
		Data.addHeart("80_0", -1);
		// 리뷰 중복으로 체크
		Data.setChkReview();
	}

	/// <summary>
	/// Step-up effect: after 0.2 s the old label fades out to the left while the new one comes in
	/// from the right, as in stepRightAnimation, then the effect sprite fades in and out at 2 per
	/// second (about 0.5 s each way) with the rotating effect scaled by the same alpha. It clears
	/// _isStartAnimationEnd on entry and sets it at the end, apart from the intro spin running
	/// alongside.
	/// </summary>
	IEnumerator StartStepClearAnimation() {
		_isStartAnimationEnd = false;
		yield return new WaitForSeconds(0.2f);
		ModeSelectUI.lb_step1.alpha = 1f;
		ModeSelectUI.lb_step1.transform.localScale = Vector3.one;
		ModeSelectUI.lb_step2.transform.localScale = Vector3.one * 0.2f;
		while (ModeSelectUI.lb_step1.alpha > 0f) {
			ModeSelectUI.lb_step1.alpha -= Time.smoothDeltaTime * 5;
			if (ModeSelectUI.lb_step1.alpha < 0f) {
				ModeSelectUI.lb_step1.alpha = 0f;
			}
			ModeSelectUI.lb_step2.alpha = 1 - ModeSelectUI.lb_step1.alpha;
			ModeSelectUI.lb_step1.transform.localPosition = ModeSelectUI.lb_step2.alpha * Vector3.left * 220 + ModeSelectUI.lb_step1.transform.localPosition.y * Vector3.up;
			ModeSelectUI.lb_step2.transform.localPosition = ModeSelectUI.lb_step2.alpha * Vector3.left * 220 + ModeSelectUI.lb_step2.transform.localPosition.y * Vector3.up + Vector3.right * 220;
			ModeSelectUI.lb_step1.transform.localScale = Vector3.one * ModeSelectUI.lb_step1.alpha * 0.8f + Vector3.one * 0.2f;
			ModeSelectUI.lb_step2.transform.localScale = Vector3.one * ModeSelectUI.lb_step2.alpha * 0.8f + Vector3.one * 0.2f;
			yield return null;
		}

		ModeSelectUI.spr_stepEffect.gameObject.SetActive(true);
		ModeSelectUI.go_stepRotateEffect.gameObject.SetActive(true);
		ModeSelectUI.spr_stepEffect.alpha = 0;
		while (ModeSelectUI.spr_stepEffect.alpha < 1) {
			ModeSelectUI.spr_stepEffect.alpha += Time.smoothDeltaTime * 2;
			ModeSelectUI.go_stepRotateEffect.transform.localScale = ModeSelectUI.spr_stepEffect.alpha * Vector3.one;
			yield return null;
		}
		while (ModeSelectUI.spr_stepEffect.alpha > 0) {
			ModeSelectUI.spr_stepEffect.alpha -= Time.smoothDeltaTime * 2;
			ModeSelectUI.go_stepRotateEffect.transform.localScale = ModeSelectUI.spr_stepEffect.alpha * Vector3.one;
			yield return null;
		}

		_isStartAnimationEnd = true;
	}

	/// <summary>
	/// Unlock animation after a first mode clear; the flag is cleared at once so it plays only
	/// once. The ring is laid out with lastPlayMode (Normal, Expert or Hard) in the centre, the
	/// next card gets a grey lock, one right move brings that card to the centre, and the lock then
	/// fades at 0.5 alpha per second, two seconds from full, before being hidden. After Easy the
	/// review prompt may follow.
	/// </summary>
	IEnumerator StartFirstClearModeAnimation() {

		MainUI.spr_touchProhibition.SetActive(true);
		StateManager.getinstance.lsFirstModeClear = false;
		
		if (StateManager.getinstance.lastPlayMode == GameMode.Normal) {
			GameConf.selectMode = GameMode.Normal;
			
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Expert) {
			GameConf.selectMode = GameMode.Expert;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		} else if (StateManager.getinstance.lastPlayMode == GameMode.Hard) {
			GameConf.selectMode = GameMode.Hard;
			ModeSelectUI.go_practice.transform.localPosition = new Vector3(600, -211, 0);
			ModeSelectUI.go_practice.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_easy.transform.localPosition = new Vector3(900, -211, 0);
			ModeSelectUI.go_easy.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_normal.transform.localPosition = new Vector3(-600, -211, 0);
			ModeSelectUI.go_normal.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_expert.transform.localPosition = new Vector3(-300, -211, 0);
			ModeSelectUI.go_expert.transform.localScale = Vector3.one * 0.75f;
			ModeSelectUI.go_hard.transform.localPosition = new Vector3(0, -211, 0);
			ModeSelectUI.go_hard.transform.localScale = Vector3.one;
			ModeSelectUI.go_crazy.transform.localPosition = new Vector3(300, -211, 0);
			ModeSelectUI.go_crazy.transform.localScale = Vector3.one * 0.75f;
		}
		
		setUIWidetColor(ModeSelectUI.go_practice, 0.48f);
		setUIWidetColor(ModeSelectUI.go_easy, 0.48f);
		setUIWidetColor(ModeSelectUI.go_normal, 0.48f);
		setUIWidetColor(ModeSelectUI.go_expert, 0.48f);
		setUIWidetColor(ModeSelectUI.go_hard, 0.48f);
		setUIWidetColor(ModeSelectUI.go_crazy, 0.48f);
		
		// The lock belongs to the card after the selected mode; a missing spr_lock child leaves
		// lockSprite null and skips both lock steps.
		UISprite lockSprite = null;
		if (GameConf.selectMode == GameMode.Easy) {
			setUIWidetColor(ModeSelectUI.go_easy, 1f);
			Transform t = ModeSelectUI.go_normal.transform.FindChild("spr_lock");
			if (t != null) {
				lockSprite = t.GetComponent<UISprite>();
			}
		} else if (GameConf.selectMode == GameMode.Normal) {
			setUIWidetColor(ModeSelectUI.go_normal, 1f);
			Transform t = ModeSelectUI.go_expert.transform.FindChild("spr_lock");
			if (t != null) {
				lockSprite = t.GetComponent<UISprite>();
			}
		} else if (GameConf.selectMode == GameMode.Expert) {
			setUIWidetColor(ModeSelectUI.go_expert, 1f);
			Transform t = ModeSelectUI.go_hard.transform.FindChild("spr_lock");
			if (t != null) {
				lockSprite = t.GetComponent<UISprite>();
			}
		} else if (GameConf.selectMode == GameMode.Hard) {
			setUIWidetColor(ModeSelectUI.go_hard, 1f);
			Transform t = ModeSelectUI.go_crazy.transform.FindChild("spr_lock");
			if (t != null) {
				lockSprite = t.GetComponent<UISprite>();
			}
		}
		
		if (lockSprite != null) {
			lockSprite.color = new Color(0.48f, 0.48f, 0.48f);
			lockSprite.gameObject.SetActive(true);
		}

		_moveSpeed = 2000;
		onClickRight();
		while (_isPlayModeAnim) {
			yield return null;
		}
		
		if (lockSprite != null) {
			while (lockSprite.alpha > 0) {
				lockSprite.alpha -= Time.smoothDeltaTime * 0.5f;
				yield return null;
			}
			lockSprite.gameObject.SetActive(false);
		}
		
		if (StateManager.getinstance.lastPlayMode == GameMode.Easy) {
			if (Data.getChkReview() == false) {
				StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1036), new UIButtonHandler(openReviewURL), PopupType.YesNo, new UIButtonHandler(cancelReviewURL));
			}
		}
		
		_isStartAnimationEnd = true;
		MainUI.spr_touchProhibition.SetActive(false);
	}
	
	/// <summary>
	/// Sets every child widget to grey level value with alpha 1, since a Color built from three
	/// components has full alpha; any fade on those widgets is overwritten.
	/// </summary>
	void setUIWidetColor(GameObject obj, float value) {
		UIWidget[] sprites = obj.GetComponentsInChildren<UIWidget>();
		for (int j = 0; j < sprites.Length; j++) {
			Color color = new Color(value, value, value);
			sprites[j].color = color;
		}
	}
	
	/// <summary>
	/// Maps each playable mode to its stage key "&lt;n&gt;_0", the same form InitModeSelect passes
	/// to getStarStage; any other mode gets an empty key.
	/// </summary>
	string getThemeStageName(GameMode mode) {
		string rStr = string.Empty;
		switch (mode) {
		case GameMode.Practice:
			rStr = "0_0";
			break;
		case GameMode.Easy:
			rStr = "1_0";
			break;
		case GameMode.Normal:
			rStr = "2_0";
			break;
		case GameMode.Expert:
			rStr = "3_0";
			break;
		case GameMode.Hard:
			rStr = "4_0";
			break;
		case GameMode.Crazy:
			rStr = "5_0";
			break;
		}
		
		return rStr;
	}
	
}
