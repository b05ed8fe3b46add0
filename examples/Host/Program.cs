// The host start: plays the engine's part for the game's scripts on the engine stand-in (stubs/UnityEngine).
// It builds each scene's objects as the scenes hold them, pumps frames on its own clock, reads commands
// from standard input (one a line) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 30f;
	public static readonly string[] Scenes = { "Start", "Main", "GameMain", "ResultScene", "MapTool" };

	public static int Main(string[] args)
	{
		Boot(args.Length > 0 ? args[0] : "PLATFORM_DRGNCR_AND", args.Length > 1 ? args[1] : null);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			try { Run(line, Console.Out); }
			catch (Exception e) { Console.WriteLine("host: " + e.Message); }
		}
		if (!EngineHost.QuitRequested) EngineHost.Quit();
		return 0;
	}

	/// <summary>Sets the platform and loads level 0, as the engine does when the app starts.</summary>
	public static void Boot(string platformType, string runtimePlatform)
	{
		PlatformSwitch.PlatformType type = (PlatformSwitch.PlatformType)Enum.Parse(typeof(PlatformSwitch.PlatformType), platformType);
		if (runtimePlatform == null)
			runtimePlatform = type == PlatformSwitch.PlatformType.PLATFORM_MAPTOOL ? "WindowsEditor" : "Android";
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), runtimePlatform);
		EngineHost.SceneNames = Scenes;
		EngineHost.SceneBuilder = name => BuildScene(name, type);
		EngineHost.LoadScene(Scenes[0]);
	}

	static GameObject Add(string name, string tag, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		foreach (Type t in components)
			EngineHost.FillSceneReferences(go.AddComponent(t));
		return go;
	}

	/// <summary>The objects each scene holds: the game's scripts, the camera and the interface root.</summary>
	public static void BuildScene(string name, PlatformSwitch.PlatformType type)
	{
		switch (name)
		{
		case "Start":
			GameObject ps = new GameObject("PlatformSwitch");
			ps.AddComponent<PlatformSwitch>().platformType = type;
			EngineHost.FillSceneReferences(ps.GetComponent<PlatformSwitch>());
			Add("PlatformCallbacksObj", null, typeof(PlatformCallbacks));
			break;
		case "Main":
			Add("UIRoot", null, typeof(UIRoot));
			Add("Main Camera", "MainCamera", typeof(Camera), typeof(AudioSource));
			Add("StateManager", null, typeof(StateManager), typeof(AudioSource));
			MainUIManager menu = Add("MainUIManager", null, typeof(MainUIManager)).GetComponent<MainUIManager>();
			// Hidden in the scene until the code opens them.
			foreach (GameObject hidden in new[] { menu.MainUI.go_languagePopup, menu.MainUI.go_optionPopup, menu.HowtoUI.pn_howto.gameObject,
				menu.MainUI.tex_loadingLogo2.gameObject, menu.MainUI.tex_loadingLogo3.gameObject, menu.MainUI.spr_touchProhibition })
				hidden.SetActive(false);
			break;
		case "GameMain":
			Add("UIRoot", null, typeof(UIRoot));
			Add("ModeImage", null).AddComponent<UISprite>();
			Add("Main Camera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(CameraControl));
			// The runner's body: the pickups fly to its collider, a fall switches its rigidbody.
			Add("Player", "Player", typeof(Rigidbody), typeof(SphereCollider), typeof(PlayerControl));
			// GameCtrl starts first: GameUIManager's loading bar asks it at once whether the map is loaded.
			Add("GameCtrl", null, typeof(GameCtrl));
			GameUIManager.GameUIBinder g = Add("gameUI", "gameUI", typeof(GameUIManager)).GetComponent<GameUIManager>().gameUI;
			g.go_navigation.AddComponent<RunNavigation>();
			// As the scene holds them: the pause group switched off under go_pause (pause turns it on), the
			// continue popup with its video prompt and the result panel hidden, the pre-run item button and
			// the stunt gauge hidden until the code shows them.
			Group(g.go_pause, g.spr_pauseBack, g.lb_pause, g.lb_pauseDiscription, g.btn_play);
			Group(g.go_continueUnityAd, g.btn_continueUnityAd, g.btn_continueCancel, g.lb_continueUnityAd);
			Group(g.go_continuePlay, g.btn_continue, g.btn_continueClose, g.spr_continueBar, g.spr_continueBarEffect, g.lb_continueDesc, g.lb_continueheart, g.go_continueUnityAd);
			Group(g.go_result, g.spr_clear, g.spr_fail, g.tex_resultBack, g.spr_mode, g.lb_resultStep, g.lb_resultScore, g.lb_starScore, g.lb_flagScore,
				g.spr_starL, g.spr_starM, g.spr_starR, g.spr_newRecord, g.btn_share, g.btn_rank, g.btn_btn_retryAndNext, g.btn_unityAd, g.lb_heartRewardCount, g.go_clearEffect);
			foreach (UIWidget off in new UIWidget[] { g.spr_pauseBack, g.lb_pause, g.lb_pauseDiscription, g.btn_play, g.btn_home, g.btn_btn_retryAndNext,
				g.spr_shareCharacter, g.spr_shareLogo, g.spr_shareText, g.spr_shareBorderLeft, g.spr_shareBorderRight })
				off.enabled = false;
			foreach (GameObject hidden in new[] { g.go_continuePlay, g.go_continueUnityAd, g.go_result, g.spr_newRecord.gameObject, g.btn_share.gameObject,
				g.btn_rank.gameObject, g.tex_resultBack.gameObject, g.go_clearEffect, g.btn_item, g.spr_itemIcon.gameObject, g.go_rotate })
				hidden.SetActive(false);
			break;
		case "MapTool":
			Add("UIRoot", null, typeof(UIRoot));
			Add("Main Camera", "MainCamera", typeof(Camera), typeof(AudioSource));
			GameObject target = Add("Target", null);
			new GameObject("marker").AddComponent<MeshRenderer>().transform.parent = target.transform;
			Add("ToolCtrl", null, typeof(MapTool));
			Add("MTPage_Load", null, typeof(MTPage_Load));
			MTPage_StageChoice choice = Add("MTPage_StageChoice", null, typeof(MTPage_StageChoice)).GetComponent<MTPage_StageChoice>();
			// The theme and stage labels are those of the page's two input fields.
			choice.txt_theme.gameObject.AddComponent<UIInput>().label = choice.txt_theme;
			choice.txt_stage.gameObject.AddComponent<UIInput>().label = choice.txt_stage;
			Add("MTPage_MapView", null, typeof(MTPage_MapView));
			MTPage_Editor editor = Add("MTPage_Editor", null, typeof(MTPage_Editor)).GetComponent<MTPage_Editor>();
			editor.list_Data = Add("list_Data", null, typeof(UIPopupListScroll)).GetComponent<UIPopupListScroll>();
			editor.list_Data.transform.parent = editor.transform;
			// The order label starts at its prompt; the count, arc and curve fields at 0 (parsed even when hidden).
			editor.txt_addList.text = "Item Order";
			foreach (UIInput field in new[] { editor.txt_count, editor.txt_arc, editor.txt_curve }) field.value = "0";
			// The four filter boxes start ticked, as the list's filter starts with all four words.
			foreach (UIToggle box in new[] { editor.chk_Star, editor.chk_Item, editor.chk_Monster, editor.chk_Obs }) box.value = true;
			// The stage build runs its coroutines on GameCtrl; the tool's scene holds one, switched off.
			Add("GameCtrl", null, typeof(GameCtrl)).GetComponent<GameCtrl>().enabled = false;
			break;
		}
	}

	static void Group(GameObject parent, params object[] members)
	{
		foreach (object m in members)
			(m as GameObject ?? ((Component)m).gameObject).transform.parent = parent.transform;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
			EngineHost.Step(FrameTime);
	}

	public static void Seconds(float s)
	{
		Frames((int)Math.Ceiling(s / FrameTime));
	}

	/// <summary>An active object by its name or its path from the root.</summary>
	public static GameObject Find(string name)
	{
		List<GameObject> all = EngineHost.SceneObjects().Where(g => g && g.activeInHierarchy).ToList();
		return all.LastOrDefault(g => EngineHost.PathOf(g) == name) ?? all.LastOrDefault(g => g.name == name);
	}

	static Vector2 Point(string[] w)
	{
		return new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
	}

	static void SendTouch(TouchPhase phase, Vector2 at)
	{
		Input.mousePosition = new Vector3(at.x, at.y, 0);
		if (phase == TouchPhase.Began) Input.SetMouseButton(0, true);
		if (phase == TouchPhase.Ended) Input.SetMouseButton(0, false);
		Touch t = new Touch();
		t.fingerId = 0;
		t.phase = phase;
		t.position = at;
		Input.SetTouches(t);
		Frames(1);
		if (phase == TouchPhase.Ended) Input.SetTouches();
	}

	/// <summary>Runs one command line.</summary>
	public static void Run(string line, TextWriter output)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		string[] xy = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
		case "frames": Frames(int.Parse(arg)); break;
		case "wait": Seconds(float.Parse(arg, CultureInfo.InvariantCulture)); break;
		case "click": Target(arg).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); Frames(1); break;
		case "press": Target(arg).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); Frames(1); break;
		case "release": Target(arg).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); Frames(1); break;
		case "key": Input.SetKey(Key(arg), true); Frames(1); Input.SetKey(Key(arg), false); Frames(1); break;
		case "keydown": Input.SetKey(Key(arg), true); Frames(1); break;
		case "keyup": Input.SetKey(Key(arg), false); Frames(1); break;
		case "touch": SendTouch(TouchPhase.Began, Point(xy)); break;
		case "drag": SendTouch(TouchPhase.Moved, Point(xy)); break;
		case "untouch": SendTouch(TouchPhase.Ended, Point(xy)); break;
		case "type": string[] f = arg.Split(new[] { ' ' }, 2); Target(f[0]).GetComponent<UIInput>().value = f.Length > 1 ? f[1] : ""; Frames(1); break;
		case "set": string[] v = arg.Split(new[] { ' ' }, 2); SetValue(Target(v[0]), v.Length > 1 ? v[1] : ""); Frames(1); break;
		case "focus": EngineHost.Focus(arg != "lost"); Frames(1); break;
		case "message": string[] m = arg.Split(new[] { ' ' }, 3); Target(m[0]).SendMessage(m[1], m.Length > 2 ? m[2] : ""); Frames(1); break;
		case "screen": PrintScreen(output); break;
		case "quit": EngineHost.Quit(); break;
		default: output.WriteLine("host: unknown command " + w[0]); break;
		}
	}

	/// <summary>Picks a popup list item, moves a slider or bar, ticks a check box or fills a field, as a player would.</summary>
	static void SetValue(GameObject go, string value)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is UIPopupList list) list.value = value;
			else if (c is UIProgressBar bar) bar.value = float.Parse(value, CultureInfo.InvariantCulture);
			else if (c is UIToggle toggle) toggle.value = bool.Parse(value);
			else if (c is UIInput input) input.value = value;
		}
	}

	static string Shown(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
	}

	static string SpriteShown(UISprite s)
	{
		string fill = s.fillAmount < 1 ? "fill " + s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "";
		if (string.IsNullOrEmpty(s.spriteName)) return fill == "" ? null : "sprite: " + fill;
		return "sprite: " + s.spriteName + (fill == "" ? "" : " " + fill);
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static GameObject Target(string name)
	{
		GameObject go = Find(name);
		if (go == null) throw new Exception("no active object " + name);
		return go;
	}

	/// <summary>Prints the active, enabled widgets: label texts, sprite and texture names (and how full a partly filled
	/// sprite is, e.g. a progress bar), by object path.</summary>
	public static void PrintScreen(TextWriter output)
	{
		output.WriteLine("--- screen: " + Application.loadedLevelName);
		foreach (GameObject go in EngineHost.SceneObjects())
		{
			if (!go || !go.activeInHierarchy) continue;
			foreach (UIWidget w in go.GetComponents<UIWidget>())
			{
				if (!w.enabled) continue;
				string shown = w is UILabel ? "label: " + ((UILabel)w).text
					: w is UISprite ? SpriteShown((UISprite)w)
					: w is UITexture && ((UITexture)w).mainTexture != null ? "texture: " + ((UITexture)w).mainTexture.name : null;
				if (shown != null && shown != "label: ") output.WriteLine(EngineHost.PathOf(go) + " " + shown);
			}
		}
		// The run's 3D view, which has no widgets: where its camera stands and how it is turned (roll follows steering).
		Camera cam = Camera.main;
		if (cam != null && cam.GetComponent<CameraControl>() != null)
			output.WriteLine(EngineHost.PathOf(cam.gameObject) + " camera: position " + Shown(cam.transform.position) + " rotation " + Shown(cam.transform.eulerAngles));
		output.WriteLine("---");
	}
}
