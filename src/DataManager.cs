using UnityEngine;
using System;
using JsonFx.Json;
using Assets.Scripts.Common;
using Assets.Scripts.Model;

/// <summary>
/// The player's saved data (PlayerPrefs under the GameConfig DATA_* keys), the hearts kept in step
/// with the server through WWWHelper, and the results of each run. StateManager makes the one
/// instance in Awake.
/// </summary>
public class DataManager
{
	/// <summary>
	/// Seconds for one heart to refill. Hearts refill one at a time up to HEART_MAX.
	/// </summary>
	private const float HEART_CHARGE_TIME = 600f;
	private const int HEART_MAX = 5;

	/// <summary>
	/// Store ids for the leaderboards (one per stage, + "theme_stage") and the achievements
	/// (+ index), set for each release like the ad unit ids.
	/// </summary>
	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID_";
	private const string ACHIEVEMENT_ID = "YOUR_ACHIEVEMENT_ID_";

	/// <summary>
	/// Achievement index -> the counter key it grows and the count that unlocks it (set for each
	/// release with the ids above). Index 3 is the dragon transform (achievStep3), index 4 the full
	/// turn (achievStep4).
	/// </summary>
	private static readonly string[] ACV_KEYS = { null, GameConfig.DATA_ACV_COMPLETECOUNT, GameConfig.DATA_ACV_ADDSCORE,
		GameConfig.DATA_ACV_TRANSCOUNT, GameConfig.DATA_ACV_ROTATECOUNT, GameConfig.DATA_ACV_USEHEARTCOUNT };
	private static readonly float[] ACV_GOALS = { 0, 10, 100000, 10, 10, 100 };

	private int _heart = 0;
	private float _heartTime = HEART_CHARGE_TIME;
	private bool _waitPlay = false;
	private bool _firstGame;

	public DataManager()
	{
		// A first game is one before any sign-in; GameConf greets it once after signing in.
		_firstGame = firstPlay;

		WWWHelper.OnWWWRequest += onWWWRequest;
	}

	#region User / Option

