using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the README's host start as its own process on a command script, against the server stand-in
/// started here on a free port with a copy of the stage data, and gives back what it printed.
/// </summary>
public static class HostRun
{
	public static readonly string Repo = FindRepo();
	public static readonly string Source = Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid().ToString("N"));
	public static readonly int Port = FreePort();

	static HostRun()
	{
		CopyDir(Path.Combine(Repo, "Blue_MapEditor", "Assets", "AssetBundleSource"), Source);
		GameServerHost.Start(Port, Source);
	}

	static string FindRepo()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "src", "Assets"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void CopyDir(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
		foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
	}

	/// <summary>
	/// For the game booted in the test process again: the engine emptied, and the request helper
	/// singleton and its listeners of the game before forgotten (the app starts once in a process).
	/// </summary>
	public static void NewProcess()
	{
		UnityEngine.EngineHost.Reset();
		System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
		typeof(WWWHelper).GetField("s_ins", statics).SetValue(null, null);
		typeof(WWWHelper).GetField("OnWWWRequest", statics).SetValue(null, null);
	}

	/// <summary>A fresh device: an empty folder for PlayerPrefs and the download cache.</summary>
	public static string NewDevice()
	{
		string dir = Path.Combine(Path.GetTempPath(), "runner-device-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>The commands of a first play that picks English and closes the how-to guide (sign-in).</summary>
	public const string FirstPlay = "wait 1\nclick btn_language0\nwait 3\nclick btn_howtoClose\nwait 3\n";

	/// <summary>Runs the host on the script; device keeps PlayerPrefs between runs.</summary>
	public static string Play(string script, string device = null, string platform = "PLATFORM_DRGNCR_AND", string runtime = "Android", string serverUrl = null, params string[] env)
	{
		using (Session host = new Session(device, platform, runtime, serverUrl, env))
		{
			host.Send(script);
			return host.Finish();
		}
	}

	/// <summary>A running host that takes commands as the test goes.</summary>
	public class Session : IDisposable
	{
		readonly Process _process;
		readonly System.Text.StringBuilder _output = new System.Text.StringBuilder();

		public Session(string device = null, string platform = "PLATFORM_DRGNCR_AND", string runtime = "Android", string serverUrl = null, params string[] env)
		{
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + platform + " " + runtime);
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.WorkingDirectory = Repo;
			psi.Environment["GAME_SERVER_URL"] = serverUrl ?? "http://127.0.0.1:" + Port;
			device = device ?? NewDevice();
			psi.Environment["UNITY_PERSISTENT_DATA_PATH"] = device;
			// Each device signs in as its own player, so the server's hearts start at 5 for it.
			psi.Environment["SOCIAL_USER_ID"] = Path.GetFileName(device);
			psi.Environment["UNITY_DATA_PATH"] = Path.Combine(Repo, "src", "Assets");
			for (int i = 0; i + 1 < env.Length; i += 2) psi.Environment[env[i]] = env[i + 1];
			_process = Process.Start(psi);
			_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_output) _output.Append(e.Data).Append('\n'); };
			_process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_output) _output.Append(e.Data).Append('\n'); };
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
		}

		public void Send(string commands)
		{
			_process.StandardInput.Write(commands);
			_process.StandardInput.Flush();
		}

		/// <summary>Waits until the host has printed the text (a screen's end, say) count times.</summary>
		public void WaitFor(string text, int count = 1)
		{
			for (int i = 0; i < 1200; i++)
			{
				lock (_output)
					if (System.Text.RegularExpressions.Regex.Matches(_output.ToString(), System.Text.RegularExpressions.Regex.Escape(text)).Count >= count) return;
				System.Threading.Thread.Sleep(100);
			}
			throw new TimeoutException("host never printed " + text);
		}

		/// <summary>Ends the input, waits for the host to quit and gives back all it printed.</summary>
		public string Finish()
		{
			_process.StandardInput.Close();
			Assert.True(_process.WaitForExit(120000), "host did not end");
			_process.WaitForExit();
			lock (_output) return _output.ToString();
		}

		public void Dispose()
		{
			if (!_process.HasExited) _process.Kill();
			_process.Dispose();
		}
	}

	/// <summary>Every screen print of an output, in order.</summary>
	public static string[] Screens(string output)
	{
		return System.Text.RegularExpressions.Regex.Matches(output, @"--- screen:.*?\n---\n", System.Text.RegularExpressions.RegexOptions.Singleline).Select(m => m.Value).ToArray();
	}

	/// <summary>The last screen print of an output.</summary>
	public static string LastScreen(string output)
	{
		int at = output.LastIndexOf("--- screen:", StringComparison.Ordinal);
		Assert.True(at >= 0, "no screen printed:\n" + output);
		int end = output.IndexOf("\n---\n", at, StringComparison.Ordinal);
		return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
	}
}
