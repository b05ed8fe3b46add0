/*
 * Drives the in-game HUD and the result screen of a run, reacting to calls from GameCtrl and to
 * button presses, and calling back into GameCtrl and StateManager. Start wires up the NGUI buttons
 * and launches startLoading, which fills the loading bar until the map is loaded and then calls
 * gameStart. After that, GameCtrl pushes progress in through gameReady, score, playDistance,
 * UpdateRotate, warningStep and gameState. Pausing sets Time.timeScale to 0, and resuming goes
 * through a three-second countdown measured in real time, so the timing code here mixes Time,
 * Time.realtimeSinceStartup and RealTime. Setting gameState to RESULT or GAMEOVER starts
 * startResultAnimation, which saves the score, decides interstitial and rewarded ads from
 * persisted counters, lays out the result buttons and counts the score up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Model;

public class GameUIManager : MonoBehaviour 
{
	/// <summary>
	/// Inspector-assigned widget references; the code below dereferences them without null checks,
	/// so every field it touches must be set in the scene.
	/// </summary>
	[System.Serializable]
	public class GameUIBinder
	{
		public UIRoot rt_uiRoot;

		/// <summary>
		/// Loading screen: the panel is disabled once startLoading finishes, and the bar's fill and
		/// effect position track load progress.
		/// </summary>
		public UIPanel pn_loadingPannel;
		public UISprite spr_loadingBar;
		public UISprite spr_loadingBarEffect;

		public UISprite spr_readCount;
		public UISprite spr_pauseBack;
		public UISprite spr_characterRun;
		public UISprite spr_characterRunEffect;

		public UISprite spr_clear;
		public UISprite spr_fail;
		public UISprite spr_scoreStar;

		public UISprite spr_starL;
		public UISprite spr_starM;
		public UISprite spr_starR;

		/// <summary>
		/// Result-screen mode badge; startLoading picks its sprite from the game mode.
		/// </summary>
		public UISprite spr_mode;
		public UISprite spr_newRecord;

		public UITexture tex_resultBack;

		public UISprite btn_pause;
		public UISprite btn_home;
		public UISprite btn_play;
		public UISprite btn_jump;
		public UISprite btn_unityAd;
		public UISprite btn_share;
		public UISprite btn_rank;
		public UILabel lb_heartRewardCount;

		public UILabel lb_userName;

		public UILabel lb_numScore;
		public UILabel lb_resultScore;
		public UILabel lb_starScore;
		public UILabel lb_flagScore;

		public UILabel lb_pause;
		public UILabel lb_pauseDiscription;

		/// <summary>
		/// go_pause's child widgets are cached in Awake and toggled as a group on pause and resume.
		/// </summary>
		public GameObject go_result;
		public GameObject go_pause;
		public GameObject go_navigation;
		/// <summary>
		/// Rotation gauge container; startRotateSystem slides it in, fills spr_rotate, then
		/// restores its position.
		/// </summary>
		public GameObject go_rotate;
		public GameObject go_clearEffect;
		public UISprite spr_rotate;

		/* ITEM */
		public UIPanel pn_cooltime;
		
		/// <summary>
		/// Four fixed cooltime slots, each with a fill layer, background, item icon, icon
		/// background and countdown digit; UpdateCooltime fills slot N from the Nth tracked item.
		/// </summary>
		public UISprite spr_cooltime1;
		public UISprite spr_cooltime2;
		public UISprite spr_cooltime3;
		public UISprite spr_cooltime4;
		public UISprite spr_cooltime1BG;
		public UISprite spr_cooltime2BG;
		public UISprite spr_cooltime3BG;
		public UISprite spr_cooltime4BG;
		public UISprite spr_cooltime1Item;
		public UISprite spr_cooltime2Item;
		public UISprite spr_cooltime3Item;
		public UISprite spr_cooltime4Item;
		public UISprite spr_cooltime1ItemBG;
		public UISprite spr_cooltime2ItemBG;
		public UISprite spr_cooltime3ItemBG;
		public UISprite spr_cooltime4ItemBG;
		public UISprite spr_cooltime1Count;
		public UISprite spr_cooltime2Count;
		public UISprite spr_cooltime3Count;
		public UISprite spr_cooltime4Count;

		public GameObject go_anchorTop;
		public GameObject go_bottomScoreUI;

		public UISprite spr_shareCharacter;
		public UISprite spr_shareLogo;
		public UISprite spr_shareText;
		public UISprite spr_shareBorderLeft;
		public UISprite spr_shareBorderRight;

		/// <summary>
		/// Continue popup shown after a failure: a bar that fills over _continuePopupTime, a
		/// heart-paid continue button and close button, plus a secondary rewarded-ad panel.
		/// </summary>
		public GameObject go_continuePlay;
		public GameObject btn_continue;
		public GameObject btn_continueClose;
		public UISprite spr_continueBar;
		public UISprite spr_continueBarEffect;
		public UILabel lb_continueDesc;
		public UILabel lb_continueheart;

		/// <summary>
		/// Button for the item chosen before the run; it is single use and hidden after
		/// onClickItemButton fires.
		/// </summary>
		public GameObject btn_item;
		public UISprite spr_itemIcon;
		/// <summary>
		/// Shows "next mode" after a clear or "replay" after a failure; onClickRetryAndNextMode
		/// picks the action from _isFail.
		/// </summary>
		public UISprite btn_btn_retryAndNext;

		public UILabel lb_resultStep;
		public GameObject go_continueUnityAd;

		public GameObject btn_continueUnityAd;
		public GameObject btn_continueCancel;
		public UILabel lb_continueUnityAd;
	}
	
	public GameUIBinder gameUI;
	public AnimationCurve AnimationCurve;

	public enum STATE
	{
		PAUSE ,
		GAMEOVER,
		RESULT,
		READY ,
		START,
		PLAY,
	}

	/// <summary>
	/// Taken from go_navigation in Awake; the START state calls SetStartNavi on it, and the navi
	/// property forwards progress to it.
	/// </summary>
	private RunNavigation _runNavi = null;

	/// <summary>
	/// Filled once in Awake; null entries are skipped wherever the list is walked.
	/// </summary>
	private List<UIWidget> _pauseWidgetList = new List<UIWidget>();

	/// <summary>
	/// Seconds the continue popup stays open before countdownContinuePlay closes it and moves to
	/// the game-over page.
	/// </summary>
	private float _continuePopupTime = 5.0f;
	/// <summary>
	/// Fraction of the course covered, capped at 1 by playDistance; scoreDistance turns it into
	/// points.
	/// </summary>
	private float _scoreDistance = 0.0f;
	private int _scoreStar = 0;
	private int _gold = 0;
	/// <summary>
	/// Starts at -1 so the first whole countdown value passed to gameReady always counts as new.
	/// </summary>
	private int _readyNum = -1;
	private int _warningStep = 0;
	
	/// <summary>
	/// Kept in step with the run sprite animation by SetDashMode.
	/// </summary>
	private bool _isDashMode = false;
	/// <summary>
	/// Set when the score rises; UpdateStarScale grows the star to 1.5 while it is true and shrinks
	/// it back once it is cleared.
	/// </summary>
	private bool _isScaleUp = false;
	/// <summary>
	/// True from onPresssPause until startPlayCount finishes or the ad response ends the run; while
	/// true, Escape and Home ask for confirmation instead of pausing.
	/// </summary>
	private bool _isPause = false;
	/// <summary>
	/// Set only in the GAMEOVER branch of gameState, before startResultAnimation reads it.
	/// </summary>
	private bool _isFail = false;
	/// <summary>
	/// Guards startResultAnimation so that it runs only once even if both RESULT and GAMEOVER are
	/// set.
	/// </summary>
	private bool _isShowResult = false;
	private bool _isPlayResultSound = false;
	/// <summary>
	/// True while startShare rearranges the result screen for a screenshot; Home and Rank ignore
	/// clicks, and the result animation jumps to its final values.
	/// </summary>
	private bool _isShareProcessing = false;
	/// <summary>
	/// Set when the rewarded ad is started from the continue popup; UpdateWaitUnityAdRes polls for
	/// the ad result only while it is true.
	/// </summary>
	private bool _isWaitUnityAdRes = false;

	/// <summary>
	/// Highest whole countdown value that has already played a sound in gameReady.
	/// </summary>
	private int _startValue = 0;

	/// <summary>
	/// Latest value from UpdateRotate; startRotateSystem keeps reading it while it runs, so it
	/// changes under the coroutine.
	/// </summary>
	private float _playerRot = 0f;
	private GameObject _rotatingEffect;

	/// <summary>
	/// Live warning effect instance; while it exists, raising warningStep does not spawn another.
	/// </summary>
	private GameObject _warningEffect;

	private MessagePopupComponent _popup = null;

	/// <summary>
	/// Stays None until startLoading reads the theme number, so scoreDistance yields 0 and no mode
	/// badge is chosen before then.
	/// </summary>
	private GameMode _mode = GameMode.None;

	private STATE _state = STATE.READY;

	/// <summary>
	/// Item types whose cooltimes are displayed; list order decides slot order, and entries past
	/// the fourth are not drawn.
	/// </summary>
	private List<OBJECT_NUM> _cooltimeList = new List<OBJECT_NUM>();

