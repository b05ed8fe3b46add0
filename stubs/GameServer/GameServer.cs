// Stand-in for the game's API server (http://game-api.example/ApiService/service/...) and its download
// server (https://cdn.example/Resource/...), on http://127.0.0.1:<GAME_SERVER_PORT>/.
// Hearts are kept per player id in memory; bundles are zips built on the fly from the source folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class GameServerHost
{
    const int MaxHearts = 5;
    // One heart comes back every 600 s, as DataManager.HEART_CHARGE_TIME counts it.
    const long HeartMs = 600 * 1000L;
    // The folders whose files make one bundle each, named after the folder.
    static readonly string[] FolderBundles = { "Collider", "Render", "Environment", "Texture" };

    class Player { public int Count = MaxHearts; public long UpdateMs; }

    static readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
    static HttpListener _listener;
    static string _source;

    public static int Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : 8780;
        Start(port, Environment.GetEnvironmentVariable("GAME_SERVER_SOURCE"));
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ serving " + _source);

        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
        stop.Wait();
        Stop();
        Console.WriteLine("GameServer stopped");
        return 0;
    }

    public static void Start(int port, string sourceDir)
    {
        Stop();
        _source = Path.GetFullPath(string.IsNullOrEmpty(sourceDir) ? DefaultSource() : sourceDir);
        _listener = new HttpListener();
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        HttpListener listener = _listener;
        new Thread(() => Loop(listener)) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public static void Stop()
    {
        if (_listener == null) return;
        try { _listener.Close(); } catch { }
        _listener = null;
    }

    // <repo>/Blue_MapEditor/Assets/AssetBundleSource, <repo> being the folder holding src/Assets.
    static string DefaultSource()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets")))
                    return Path.Combine(d.FullName, "Blue_MapEditor", "Assets", "AssetBundleSource");
        return Path.Combine(Directory.GetCurrentDirectory(), "Blue_MapEditor", "Assets", "AssetBundleSource");
    }

    static void Loop(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch { return; }
            ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        string method = ctx.Request.HttpMethod, path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
        string body = "", note;
        int status = 200;
        byte[] reply;
        string type = "application/json";
        try
        {
            if (ctx.Request.HasEntityBody)
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string json = method == "POST" && path.StartsWith("/ApiService/service/") ? Api(path.Substring(20), body) : null;
            if (json != null)
            {
                reply = Encoding.UTF8.GetBytes(json);
                note = body + " -> " + json;
            }
            else
            {
                reply = method == "GET" && path.StartsWith("/Resource/") ? Resource(path.Substring(10)) : null;
                type = "application/octet-stream";
                if (reply == null) { status = 404; reply = Encoding.UTF8.GetBytes("not found"); type = "text/plain"; }
                note = reply.Length + " bytes";
            }
        }
        catch (Exception e)
        {
            status = 500;
            reply = Encoding.UTF8.GetBytes(e.Message);
            type = "text/plain";
            note = e.GetType().Name + ": " + e.Message;
        }
        Console.WriteLine(method + " " + path + " " + status + " " + note);
        try
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = reply.Length;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }
        catch { }
    }

    // ---- API ----

    static string Api(string service, string body)
    {
        JsonElement req = default;
        if (!string.IsNullOrWhiteSpace(body)) req = JsonDocument.Parse(body).RootElement;
        string id = Str(req, "id");
        switch (service)
        {
            case "GetHeart":
                lock (_players) return Serialize(new { signal = 1, heart = Heart(Refill(id)) });
            case "UseHeart":
                lock (_players)
                {
                    Player pl = Refill(id);
                    int count = (int)Num(req, "count");
                    // Not enough hearts: the count stays as it is and the game sees it did not go down.
                    // A negative count gives hearts (DataManager.addHeart).
                    if (count <= pl.Count)
                    {
                        if (pl.Count >= MaxHearts && pl.Count - count < MaxHearts) pl.UpdateMs = NowMs();
                        pl.Count -= count;
                    }
                    return Serialize(new { signal = 2, heart = Heart(pl), palyTicks = DateTime.UtcNow.Ticks });
                }
            case "PlayResult":
                return Serialize(new { signal = 4 });
            case "Version":
                return Serialize(new { signal = 3, fileModel = FileList() });
        }
        return null;
    }

    static string Serialize(object o) { return JsonSerializer.Serialize(o); }

    static string Str(JsonElement e, string name)
    {
        if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(name, out JsonElement v)) return "";
        return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
    }

    static long Num(JsonElement e, string name) { long.TryParse(Str(e, name), out long n); return n; }

    static long NowMs() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

    // A new id starts full. Below the maximum one heart comes back every heart interval, counted from
    // updateTime, which then moves on by the hearts given; at the maximum the clock stands at now.
    static Player Refill(string id)
    {
        long now = NowMs();
        if (!_players.TryGetValue(id, out Player pl)) _players[id] = pl = new Player { UpdateMs = now };
        if (pl.Count >= MaxHearts) { pl.UpdateMs = now; return pl; }
        long step = HeartMs, n = (now - pl.UpdateMs) / step;
        if (n <= 0) return pl;
        pl.Count = (int)Math.Min(MaxHearts, pl.Count + n);
        pl.UpdateMs = pl.Count >= MaxHearts ? now : pl.UpdateMs + n * step;
        return pl;
    }

    static object Heart(Player pl) { return new { heartCnt = pl.Count, updateTime = "/Date(" + pl.UpdateMs + ")/" }; }

    static List<object> FileList()
    {
        string version = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION");
        var list = new List<object>();
        foreach (string f in new[] { "version", "UADCount_3_5_40", "UADReward_3", "ClearReward_0_1_1_2_2_3" })
            list.Add(new { file = f, version = f == "version" ? (string.IsNullOrEmpty(version) ? "15" : version) : "1", size = 0, url = "" });
        foreach (var b in Bundles())
        {
            byte[] zip = Zip(b.Value);
            list.Add(new { file = b.Key, version = Hash(b.Value).ToString(), size = zip.Length, url = "Android/" + b.Key + ".unity3d" });
        }
        return list;
    }

    // ---- download ----

    // Bundle name -> its files: each file under Map/ is a bundle named after it (map<t>_<s>, objectSetdat<t>_<s>);
    // each folder of FolderBundles is one bundle.
    static SortedDictionary<string, List<string>> Bundles()
    {
        var bundles = new SortedDictionary<string, List<string>>(StringComparer.Ordinal);
        foreach (string f in Files(Path.Combine(_source, "Map")))
            bundles[Path.GetFileNameWithoutExtension(f)] = new List<string> { f };
        foreach (string folder in FolderBundles)
        {
            List<string> files = Files(Path.Combine(_source, folder));
            if (files.Count > 0) bundles[folder] = files;
        }
        return bundles;
    }

    static List<string> Files(string dir)
    {
        if (!Directory.Exists(dir)) return new List<string>();
        return Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
            .Where(f => !f.EndsWith(".meta") && !Path.GetFileName(f).StartsWith("."))
            .OrderBy(f => f, StringComparer.Ordinal).ToList();
    }

    static byte[] Resource(string rest)
    {
        if (rest.StartsWith("Android/") && rest.EndsWith(".unity3d"))
        {
            string name = rest.Substring(8, rest.Length - 16);
            if (Bundles().TryGetValue(name, out List<string> files)) return Zip(files);
        }
        if (rest.StartsWith("Language/") && rest.EndsWith(".unity3d"))
        {
            List<string> files = Files(Path.Combine(_source, "Language", rest.Substring(9, rest.Length - 17)));
            if (files.Count > 0) return Zip(files);
        }
        string file = Path.GetFullPath(Path.Combine(_source, rest));
        return file.StartsWith(_source + Path.DirectorySeparatorChar) && File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    // The stand-in bundle format: a zip whose entries are named by the files' names.
    static byte[] Zip(List<string> files)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (string f in files)
            {
                ZipArchiveEntry e = zip.CreateEntry(Path.GetFileName(f), CompressionLevel.Fastest);
                e.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                using (Stream s = e.Open()) s.Write(File.ReadAllBytes(f));
            }
        return ms.ToArray();
    }

    // A positive version number that changes when a file's name or content changes.
    static int Hash(List<string> files)
    {
        using var sha = SHA256.Create();
        foreach (string f in files)
        {
            byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(f) + "\n");
            sha.TransformBlock(name, 0, name.Length, null, 0);
            byte[] data = File.ReadAllBytes(f);
            sha.TransformBlock(data, 0, data.Length, null, 0);
        }
        sha.TransformFinalBlock(new byte[0], 0, 0);
        return Math.Max(1, BitConverter.ToInt32(sha.Hash, 0) & 0x7FFFFFFF);
    }
}