	public string user_id
	{
		get { return PlayerPrefs.GetString(GameConfig.DATA_USER_ID, string.Empty); }
		set { PlayerPrefs.SetString(GameConfig.DATA_USER_ID, value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// True until the first sign-in has stored a user id: the language popup and the guide.
	/// </summary>
	public bool firstPlay
	{
		get { return user_id == string.Empty; }
	}

	public bool firstGame
	{
		get { return _firstGame; }
		set { _firstGame = value; }
	}

	public bool opt_bgm
	{
		get { return PlayerPrefs.GetInt(GameConfig.DATA_OPT_BGM, 1) == 1; }
		set { PlayerPrefs.SetInt(GameConfig.DATA_OPT_BGM, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public bool opt_effect
	{
		get { return PlayerPrefs.GetInt(GameConfig.DATA_OPT_EFFECT, 1) == 1; }
		set { PlayerPrefs.SetInt(GameConfig.DATA_OPT_EFFECT, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// A Language value; 0 is English.
	/// </summary>
	public int opt_country
	{
		get { return PlayerPrefs.GetInt(GameConfig.DATA_OPT_COUNTRY, (int)Language.English); }
		set { PlayerPrefs.SetInt(GameConfig.DATA_OPT_COUNTRY, value); PlayerPrefs.Save(); }
	}

	public bool getChkReview()
	{
		return PlayerPrefs.GetInt(GameConfig.DATA_CHKREVIEW, 0) == 1;
	}

	public void setChkReview()
	{
		PlayerPrefs.SetInt(GameConfig.DATA_CHKREVIEW, 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Another account signed in (GameConf has already stored its id): its progress starts over
	/// and its hearts come with the next GetHeart reply. The id, options and review flag stay.
	/// </summary>
	public void dataReset()
	{
		PlayerPrefs.DeleteKey(GameConfig.DATA_BEST);
		PlayerPrefs.DeleteKey(GameConfig.DATA_STAGE_NUM);
		PlayerPrefs.DeleteKey(GameConfig.DATA_CLEAR_STEP);
		PlayerPrefs.DeleteKey(GameConfig.DATA_LASTSTAGE);
		for (int theme = (int)GameMode.Practice; theme <= (int)GameMode.Crazy; theme++)
		{
			PlayerPrefs.DeleteKey(GameConfig.DATA_SCORE + theme + "_0");
			PlayerPrefs.DeleteKey(GameConfig.DATA_STAR + theme + "_0");
		}
		for (int i = 1; i < ACV_KEYS.Length; i++)
		{
			PlayerPrefs.DeleteKey(ACV_KEYS[i]);
			PlayerPrefs.DeleteKey(GameConfig.DATA_ACHIEVEMENT + i);
		}
		PlayerPrefs.Save();

		_heart = 0;
		_heartTime = HEART_CHARGE_TIME;
		_waitPlay = false;
		hasIteminvincible = false;
		hasItemDragon = false;
	}

	#endregion

	#region Heart

	public int heart
	{
		get { return _heart; }
	}

	/// <summary>
	/// Seconds until the next heart. Taking time off (MainUIManager, back from the background)
	/// refills at once what that time covers.
	/// </summary>
	public float heartTime
	{
		get { return _heartTime; }
		set { _heartTime = value; timeUpdate(0f); }
	}

	/// <summary>
	/// Seconds until the hearts are full; 0 when they are.
	/// </summary>
	public float getFullLeftTime
	{
		get
		{
			if (_heart >= HEART_MAX) return 0;
			return _heartTime + (HEART_MAX - 1 - _heart) * HEART_CHARGE_TIME;
		}
	}

	/// <summary>
	/// StateManager calls this every frame outside PLAY.
	/// </summary>
	public void timeUpdate(float deltaTime)
	{
		if (_heart >= HEART_MAX)
		{
			_heartTime = HEART_CHARGE_TIME;
			return;
		}
		_heartTime -= deltaTime;
		while (_heartTime <= 0 && _heart < HEART_MAX)
		{
			_heart++;
			_heartTime += HEART_CHARGE_TIME;
		}
		if (_heart >= HEART_MAX) _heartTime = HEART_CHARGE_TIME;
	}

	/// <summary>
	/// The pre-run items taken into the run that is starting (GameConf.beforItem_*); StateManager
	/// charges them on the way home once the run has used them.
	/// </summary>
	public bool hasIteminvincible { get; private set; }
	public bool hasItemDragon { get; private set; }

	/// <summary>
	/// Spends count hearts here and on the server. An empty reason starts a run: the UseHeart
	/// reply then moves the game on. Other reasons (continue, items) only pay.
	/// </summary>
	public int useHeart(int count, string reason)
	{
		Debug.Log("useHeart : " + count + " " + reason);
		if (reason == string.Empty)
		{
			_waitPlay = true;
			hasIteminvincible = GameConf.beforItem_invincible;
			hasItemDragon = GameConf.beforItem_dragon;
			// The first-clear animations belong to the result just shown.
			StateManager.getinstance.lsFirstModeClear = false;
			StateManager.getinstance.lsFirstStepClear = false;
		}
		else if (reason == "use_Iteminvincible")
		{
			hasIteminvincible = false;
		}
		else if (reason == "use_ItemDragon")
		{
			hasItemDragon = false;
		}

		_heart -= count;
		if (_heart < 0) _heart = 0;
		if (count > 0) addCount(5, count);

		WWWHelper.getinstance.useHeart(user_id, count, (int)GameConf.selectMode);
		return _heart;
	}

	/// <summary>
	/// Gives n hearts (rewards, push links) here and on the server; a negative n takes them.
	/// </summary>
	public void addHeart(string reason, int n)
	{
		Debug.Log("addHeart : " + reason + " " + n);
		_heart += n;
		if (_heart < 0) _heart = 0;
		timeUpdate(0f);
		// The server keeps the count too: a negative use gives the hearts there.
		WWWHelper.getinstance.useHeart(user_id, -n, (int)GameConf.selectMode);
	}

	/// <summary>
	/// Asks the server for the hearts; without reFresh WWWHelper drops a call within 28 s of the
	/// last one.
	/// </summary>
	public void refresh(bool reFresh = true)
	{
		WWWHelper.getinstance.getHeart(user_id, reFresh);
	}

	void onWWWRequest(string data)
	{
		HeartApiModel model = JsonReader.Deserialize<HeartApiModel>(data);
		if (model == null) return;

		switch (model.signal)
		{
		case WWWHelper.RESPONSE_CODE_GETHEART:
			setHeart(model.heart);
			break;
		case WWWHelper.RESPONSE_CODE_USEHEART:
			setHeart(model.heart);
			if (_waitPlay)
			{
				// The run that starts now is known to the server by these ticks (PlayResult).
				GameConf.playTicks = model.palyTicks;
				_waitPlay = false;
				StateManager.getinstance.onPresssStart();
			}
			break;
		}
	}

	/// <summary>
	/// The server's count; updateTime ("/Date(ms)/") is when its refill clock last ticked.
	/// </summary>
	void setHeart(HeartModel model)
	{
		if (model == null) return;
		_heart = model.heartCnt;
		if (!string.IsNullOrEmpty(model.updateTime))
			_heartTime = HEART_CHARGE_TIME - PUtil.parseDate(model.updateTime, true);
		else
			_heartTime = HEART_CHARGE_TIME;
		timeUpdate(0f);
	}

	#endregion

	#region Result

	public int bestScore
	{
		get { return PlayerPrefs.GetInt(GameConfig.DATA_BEST, 0); }
	}

	/// <summary>
	/// Stages cleared in order: (step-1)*5 + mode-1 of the next stage to clear.
	/// </summary>
	public int stage_num
	{
		get { return PlayerPrefs.GetInt(GameConfig.DATA_STAGE_NUM, 0); }
	}

	/// <summary>
	/// The highest step open, from 1.
	/// </summary>
	public int clear_step
	{
		get { return PlayerPrefs.GetInt(GameConfig.DATA_CLEAR_STEP, 1); }
	}

	/// <summary>
	/// The stage being played, "theme_stage".
	/// </summary>
	public string currentStage
	{
		get { return PlayerPrefs.GetString(GameConfig.DATA_LASTSTAGE, string.Empty); }
		set { PlayerPrefs.SetString(GameConfig.DATA_LASTSTAGE, value); PlayerPrefs.Save(); }
	}

	public int getStarStage(string stage)
	{
		return PlayerPrefs.GetInt(GameConfig.DATA_STAR + stage, 0);
	}

	/// <summary>
	/// Saves a run. newRec: the score beats the stage's best. starCunt: 1 for a clear (not
	/// Practice). recType: 3 an achievement unlocked, 2 a first clear of the stage, 1 a new record,
	/// 0 none. A clear of the next stage in order opens the next mode or step.
	/// </summary>
	public ResultData setScore(int stageNum, string themeStage, int totalScore, bool success)
	{
		ResultData rd = new ResultData();
		int theme = 0;
		int.TryParse(themeStage.Split('_')[0], out theme);

		WWWHelper.getinstance.playResult(user_id, GameConf.playTicks, stageNum, GameConf.getPlayTime(), success ? 1 : 0, totalScore);

		if (totalScore > PlayerPrefs.GetInt(GameConfig.DATA_SCORE + themeStage, 0))
		{
			rd.newRec = true;
			rd.recType = 1;
			PlayerPrefs.SetInt(GameConfig.DATA_SCORE + themeStage, totalScore);
		}

		if (theme > 0)
		{
			if (totalScore > bestScore) PlayerPrefs.SetInt(GameConfig.DATA_BEST, totalScore);
			if (rd.newRec) Social.ReportScore(totalScore, LEADERBOARD_ID + themeStage, (bool ok) => { Debug.Log("ReportScore : " + ok); });

			if (success)
			{
				rd.starCunt = 1;
				if (getStarStage(themeStage) < rd.starCunt)
				{
					PlayerPrefs.SetInt(GameConfig.DATA_STAR + themeStage, rd.starCunt);
					rd.recType = 2;
				}

				if (stageNum >= stage_num)
				{
					int step = (stageNum + 1) / 5 + 1;
					bool stepClear = step > clear_step;
					PlayerPrefs.SetInt(GameConfig.DATA_STAGE_NUM, stageNum + 1);
					if (stepClear) PlayerPrefs.SetInt(GameConfig.DATA_CLEAR_STEP, step);
					StateManager.getinstance.lsFirstStepClear = stepClear;
					StateManager.getinstance.lsFirstModeClear = !stepClear;
				}
			}

			bool unlocked = addCount(2, totalScore);
			if (success && addCount(1, 1)) unlocked = true;
			if (unlocked) rd.recType = 3;
		}
		PlayerPrefs.Save();
		return rd;
	}

	#endregion

	#region Social

	public void achievStep3(float step)
	{
		addCount(3, step);
	}

	public void achievStep4(float step)
	{
		addCount(4, step);
	}

	public void achievementsShow()
	{
		Social.ShowAchievementsUI();
	}

	public void leaderboardShow(string stage)
	{
		Debug.Log("leaderboardShow : " + LEADERBOARD_ID + stage);
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// Grows achievement index's counter and reports its progress (percent) until it unlocks;
	/// true on the call that unlocks it.
	/// </summary>
	bool addCount(int index, float add)
	{
		float count = PlayerPrefs.GetFloat(ACV_KEYS[index], 0) + add;
		PlayerPrefs.SetFloat(ACV_KEYS[index], count);
		if (PlayerPrefs.GetInt(GameConfig.DATA_ACHIEVEMENT + index, 0) == 1) return false;

		double progress = Math.Min(100.0, count * 100.0 / ACV_GOALS[index]);
		Social.ReportProgress(ACHIEVEMENT_ID + index, progress, (bool ok) => { Debug.Log("ReportProgress : " + ok); });
		if (count < ACV_GOALS[index]) return false;

		PlayerPrefs.SetInt(GameConfig.DATA_ACHIEVEMENT + index, 1);
		return true;
	}

	#endregion
}