#region 안드로이드 3,4버전 대응 코드
	/// <summary>
	/// Maps PointerDown to 0 and every other trigger type to 1 before passing it to
	/// GameCtrl.DetectJump.
	/// </summary>
	void jumpControl(EventTriggerType type)
	{
		int num = type == EventTriggerType.PointerDown ? 0 : 1;
		GameCtrl.getinstance.DetectJump(num);
	}
	
	/// <summary>
	/// Wraps the action in a TriggerEvent whose listener ignores the event data and passes the
	/// fixed triggerType, then appends the entry to the trigger's delegates list.
	/// </summary>
	void AddEventTrigger(EventTrigger eventTrigger, EventTriggerType triggerType, UnityEngine.Events.UnityAction<EventTriggerType> action)
	{
		EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
		trigger.AddListener((eventData) => action(triggerType));		
		EventTrigger.Entry entry = new EventTrigger.Entry { callback = trigger, eventID = triggerType };
		eventTrigger.delegates.Add(entry);
	}
#endregion

		/// <summary>
		/// Resets run state and caches the navigation and pause widgets; GetComponentsInChildren
		/// uses its default, so only widgets on active objects at this point are collected.
		/// </summary>
		private void Awake()
		{
			_state = STATE.READY;
			_scoreStar = 0;
			_scoreDistance = 0;
			_readyNum = -1;
			_isDashMode = false;

			_runNavi = gameUI.go_navigation.GetComponent<RunNavigation>();

			UIWidget[] widgetList = gameUI.go_pause.GetComponentsInChildren<UIWidget>();
			_pauseWidgetList.AddRange (widgetList);
		}
	
		/// <summary>
		/// Runs after Awake, so _runNavi and the pause widget list already exist when handlers and
		/// coroutines start.
		/// </summary>
		private void Start()
		{
			// Pause and jump respond on press, and the remaining buttons on click.
			UIHelper.RegisterUIButtonHandler(gameUI.btn_pause, gameObject, onPresssPause, UIButtonMessage.Trigger.OnPress, false);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_home, gameObject, onClickHome, UIButtonMessage.Trigger.OnClick, true);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_unityAd, gameObject, onClickUnityAd, UIButtonMessage.Trigger.OnClick, true);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_share, gameObject, onClickShare, UIButtonMessage.Trigger.OnClick, true);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_rank, gameObject, onClickRank, UIButtonMessage.Trigger.OnClick, true);

			UIHelper.RegisterUIButtonHandler(gameUI.btn_play, gameObject, onPressPlay, UIButtonMessage.Trigger.OnClick, true);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_jump, gameObject, onPressJump, UIButtonMessage.Trigger.OnPress, false);
			
			UIHelper.RegisterUIButtonHandler(gameUI.btn_continue, gameObject, onClickContinuePlay, UIButtonMessage.Trigger.OnClick, true);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_continueClose, gameObject, onClickContinuePopupClose, UIButtonMessage.Trigger.OnClick, true);

			UIHelper.RegisterUIButtonHandler(gameUI.btn_continueCancel, gameObject, onClickContinuePopupClose, UIButtonMessage.Trigger.OnClick, true);
			UIHelper.RegisterUIButtonHandler(gameUI.btn_continueUnityAd, gameObject, onClickContinueUnityAd, UIButtonMessage.Trigger.OnClick, true);

			UIHelper.RegisterUIButtonHandler(gameUI.btn_item, gameObject, onClickItemButton, UIButtonMessage.Trigger.OnClick, true);

			UIHelper.RegisterUIButtonHandler(gameUI.btn_btn_retryAndNext, gameObject, onClickRetryAndNextMode, UIButtonMessage.Trigger.OnClick, true);

			gameUI.lb_pause.text = StateManager.getinstance.getLanguageManger.GetText(1027);
			gameUI.lb_pauseDiscription.text = StateManager.getinstance.getLanguageManger.GetText(1028);

			// The %UseHeart% placeholder is filled with 5, the same heart cost that
			// onClickContinuePlay and UpdateWaitUnityAdRes charge.
			string str = StateManager.getinstance.getLanguageManger.GetText(1040);
			str = str.Replace("%UseHeart%", (5).ToString());
			gameUI.lb_continueDesc.text = str;
			gameUI.lb_continueUnityAd.text = StateManager.getinstance.getLanguageManger.GetText(1041);

			// The rewarded-ad button and reward label stay hidden until setResultButton enables
			// them.
			gameUI.btn_unityAd.enabled = false;
			gameUI.lb_heartRewardCount.enabled = false;

			// The rotation effect sits next to go_rotate under the same parent and stays hidden
			// until startRotateSystem shows it.
			_rotatingEffect = (GameObject)Instantiate(Resources.Load("Prefabs/UI/360_Start"));
			_rotatingEffect.transform.parent = gameUI.go_rotate.transform.parent;
			_rotatingEffect.transform.position = Vector3.zero;
			_rotatingEffect.SetActive(false);

			_warningStep = 0;

			// Shows the pre-run item button; if both pre-run flags are set, the dragon icon wins
			// because it is assigned last, while onClickItemButton still fires both items.
			if (GameConf.beforItem_invincible)
			{
				gameUI.btn_item.SetActive(true);
				gameUI.spr_itemIcon.gameObject.SetActive(true);
				gameUI.spr_itemIcon.spriteName = "items_shild_112";
				gameUI.spr_itemIcon.MakePixelPerfect();
			}

			if (GameConf.beforItem_dragon)
			{
				gameUI.btn_item.SetActive(true);
				gameUI.spr_itemIcon.gameObject.SetActive(true);
				gameUI.spr_itemIcon.spriteName = "items_dragon_112";
				gameUI.spr_itemIcon.MakePixelPerfect();
			}

			StateManager.getinstance.ShowADMobInterstitial(false);
			StateManager.getinstance.ShowADMob(true, false);

			StartCoroutine(startLoading());
		}
		
		/// <summary>
		/// The ad response poll runs before the early return, so a rewarded ad started from the
		/// continue popup is still handled after the run has failed.
		/// </summary>
		private void Update()
		{
			UpdateWaitUnityAdRes();

			if (gameState == STATE.RESULT || GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER || GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
			{
				return;
			}

			// Star pulse, Escape key and cooltime slots stop updating once the run is over.
			UpdateStarScale();
			UpdateBackButton();
			UpdateCooltime();
		}

		private void onPressJump()
		{
			GameCtrl.getinstance.DetectJump(0);
		}
	
		/// <summary>
		/// Ignored once the run has ended; a value above 0.25 opens the gauge, and the activeSelf
		/// check keeps a second gauge coroutine from starting while one is running.
		/// </summary>
		public void UpdateRotate(float rot)
		{
			if (gameState == STATE.RESULT || GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER || GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
			{
				return;
			}

			_playerRot = rot;
			if (_playerRot > 0.25f && !gameUI.go_rotate.activeSelf)
			{
				gameUI.go_rotate.SetActive(true);
				StartCoroutine(startRotateSystem());
			}
		}

		/// <summary>
		/// Opens the popup and starts the timer that closes it automatically after
		/// _continuePopupTime seconds.
		/// </summary>
		public void openContinuePopup()
		{
			gameUI.go_continuePlay.SetActive(true);
			StartCoroutine(countDownContinuePlay());
		}

		/// <summary>
		/// Used by the close button, the cancel button and the countdown timeout, and each path
		/// ends on GameCtrl's game-over page.
		/// </summary>
		void onClickContinuePopupClose()
		{
			gameUI.go_continuePlay.SetActive(false);
			GameCtrl.getinstance.gameOverPage();
		}

		/// <summary>
		/// Continuing costs 5 hearts and needs more than 5 in stock; with 5 or fewer, the
		/// rewarded-ad panel opens instead, which also stops the countdown.
		/// </summary>
		void onClickContinuePlay()
		{
			if (StateManager.getinstance.data.heart <= 5)
			{
				gameUI.go_continueUnityAd.SetActive(true);
			}
			else
			{
				GameCtrl.getinstance.continuePlay();
				gameUI.go_continuePlay.SetActive(false);

				StateManager.getinstance.data.useHeart(5, "use_product");
				StateManager.getinstance.DestroyGlobalLoading();
			}
		}

		/// <summary>
		/// Sets both the continue flag and the local wait flag before starting the ad, so that
		/// UpdateWaitUnityAdRes knows to resume the run once StateManager reports a result.
		/// </summary>
		void onClickContinueUnityAd()
		{
			GameConf.unityAdContinueRun = true;
			_isWaitUnityAdRes = true;

			onClickUnityAd();

			gameUI.go_continuePlay.SetActive(false);
		}

		/// <summary>
		/// Polled every frame; nothing happens until StateManager raises lsGetUnityAdRes, and both
		/// flags are cleared afterwards so the response is handled once.
		/// </summary>
		void UpdateWaitUnityAdRes()
		{
			if (!_isWaitUnityAdRes)
			{
				return;
			}

			if (!StateManager.getinstance.lsGetUnityAdRes)
			{
				return;
			}

			// Continue branch: resumes play and charges 5 hearts. Otherwise the pause is undone
			// (timeScale 1, pause widgets off) before going to the game-over page.
			if (GameConf.unityAdContinueRun)
			{
				GameCtrl.getinstance.continuePlay();
				StateManager.getinstance.data.useHeart(5, "use_product");
				
				StateManager.getinstance.DestroyGlobalLoading();
			}
			else
			{
				Time.timeScale = 1f;
				for (int index = 0;index < _pauseWidgetList.Count;index++)
				{
					if (_pauseWidgetList[index] != null)
					{
						_pauseWidgetList[index].enabled = false;
					}
				}
				_isPause = false;
				GameCtrl.getinstance.gameOverPage();
			}

			StateManager.getinstance.lsGetUnityAdRes = false;
			_isWaitUnityAdRes = false;
		}

		/// <summary>
		/// Uses scaled Time.deltaTime, so it advances only while the game is not paused.
		/// </summary>
		IEnumerator countDownContinuePlay()
		{
			float time = 0f;
			while (time < _continuePopupTime)
			{
				// Opening the rewarded-ad panel stops the countdown, which leaves the popup open
				// for the ad choice.
				if (gameUI.go_continueUnityAd.activeSelf)
				{
					yield break;
				}
				time += Time.deltaTime;
				gameUI.spr_continueBar.fillAmount = time/_continuePopupTime;

				Vector3 position = gameUI.spr_continueBarEffect.transform.localPosition;
				// Maps fill 0..1 onto x = fill*470-270, clamped to at least -250; at fill 0.5 this
				// gives -35, and at fill 1 it gives 200.
				position.x = gameUI.spr_continueBar.fillAmount * 470f - 270f;
				if (position.x < -250f)
				{
					position.x = -250f;
				}
				gameUI.spr_continueBarEffect.transform.localPosition = position;

				yield return null;
			}

			// Times out only if the popup is still open, so a continue or close that already
			// happened is not repeated.
			if (gameUI.go_continuePlay.activeSelf)
			{
				onClickContinuePopupClose();
			}
		}

		/// <summary>
		/// Does nothing before the run passes GameCtrl's STAND step or after it ends; the
		/// comparison relies on the declaration order of GameCtrl.STEP.
		/// </summary>
		void onClickItemButton()
		{
			if (gameState == STATE.RESULT || GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER || GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
			{
				return;
			}
			if (GameCtrl.getinstance.step <= GameCtrl.STEP.STAND)
			{
				return;
			}
			// Clearing each GameConf flag before activating keeps the item from firing twice and
			// keeps it from returning on the next click.
			if (GameConf.beforItem_dragon)
			{
				GameConf.beforItem_dragon = false;
				GameCtrl.getinstance.itemActive(OBJECT_NUM.ITEM_BOOSTER, GameConf.beforItemTime_booster);
			}
			if (GameConf.beforItem_invincible)
			{
				GameConf.beforItem_invincible = false;
				GameCtrl.getinstance.itemActive(OBJECT_NUM.ITEM_SHIELD, GameConf.beforItemTime_shield);
			}
			gameUI.btn_item.SetActive(false);
			gameUI.spr_itemIcon.gameObject.SetActive(false);
		}

		/// <summary>
		/// After a failure the same stage is replayed; after a clear, lsFirstModeClear is reset and
		/// the next mode starts.
		/// </summary>
		void onClickRetryAndNextMode()
		{
			if (_isFail)
			{
				Debug.Log("Retry");
				StateManager.getinstance.RePlay();
			}
			else
			{
				Debug.Log("Next Mode");

				StateManager.getinstance.lsFirstModeClear = false;
				StateManager.getinstance.NextPlay();
			}
		}

		/// <summary>
		/// Escape pauses during play; while paused it goes through the Home confirmation instead.
		/// </summary>
		void UpdateBackButton()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (_isPause)
				{
					onClickHome();
				}
				else
				{
					onPresssPause();
				}
			}
		}

		/// <summary>
		/// Speed is 10 scale units per second; from 1 the star reaches 1.5 in about 0.05 s, then
		/// shrinks back and is snapped to exactly 1 once it drops below.
		/// </summary>
		void UpdateStarScale()
		{
			float speed = 10.0f * Time.smoothDeltaTime;

			if (_isScaleUp)
			{
				Vector3 scale = gameUI.spr_scoreStar.transform.localScale;
				scale.x += speed;
				if (scale.x > 1.5f)
				{
					scale.x = 1.5f;
					_isScaleUp = false;
				}
				scale.y = scale.x;
				gameUI.spr_scoreStar.transform.localScale = scale;
			}else
			{
				Vector3 scale = gameUI.spr_scoreStar.transform.localScale;
				scale.x -= speed;
				scale.y = scale.x;
				gameUI.spr_scoreStar.transform.localScale = scale;

				if (scale.x < 1f)
				{
						gameUI.spr_scoreStar.transform.localScale = Vector3.one;
				}
			}
		}

	/// <summary>
	/// Slides the gauge left at 800 units per second to x=0, fills it up to _playerRot at 1 unit
	/// per second, then tracks _playerRot until it drops below 0.5 or goes negative.
	/// </summary>
	IEnumerator startRotateSystem()
	{
		Vector3 originPos = gameUI.go_rotate.transform.localPosition;

		Vector3 pos = gameUI.go_rotate.transform.localPosition;
		gameUI.spr_rotate.fillAmount = 0f;
		while(pos.x > 0f)
		{
			pos.x -= Time.smoothDeltaTime * 800.0f;
			if (pos.x < 0f)
			{
				pos.x = 0f;
			}
			gameUI.go_rotate.transform.localPosition = pos;

			yield return null;
		}
		_rotatingEffect.SetActive(true);
		// Places the effect just in front of the gauge and offset 63 units left and 3 down from
		// its final position.
		_rotatingEffect.transform.localPosition = gameUI.go_rotate.transform.localPosition + Vector3.back + Vector3.left * 63f + Vector3.down * 3f;

		float targetRot = 0f;
		while(targetRot < _playerRot)
		{
			if (gameState == STATE.RESULT || GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER || GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
			{
				break;
			}

			targetRot += Time.smoothDeltaTime*1f;
			if (targetRot > _playerRot)
			{
				targetRot = _playerRot;
			}

			gameUI.spr_rotate.fillAmount = targetRot;
			yield return null;
		}

		while(true)
		{
			if (gameState == STATE.RESULT || GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER || GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
			{
				break;
			}

			// A negative reading is taken as the finished trigger: the gauge is shown full, the
			// booster starts with duration -1 and the achievement step is credited; a reading
			// between 0 and 0.5 closes the gauge with no reward.
			if (_playerRot < 0f)
			{
				gameUI.spr_rotate.fillAmount = 1f;
				GameCtrl.getinstance.itemActive(OBJECT_NUM.ITEM_BOOSTER,-1f);

				StateManager.getinstance.data.achievStep4(1f);
				break;
			}
			else if (_playerRot < 0.5f)
			{
				break;
			}

			gameUI.spr_rotate.fillAmount = _playerRot;
			yield return null;
		}
		
		// Hiding go_rotate re-arms UpdateRotate, and restoring the slid-in position lets the next
		// gauge slide in again.
		gameUI.go_rotate.SetActive(false);
		_rotatingEffect.SetActive(false);

		gameUI.go_rotate.transform.localPosition = originPos;

	}

	/// <summary>
	/// Runs at least 3 seconds and then waits for the map; until the map loads, the bar stops at
	/// 90%.
	/// </summary>
	IEnumerator startLoading()
	{
		float duration = 3f;
		while(duration > 0f|| !GameCtrl.getinstance.isMapLoaded)
		{
			duration -= Time.deltaTime;

			// The bar fills over the 3 seconds: after 1.5 s, progress is 1 - 1.5/3 = 0.5.
			float progress = 1f - duration/3f;
			if (!GameCtrl.getinstance.isMapLoaded)
			{
				if (progress > 0.9f)
				{
					progress = 0.9f;
				}
			}
			gameUI.spr_loadingBar.fillAmount = progress;

			Vector3 position = gameUI.spr_loadingBarEffect.transform.localPosition;
			position.x = progress * 470f - 270f;
			if (position.x < -250f)
			{
				position.x = -250f;
			}
			gameUI.spr_loadingBarEffect.transform.localPosition = position;
			
			yield return null;
		}
		gameUI.pn_loadingPannel.enabled = false;
		
		// The run starts only after the loading panel is hidden and the map is loaded.
		GameCtrl.getinstance.gameStart();

		StateManager.getinstance.ShowADMob(false, false);
		
		// The theme number is cast straight to GameMode, so the enum values must match GameCtrl's
		// theme numbers.
		_mode = (GameMode)GameCtrl.getinstance.GetThemeNum();
		if (_mode == GameMode.Practice)
		{
			gameUI.spr_mode.spriteName = "popup_result_mode_00practice";
		}
		else if (_mode == GameMode.Easy)
		{
			gameUI.spr_mode.spriteName = "popup_result_mode_01easy";
		}
		else if (_mode == GameMode.Normal)
		{
			gameUI.spr_mode.spriteName = "popup_result_mode_02normal";
		}
		else if (_mode == GameMode.Expert)
		{
			gameUI.spr_mode.spriteName = "popup_result_mode_03expert";
		}
		else if (_mode == GameMode.Hard)
		{
			gameUI.spr_mode.spriteName = "popup_result_mode_04hard";
		}
		else if (_mode == GameMode.Crazy)
		{
			gameUI.spr_mode.spriteName = "popup_result_mode_05crazy";
		}

		gameUI.lb_userName.text = "STEP " +  GameConf.selectStep.ToString() + "  "+(_mode.ToString());

		if (StateManager.getinstance.data.opt_bgm)
		{
			SoundHelper.Sound.PlayBGM ("BGM_InGame",1);
		}
	}

	/// <summary>
	/// Ignored while falling, before play, after the run ends, or when already paused; it stops
	/// time and shows the pause widgets and banner ad.
	/// </summary>
	void onPresssPause()
	{
		if (GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
		{
			return;
		}

		if (_state == STATE.READY || _state == STATE.GAMEOVER || _state == STATE.RESULT)
		{
			return;
		}
		if (_isPause)
		{
			return;
		}

		for (int index = 0;index < _pauseWidgetList.Count;index++)
		{
			if (_pauseWidgetList[index] != null)
			{
				_pauseWidgetList[index].enabled = true;
			}
		}

		gameUI.btn_home.enabled = true;
		gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 320f;
		Time.timeScale = 0f;
		_isPause = true;

		StateManager.getinstance.ShowADMob(true, false);
	}

	/// <summary>
	/// Resuming is not immediate: startPlayCount runs a countdown and only then restores time.
	/// </summary>
	void onPressPlay()
	{
		StateManager.getinstance.ShowADMob(false, false);
		StartCoroutine(startPlayCount());
	}

	/// <summary>
	/// Counts in Time.realtimeSinceStartup because timeScale is still 0 here; the widgets are
	/// hidden first so the countdown plays over the game view.
	/// </summary>
	IEnumerator startPlayCount()
	{
		for (int index = 0;index < _pauseWidgetList.Count;index++)
		{
			if (_pauseWidgetList[index] != null)
			{
				_pauseWidgetList[index].enabled = false;
			}
		}
		gameUI.btn_home.enabled = false;

		gameUI.spr_readCount.alpha = 1f;
		float realtime = Time.realtimeSinceStartup;
		float duration = 3f;
		int currentCount = 0;
		while (duration > 0f)
		{
			duration -= Time.realtimeSinceStartup - realtime;
			realtime = Time.realtimeSinceStartup;
			
			if (duration < 0f)
			{
				duration = 0f;
			}
			
			// With 3.99 - remaining time, 3.0 s left gives 0 (no change from the start value), 2.5
			// s gives 1, 1.5 s gives 2, and the last second shows 3, so each new digit plays a
			// sound and a pulse.
			int playCount = (int)(3.99f - duration);
			
			if (playCount != currentCount)
			{
				SoundHelper.Sound.PlayAudioClip("ingame_play_start_count", transform.position, GameCtrl.getinstance.effectVolume);
				
				currentCount = playCount;
				gameUI.spr_readCount.transform.localPosition = Vector3.zero;
				StartCoroutine(readyCountScale(gameUI.spr_readCount.gameObject));
				gameUI.spr_readCount.gameObject.SetActive(true);
				gameUI.spr_readCount.spriteName = "play_ready_count" + playCount;
				gameUI.spr_readCount.MakePixelPerfect();
				gameUI.spr_readCount.enabled = true;
			}
			
			yield return null;
		}

		gameUI.spr_readCount.gameObject.SetActive(false);
		Time.timeScale = 1f;
		_isPause = false;
	}
	
	void onClickUnityAd()
	{
		StateManager.getinstance.ShowUnityAds();
	}

	void onClickShare()
	{
		StartCoroutine(startShare());
	}

	/// <summary>
	/// Re-entry is blocked by _isShareProcessing; the result layout is enlarged for the picture,
	/// captured, sent to an Android share intent, and then put back.
	/// </summary>
	IEnumerator startShare()
	{
		if (_isShareProcessing)
		{
			yield break;
		}
		_isShareProcessing = true;

		gameUI.go_anchorTop.SetActive(false);
		gameUI.go_bottomScoreUI.SetActive(false);

		gameUI.btn_share.enabled = false;
		gameUI.btn_rank.enabled = false;
		gameUI.btn_home.enabled = false;
		gameUI.btn_btn_retryAndNext.enabled = false;

		gameUI.spr_shareCharacter.enabled = true;
		gameUI.spr_shareLogo.enabled = true;
		if (PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGSGR_AND)
		{
			gameUI.spr_shareLogo.spriteName = "popup_share_bi_dragonsaga";
			gameUI.spr_shareLogo.MakePixelPerfect();
		}
		else if (PlatformSwitch.instance.platformType == PlatformSwitch.PlatformType.PLATFORM_DRGNCR_TW)
		{
			gameUI.spr_shareLogo.spriteName = "popup_share_bi_taiwan";
			gameUI.spr_shareLogo.MakePixelPerfect();
		}

		gameUI.spr_shareText.enabled = true;
		gameUI.spr_shareBorderLeft.enabled = true;
		gameUI.spr_shareBorderRight.enabled = true;

		// Share layout: the new-record badge and score are enlarged and moved, and
		// startResultAnimation freezes the badge at this same 1.5 scale when sharing.
		gameUI.spr_newRecord.transform.localScale = Vector3.one * 1.5f;
		gameUI.spr_newRecord.transform.localPosition = Vector3.left * 270f + Vector3.up * 453f;
		
		gameUI.lb_resultScore.transform.localScale = Vector3.one * 1.7f;
		gameUI.lb_resultScore.transform.localPosition = Vector3.down * 16f;
		gameUI.go_result.transform.localPosition = Vector3.down * 266f;

		// Waits so the changed layout is drawn before the capture.
		yield return new WaitForSeconds(0.2f);

		string filePath = Application.persistentDataPath + "/ShareImage.png";

		if (!Directory.Exists(Application.persistentDataPath))
		{
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		// Removes the old image so that the file sent later is the new capture.
		if (File.Exists(filePath))
		{
			File.Delete(filePath);
		}

		Debug.Log("Start Screenshot");
		// The capture is given a relative name, which Unity writes under persistentDataPath on
		// mobile; it is not ready at once, hence the one-second wait.
		Application.CaptureScreenshot("ShareImage.png");
		yield return new WaitForSeconds(1f);
		Debug.Log("complete Screenshot");

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePath);
		
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		currentActivity.Call("startActivity", intentObject);

		gameUI.go_anchorTop.SetActive(true);
		gameUI.go_bottomScoreUI.SetActive(true);
		gameUI.btn_share.enabled = true;
		gameUI.btn_rank.enabled = true;
		gameUI.btn_home.enabled = true;
		gameUI.btn_btn_retryAndNext.enabled = true;
		
		gameUI.spr_shareCharacter.enabled = false;
		gameUI.spr_shareLogo.enabled = false;
		gameUI.spr_shareText.enabled = false;
		gameUI.spr_shareBorderLeft.enabled = false;
		gameUI.spr_shareBorderRight.enabled = false;

		// The restored values are fixed numbers, so moving these widgets in the scene means
		// updating both sets of positions here.
		gameUI.spr_newRecord.transform.localScale = Vector3.one;
		gameUI.spr_newRecord.transform.localPosition = Vector3.left * 216f + Vector3.up * 13f;

		gameUI.lb_resultScore.transform.localScale = Vector3.one;
		gameUI.lb_resultScore.transform.localPosition = Vector3.zero;
		gameUI.go_result.transform.localPosition = Vector3.zero;

		_isShareProcessing = false;
	}

	void onClickRank()
	{
		if (_isShareProcessing)
		{
			return;
		}
		// Signed-in users see the stage leaderboard; others go through GameConf.PGP_Login(2).
		if (Social.localUser.authenticated)
		{
			StateManager.getinstance.data.leaderboardShow(GameCtrl.getinstance.GetThemeStageName());
		}
		else
		{
			GameConf.PGP_Login(2);
		}
	}

	/// <summary>
	/// While paused, a second press closes an open popup; otherwise a yes/no confirmation is shown
	/// with goHome as the yes action. After the run has ended, it goes home at once.
	/// </summary>
	void onClickHome()
	{
		if (_isShareProcessing)
		{
			return;
		}
		if (_isPause)
		{
			if (MessagePopupComponent.IsCreate)
			{
				_popup.DestroyPopUp();
			}
			else if (gameMode == GameMode.Practice)
			{
				_popup = StateManager.getinstance.CreateMessagePopup(
					StateManager.getinstance.getLanguageManger.GetText(1035), 
					goHome, 
					PopupType.YesNo, 
					null);
			}
			else
			{
				_popup = StateManager.getinstance.CreateMessagePopup(
					StateManager.getinstance.getLanguageManger.GetText(1011), 
					goHome, 
					PopupType.YesNo, 
					null);
			}
		}
		else
		{
			goHome();
		}
	}

	void goHome()
	{
		StateManager.getinstance.Restart ();
	}

	/// <summary>
	/// Coroutine code before the first yield runs inside StartCoroutine, so the ad counters, saving
	/// and button layout happen when gameState is set, and only the count-up waits on frames.
	/// </summary>
	IEnumerator startResultAnimation()
	{
		gameUI.pn_cooltime.enabled = false;
		gameUI.spr_itemIcon.enabled = false;

		// Cooltime UI is hidden even on a repeated call; only the rest is guarded.
		if(_isShowResult)
		{
			yield break;
		}
		_isShowResult = true;

		gameUI.btn_share.gameObject.SetActive(true);
		gameUI.btn_rank.gameObject.SetActive(true);

		gameUI.btn_home.enabled = true;

		gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 221f;

		gameUI.lb_resultStep.text = "STEP " + GameConf.selectStep.ToString();

		/* 광고 처리 */
		if (!_isFail)
		{
			StateManager.getinstance.ShowADMobInterstitial(true);
			EncryptedPlayerPrefs.SetInt("data_admobCount", 0);

			playDistance = 1f;
		}
		else
		{
			// Failures are counted in persisted storage; with a threshold of 3, failures 1 and 2
			// are stored, the third shows the interstitial, and 0 is stored.
			int failCount = EncryptedPlayerPrefs.GetInt("data_admobCount") + 1;
			if (failCount >= GameConf.showADFailCount)
			{
				StateManager.getinstance.ShowADMobInterstitial(true);
				failCount = 0;
			}
			EncryptedPlayerPrefs.SetInt("data_admobCount", failCount);
		}
		bool isShowUnityAd = false;
		// Rewarded-ad offer outside Practice: from uadMinCount finished runs on, each run rolls
		// 0..100 against uadProbability, and beyond uadMaxCount the offer is forced; either way
		// the counter goes back to 0.
		if (gameMode != GameMode.Practice)
		{
			int playCount = EncryptedPlayerPrefs.GetInt("data_failCount") + 1;
			Debug.Log ("Play Count = " + playCount);
			if (playCount >= GameConf.uadMinCount)
			{
				float probability = Random.Range(0f, 100f);
				if (probability <= GameConf.uadProbability)
				{
					playCount = 0;
					EncryptedPlayerPrefs.SetInt("data_failCount", playCount);
					isShowUnityAd = true;
				}
			}
			// If the roll succeeded, playCount is already 0 here, so the else branch stores 0.
			if (playCount > GameConf.uadMaxCount)
			{
				EncryptedPlayerPrefs.SetInt("data_failCount", 0);
				isShowUnityAd = true;
			}
			else
			{
				EncryptedPlayerPrefs.SetInt("data_failCount", playCount);
			}
		}

		// Crazy lays out the result buttons as a step clear; Practice gets no result buttons here.
		if (gameMode == GameMode.Crazy)
		{
			setResultButton(!_isFail, isShowUnityAd, true);
		}else if (gameMode != GameMode.Practice)
		{
			setResultButton(!_isFail, isShowUnityAd, false);
		}

		int resultScoreStar = _scoreStar;
		int resultScoreDistance = (int)scoreDistance;
		int totalScore = resultScoreStar + resultScoreDistance;
		gameUI.lb_numScore.text = totalScore.ToString();

		int starCount = 0;
		bool isBestScore = false;

		ResultData rd = new ResultData();

		starCount = StateManager.getinstance.data.getStarStage(GameCtrl.getinstance.GetThemeStageName());

		// Index of the stage in a grid of 5 themes per step: step 2, theme 3 gives (2-1)*5+3-1 =
		// 7.
		int stage_num = (GameConf.selectStep-1)*5+GameCtrl.getinstance.GetThemeNum()-1;

		rd = StateManager.getinstance.data.setScore(stage_num, GameCtrl.getinstance.GetThemeStageName(), totalScore, !_isFail);
		starCount = rd.starCunt;
		Debug.Log(GameCtrl.getinstance.GetThemeNum());
		// Theme number 0 never shows stars, whatever setScore returned.
		if (GameCtrl.getinstance.GetThemeNum() == 0)
		{
			starCount = 0;
		}
        isBestScore = rd.newRec;
		
        if (!_isFail && starCount > 0)
		{
			gameUI.go_clearEffect.gameObject.SetActive(true);
		}

		int addScore = 0;
		float currentTime = Time.realtimeSinceStartup;
		AudioSource countSound = SoundHelper.Sound.PlayAudioClip ("outgame_score_count", Vector3.zero, 1f, true);
		while(addScore < resultScoreStar)
		{
			// Elapsed time is measured from the start of the loop, so the increment grows over
			// time: with a target of 1000, it adds 10 per frame after 0.5 s and 40 per frame after
			// 2 s, with at least 1 per frame.
			addScore += Mathf.Max((int)(resultScoreStar * (Time.realtimeSinceStartup - currentTime) * 0.02f), 1);
			addScore = Mathf.Min(addScore, resultScoreStar);

			gameUI.lb_resultScore.text = addScore.ToString();
			gameUI.lb_starScore.text = addScore.ToString();
			gameUI.lb_resultScore.MakePixelPerfect();
			gameUI.lb_starScore.MakePixelPerfect();

			// During a share capture, the count jumps to its final value so the screenshot shows
			// the full score.
			if (_isShareProcessing)
			{
				addScore = resultScoreStar;
				break;
			}

			yield return null;
		}

		currentTime = Time.realtimeSinceStartup;
		addScore = 0;
		while(addScore < resultScoreDistance)
		{
			addScore += Mathf.Max((int)(resultScoreDistance * (Time.realtimeSinceStartup - currentTime) * 0.02f), 1);
			addScore = Mathf.Min(addScore, resultScoreDistance);
			
			// The distance count-up adds onto the finished star total, so the main label ends at
			// the total score.
			gameUI.lb_resultScore.text = (addScore + resultScoreStar).ToString();
			gameUI.lb_flagScore.text = addScore.ToString();
			gameUI.lb_resultScore.MakePixelPerfect();
			gameUI.lb_flagScore.MakePixelPerfect();
			
			if (_isShareProcessing)
			{
				addScore = resultScoreDistance;
				break;
			}

			yield return null;
		}

		gameUI.lb_resultScore.text = totalScore.ToString();
		// The count sound is the AudioSource returned by PlayAudioClip; it is paused and then the
		// component is destroyed.
		countSound.Pause();
		Destroy(countSound);

		if (isBestScore)
		{
			gameUI.spr_newRecord.gameObject.SetActive(true);
			TweenScale ts = gameUI.spr_newRecord.GetComponent<TweenScale>();
			ts.enabled = true;
			TweenAlpha ta = gameUI.spr_newRecord.GetComponent<TweenAlpha>();
			ta.enabled = true;
			
			// While sharing, the tweens are stopped and the badge is frozen at full alpha and the
			// share layout's 1.5 scale.
			if (_isShareProcessing)
			{
				ts.enabled = false;
				ta.enabled = false;
				gameUI.spr_newRecord.alpha = 1f;
				gameUI.spr_newRecord.transform.localScale = Vector3.one * 1.5f;
			}
		}

		yield return new WaitForSeconds(0.5f);
		if (GameCtrl.getinstance.GetThemeNum() > 0)
		{
			
			// Only record type 3 opens the achievements screen, and not during a share capture.
			switch (rd.recType)
			{
				case 1:
					break;
				case 2:
					break;
				case 3:
					if (!_isShareProcessing)
					{
						StateManager.getinstance.data.achievementsShow();
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Places the result buttons on a row at y=-258: three buttons at x -208, 0 and 208, two at x
	/// -68 and 68, or home plus ad with home at x -140. With no hearts left, the run is treated as
	/// a cleared step, so only the ad branch can move anything.
	/// </summary>
	void setResultButton(bool isSuccess, bool isShowUnityAds, bool isStepClear)
	{
		if (StateManager.getinstance.data.heart < 1)
		{
			isStepClear = true;
			isSuccess = true;
		}

		if (isSuccess)
		{
			// A cleared step shows home and the ad button only; with no ad, none of the success
			// branches apply, and home keeps the position set in startResultAnimation.
			if (isShowUnityAds && isStepClear)
			{
				gameUI.btn_unityAd.enabled = true;
				gameUI.lb_heartRewardCount.enabled = true;
				gameUI.lb_heartRewardCount.text = GameConf.uadHeartReward.ToString();
				
				gameUI.btn_home.spriteName = "btn_home_2";
				gameUI.btn_home.MakePixelPerfect();
				gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.left * 140f;
			}
			if (isShowUnityAds && !isStepClear)
			{
				gameUI.btn_unityAd.enabled = true;
				gameUI.btn_btn_retryAndNext.enabled = true;
				
				gameUI.btn_btn_retryAndNext.spriteName = "btn_nextmode";
				gameUI.btn_btn_retryAndNext.MakePixelPerfect();
				
				gameUI.lb_heartRewardCount.enabled = true;
				gameUI.lb_heartRewardCount.text = GameConf.uadHeartReward.ToString();
				
				gameUI.btn_home.spriteName = "btn_home_2";
				gameUI.btn_home.MakePixelPerfect();
				
				gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.left * 208f;
				gameUI.btn_unityAd.gameObject.transform.localPosition = Vector3.down * 258f;
				gameUI.btn_btn_retryAndNext.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.right * 208f;
			}
			if (!isShowUnityAds && !isStepClear)
			{
				gameUI.btn_btn_retryAndNext.enabled = true;
				
				gameUI.btn_btn_retryAndNext.spriteName = "btn_nextmode";
				gameUI.btn_btn_retryAndNext.MakePixelPerfect();
				
				gameUI.btn_home.spriteName = "btn_home_2";
				gameUI.btn_home.MakePixelPerfect();
				
				gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.left * 68f;
				gameUI.btn_btn_retryAndNext.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.right * 68f;
			}
		}
		else
		{
			// After a failure, the retry sprite is used, with or without the ad button in the
			// middle.
			if (isShowUnityAds)
			{
				gameUI.btn_unityAd.enabled = true;
				gameUI.btn_btn_retryAndNext.enabled = true;
				
				gameUI.btn_btn_retryAndNext.spriteName = "btn_replay_1";
				gameUI.btn_btn_retryAndNext.MakePixelPerfect();
				
				gameUI.lb_heartRewardCount.enabled = true;
				gameUI.lb_heartRewardCount.text = GameConf.uadHeartReward.ToString();

				gameUI.btn_home.spriteName = "btn_home_2";
				gameUI.btn_home.MakePixelPerfect();
				
				gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.left * 208f;
				gameUI.btn_unityAd.gameObject.transform.localPosition = Vector3.down * 258f;
				gameUI.btn_btn_retryAndNext.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.right * 208f;
			}
			else
			{
				gameUI.btn_btn_retryAndNext.enabled = true;
				gameUI.btn_btn_retryAndNext.spriteName = "btn_replay_1";
				gameUI.btn_btn_retryAndNext.MakePixelPerfect();
				
				gameUI.btn_home.spriteName = "btn_home_2";
				gameUI.btn_home.MakePixelPerfect();
				
				gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.left * 68f;
				gameUI.btn_btn_retryAndNext.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.right * 68f;
			}
		}
	}

	/// <summary>
	/// Same layout as the success, step-clear, ad case of setResultButton: home moves to x -140
	/// beside the ad button.
	/// </summary>
	void setUADButton()
	{
		gameUI.btn_unityAd.enabled = true;
		gameUI.lb_heartRewardCount.enabled = true;
		gameUI.lb_heartRewardCount.text = GameConf.uadHeartReward.ToString();
		
		gameUI.btn_home.spriteName = "btn_home_2";
		gameUI.btn_home.MakePixelPerfect();
		gameUI.btn_home.gameObject.transform.localPosition = Vector3.down * 258f + Vector3.left * 140f;
	}

	/// <summary>
	/// _isDashMode is stored even when the run sprite has no UISpriteAnimation, in which case the
	/// sprite is left unchanged.
	/// </summary>
	public void SetDashMode(bool isDash)
	{
		_isDashMode = isDash;
		
		UISpriteAnimation ua = gameUI.spr_characterRun.GetComponent<UISpriteAnimation>();
		if(ua == null)
			return;
		
		// Dash swaps to the run2 frames at 10 fps with the effect shown; normal running uses the
		// run frames at 20 fps.
		if(_isDashMode)
		{
			gameUI.spr_characterRun.spriteName = "play_run2_small_00";

			ua.namePrefix = "play_run2_small_";
			ua.framesPerSecond = 10;
			gameUI.spr_characterRunEffect.enabled = true;
		}
		else
		{
			gameUI.spr_characterRun.spriteName = "play_run_small_00";

			ua.namePrefix = "play_run_small_";
			ua.framesPerSecond = 20;
			gameUI.spr_characterRunEffect.enabled = false;
		}

	}

	public int warningStep
	{
		get
		{
			return _warningStep;
		}
		// Any positive value shows the warning, unless one is still on screen or the player is
		// falling; zero or less only stores the value.
		set
		{
			_warningStep = value;
			if (_warningStep > 0)
			{
				if (_warningEffect != null)
				{
					return;
				}
				if (GameCtrl.getinstance.step == GameCtrl.STEP.FALL)
				{
					return;
				}
				StartCoroutine(showWarningEffect());
			}
		}
	}

	/// <summary>
	/// Keeps the effect 1.35 units along the player's up axis for 0.5 s and then destroys it; a
	/// destroyed object compares equal to null, which lets warningStep spawn the next one.
	/// </summary>
	IEnumerator showWarningEffect()
	{
		if (gameState == STATE.RESULT || GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER)
		{
			yield break;
		}

		_warningEffect = (GameObject)Instantiate(Resources.Load("Prefabs/UI/pt_cant_jump"));
		Transform playerTransform = GameCtrl.getinstance.getPlayer.transform;

		float duration = 0.5f;
		while(duration > 0f)
		{
			duration -= Time.smoothDeltaTime;

			_warningEffect.transform.position = playerTransform.position + playerTransform.up * 1.35f;

			yield return null;
		}

		Destroy(_warningEffect);
	}

	public STATE gameState
	{
		get
		{
			return _state;
		}
		// The setter has side effects only for START, RESULT and GAMEOVER; other states just store
		// the value.
		set
		{
			_state = value;

			switch (_state)
			{
			case STATE.READY:
				break;
			case STATE.START:
				_runNavi.SetStartNavi();
                break;
			case STATE.PLAY:
				break;
			case STATE.PAUSE:
				break;
			case STATE.RESULT:
				gameUI.btn_item.SetActive(false);
				GameCtrl.getinstance.getPlayer.runSoundStop();

				StartCoroutine(startFadeOutBGM());
				// RESULT and GAMEOVER share _isPlayResultSound, so only the first of them plays
				// its sound.
				if (!_isPlayResultSound)
				{
					_isPlayResultSound = true;
					SoundHelper.Sound.PlayAudioClip("out_score_clear");
					SoundHelper.Sound.PlayAudioClip("outgame_score_firework");
				}
				gameUI.go_result.SetActive(true);
				StartCoroutine(startResultAnimation());
				gameUI.spr_fail.gameObject.SetActive(false);
				gameUI.tex_resultBack.gameObject.SetActive(true);
				break;
			case STATE.GAMEOVER:
				gameUI.btn_item.SetActive(false);
				GameCtrl.getinstance.getPlayer.runSoundStop();

				StartCoroutine(startFadeOutBGM());
				if (!_isPlayResultSound)
				{
					_isPlayResultSound = true;
					SoundHelper.Sound.PlayAudioClip("outgame_score_fail");
				}
				// Must be set before StartCoroutine, because startResultAnimation reads _isFail
				// before its first yield.
				_isFail = true;

				StartCoroutine(startResultAnimation());
				gameUI.go_result.SetActive(true);
				gameUI.spr_fail.gameObject.SetActive(true);
				gameUI.spr_clear.gameObject.SetActive(false);
				gameUI.tex_resultBack.gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Takes a countdown clock: between 1 and 4.5, each new whole number plays a tick (a different
	/// clip at 4) and a pulse; between 5 and 7, the number fades out and slides down.
	/// </summary>
	public void gameReady(float value)
	{
		if (value > 1 && value <= 4.5f)
		{
			// Example: at 2.3, the integer part 2 exceeds _startValue 0, so one sound plays and
			// _startValue becomes 2; later frames at 2.x play nothing.
			if ((int)value > _startValue)
			{
				if ((int)value == 4)
				{
					SoundHelper.Sound.PlayAudioClip("ingame_play_start_count2", transform.position, 1);
				}
				else
				{
					SoundHelper.Sound.PlayAudioClip("ingame_play_start_count", transform.position, 1);
				}
				_startValue = (int)value;
				StartCoroutine(readyCountScale(gameUI.spr_readCount.gameObject));
			}
		}
		else if (value >= 5f && value < 7f)
		{
			gameUI.spr_readCount.fillAmount = 1f;
			Color color = gameUI.spr_readCount.color;
			// Lerping toward 0 by twice the frame time each frame cuts alpha by a fixed fraction
			// per frame rather than reaching 0 at a fixed time.
			color.a = Mathf.Lerp(gameUI.spr_readCount.color.a, 0f, Time.smoothDeltaTime*2f);
			gameUI.spr_readCount.color = color;
			gameUI.spr_readCount.alpha = color.a;
			gameUI.spr_readCount.transform.localPosition += new Vector3(0f, Mathf.Lerp(0f, -200f, Time.smoothDeltaTime*1f), 0f);
		}
		else
		{
			gameUI.spr_readCount.fillAmount = 1f;
		}

		// Whole values of 0 or less, above 7, or equal to the last one are ignored, so the sprite
		// is swapped once per whole step.
		int startValue = Mathf.FloorToInt(value);
		if (startValue > 7 || _readyNum == startValue || startValue <= 0)
		{
			return;
		}

		_readyNum = startValue;

		// Below 5, the sprite shows that digit; past 6 the counter is reset and hidden; at 5 only
		// the fade runs.
		if (value < 5f)
		{
			gameUI.spr_readCount.spriteName = "play_ready_count" + startValue;
			gameUI.spr_readCount.MakePixelPerfect();
			gameUI.spr_readCount.enabled = true;
		}
		else if (value > 6f)
		{
			gameUI.spr_readCount.transform.localPosition = Vector3.zero;
			gameUI.spr_readCount.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shrinks to 0.01, grows to 1.5, then settles at 1, at 12 units per second using NGUI's
	/// RealTime, so it also runs during the paused countdown. From a scale of 1, the three phases
	/// take about 0.08 s, 0.12 s and 0.04 s.
	/// </summary>
	IEnumerator readyCountScale(GameObject go)
	{
		Vector3 scale = go.transform.localScale;
		float speed = 12f;
		while(scale.x > 0.01f)
		{
			scale.x -= RealTime.deltaTime * speed;
			scale.x = Mathf.Max(scale.x, 0.01f);
			scale.y = scale.x;
			scale.z = scale.x;

			// Stops if the object was destroyed while the pulse ran.
			if (go == null)
			{
				yield break;
			}
			
			go.transform.localScale = scale;
			yield return null;
		}

		while(scale.x < 1.5f)
		{
			scale.x += RealTime.deltaTime * speed;
			scale.x = Mathf.Min(scale.x, 1.5f);
			scale.y = scale.x;
			scale.z = scale.x;
			
			if (go == null)
			{
				yield break;
			}
			
			go.transform.localScale = scale;
			yield return null;
		}
		
		while(scale.x > 1f)
		{
			scale.x -= RealTime.deltaTime * speed;
			scale.x = Mathf.Max(scale.x, 1f);
			scale.y = scale.x;
			scale.z = scale.x;

			if (go == null)
			{
				yield break;
			}
			
			go.transform.localScale = scale;
			yield return null;
		}
	}

	/// <summary>
	/// Duplicates are ignored, so each item takes at most one slot.
	/// </summary>
	public void AddCooltime(OBJECT_NUM obj_num)
	{
		if (!_cooltimeList.Contains(obj_num))
		{
			_cooltimeList.Add(obj_num);
		}
	}

	/// <summary>
	/// Hides every layer of all four slots; UpdateCooltime calls this each frame before re-enabling
	/// the slots in use.
	/// </summary>
	public void invisibleCooltime()
	{
		gameUI.spr_cooltime1.enabled = false;
		gameUI.spr_cooltime2.enabled = false;
		gameUI.spr_cooltime3.enabled = false;
		gameUI.spr_cooltime4.enabled = false;
		
		gameUI.spr_cooltime1BG.enabled = false;
		gameUI.spr_cooltime2BG.enabled = false;
		gameUI.spr_cooltime3BG.enabled = false;
		gameUI.spr_cooltime4BG.enabled = false;
		
		gameUI.spr_cooltime1Item.enabled = false;
		gameUI.spr_cooltime2Item.enabled = false;
		gameUI.spr_cooltime3Item.enabled = false;
		gameUI.spr_cooltime4Item.enabled = false;
		
		gameUI.spr_cooltime1ItemBG.enabled = false;
		gameUI.spr_cooltime2ItemBG.enabled = false;
		gameUI.spr_cooltime3ItemBG.enabled = false;
		gameUI.spr_cooltime4ItemBG.enabled = false;
		
		gameUI.spr_cooltime1Count.enabled = false;
		gameUI.spr_cooltime2Count.enabled = false;
		gameUI.spr_cooltime3Count.enabled = false;
		gameUI.spr_cooltime4Count.enabled = false;
	}
	
	/// <summary>
	/// Drops items that ItemManager no longer holds, then redraws the first four tracked items;
	/// slots shift left when an earlier item ends.
	/// </summary>
	void UpdateCooltime()
	{
		ItemManager itemManager = GameCtrl.getinstance.itemManager;
		List<OBJECT_NUM> removeList = new List<OBJECT_NUM>();
		for (int index = 0;index < _cooltimeList.Count;index++)
		{
			if (!itemManager.contain(_cooltimeList[index]))
			{
				removeList.Add(_cooltimeList[index]);
			}
		}
		for (int index = 0;index < removeList.Count;index++)
		{
			if (_cooltimeList.Contains(removeList[index]))
			{
				_cooltimeList.Remove(removeList[index]);
			}
		}

		invisibleCooltime();
		for (int index = 0;index < _cooltimeList.Count;index++)
		{
			if (index == 0)
			{
				gameUI.spr_cooltime1.spriteName = getCooltimeSpriteName(itemManager.getItem(_cooltimeList[0]));
				// Fill is remaining time over total: 3 of 10 seconds left gives 0.3, and the icon
				// above uses the same fill.
				gameUI.spr_cooltime1.fillAmount = itemManager.getItem(_cooltimeList[0])/itemManager.getTotalItem(_cooltimeList[0]);
				gameUI.spr_cooltime1.enabled = true;
				gameUI.spr_cooltime1BG.enabled = true;

				gameUI.spr_cooltime1Item.spriteName = getItemSpriteName(_cooltimeList[0]);
				gameUI.spr_cooltime1Item.fillAmount = gameUI.spr_cooltime1.fillAmount;
				gameUI.spr_cooltime1Item.enabled = true;
				
				gameUI.spr_cooltime1ItemBG.spriteName = gameUI.spr_cooltime1Item.spriteName;
				gameUI.spr_cooltime1ItemBG.enabled = true;

				setCooltimeCount(itemManager.getItem(_cooltimeList[0]), gameUI.spr_cooltime1Count);
			}
			if (index == 1)
			{
				gameUI.spr_cooltime2.spriteName = getCooltimeSpriteName(itemManager.getItem(_cooltimeList[1]));
				gameUI.spr_cooltime2.fillAmount = itemManager.getItem(_cooltimeList[1])/itemManager.getTotalItem(_cooltimeList[1]);
				gameUI.spr_cooltime2.enabled = true;
				gameUI.spr_cooltime2BG.enabled = true;

				gameUI.spr_cooltime2Item.spriteName = getItemSpriteName(_cooltimeList[1]);
				gameUI.spr_cooltime2Item.fillAmount = gameUI.spr_cooltime2.fillAmount;
				gameUI.spr_cooltime2Item.enabled = true;
				
				gameUI.spr_cooltime2ItemBG.spriteName = gameUI.spr_cooltime2Item.spriteName;
				gameUI.spr_cooltime2ItemBG.enabled = true;

				setCooltimeCount(itemManager.getItem(_cooltimeList[1]), gameUI.spr_cooltime2Count);
			}
			if (index == 2)
			{
				gameUI.spr_cooltime3.spriteName = getCooltimeSpriteName(itemManager.getItem(_cooltimeList[2]));
				gameUI.spr_cooltime3.fillAmount = itemManager.getItem(_cooltimeList[2])/itemManager.getTotalItem(_cooltimeList[2]);
				gameUI.spr_cooltime3.enabled = true;
				gameUI.spr_cooltime3BG.enabled = true;

				gameUI.spr_cooltime3Item.spriteName = getItemSpriteName(_cooltimeList[2]);
				gameUI.spr_cooltime3Item.fillAmount = gameUI.spr_cooltime3.fillAmount;
				gameUI.spr_cooltime3Item.enabled = true;
				
				gameUI.spr_cooltime3ItemBG.spriteName = gameUI.spr_cooltime3Item.spriteName;
				gameUI.spr_cooltime3ItemBG.enabled = true;

				setCooltimeCount(itemManager.getItem(_cooltimeList[2]), gameUI.spr_cooltime3Count);
			}
			if (index == 3)
			{
				gameUI.spr_cooltime4.spriteName = getCooltimeSpriteName(itemManager.getItem(_cooltimeList[3]));
				gameUI.spr_cooltime4.fillAmount = itemManager.getItem(_cooltimeList[3])/itemManager.getTotalItem(_cooltimeList[3]);
				gameUI.spr_cooltime4.enabled = true;
				gameUI.spr_cooltime4BG.enabled = true;

				gameUI.spr_cooltime4Item.spriteName = getItemSpriteName(_cooltimeList[3]);
				gameUI.spr_cooltime4Item.fillAmount = gameUI.spr_cooltime4.fillAmount;
				gameUI.spr_cooltime4Item.enabled = true;
				
				gameUI.spr_cooltime4ItemBG.spriteName = gameUI.spr_cooltime4Item.spriteName;
				gameUI.spr_cooltime4ItemBG.enabled = true;

				setCooltimeCount(itemManager.getItem(_cooltimeList[3]), gameUI.spr_cooltime4Count);
			}
		}
	}

	/// <summary>
	/// Shows a digit in the last three seconds: 0.4 s left uses the "1" sprite, 1.4 s the "2"
	/// sprite, 2.5 s the "3" sprite, and 3 or more hides it.
	/// </summary>
	void setCooltimeCount(float remainTime, UISprite sprite)
	{
		sprite.enabled = true;
		if (remainTime < 1f)
		{
			sprite.spriteName = "items_count1_112";
		}
		else if (remainTime < 2f)
		{
			sprite.spriteName = "items_count2_112";
		}
		else if (remainTime < 3f)
		{
			sprite.spriteName = "items_count3_1_112";
		}else
		{
			sprite.enabled = false;
		}
	}

	/// <summary>
	/// Background changes at 4 and 2 seconds left: 5 s uses background 2, 3 s uses 3, and 1 s uses
	/// 4.
	/// </summary>
	string getCooltimeSpriteName(float remainTime)
	{
		if (remainTime < 2f)
		{
			return "items_background_4_112";
		}
		else if (remainTime < 4f)
		{
			return "items_background_3_112";
		}
		
		return "items_background_2_112";
	}




	/// <summary>
	/// Item types other than these four get an empty sprite name.
	/// </summary>
	string getItemSpriteName(OBJECT_NUM on)
	{
		string spriteName = string.Empty;
		switch (on)
		{
		case OBJECT_NUM.ITEM_MAGNET:
			spriteName = "items_magnet_112";
			break;
		case OBJECT_NUM.ITEM_MULTI:
			spriteName = "items_star_112";
			break;
		case OBJECT_NUM.ITEM_SHIELD:
			spriteName = "items_shild_112";
			break;
		case OBJECT_NUM.ITEM_BOOSTER:
			spriteName = "items_dragon_112";
			break;
		}
		
		return spriteName;
	}

	public int score
	{
		get
		{
			return _scoreStar;
		}
		// Only an increase starts the star pulse; every assignment refreshes the score label.
		set
		{
			if (_scoreStar < value)
			{
				_isScaleUp = true;
			}
			_scoreStar = value;
			setTotalScore();
		}
	}

	void setTotalScore()
	{
		// Score text is not updated before the run starts or after the BACK step, so the final
		// number is not overwritten.
		if (_state == STATE.READY)
			return;
		if (GameCtrl.getinstance.step > GameCtrl.STEP.BACK)
			return;

		gameUI.lb_numScore.text = (_scoreStar + (int)scoreDistance).ToString();
	}

	/// <summary>
	/// Distance points are the covered fraction times the mode's distance factor; once the fraction
	/// reaches 1, the mode's clear bonus is added. With a factor of 1000 and half the course, this
	/// gives 500; Practice and None give 0.
	/// </summary>
	float scoreDistance
	{
		get
		{
			float distance = 0f;
			switch(gameMode)
			{
			case GameMode.Easy:
				distance = GameConf.distanceScoreEasy * _scoreDistance;
				break;
			case GameMode.Normal:
				distance = GameConf.distanceScoreNormal * _scoreDistance;
				break;
			case GameMode.Expert:
				distance = GameConf.distanceScoreExpert * _scoreDistance;
				break;
			case GameMode.Hard:
				distance = GameConf.distanceScoreHard * _scoreDistance;
				break;
			case GameMode.Crazy:
				distance = GameConf.distanceScoreCrazy * _scoreDistance;
				break;
			}
			
			if(_scoreDistance < 1f)
				return distance;
			
			switch(gameMode)
			{
			case GameMode.Easy:
				distance += GameConf.clearScoreEasy;
				break;
			case GameMode.Normal:
				distance += GameConf.clearScoreNormal;
				break;
			case GameMode.Expert:
				distance += GameConf.clearScoreExpert;
				break;
			case GameMode.Hard:
				distance += GameConf.clearScoreHard;
				break;
			case GameMode.Crazy:
				distance += GameConf.clearScoreCrazy;
				break;
			}
			
			return distance;
		}
	}

	public float playDistance
	{
		get
		{
			return _scoreDistance;
		}
		// Values above 1 are clamped to 1, so the clear bonus is added once and never scaled
		// beyond it.
		set
		{
			if(value > 1f)
				value = 1f;
			
			_scoreDistance = value;
			
			setTotalScore();
		}
	}

	public int gold
	{
		get
		{
			return _gold;
		}
		set
		{
			_gold = value;
		}
	}

	public float navi
	{
		get
		{
			return _runNavi.progress;
		}
		// Ignored when the navigation is missing or inactive.
		set
		{
			if (_runNavi == null)
				return;
			if (!_runNavi.gameObject.activeSelf)
				return;
			_runNavi.progress = value;
		}
	}

	public GameMode gameMode {
		get{
			return _mode;
		}
	}

	/// <summary>
	/// Lowers the main camera's audio volume by the frame time each frame, so full volume reaches 0
	/// in about one second.
	/// </summary>
	IEnumerator startFadeOutBGM()
	{
		if (Camera.main.gameObject == null)
		yield break;
		while (Camera.main.gameObject.audio.volume > 0f)
		{
			Camera.main.gameObject.audio.volume -= Time.smoothDeltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Losing focus goes through onPresssPause, so its guards apply and nothing happens before play
	/// or after the run ends.
	/// </summary>
	void OnApplicationFocus( bool focused  )
	{
		if (!focused)
			onPresssPause();
	}

	void OnDestroy()
	{
	}
}
