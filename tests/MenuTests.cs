/*
 * Runs the host's main menu on scripted input and reads back its printed screens, log lines and
 * saved PlayerPrefs file. Player writes a PlayerPrefs file with a fresh user id plus any progress
 * given as key and value pairs, and passes that id as SOCIAL_USER_ID on each of its runs, so the
 * server keeps one heart count for it across runs. Tests that call HostRun.Play directly start on
 * a new device with no saved id and so go through the first-run screens. At finds a text in the
 * output and fails, printing the output, when it is absent.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The main menu's jobs (MainUIManager, StateManager, DataManager, LanguageManger, URIManager) through
/// the host, then the rules they rest on. A returning player is a device whose saved data holds a user
/// id (and whatever progress a test needs); each test signs in with its own id, so the server starts it
/// at 5 hearts.
/// </summary>
public class MenuTests
{
	// A returning player: downloads, sign-in and the intro scroll of the mode cards are over.
	const string Ready = "wait 6\n";
	// Swipes on the menu are read only with no popup open; the host's scene starts the option popup and
	// the guide shown, so a player closes them first.

	class Player
	{
		/// <summary>
		/// Eight hex digits of a new GUID keep each player's id apart from the others in the run.
		/// </summary>
		public readonly string Id = "menu-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		public readonly string Device = HostRun.NewDevice();

		/// <summary>Saved data: key, value pairs in the PlayerPrefs file's form ("i:1", "s:text").</summary>
		public Player(params string[] prefs)
		{
			// One JSON object with data_user_id first; values keep the file's prefixed form, such
			// as i:1 or s:text.
			string json = "\"data_user_id\": \"s:" + Id + "\"";
			for (int i = 0; i + 1 < prefs.Length; i += 2) json += ", \"" + prefs[i] + "\": \"" + prefs[i + 1] + "\"";
			File.WriteAllText(Path.Combine(Device, "PlayerPrefs.txt"), "{" + json + "}");
		}

		public string Play(string script, params string[] env)
		{
			// Session sets SOCIAL_USER_ID from the device folder's name; this pair is applied
			// after it, so the id saved in the prefs wins.
			return HostRun.Play(script, Device, env: new[] { "SOCIAL_USER_ID", Id }.Concat(env).ToArray());
		}

		public string Prefs { get { return File.ReadAllText(Path.Combine(Device, "PlayerPrefs.txt")); } }
	}

	static int At(string output, string text)
	{
		int at = output.IndexOf(text, StringComparison.Ordinal);
		Assert.True(at >= 0, "missing " + text + " in:\n" + output);
		return at;
	}

	// ---- jobs ----

	[Fact]
	public void HeartsShowCountAndCountdownSwapWithTheFreeLabelAndRefreshEvery30Seconds()
	{
		Player p = new Player();
		// A first run plays once and spends a heart, so the second run starts at four with a
		// refill under way.
		p.Play(Ready + "click btn_play\nwait 1\n");
		// The screens fall at 3, 5, 7 and 32 seconds; the last wait crosses a 30-second refresh.
		string output = p.Play("wait 3\nscreen\nwait 2\nscreen\nwait 2\nscreen\nwait 25\nscreen\n");
		string[] s = HostRun.Screens(output);
		Assert.Contains("lb_heartCount label: 4", s[0]);
		// The countdown reads between 9:00 and 9:59 of a ten-minute refill.
		Assert.Matches(@"lb_heartTime label: \(9:[0-5]\d\)", s[0]);
		Assert.DoesNotContain("lb_free", s[0]);
		Assert.Contains("lb_free label: FREE", s[1]);
		Assert.DoesNotContain("lb_free", s[2]);
		// Counts GetHeart requests printed before the third screen; exactly one more may follow,
		// the refresh during the 25-second wait.
		int before = Regex.Matches(output.Substring(0, output.IndexOf("--- screen:", At(output, s[1]) + 1)), "service/GetHeart").Count;
		Assert.Equal(before + 1, Regex.Matches(output, "service/GetHeart").Count);
	}

	[Fact]
	public void HeartPlusSignsInFirstThenOpensTheFreeHeartPlacement()
	{
		// A fresh device is not signed in, so the first click signs in and only the second opens
		// the placement.
		string output = HostRun.Play("wait 1\nclick btn_heartAdd\nframes 3\nclick btn_heartAdd\nframes 2\n");
		Assert.True(At(output, "Social sign-in") < At(output, "TJPlacement.CreatePlacement(FreeHeart)"));
		Assert.Single(Regex.Matches(output, @"CreatePlacement\(FreeHeart\)"));
		Assert.Contains("TJPlacement FreeHeart ShowContent", output);
	}

	[Fact]
	public void APushOrDeepLinkAddsItsHearts()
	{
		// Each message reaches one of StateManager's receivers with a push text whose last part is
		// the heart count: 5 + 3 = 8, then 8 + 2 = 10.
		string[] s = HostRun.Screens(new Player().Play(Ready
			+ "message StateManager onReceiveJava EVENT/PUSH/HEART/3\nscreen\n"
			+ "message StateManager onReceiveiOS EVENT/PUSH/HEART/2\nframes 1\nscreen\n"));
		Assert.Contains("lb_heartCount label: 8", s[0]);
		Assert.Contains("lb_heartCount label: 10", s[1]);
	}

	[Fact]
	public void LosingFocusSchedulesTheRefillNotificationAndReturningCancelsIt()
	{
		Player p = new Player();
		p.Play(Ready + "click btn_play\nwait 1\n");
		// Same device as the run that spent a heart, so a refill is still pending when focus is
		// lost.
		string output = p.Play(Ready + "focus lost\nfocus back\n");
		int sent = At(output, "DRAlramManager.SetNotification(2, ");
		// The last cancel must come after the schedule, so returning leaves no notification set.
		Assert.True(output.LastIndexOf("DRAlramManager.CancelNotification(2)", StringComparison.Ordinal) > sent);
	}

	[Fact]
	public void OptionSwitchesAreSavedAcrossRestarts()
	{
		Player p = new Player();
		// btn_bgm and btn_effect both switch off, saved as i:0; in the next run btn_bgmOnOff turns
		// music back on while effects stay off.
		p.Play(Ready + "click btn_option\nclick btn_bgm\nclick btn_effect\n");
		Assert.Contains("\"data_opt_bgm\": \"i:0\"", p.Prefs);
		Assert.Contains("\"data_opt_effect\": \"i:0\"", p.Prefs);
		p.Play(Ready + "click btn_option\nclick btn_bgmOnOff\n");
		Assert.Contains("\"data_opt_bgm\": \"i:1\"", p.Prefs);
		Assert.Contains("\"data_opt_effect\": \"i:0\"", p.Prefs);
	}

	[Fact]
	public void ChangingTheLanguageDownloadsItsPackAndShowsItsTextsAndTheNotice()
	{
		Player p = new Player();
		// btn_language3 picks German; the pack download, German texts and the notice follow.
		string output = p.Play(Ready + "click btn_optionGroupOpen\nwait 1\nclick btn_language\nclick btn_language3\nclick btn_languageClose\nwait 3\nscreen\n");
		string screen = HostRun.LastScreen(output);
		Assert.Contains("/Resource/Language/Germany.unity3d", output);
		Assert.Contains("lb_optionTitle label: Optionen", screen);
		// A language pack brings its own guide textures, which English shows none of.
		Assert.Contains("tex_scroll1 texture: howto_page1", screen);
		Assert.Contains("tex_scrollBtn2 texture: btn_howto_practice", screen);
		Assert.Contains("MessageLabel label: Sprache geändert: Deutsch.", screen);
		Assert.Contains("\"data_opt_country\": \"i:3\"", p.Prefs);
	}

	[Fact]
	public void AFirstStartInAnotherLanguageReturnsHomeFromPracticeWithNoLanguageNotice()
	{
		// English is skipped on first start; after the guide the script plays practice for ten
		// seconds and goes home by the back key and ConfirmButton, where no language notice may
		// show.
		string screen = HostRun.LastScreen(HostRun.Play("wait 1\nclick btn_language1\nwait 6\nclick btn_howtoClose\nwait 3\n"
			+ "click CancelButton\nwait 10\nkey Escape\nkey Escape\nclick ConfirmButton\nwait 4\nscreen\n"));
		Assert.StartsWith("--- screen: Main", screen);
		Assert.DoesNotContain("MessagePopup", screen);
	}

	[Fact]
	public void TheGuideTurnsPagesByButtonsAndSwipesAndCloses()
	{
		string[] s = HostRun.Screens(new Player().Play(Ready + "click btn_howto\nwait 2\nscreen\n"
			+ "click btn_Scroll1\nwait 2\nscreen\n"
			+ "touch 500 300\ndrag 600 300\nuntouch 600 300\nwait 2\nscreen\n"
			+ "touch 600 300\ndrag 500 300\nuntouch 500 300\nwait 2\nscreen\n"
			+ "click btn_howtoClose\nkey Escape\nscreen\n"));
		// btn_Scroll1 moves to page 2, the rightward drag back to page 1 and the leftward drag
		// forward to page 2 again.
		foreach (int i in new[] { 0, 2 }) Assert.Contains("spr_scroll1Dot sprite: howto_scene_on", s[i]);
		foreach (int i in new[] { 1, 3 }) Assert.Contains("spr_scroll2Dot sprite: howto_scene_on", s[i]);
		// Closed: the back key now asks to quit instead of closing the guide.
		Assert.Contains("MessageLabel label: Quit DRAGONICA RUNNER?", s[4]);
	}

	[Fact]
	public void TheGuidesLastButtonStartsPractice()
	{
		// The request's stage 0 and count 0 match the practice run in PracticePlaysForFree.
		string output = new Player().Play(Ready + "click btn_howto\nwait 2\nclick btn_Scroll1\nwait 2\nclick btn_Scroll2\nwait 2\nscreen\n");
		Assert.Contains("\"stage\":0,\"count\":0", output);
		Assert.StartsWith("--- screen: GameMain", HostRun.LastScreen(output));
	}

	[Fact]
	public void ModeSelectMovesByButtonsAndSwipesAndShowsTheBestScoreAndPlaySprites()
	{
		// From Easy, a leftward drag moves to Normal, btn_ModeLeft back to Easy and a rightward
		// drag on to Practice, the mode before Easy.
		string[] s = HostRun.Screens(new Player("data_bestScore", "i:1234567").Play(Ready + "screen\n"
			+ "touch 800 300\ndrag 700 300\nuntouch 700 300\nwait 1\nscreen\n"
			+ "click btn_ModeLeft\nwait 1\nscreen\n"
			+ "touch 700 300\ndrag 800 300\nuntouch 800 300\nwait 1\nscreen\n"));
		Assert.Contains("lb_bestScore label: 1,234,567", s[0]);
		Assert.Contains("btn_play sprite: btn_play\n", s[0]);          // Easy
		Assert.Contains("btn_play sprite: btn_play_2\n", s[1]);        // swiped left: Normal, locked
		Assert.Contains("btn_play sprite: btn_play\n", s[2]);          // left button: Easy
		Assert.Contains("btn_play sprite: btn_play_practice\n", s[3]); // swiped right: Practice
		Assert.DoesNotContain("lb_useHeartCount", s[3]);
	}

	[Fact]
	public void PreRunItemsCostTenOrFifteenHeartsOneAtATime()
	{
		// At 5 hearts the shield is refused and the cost stays at the run's 1; at 15 the shield
		// shows -11 (1 + 10), the dragon replaces it at -16 (1 + 15), and a second dragon click
		// takes it off, back to -1.
		string[] s = HostRun.Screens(new Player().Play(Ready + "click btn_easyShield\nscreen\nclick CancelButton\n"
			+ "message StateManager onReceiveJava EVENT/PUSH/HEART/10\n"
			+ "click btn_easyShield\nscreen\nclick btn_easyDragon\nscreen\nclick btn_easyDragon\nscreen\n"));
		Assert.Contains("MessageLabel label: Not enough hearts. Get free hearts?", s[0]);
		Assert.Contains("lb_useHeartCount label: -1\n", s[0]);
		Assert.Contains("lb_useHeartCount label: -11", s[1]);
		Assert.Contains("lb_useHeartCount label: -16", s[2]);
		Assert.Contains("lb_useHeartCount label: -1\n", s[3]);
	}

	[Fact]
	public void PracticePlaysForFree()
	{
		string output = new Player().Play(Ready + "click btn_ModeLeft\nwait 1\nclick btn_play\nwait 2\nscreen\n");
		Assert.Contains("\"stage\":0,\"count\":0", output);
		// The reply after signal 2 still holds five hearts, where a normal run leaves four.
		Assert.Contains("\"heartCnt\":5", output.Substring(At(output, "\"signal\":2")));
		Assert.StartsWith("--- screen: GameMain", HostRun.LastScreen(output));
	}

	[Fact]
	public void PlayingWithHeartsSpendsOneAndTheReplyLoadsGameMain()
	{
		string output = new Player().Play(Ready + "click btn_play\nwait 2\nscreen\n");
		Assert.Contains("\"stage\":1,\"count\":1", output);
		Assert.Contains("\"heartCnt\":4", output.Substring(At(output, "\"signal\":2")));
		Assert.StartsWith("--- screen: GameMain", HostRun.LastScreen(output));
	}

	[Fact]
	public void PlayingWithoutEnoughHeartsAsksForAReviewThenOffersFreeHearts()
	{
		// 5 + 5 = 10 hearts cover the shield but not the 11 the run needs; the first shortfall
		// asks for a review whose yes opens the store page, the second offers free hearts whose
		// yes creates the placement.
		string output = new Player().Play(Ready + "message StateManager onReceiveJava EVENT/PUSH/HEART/5\n"
			+ "click btn_easyShield\nclick btn_play\nscreen\nclick ConfirmButton\n"
			+ "click btn_play\nscreen\nclick ConfirmButton\n");
		string[] s = HostRun.Screens(output);
		Assert.Contains("MessageLabel label: Enjoying the game? Write a review and get free hearts?", s[0]);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.dragonicarun", output);
		Assert.Contains("MessageLabel label: Not enough hearts. Get free hearts?", s[1]);
		Assert.True(At(output, s[1]) < At(output, "CreatePlacement(FreeHeart)"));
		Assert.DoesNotContain("--- screen: GameMain", output);
	}

	[Fact]
	public void TheBackKeyClosesTheOpenLayerElseAsksToQuitWithTheAdvert()
	{
		// The first Escape closes the option popup, the second asks to quit, and ConfirmButton
		// ends the app, so the third screen is never printed.
		string output = new Player().Play(Ready + "click btn_option\nkey Escape\nscreen\nkey Escape\nscreen\nclick ConfirmButton\nscreen\n");
		string[] s = HostRun.Screens(output);
		Assert.Equal(2, s.Length); // Yes quit before the last screen
		Assert.DoesNotContain("MessagePopup", s[0]);
		Assert.Contains("MessageLabel label: Quit DRAGONICA RUNNER?", s[1]);
		Assert.Contains("ADImage texture: ad_image", s[1]);
		Assert.Contains(": OnApplicationQuit :", output);
	}

	[Fact]
	public void RankAndAchievementButtonsGoThroughSignIn()
	{
		// The sign-in must come before the leaderboard, which comes before the achievements
		// screen.
		string output = HostRun.Play("wait 1\nclick btn_ranking\nframes 3\nclick btn_achievement\nframes 1\n");
		Assert.True(At(output, "Social sign-in") < At(output, "Social.ShowLeaderboardUI"));
		Assert.True(At(output, "Social.ShowLeaderboardUI") < At(output, "Social.ShowAchievementsUI"));
	}

	[Fact]
	public void ANewerServerVersionOffersTheUpdateThatOpensTheStore()
	{
		// Cleared in finally so that later tests see the usual version.
		Environment.SetEnvironmentVariable("GAME_SERVER_VERSION", "16");
		string output;
		try
		{
			output = new Player().Play("wait 2\nscreen\nclick ConfirmButton\nscreen\n");
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_VERSION", null);
		}
		// One screen only: ConfirmButton opens the store, no later screen prints and no bundle is
		// downloaded.
		Assert.Single(HostRun.Screens(output));
		Assert.Contains("MessageLabel label: A new version is available. Update now?", HostRun.LastScreen(output));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.dragonicarun", output);
		Assert.DoesNotContain("AssetBundle load complete", output);
	}

	// ---- rules ----

	[Fact]
	public void ItemsNeedTheirHeartsButPlayingSpendsOneWhateverTheItem()
	{
		// 14 hearts: the shield (10) can be taken, the dragon (15) cannot; 14 covers the run's 11.
		string output = new Player().Play(Ready + "message StateManager onReceiveJava EVENT/PUSH/HEART/9\n"
			+ "click btn_easyShield\nclick btn_easyDragon\nscreen\nclick CancelButton\nclick btn_play\nwait 2\n");
		string screen = HostRun.Screens(output)[0];
		Assert.Contains("lb_useHeartCount label: -11", screen);
		Assert.Contains("MessageLabel label: Not enough hearts. Get free hearts?", screen);
		// count is 1 although the shield was kept, so the request holds one heart whatever items
		// are taken.
		Assert.Contains("\"stage\":1,\"count\":1", output);
	}

	[Fact]
	public void ClearedModesAndStepsDecideWhichModesPlay()
	{
		// Easy cleared in step 1 and step 2 open (stage_num 5): Normal plays in step 1 but is locked in
		// step 2 until Easy of step 2 is cleared.
		Player p = new Player("data_star_1_0", "i:1", "data_stage_num", "i:5", "data_clearStep", "i:2");
		// btn_stepRight shows step 2, where Normal is refused; back in step 1 Normal plays as
		// stage 2.
		string output = p.Play(Ready + "click btn_stepRight\nwait 1\nscreen\nclick btn_ModeRight\nwait 1\nclick btn_play\nscreen\n"
			+ "click CancelButton\nclick btn_stepLeft\nwait 1\nclick btn_play\nwait 2\n");
		string[] s = HostRun.Screens(output);
		Assert.Contains("lb_step2 label: STEP 2", s[0]);
		Assert.Contains("btn_play sprite: btn_play_2\n", s[1]);
		Assert.Contains("MessageLabel label: This mode is locked. Clear the previous mode first.", s[1]);
		Assert.Contains("\"stage\":2,\"count\":1", output);
	}

	[Fact]
	public void ModesWrapAroundBothWays()
	{
		// Every mode open: the scroll ends on Crazy; right wraps to Practice, left back to Crazy.
		Player p = new Player("data_star_1_0", "i:1", "data_star_2_0", "i:1", "data_star_3_0", "i:1", "data_star_4_0", "i:1", "data_stage_num", "i:4");
		string output = p.Play(Ready + "click btn_ModeRight\nwait 1\nscreen\nclick btn_ModeLeft\nwait 1\nclick btn_play\nwait 2\n");
		Assert.Contains("btn_play sprite: btn_play_practice", HostRun.Screens(output)[0]);
		Assert.Contains("\"stage\":5,\"count\":1", output);
	}

	[Fact]
	public void TheSavedLanguageStartsAndSwitchingBackToEnglishDropsThePack()
	{
		string[] s = HostRun.Screens(new Player("data_opt_country", "i:1").Play(Ready + "screen\n"
			+ "click btn_optionGroupOpen\nwait 1\nclick btn_language\nclick btn_language0\nclick btn_languageClose\nwait 2\nscreen\n"));
		// data_opt_country 1 starts in Korean with its guide textures, and a saved language brings
		// no change notice.
		Assert.Contains("lb_optionTitle label: 옵션", s[0]);
		Assert.Contains("tex_scroll1 texture: howto_page1", s[0]);
		Assert.DoesNotContain("MessagePopup", s[0]);
		Assert.Contains("lb_optionTitle label: Options", s[1]);
		Assert.DoesNotContain("tex_scroll1 texture", s[1]);
		Assert.Contains("MessageLabel label: Language changed to English.", s[1]);
	}

	[Fact]
	public void AnItemDroppedByAModeChangeNoLongerCostsItsHearts()
	{
		// 10 hearts: the shield (10) is taken, then dropped by leaving Easy; the run costs 1.
		string output = new Player().Play(Ready + "message StateManager onReceiveJava EVENT/PUSH/HEART/5\n"
			+ "click btn_easyShield\nclick btn_ModeRight\nwait 1\nclick btn_ModeLeft\nwait 1\nclick btn_play\nwait 2\n");
		// Only the run's one heart is asked for, though the shield was taken before the mode
		// change.
		Assert.Contains("\"stage\":1,\"count\":1", output);
	}

	[Fact]
	public void BackHomeAfterARunTheSessionGoesOnAndTheFreeHeartIsHandledOnce()
	{
		// A first play goes into a run, pauses to home, then opens free hearts; the analytics
		// session must not stop and the ready handler must run once.
		string output = HostRun.Play(HostRun.FirstPlay + "click CancelButton\nwait 10\npress btn_pause\nclick btn_home\nclick ConfirmButton\nwait 4\n"
			+ "click btn_heartAdd\nframes 2\n");
		Assert.DoesNotContain("GoogleAnalyticsV3.StopSession", output);
		Assert.Single(Regex.Matches(output, "Handler HandlePlacementContentReady"));
	}

	[Fact]
	public void APopupGoneWithItsSceneLetsTheNextSceneOpenOne()
	{
		// A persistent path is set only if none exists, since this boots the game inside the test
		// process.
		if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", HostRun.NewDevice());
		HostRun.NewProcess();
		UnityEngine.EngineHost.LogSink = line => { };
		Host.Boot("PLATFORM_DRGNCR_AND", "Android");
		Host.Frames(10);
		// A popup is opened on Main, then ResultScene replaces it; IsCreate must be false once the
		// scene that held the popup is gone.
		StateManager.getinstance.CreateMessagePopup("open", null);
		Host.Frames(1);
		UnityEngine.EngineHost.LoadScene("ResultScene");
		// Read before the cleanup below, which resets the engine and restores console logging for
		// other tests.
		bool blocked = MessagePopupComponent.IsCreate;
		HostRun.NewProcess();
		UnityEngine.EngineHost.LogSink = Console.WriteLine;
		// Asserted last so that the engine is reset even when the check fails.
		Assert.False(blocked);
	}
}
