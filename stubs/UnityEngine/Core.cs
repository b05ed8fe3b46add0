// Stand-in for the Unity engine's Time, Input, Screen, Application, Debug, attributes and enums (host-driven, no device).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// The host's clock: EngineHost.Step(dt) advances it.
	public static class Time
	{
		internal static double timeD, realD;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Not smoothed: the same as deltaTime, unlike Unity.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => (float)realD;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Fixed and read-only here, while Unity lets scripts set it, with 0.02 as the default.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realD += dt;
			deltaTime = dt * timeScale;
			timeD += deltaTime;
		}
		internal static void Reset() { timeD = realD = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	// Set by the host; GetKeyDown/Up (and mouse) are true for the one frame after the change.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pendDown = new HashSet<KeyCode>(), pendUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static void SetKey(KeyCode k, bool isDown)
		{
			if (isDown == held.Contains(k)) return;
			if (isDown) { held.Add(k); pendDown.Add(k); } else { held.Remove(k); pendUp.Add(k); }
		}
		public static void SetMouseButton(int b, bool isDown) => SetKey(KeyCode.Mouse0 + b, isDown);
		public static void SetTouches(params Touch[] t) { touchList = t ?? new Touch[0]; }
		internal static void NextFrame()
		{
			down = new HashSet<KeyCode>(pendDown); up = new HashSet<KeyCode>(pendUp);
			pendDown.Clear(); pendUp.Clear();
		}
		internal static void Reset() { held.Clear(); pendDown.Clear(); pendUp.Clear(); down.Clear(); up.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
		public static Touch[] touches => (Touch[])touchList.Clone();
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720, where Unity reports the real screen or window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Application
	{
		static RuntimePlatform? plat;
		static string data, persistent;
		public static RuntimePlatform platform
		{
			get => plat ??= Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
			set => plat = value;
		}
		public static string dataPath => data ??= Env("UNITY_DATA_PATH") ?? Path.Combine(RepoRoot(), "src", "Assets");
		public static string persistentDataPath
		{
			get
			{
				persistent ??= Env("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "runner-standin");
				Directory.CreateDirectory(persistent);
				return persistent;
			}
		}
		static string Env(string n) { var s = Environment.GetEnvironmentVariable(n); return string.IsNullOrEmpty(s) ? null : s; }
		// <repo> is the folder holding src/Assets, found walking up from the current and the program's folder.
		static string RepoRoot()
		{
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return d.FullName;
			return Directory.GetCurrentDirectory();
		}
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always reachable here, whatever the real network state.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Only logs the URL, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => EngineHost.Quit();
		public static void CaptureScreenshot(string filename)
		{
			var p = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(p));
			// Writes an empty file rather than a PNG of the screen as Unity does.
			File.WriteAllBytes(p, new byte[0]);
		}
		// Done at the end of the frame.
		public static void LoadLevel(string name) => EngineHost.pendingLoad = name;
		public static void LoadLevel(int index)
		{
			var n = EngineHost.SceneNames;
			if (n != null && index >= 0 && index < n.Length) LoadLevel(n[index]);
			else Debug.LogError("Level index " + index + " is not in the build.");
		}
	}

	public static class Debug
	{
		static void Out(string prefix, object m) => (EngineHost.LogSink ?? Console.WriteLine)(prefix + (m?.ToString() ?? "Null").Replace("\r", "").Replace("\n", "\\n"));
		public static void Log(object message) => Out("", message);
		public static void LogError(object message) => Out("[Error] ", message);
		public static void LogException(Exception e)
		{
			var at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Out("[Error] ", e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
		}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32, A = 97, N = 110, Y = 121,
		KeypadDivide = 267, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, PageUp = 280, PageDown,
		RightShift = 303, LeftShift, Mouse0 = 323
	}
}
