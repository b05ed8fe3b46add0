// Stand-in for the Unity engine's asset loading and storage: Resources (with the text prefab format), AssetBundle (a zip), WWW, Caching, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] exts = { ".prefab", ".xml", ".txt", ".bytes", ".mat", ".ogg", ".wav", ".png" };

		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>
		/// Only files under dataPath/Resources with one of the listed extensions are found, read
		/// from disk on first use, whereas Unity loads assets from the built player's resources.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			var basePath = Path.Combine(Application.dataPath, "Resources", path);
			foreach (var ext in exts)
			{
				var file = basePath + ext;
				if (!type.IsAssignableFrom(TypeFor(ext))) continue;
				if (cache.TryGetValue(file, out var hit) && hit) return hit;
				if (File.Exists(file)) return cache[file] = Make(Path.GetFileName(path), ext, File.ReadAllBytes(file));
			}
			return null;
		}

		internal static string Text(byte[] b)
		{
			var t = Encoding.UTF8.GetString(b);
			return t.Length > 0 && t[0] == '\uFEFF' ? t.Substring(1) : t;
		}
		internal static Type TypeFor(string ext)
		{
			switch (ext)
			{
				case ".prefab": return typeof(GameObject);
				case ".mat": return typeof(Material);
				case ".ogg": case ".wav": return typeof(AudioClip);
				case ".png": return typeof(Texture2D);
				default: return typeof(TextAsset);
			}
		}
		internal static Object Make(string name, string ext, byte[] data)
		{
			var t = TypeFor(ext);
			if (t == typeof(GameObject)) return Prefab(name, Text(data));
			if (t == typeof(Material)) return new Material { name = name };
			if (t == typeof(AudioClip)) return new AudioClip { name = name };
			if (t == typeof(Texture2D)) return new Texture2D { name = name };
			return new TextAsset { name = name, data = data };
		}

		// A prefab file: lines "TypeName" (on the root) or "Child/Path: TypeName", '#' comments. The result is a placeholder asset, not in the scene.
		internal static GameObject Prefab(string name, string text)
		{
			bool was = EngineHost.assetMode;
			EngineHost.assetMode = true;
			try
			{
				var root = new GameObject(name, false) { placeholder = true };
				var added = new List<Component>();
				foreach (var raw in text.Split('\n'))
				{
					var line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					int i = line.IndexOf(':');
					string path = i >= 0 ? line.Substring(0, i).Trim() : "", tn = line.Substring(i + 1).Trim();
					var type = FindType(tn);
					if (type == null) { Debug.LogError("Prefab " + name + ": unknown type " + tn); continue; }
					var go = path.Length == 0 ? root : root.tr.Find(path).go;
					added.Add(go.Find(type, false) ?? go.AddComponent(type));
				}
				foreach (var c in added) EngineHost.FillSceneReferences(c);
				return root;
			}
			finally { EngineHost.assetMode = was; }
		}
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static Type FindType(string n)
		{
			if (types.TryGetValue(n, out var t) && t != null) return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { t = a.GetType(n) ?? a.GetTypes().FirstOrDefault(x => x.Name == n && typeof(Component).IsAssignableFrom(x)); } catch { }
				if (t != null) break;
			}
			return types[n] = t;
		}
	}

	// A bundle is a zip of named assets; an entry's extension gives its type as for Resources.
	public class AssetBundle : Object
	{
		readonly List<(string name, string ext, byte[] data)> entries = new List<(string, string, byte[])>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static AssetBundle FromBytes(byte[] bytes)
		{
			try
			{
				var b = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					foreach (var e in zip.Entries)
					{
						if (e.Name.Length == 0) continue;
						var ms = new MemoryStream();
						using (var s = e.Open()) s.CopyTo(ms);
						b.entries.Add((Path.GetFileNameWithoutExtension(e.Name), Path.GetExtension(e.Name).ToLowerInvariant(), ms.ToArray()));
					}
				return b;
			}
			catch (Exception e) { Debug.LogError("AssetBundle: cannot read bundle: " + e.Message); return null; }
		}
		public bool Contains(string name) => entries.Exists(e => e.name == name);
		public Object Load(string name)
		{
			foreach (var e in entries)
			{
				if (e.name != name) continue;
				var key = e.name + e.ext;
				if (!loaded.TryGetValue(key, out var o) || !o) loaded[key] = o = Resources.Make(e.name, e.ext, e.data);
				return o;
			}
			return null;
		}
		/// <summary>
		/// The argument is ignored: loaded objects are always destroyed, where Unity with false
		/// leaves them alive.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			foreach (var o in loaded.Values) Destroy(o);
			loaded.Clear();
			entries.Clear();
			destroyed = true;
		}
	}

	// Downloads kept by LoadFromCacheOrDownload, one file per url and version under persistentDataPath/Cache.
	public static class Caching
	{
		/// <summary>
		/// Only stored: no download is ever evicted here, unlike Unity, where this caps the cache
		/// size.
		/// </summary>
		public static long maximumAvailableDiskSpace { get; set; }
		internal static string Folder => Path.Combine(Application.persistentDataPath, "Cache");
		internal static string FileFor(string url, int version) =>
			Path.Combine(Folder, new string(url.Select(ch => char.IsLetterOrDigit(ch) || ch == '.' || ch == '-' ? ch : '_').ToArray()) + "_v" + version);
	}

	// Real HTTP on a background task (the hosts game-api.example and cdn.example go to GAME_SERVER_URL), and file:// reads.
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly string _url;
		byte[] _bytes;
		string _error;
		Task task;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			_url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url.Substring(7));
			else task = Task.Run(() => Fetch(Redirect(url), postData, headers));
		}
		WWW(string url, byte[] cached, bool fromCache) { _url = url; _bytes = cached; }

		/// <summary>
		/// Requests to the two named hosts go to the GAME_SERVER_URL base, or a local port when it
		/// is unset, keeping path and query; Unity requests every URL as given.
		/// </summary>
		internal static string Redirect(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out var u) || (u.Host != "game-api.example" && u.Host != "cdn.example")) return url;
			var b = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return (string.IsNullOrEmpty(b) ? "http://127.0.0.1:8780" : b).TrimEnd('/') + u.PathAndQuery;
		}
		void ReadFile(string path)
		{
			if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
			try { _bytes = File.ReadAllBytes(path); }
			catch (Exception) { _error = "Couldn't open file " + path; }
		}
		void Fetch(string url, byte[] post, Hashtable headers)
		{
			try
			{
				var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (post != null) req.Content = new ByteArrayContent(post);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						string k = h.Key.ToString(), v = h.Value?.ToString() ?? "";
						if (k.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
						if (!req.Headers.TryAddWithoutValidation(k, v)) req.Content?.Headers.TryAddWithoutValidation(k, v);
					}
				using (var res = http.Send(req))
				{
					_bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!res.IsSuccessStatusCode) _error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.InnerException?.Message ?? e.Message; }
		}
		// Results block until the request ends, so a run does not depend on network timing.
		internal void Wait() { try { task?.Wait(); } catch { } }

		public string url => _url;
		public string error { get { Wait(); return _error; } }
		public byte[] bytes { get { Wait(); return _bytes ?? new byte[0]; } }
		public string text => Resources.Text(bytes);
		/// <summary>
		/// Always a blank texture named after the file in the URL, where Unity decodes the
		/// downloaded image into it.
		/// </summary>
		public Texture2D texture => new Texture2D { name = Path.GetFileNameWithoutExtension(_url.Split('?')[0]) };
		public AssetBundle assetBundle => bundle ??= error == null && bytes.Length > 0 ? AssetBundle.FromBytes(bytes) : null;
		// Frees the downloaded data; a bundle already taken from it stays loaded.
		public void Dispose() { Wait(); _bytes = null; }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var file = Caching.FileFor(url, version);
			if (File.Exists(file)) return new WWW(url, File.ReadAllBytes(file), true);
			var w = new WWW(url);
			if (w.task != null)
				w.task = w.task.ContinueWith(_ =>
				{
					if (w._error != null || w._bytes == null || w._bytes.Length == 0) return;
					Directory.CreateDirectory(Caching.Folder);
					File.WriteAllBytes(file, w._bytes);
				});
			return w;
		}
	}

	// Kept in a JSON file (key -> "i:12", "f:1.5", "s:text") under Application.persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, string> D
		{
			get
			{
				if (data == null)
					try { data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)); } catch { }
				return data ??= new Dictionary<string, string>();
			}
		}
		internal static void ResetCache() => data = null;
		static void Put(string k, string v) { D[k] = v; Save(); }
		static string Get(string k, char kind) => D.TryGetValue(k, out var v) && v.Length >= 2 && v[0] == kind ? v.Substring(2) : null;
		public static void SetInt(string key, int value) => Put(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Put(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Put(key, "s:" + value);
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => float.TryParse(Get(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true }));
	}
}
