/*
 * Drives the map tool end to end through host scripts, then checks its rules in process. Tool
 * builds a temporary root whose src/Assets and asset-bundle source are symbolic links, so a test
 * can give the tool a private copy of one theme's object-set file and read back what was saved
 * through Saved. Tests that must write to the shared HostRun.Source keep the old text and write it
 * back in finally. GameConf's writable statics are captured in the constructor and restored in
 * Dispose, after the engine is reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using JsonFx.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The map tool (MapTool and its four MTPage_ pages) through the host, then the rules it rests on.
/// The tool reads and saves the object-set files under the folder two above Application.dataPath; each
/// test hands it a folder whose src/Assets is the repo's and whose asset-bundle source is a folder of
/// the test's own, or the fixture server's HostRun.Source where the game must get what was saved.
/// </summary>
public class MapToolTests : IDisposable
{
	/// <summary>
	/// Only static fields that are neither const nor readonly, the ones a test such as ToolOnAPath
	/// can change.
	/// </summary>
	readonly FieldInfo[] conf = typeof(GameConf).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
	readonly object[] confKept;

	public MapToolTests() { confKept = conf.Select(f => f.GetValue(null)).ToArray(); }

	public void Dispose()
	{
		EngineHost.Reset();
		for (int i = 0; i < conf.Length; i++) conf[i].SetValue(null, confKept[i]);
	}

	static string Temp()
	{
		string dir = Path.Combine(Path.GetTempPath(), "maptool-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// For theme 1 this is Map/1/1_0/objectSetdat1_0.txt under source.
	/// </summary>
	static string SetFile(string source, int theme)
	{
		return Path.Combine(source, "Map", theme.ToString(), theme + "_0", "objectSetdat" + theme + "_0.txt");
	}

	/// <summary>An asset-bundle source folder of the test's own, holding a copy of theme's object-set file (none for -1).</summary>
	static string OwnSource(int theme = -1)
	{
		string dir = Temp();
		// With -1 the folder stays empty, so the tool finds no local object-set file.
		if (theme < 0) return dir;
		Directory.CreateDirectory(Path.GetDirectoryName(SetFile(dir, theme)));
		File.Copy(SetFile(HostRun.Source, theme), SetFile(dir, theme));
		return dir;
	}

	/// <summary>Runs the tool on the script with source as its asset-bundle source folder.</summary>
	static string Tool(string script, string source)
	{
		string root = Temp();
		Directory.CreateDirectory(Path.Combine(root, "src"));
		Directory.CreateDirectory(Path.Combine(root, "Blue_MapEditor", "Assets"));
		// The tool looks two folders above Application.dataPath, so these links give it the repo's
		// assets and the chosen source in the layout it expects.
		Directory.CreateSymbolicLink(Path.Combine(root, "src", "Assets"), Path.Combine(HostRun.Repo, "src", "Assets"));
		Directory.CreateSymbolicLink(Path.Combine(root, "Blue_MapEditor", "Assets", "AssetBundleSource"), source);
		// UNITY_DATA_PATH points at the linked assets, so the tool's root becomes this temporary
		// folder rather than the repo.
		return HostRun.Play(script, platform: "PLATFORM_MAPTOOL", runtime: "WindowsEditor", env: new[] { "UNITY_DATA_PATH", Path.Combine(root, "src", "Assets") });
	}

	static List_Object Saved(string source, int theme)
	{
		// The text is trimmed, decrypted with GameConf.privateKey, then parsed as a List_Object.
		return JsonReader.Deserialize<List_Object>(PUtil.Decrypt(File.ReadAllText(SetFile(source, theme)).Trim(), GameConf.privateKey));
	}

	/// <summary>Waits out page 0's download, then loads theme's stage 0 on page 1.</summary>
	static string Load(int theme)
	{
		return "wait 4\ntype txt_theme " + theme + "\ntype txt_stage 0\nclick btn_mapLoad\nwait 1\n";
	}

	// ---- jobs ----

	[Fact]
	public void LoadPageDownloadsTheBundlesThenStageChoiceLoadsTheTypedStageOnReturn()
	{
		string output = Tool("wait 4\ntype txt_theme 1\ntype txt_stage 0\nkey Return\nwait 1\nkey Return\nscreen\n", HostRun.Source);
		// The download message must come before the stage name 1_0, so the stage loads only after
		// the bundles arrive.
		Assert.True(output.IndexOf("AssetBundle load complete") < output.IndexOf("\n1_0\n"), output);
		Assert.Contains("Monster 1 : 1", HostRun.LastScreen(output));
	}

	[Fact]
	public void StageChoiceSaysWhenTheLocalFileIsMissingAndWithTheToggleReadsTheBundle()
	{
		// The first screen, from an empty source, reports no local file and lists no objects;
		// ticking chk_loadType and loading again reads the bundle instead.
		string[] s = HostRun.Screens(Tool(Load(1) + "click btn_showEdit\nscreen\nset MTPage_StageChoice/chk_loadType true\nclick btn_mapLoad\nclick btn_showEdit\nscreen\n", OwnSource()));
		Assert.Contains("ToolCtrl/txt_state label: Not Find Local ItemSet File", s[0]);
		Assert.DoesNotContain("txt_objList", s[0]);
		Assert.Contains("Monster 1 : 1", s[1]);
	}

	[Fact]
	public void MapViewSlidersAndShiftKeypadPlaceTheViewThenGoToTheEditorOrBackToStageChoice()
	{
		string source = OwnSource(1);
		// Holding shift with keypad plus for 14 frames turns the view; Return then opens the
		// editor, where one gold star is placed and saved before going back to stage choice and
		// theme 2.
		string output = Tool(Load(1) + "set sld_horiNavi 0.25\nset sld_vertNavi 0.25\nkeydown LeftShift\nkeydown KeypadPlus\nframes 14\nkeyup KeypadPlus\nkeyup LeftShift\n" +
			"key Return\nclick btn_ResetData\nset list_Object Star Gold\nset list_Align CENTER\ntype txt_count 1\nclick btn_Apply\nclick btn_Save\n" +
			"click btn_MapView\nclick btn_stageChange\ntype txt_theme 2\nkey Return\n", source);
		ObjectInfo group = Saved(source, 1).obj.Single();
		Assert.Equal(0.35f, group.startPoz, 3);
		Assert.Equal(-90, group.rotate);
		Assert.Contains("\n2_0\n", output);
	}

	[Fact]
	public void EditorSavesARowAndAMonsterTheToolReloadsFromTheLocalFileAndTheGameLaysOut()
	{
		string file = SetFile(HostRun.Source, 1);
		string kept = File.ReadAllText(file);
		try
		{
			// The view is slid to 0.1 and the layout cleared, then two groups are applied: eight
			// gold stars in a line with a curve of 90, and after btn_ResetList one type 0 monster
			// in the centre.
			string saving = Tool(Load(1) + "set sld_horiNavi 0.1\nclick btn_showEdit\nclick btn_ResetData\n" +
				"set list_Object Star Gold\nset list_Align LINER\ntype txt_count 8\ntype txt_curve 90\nclick btn_Apply\n" +
				"click btn_ResetList\nset list_Object Monster Type 0\nset list_Align CENTER\ntype txt_count 1\nclick btn_Apply\nclick btn_Save\nscreen\n", HostRun.Source);
			Assert.Contains("ToolCtrl/txt_state label: Save Complete!!", HostRun.LastScreen(saving));
			Assert.Equal(new[] { "LINER 8 STAR_GOLD", "CENTER 1 MONSTER_0" }, Saved(HostRun.Source, 1).obj.Select(g => g.type + " " + g.cunt + " " + string.Join(",", g.oderList)));

			// A second run on the same file checks that the tool reloads both saved groups, in
			// order, from the local file.
			string screen = HostRun.LastScreen(Tool(Load(1) + "click btn_showEdit\nclick list_Data\nscreen\n", HostRun.Source));
			Assert.Contains("Star Gold : 8", screen);
			Assert.Contains("Monster 0 : 1", screen);
			Assert.Contains("Label label: [ 0 ]  STAR_GOLD\nMTPage_Editor/list_Data/Drop-down List/Label label: [ 1 ]  MONSTER_0", screen);

			// Easy's stage (1_0) as served holds no stone statue (MONSTER_0): the saved one comes into play.
			Assert.Contains("T0 Obj::Update attck invoke", HostRun.Play(HostRun.FirstPlay + "click btn_play\nwait 8\n"));
		}
		finally
		{
			// HostRun.Source is shared with the fixture server and the other tests, so the
			// original text is written back even on failure.
			File.WriteAllText(file, kept);
		}
	}

	[Fact]
	public void EditorDataListShowsTheTickedKindsAndDeletesThePickedGroup()
	{
		string[] s = HostRun.Screens(Tool(Load(1) + "click btn_showEdit\nclick chk_Item\nclick chk_Obs\nclick list_Data\nscreen\n" +
			"set list_Data [ 3 ]  MONSTER_1\nclick btn_Delete\nscreen\n", HostRun.Source));
		// Only groups 1 and 3 are listed, so the bracketed numbers are places in the whole layout,
		// not in the filtered list.
		Assert.Equal(new[] { "[ 1 ]  STAR_GOLD", "[ 3 ]  MONSTER_1" }, Regex.Matches(s[0], @"Drop-down List/Label label: (.*)").Select(m => m.Groups[1].Value));
		Assert.Contains("txt_addList label: MONSTER_1", s[1]);
		Assert.Contains("Monster 1 : 0", s[1]);
		Assert.DoesNotContain("Drop-down List", s[1]);
	}

	[Fact]
	public void EditorResetAsksFirstAfterAnEditThenNKeepsAndYClearsTheLayout()
	{
		// One group is applied so that reset has unsaved work to ask about; N keeps it and a
		// second reset with Y clears it.
		string[] s = HostRun.Screens(Tool(Load(1) + "click btn_showEdit\nset list_Object Star Gold\nset list_Align CENTER\ntype txt_count 1\nclick btn_Apply\n" +
			"click btn_ResetData\nscreen\nkey N\nscreen\nclick btn_ResetData\nkey Y\nscreen\n", HostRun.Source));
		Assert.Contains("txt_state label: Don't Data Save! Countinue (Y/N)", s[0]);
		Assert.DoesNotContain("txt_state", s[1]);
		// The loaded stage already holds one gold star, so keeping the applied one makes two.
		Assert.Contains("Star Gold : 2", s[1]);
		Assert.Contains("Coin Gold : 0   //   Coin Silver : 0", s[2]);
		Assert.Contains("Star Gold : 0", s[2]);
	}

	[Fact]
	public void EditorDistanceMoveAndRotateShiftTheViewTheNextGroupIsPlacedAt()
	{
		string source = OwnSource(0);
		// The monster at index 3 is picked and Distance sets the view back from it before the
		// first apply; Move goes 10 units on and Rotate 45 degrees before the second apply.
		Tool(Load(0) + "click btn_showEdit\nset list_Data [ 3 ]  MONSTER_0\nclick btn_Distance\nclick btn_Apply\n" +
			"type txt_moveDistance 10\nclick btn_Move\ntype txt_rotateDistance 45\nclick btn_Rotate\nclick btn_Apply\nclick btn_Save\n", source);
		ObjectInfo[] g = Saved(source, 0).obj.ToArray();
		// The five groups of theme 0's stage 0 plus the two applied here, which are therefore at
		// indexes 5 and 6.
		Assert.Equal(7, g.Length);
		// Distance: back from the statue at 0.55 to where its shot meets the runner; Move: 10 units on.
		Assert.Equal(0.39f, g[5].startPoz, 2);
		Assert.InRange(g[6].startPoz - g[5].startPoz, 0.07f, 0.08f);
		Assert.Equal(-360, g[5].rotate);
		Assert.Equal(-45, g[6].rotate);
	}

	// ---- rules ----

	[Fact]
	public void SavingAnEmptyLayoutIsRefusedAndLeavesTheFile()
	{
		string source = OwnSource(1);
		string before = File.ReadAllText(SetFile(source, 1));
		// Reset empties the layout, so Save has nothing to write.
		string screen = HostRun.LastScreen(Tool(Load(1) + "click btn_showEdit\nclick btn_ResetData\nclick btn_Save\nscreen\n", source));
		Assert.Contains("ToolCtrl/txt_state label: Missing Save Data", screen);
		Assert.Equal(before, File.ReadAllText(SetFile(source, 1)));
	}

	static MapTool ToolOnAPath()
	{
		EngineHost.Reset();
		// A straight path of three points 10 units apart along z, enough for the view setters to
		// work against.
		GameConf.path = new[] { Vector3.zero, new Vector3(0, 0, 10), new Vector3(0, 0, 20) };
		return new GameObject("ToolCtrl").AddComponent<MapTool>();
	}

	[Theory]
	[InlineData(-10f, 350f)]
	[InlineData(370f, 10f)]
	[InlineData(360f, 360f)]
	public void RoteViewWrapsOnceInto0To360(float set, float view)
	{
		MapTool tool = ToolOnAPath();
		tool.RoteView = set;
		Assert.Equal(view, tool.RoteView);
	}

	[Fact]
	public void SlideViewClampsToThePath()
	{
		MapTool tool = ToolOnAPath();
		// Values past either end are clamped into 0..1.
		tool.SlideView = 1.5f;
		Assert.Equal(1f, tool.SlideView);
		tool.SlideView = -0.2f;
		Assert.Equal(0f, tool.SlideView);
	}

	[Fact]
	public void EditorAppliesALineWhoseCurveFieldIsLeftEmptyAsAStraightOne()
	{
		// type txt_curve with no text leaves the field empty; the line still goes in, eight stars
		// added to the stage's one.
		string screen = HostRun.LastScreen(Tool(Load(1) + "click btn_showEdit\nset list_Object Star Gold\nset list_Align LINER\ntype txt_count 8\ntype txt_curve\nclick btn_Apply\nscreen\n", HostRun.Source));
		Assert.Contains("Star Gold : 9", screen);
	}

	[Fact]
	public void ACircleOfWideObstaclesEndsWhenItsTurnIsFull()
	{
		// An obstacle of type 1 takes 30 degrees: twelve fill the circle.
		string screen = HostRun.LastScreen(Tool(Load(1) + "click btn_showEdit\nclick btn_ResetData\nset list_Object Obstacle Type 1\nset list_Align CIRCLE\ntype txt_count 1\nclick btn_Apply\nscreen\n", HostRun.Source));
		// At 30 degrees each, 360 / 30 gives the 12 obstacles that close the circle.
		Assert.Contains("Obs 1 : 12", screen);
	}

	/// <summary>The tool booted in this process on the fixture server, with theme's stage 0 loaded.</summary>
	static MapManager ToolHere(int theme)
	{
		// Reading HostRun.Port runs its static setup, which copies the stage data and starts the
		// server before the tool boots against it.
		Assert.True(HostRun.Port > 0);
		HostRun.NewProcess();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + HostRun.Port);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", HostRun.NewDevice());
		Host.Boot("PLATFORM_MAPTOOL", "WindowsEditor");
		// Runs the same commands Load gives the host, one line at a time, with their output thrown
		// away.
		foreach (string line in Load(theme).Split('\n')) Host.Run(line, TextWriter.Null);
		// MapManager is a private instance field of MapTool, read by reflection from the ToolCtrl
		// object.
		return (MapManager)typeof(MapTool).GetField("MapManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("ToolCtrl").GetComponent<MapTool>());
	}

	/// <summary>
	/// The name of the main texture on the first MeshRenderer under the named road object.
	/// </summary>
	static string Tex(string road) { return GameObject.Find(road).GetComponentInChildren<MeshRenderer>().material.GetTexture("_MainTex").name; }

	[Fact]
	public void EachRoadShowsItsOwnTexturesInBothModesAndAnotherStageLeavesNoneOfTheOldMap()
	{
		string file = Path.Combine(HostRun.Source, "Map", "3", "3_0", "map3_0.xml");
		string kept = File.ReadAllText(file);
		MapManager map;
		try
		{
			// The road entry at z 70 is renamed from road_3 to road_4 so that the two renders must
			// show different textures.
			File.WriteAllText(file, kept.Replace("road_3\" position=\"0,0,70", "road_4\" position=\"0,0,70"));
			map = ToolHere(3);
			Assert.Equal(new[] { "road_3", "road_4" }, new[] { Tex("road_render_0"), Tex("road_render_1") });
			map.ChangeMapRenderMaterial(true);
			Assert.Equal(new[] { "road_3", "road_4" }, new[] { Tex("road_render_0"), Tex("road_render_1") });
		}
		finally
		{
			File.WriteAllText(file, kept);
		}
		// This runs after finally, so the stage file already holds its kept text again before
		// theme 2 is loaded.
		foreach (string line in "click btn_stageChange\ntype txt_theme 2\nkey Return\nwait 1".Split('\n')) Host.Run(line, TextWriter.Null);
		// Theme 2's fog: the fog table is filled again for the new stage.
		Assert.Equal(new Color(0.654f, 0.553f, 0.337f), RenderSettings.fogColor);
		// Every entry left in the three private lists must still hold a live GameObject, so none
		// of them points at the old map's objects.
		foreach (string list in new[] { "_colliderList", "_mapRenderList", "_decoObjectList" })
			Assert.All((System.Collections.Generic.List<MapObjectInfo>)typeof(MapManager).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map), i => Assert.True(i.GameObject != null, list));
	}

	[Fact]
	public void AStageReadsItsDotDecimalsInACommaDecimalLocale()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German culture writes decimals with a comma, so a parse that followed the current
		// culture would misread the stage's dotted numbers.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			ToolHere(1);
			Assert.Equal(1.3f, GameObject.Find("map_collider/1").transform.position.x, 3);
			Assert.Equal(0.8f, ((Light)UnityEngine.Object.FindObjectOfType(typeof(Light))).intensity, 3);
		}
		finally
		{
			// Put back whatever happens, since later tests run in the same process.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}
}
