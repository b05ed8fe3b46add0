using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Model;
using UnityEngine;
using Xunit;

/// <summary>
/// A stage run (GameCtrl, GameUIManager, PlayerControl, CameraControl, MapManager, ItemDraw,
/// ItemManager, the object scripts, TouchInputManager, RunNavigation): its jobs through the host, then
/// the rules they rest on, on the game booted in this process. The stand-in engine has no physics, so
/// what a ray or a collision starts (a pickup, a hit, a fall, the finish zone) is handed to the game as
/// the engine would: the collision message to the object, the fall's end, or the step the finish ray sets.
/// </summary>
public class RunTests : IDisposable
{
	// First play (language, guide, the welcome's practice run), home, then Easy (centred after practice).
	const string ToEasy = HostRun.FirstPlay + "click CancelButton\nwait 10\npress btn_pause\nclick btn_home\nclick ConfirmButton\nwait 4\n";
	const string PushHearts = "message StateManager onReceiveJava EVENT/PUSH/HEART/20\n";

	static string Play(string script, string runtime = "Android")
	{
		string output = HostRun.Play(script, runtime: runtime, env: new[] { "SOCIAL_USER_ID", "run-" + Guid.NewGuid().ToString("N").Substring(0, 8) });
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	/// <summary>The run camera's position and rotation (x, y, z, rx, ry, rz) on a screen.</summary>
	static float[] Cam(string screen)
	{
		Match m = Regex.Match(screen, @"camera: position \((.*?), (.*?), (.*?)\) rotation \((.*?), (.*?), (.*?)\)");
		Assert.True(m.Success, "no camera on:\n" + screen);
		return Enumerable.Range(1, 6).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	static float Roll(string screen)
	{
		float r = Cam(screen)[5];
		return r > 180 ? r - 360 : r;
	}

	// ---- jobs through the host ----

	[Fact]
	public void PlayLoadsTheStageCountsDownAndRunsToThePathsEnd()
	{
		string[] s = HostRun.Screens(Play(ToEasy + "click btn_play\nwait 1\nscreen\nwait 4\nscreen\nwait 5\nscreen\nwait 20\nscreen\nwait 2\nscreen\n"));
		Assert.Contains("spr_loadingBar sprite: fill", s[0]);
		Assert.Contains("play_ready_count", s[1]);
		Assert.Contains("lb_userName label: STEP 1  Easy", s[1]);
		Assert.Matches(@"lb_numScore label: [1-9]\d+", s[2]);
		Assert.Matches(@"go_navigation/spr_runDistance sprite: fill 0\.[1-9]", s[2]);
		Assert.True(Cam(s[2])[2] > 5);
		// At the path's end (the last collider's point, z 130) the run stands, scored in full with the Easy bonus.
		Assert.InRange(Cam(s[3])[2], 120f, 130f);
		Assert.Equal(Cam(s[3]), Cam(s[4]));
		Assert.Contains("lb_numScore label: 5000", s[4]);
	}

	[Theory]
	[InlineData("Android", "touch 100 300\nwait 1\nuntouch 100 300\n", "touch 1200 300\nwait 2\nuntouch 1200 300\n", "press btn_jump\nrelease btn_jump\nwait 0.3\n")]
	[InlineData("WindowsEditor", "keydown LeftArrow\nwait 1\nkeyup LeftArrow\n", "keydown RightArrow\nwait 2\nkeyup RightArrow\n", "keydown Space\nwait 0.3\n")]
	public void SteeringTurnsTheRunAroundTheTrackAndJumpLiftsIt(string runtime, string left, string right, string jump)
	{
		string[] s = HostRun.Screens(Play(ToEasy + "click btn_play\nwait 12\nscreen\n" + left + "screen\n" + right + "screen\n" + jump + "screen\n", runtime));
		Assert.Equal(0f, Roll(s[0]), 0);
		Assert.InRange(Roll(s[1]), -60f, -20f);
		Assert.InRange(Roll(s[2]), 20f, 60f);
		Assert.True(Cam(s[3])[1] > Cam(s[2])[1] + 0.2f, "no jump:\n" + s[2] + s[3]);
	}

	[Fact]
	public void PauseHoldsTheRunPlayCountsBackInAndHomeAsksWhilePaused()
	{
		string[] s = HostRun.Screens(Play(HostRun.FirstPlay + "click CancelButton\nwait 10\npress btn_pause\nclick btn_home\nscreen\nclick ConfirmButton\nwait 4\n" +
			"click btn_play\nwait 12\npress btn_pause\nscreen\nwait 2\nscreen\nclick btn_play\nwait 1\nscreen\nwait 3\nscreen\n" +
			"key Escape\nscreen\nkey Escape\nscreen\nclick ConfirmButton\nwait 3\nscreen\n"));
		// Practice is free: its question (1035) does not speak of hearts; a paid run's (1011) does.
		Assert.Contains("MessageLabel label: Return to the main menu?\n", s[0]);
		Assert.Contains("go_pause/lb_pause label: PAUSE", s[1]);
		Assert.Equal(Cam(s[1]), Cam(s[2]));
		Assert.DoesNotContain("lb_pause", s[3]);
		Assert.Contains("play_ready_count", s[3]);
		Assert.Equal(Cam(s[1]), Cam(s[3]));
		Assert.True(Cam(s[4])[2] > Cam(s[3])[2] + 3);
		Assert.Contains("go_pause/lb_pause label: PAUSE", s[5]);
		Assert.Contains("MessageLabel label: Return to the main menu? The hearts used will not be returned.", s[6]);
		Assert.StartsWith("--- screen: Main", s[7]);
	}

	[Theory]
	[InlineData("btn_easyShield", "items_shild_112")]
	[InlineData("btn_easyDragon", "items_dragon_112")]
	public void ThePreRunItemStartsItsPowerWithItsCooltime(string pick, string icon)
	{
		string[] s = HostRun.Screens(Play(ToEasy + PushHearts + "click " + pick + "\nclick btn_play\nwait 12\nscreen\nclick btn_item\nwait 1\nscreen\nwait 13\nscreen\n"));
		Assert.Contains("spr_itemIcon sprite: " + icon, s[0]);
		Assert.DoesNotContain("spr_itemIcon", s[1]);
		Assert.Contains("spr_cooltime1Item sprite: " + icon + " fill 0.9", s[1]);
		Assert.DoesNotContain(icon, s[2]);
	}

	[Fact]
	public void TheEndOfAFallShowsTheFailedResultAndRetryGoesBackIntoTheRun()
	{
		// No ray finds the fall here: the host sends the fall's end (PlayerControl.fallComplete) as the engine would.
		string device = HostRun.NewDevice();
		string output = HostRun.Play(ToEasy + "click btn_play\nwait 12\nmessage Player fallComplete\nwait 2.5\nscreen\nwait 8\nscreen\n" +
			"click btn_btn_retryAndNext\nwait 1\nscreen\n", device);
		Assert.DoesNotContain("Exception", output);
		string[] s = HostRun.Screens(output);
		Assert.DoesNotContain("go_result", s[0]);
		Assert.Contains("go_result/btn_btn_retryAndNext sprite: btn_replay_1", s[1]);
		string score = Regex.Match(s[1], @"go_result/lb_resultScore label: (\d+)").Groups[1].Value;
		Assert.Contains("\"status\":0,\"score\":" + score + "}", output);
		Assert.Matches("Retry(.|\n)*Constructing ResultState(.|\n)*UseHeart", output);
		Assert.StartsWith("--- screen: GameMain", s[2]);
		Assert.Contains("spr_loadingBar sprite: fill", s[2]);
		// The score is kept: the next start of the app shows it as the best.
		string menu = HostRun.LastScreen(HostRun.Play("wait 6\nscreen\n", device));
		Assert.Contains("lb_bestScore label: " + int.Parse(score).ToString("#,0", CultureInfo.InvariantCulture), menu);
	}

	// ---- the game in this process ----

	readonly StringWriter log = new StringWriter();

	/// <summary>Boots the game here with its own player on the test server and runs host commands; a
	/// returning player's device holds the id and the given progress (key, value).</summary>
	void Boot(string script, bool returning = false, params object[] prefs)
	{
		Assert.True(HostRun.Port > 0); // the test server is up
		HostRun.NewProcess();
		WWWHelper.now_time = DateTime.MinValue;
		MessagePopupComponent.IsCreate = false;
		GameConf.selectMode = GameMode.Easy;
		GameConf.selectStep = 1;
		GameConf.beforItem_dragon = GameConf.beforItem_invincible = GameConf.unityAdContinueRun = false;
		string id = "run-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + HostRun.Port);
		Environment.SetEnvironmentVariable("SOCIAL_USER_ID", id);
		if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", HostRun.NewDevice());
		PlayerPrefs.DeleteAll();
		if (returning) PlayerPrefs.SetString(GameConfig.DATA_USER_ID, id);
		for (int i = 0; i + 1 < prefs.Length; i += 2) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		PlayerPrefs.Save();
		EngineHost.LogSink = line => log.WriteLine(line);
		Host.Boot("PLATFORM_DRGNCR_AND", "Android");
		Run(script);
	}

	void Run(string script)
	{
		foreach (string line in script.Split('\n')) Host.Run(line, log);
	}

	/// <summary>Easy, running for the given seconds after its count.</summary>
	void BootEasy(float seconds)
	{
		Boot(ToEasy + "click btn_play\nwait " + (8 + seconds).ToString(CultureInfo.InvariantCulture) + "\n");
		Assert.Equal(GameCtrl.STEP.RUN, Ctrl.step);
	}

	/// <summary>A returning player who cleared the modes below, playing mode with the hearts given.</summary>
	void BootMode(GameMode mode, int hearts, float seconds = 4)
	{
		object[] prefs = new object[] { GameConfig.DATA_STAGE_NUM, (int)mode - 1 };
		for (int m = 1; m < (int)mode; m++) prefs = prefs.Concat(new object[] { GameConfig.DATA_STAR + m + "_0", 1 }).ToArray();
		Boot("wait 6", true, prefs);
		Data.addHeart("test", hearts + 1 - Data.heart);
		Run("wait 1");
		GameConf.selectMode = mode;
		MainUIManager.getinstance.onClickPlay();
		Run("wait " + (9 + seconds).ToString(CultureInfo.InvariantCulture));
		Assert.Equal(mode, Ui.gameMode);
		Assert.Equal(hearts, Data.heart);
	}

	static GameCtrl Ctrl { get { return GameCtrl.getinstance; } }
	static GameUIManager Ui { get { return (GameUIManager)UnityEngine.Object.FindObjectOfType(typeof(GameUIManager)); } }
	static DataManager Data { get { return StateManager.getinstance.data; } }
	static ItemManager Items { get { return GameCtrl.getinstance.itemManager; } }

	/// <summary>The collision message the engine sends when the runner touches a monster or obstacle (known by its name).</summary>
	static void Hit(string objectName)
	{
		GameObject.Find("Player").SendMessage("OnCollisionEnter", new Collision { collider = new GameObject(objectName).AddComponent<BoxCollider>() });
	}

	string Screen()
	{
		StringWriter w = new StringWriter();
		Host.PrintScreen(w);
		return w.ToString();
	}

	public void Dispose()
	{
		HostRun.NewProcess();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Environment.SetEnvironmentVariable("SOCIAL_USER_ID", null);
		Environment.SetEnvironmentVariable("ADS_SHOW_RESULT", null);
		GameConf.selectStep = 1;
		EngineHost.LogSink = Console.WriteLine;
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// ---- the end, followed through the game's code (no collisions or rays here) ----

	[Fact]
	public void TheFinishShowsTheClearResultNextGoesThroughResultSceneIntoTheNextModeAndItsFailShowsItsScore()
	{
		BootEasy(3);
		Ctrl.step = GameCtrl.STEP.GAMECOMPLETE;
		Run("wait 10");
		string clear = Screen();
		Assert.Contains("go_result/lb_resultScore label: 5000", clear);
		Assert.Contains("go_result/btn_btn_retryAndNext sprite: btn_nextmode", clear);
		Assert.True(Ui.gameUI.spr_newRecord.gameObject.activeSelf);
		Assert.True(Ui.gameUI.go_clearEffect.activeSelf);
		Assert.Matches("\"stage\":0,\"playTime\":\\d+,\"status\":1,\"score\":5000", log.ToString());
		Assert.Equal(1, Data.getStarStage("1_0"));
		Assert.Equal(1, Data.stage_num);
		Run("click btn_rank\nclick btn_share\nwait 2");
		Assert.Contains("Social.ShowLeaderboardUI", log.ToString());
		Assert.Contains("startActivity(android.content.Intent)", log.ToString());

		Assert.Equal(GameMode.Normal, Next("click btn_btn_retryAndNext\nwait 12"));
		Hit("obs_Iceberg");
		Run("click btn_continueClose\nwait 8");
		string fail = Screen();
		Assert.Contains("go_result/btn_btn_retryAndNext sprite: btn_replay_1", fail);
		Assert.Contains("go_result/lb_flagScore label: " + (int)(8000 * Ui.playDistance), fail);
		Assert.Matches("\"stage\":1,\"playTime\":\\d+,\"status\":0", log.ToString());
	}

	/// <summary>Retry or next: the result state (its scene) pays a heart and its reply starts the run again.</summary>
	GameMode Next(string script)
	{
		int at = log.ToString().Length;
		Run(script);
		string after = log.ToString().Substring(at);
		Assert.Matches("Constructing ResultState(.|\n)*UseHeart .*\"count\":1}(.|\n)*\"signal\":2", after);
		Assert.Equal("GameMain", Application.loadedLevelName);
		return Ui.gameMode;
	}

	// ---- the rules ----

	[Fact]
	public void TheStageIsBuiltFromTheBundlesWithItsThemesFogAndItsObjectsOnThePath()
	{
		BootEasy(0.5f);
		Vector3[] path = GameConf.path;
		Assert.Equal(new Color(0.345f, 0.607f, 0.921f), RenderSettings.fogColor);
		Assert.Equal(300f, RenderSettings.fogEndDistance);
		GameObjectBase star = GameObject.Find("star_gold").GetComponent<GameObjectBase>();
		Assert.InRange(star.pathPosition, 0.3f, 0.31f);
		Assert.InRange(star.transform.position.z, iTween.PointOnPath(path, 0.3f).z - 1, iTween.PointOnPath(path, 0.31f).z + 1);
	}

	[Fact]
	public void ObjectsTheRunnerHasPassedAreRemovedAndThoseAheadKept()
	{
		BootEasy(5.5f);
		// The dog runs toward the runner and would remove itself 12 s after it appeared; passed, it goes at once.
		Assert.Null(GameObject.Find("monster_Bulldog"));
		Assert.Null(GameObject.Find("star_gold"));
		Assert.NotNull(GameObject.Find("obs_Stone"));
	}

	[Fact]
	public void ItemTimesFollowTheTurnSpeedAndAPickupOfAHeldItemStartsItsTimeAgain()
	{
		BootEasy(1);
		float full = 360f / GameConf.roSpeed * 1.166f;
		Ctrl.itemActive(OBJECT_NUM.ITEM_SHIELD);
		Assert.Equal(full, Items.getItem(OBJECT_NUM.ITEM_SHIELD), 3);
		Run("wait 3");
		Ctrl.itemActive(OBJECT_NUM.ITEM_MAGNET, 5);
		Assert.Equal(full - 3, Items.getItem(OBJECT_NUM.ITEM_SHIELD), 1);
		Ctrl.itemActive(OBJECT_NUM.ITEM_SHIELD);
		Assert.Equal(full, Items.getItem(OBJECT_NUM.ITEM_SHIELD), 3);
		Assert.Equal(full + 5, Items.time, 3);
		Assert.True(GameObject.Find("Player").GetComponent<PlayerControl>().invi);

		Ctrl.itemActive(OBJECT_NUM.ITEM_MULTI, 0.4f);
		Assert.False(Items.contain(OBJECT_NUM.ITEM_MULTI));
		Run("wait 5.1");
		Assert.False(Items.contain(OBJECT_NUM.ITEM_MAGNET));
		Assert.Equal(full - 5.1f, Items.getItem(OBJECT_NUM.ITEM_SHIELD), 1);
		Run("wait " + (full - 5).ToString(CultureInfo.InvariantCulture));
		Assert.False(Items.isAcitve);
		Assert.False(GameObject.Find("Player").GetComponent<PlayerControl>().invi);
	}

	[Fact]
	public void TheBoosterRunsFasterAsAJumpAndEndsWithAShortShield()
	{
		BootEasy(1);
		float run = GameConf.ruSpeed;
		Ctrl.itemActive(OBJECT_NUM.ITEM_BOOSTER, 2);
		Assert.Equal(GameCtrl.STEP.JUMP, Ctrl.step);
		Assert.Equal(run * 1.5f, GameConf.ruSpeed);
		Run("wait 2.3");
		Assert.Equal(GameCtrl.STEP.RUN, Ctrl.step);
		Assert.Equal(run, GameConf.ruSpeed);
		Assert.InRange(Items.getItem(OBJECT_NUM.ITEM_SHIELD), GameConf.inviTime - 0.4f, GameConf.inviTime - 0.2f);
	}

	[Fact]
	public void TheScoreIsStarsByStepPlusTheDistanceByModeWithTheFinishBonus()
	{
		const int full = 4000, bonus = 1000;
		BootMode(GameMode.Easy, 4, 0.2f);
		// A second touch in the two seconds before the pickup goes counts nothing.
		for (int i = 0; i < 2; i++) GameObject.Find("star_gold").SendMessage("OnCollisionEnter", new Collision { collider = GameObject.Find("Player").collider });
		GameConf.selectStep = 2;
		Ctrl.itemActive(OBJECT_NUM.STAR_SILVER);
		Ctrl.itemActive(OBJECT_NUM.STAR_BRONZE);
		Ctrl.itemActive(OBJECT_NUM.COIN_GOLD);
		Assert.Equal(100 + 2 * (50 + 10), Ui.score);
		Assert.Equal(30, Ui.gold);
		Ui.playDistance = 0.5f;
		Assert.Equal((220 + full / 2).ToString(), Ui.gameUI.lb_numScore.text);
		Ui.playDistance = 1.5f;
		Assert.Equal((220 + full + bonus).ToString(), Ui.gameUI.lb_numScore.text);
	}

	[Theory]
	[InlineData(GameCtrl.STEP.GAMEOVER)]
	[InlineData(GameCtrl.STEP.GAMECOMPLETE)]
	public void AJumpProtectsFromHitsAndLandsBackInTheRunButNotAfterTheRunHasEnded(GameCtrl.STEP end)
	{
		BootEasy(1);
		Run("press btn_jump\nwait 0.2");
		Assert.Equal(GameCtrl.STEP.JUMP, Ctrl.step);
		Hit("obs_Stone");
		Assert.Equal(GameCtrl.STEP.JUMP, Ctrl.step);
		Run("wait 1.2");
		Assert.Equal(GameCtrl.STEP.RUN, Ctrl.step);
		Run("press btn_jump\nwait 0.2");
		// As the end of a fall or the finish ray sets it.
		Ctrl.step = end;
		Run("wait 1.2");
		Assert.Equal(end, Ctrl.step);
	}

	[Fact]
	public void TheFinishReachedWithABoosterStaysFinished()
	{
		BootEasy(1);
		Ctrl.itemActive(OBJECT_NUM.ITEM_BOOSTER, 2);
		Ctrl.step = GameCtrl.STEP.GAMECOMPLETE;
		Run("wait 2.3");
		Assert.Equal(GameCtrl.STEP.GAMECOMPLETE, Ctrl.step);
	}

	[Theory]
	[InlineData(GameMode.Easy, 4)]
	[InlineData(GameMode.Normal, 1)]
	public void AGameOverWithoutTheContinueShowsTheFailedResultAfterThreeSeconds(GameMode mode, int hearts)
	{
		BootMode(mode, hearts);
		Hit(mode == GameMode.Easy ? "obs_Stone" : "obs_Iceberg");
		Assert.False(Ui.gameUI.go_continuePlay.activeSelf);
		Run("wait 2.9");
		Assert.False(Ui.gameUI.go_result.activeSelf);
		Run("wait 0.2");
		Assert.True(Ui.gameUI.go_result.activeSelf);
		Assert.True(Ui.gameUI.spr_fail.gameObject.activeSelf);
	}

	[Fact]
	public void TheContinueTakesFiveHeartsAndIsOfferedTwicePerRun()
	{
		BootMode(GameMode.Normal, 14);
		for (int hearts = 9; hearts >= 4; hearts -= 5)
		{
			Hit("obs_Iceberg");
			Assert.True(Ui.gameUI.go_continuePlay.activeSelf);
			Run("click btn_continue\nwait 0.5");
			Assert.Equal(GameCtrl.STEP.RUN, Ctrl.step);
			Assert.Equal(hearts, Data.heart);
			Assert.True(Items.contain(OBJECT_NUM.ITEM_SHIELD));
			Run("wait 4");
		}
		Hit("obs_Iceberg");
		Assert.False(Ui.gameUI.go_continuePlay.activeSelf);
	}

	[Theory]
	[InlineData("Finished", GameCtrl.STEP.RUN, 2)]
	[InlineData("Skipped", GameCtrl.STEP.GAMEOVER, 4)]
	public void WithFiveHeartsOrFewerTheContinueIsARewardedVideo(string result, GameCtrl.STEP after, int hearts)
	{
		BootMode(GameMode.Normal, 4);
		Environment.SetEnvironmentVariable("ADS_SHOW_RESULT", result);
		Hit("obs_Iceberg");
		Run("click btn_continue\nwait 0.5");
		Assert.True(Ui.gameUI.go_continueUnityAd.activeInHierarchy);
		Run("click btn_continueUnityAd\nwait 1");
		Assert.Equal(after, Ctrl.step);
		Assert.Equal(after == GameCtrl.STEP.RUN, Items.contain(OBJECT_NUM.ITEM_SHIELD));
		Assert.Equal(after == GameCtrl.STEP.GAMEOVER, Ui.gameUI.go_result.activeSelf);
		Assert.Equal(hearts, Data.heart);
	}

	[Fact]
	public void TheSecondWarningStepIsHalfTheWarningDistanceOnEveryStageLoad()
	{
		Vector3[] path = { Vector3.zero, new Vector3(0, 0, 100) };
		GameConf.path = path;
		GameConf.path = path;
		Assert.Equal(GameConf.warningPathRatio * 0.5f, GameConf.warning2StepRatio, 6);
	}
}
