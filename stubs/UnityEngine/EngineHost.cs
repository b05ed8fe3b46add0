// Stand-in for the Unity engine's player loop and scene management: the host drives the engine through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> SceneBuilder;
		public static string[] SceneNames = new string[0];
		public static bool QuitRequested;
		public static Action<string> LogSink = Console.WriteLine;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
		internal static string pendingLoad;
		internal static bool assetMode, building;
		static double fixedAcc;
		internal class Inv { public MonoBehaviour b; public string name; public double at; public float rate; public bool repeat, dead; }

		// ---- host API ----
		public static List<GameObject> SceneObjects() => objects.FindAll(g => !g.destroyed);
		public static string PathOf(GameObject go)
		{
			var s = go.name;
			for (var t = go.tr.par; t != null; t = t.par) s = t.name + "/" + s;
			return s;
		}

		public static void LoadScene(string name)
		{
			pendingLoad = null;
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.tr.par == null && !go.keep) DestroyNow(go);
			Compact();
			Application.loadedLevelName = name;
			Application.loadedLevel = Array.IndexOf(SceneNames ?? new string[0], name);
			var survivors = behaviours.ToArray();
			// As a scene load: every object and reference is in place before the first Awake.
			building = true;
			try { SceneBuilder?.Invoke(name); } catch (Exception e) { Debug.LogException(e); }
			finally { building = false; }
			foreach (var b in behaviours.ToArray()) Refresh(b);
			foreach (var b in survivors)
				if (!b.destroyed && b.live) Call(b, "OnLevelWasLoaded", Application.loadedLevel);
		}

		public static void Step(float dt)
		{
			// A load asked for by the host's input between frames is done as at the end of that frame, before the
			// next one runs (so a reply waited for with it comes after it, as in the engine).
			if (pendingLoad != null) LoadScene(pendingLoad);
			Time.Advance(dt);
			Input.NextFrame();
			foreach (var b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
			fixedAcc += dt * Time.timeScale;
			float keepDt = Time.deltaTime;
			// At most 1000 fixed steps per frame, while Unity bounds them with
			// Time.maximumDeltaTime instead.
			for (int n = 0; fixedAcc >= Time.fixedDeltaTime && n < 1000; n++)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Time.deltaTime = keepDt;
			Each("Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.frame != Time.frameCount && Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
			{
				for (int n = 0; !i.dead && Time.timeD + 1e-5 >= i.at && n < 100; n++)
				{
					if (i.b.destroyed) { i.dead = true; break; }
					if (i.repeat) i.at += Math.Max(i.rate, 1e-4f); else i.dead = true;
					var m = Method(i.b.GetType(), i.name, null);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.name + " couldn't be called.");
					else Run(i.b, m, null);
				}
			}
			invokes.RemoveAll(i => i.dead);
			Each("LateUpdate");
			// OnGUI runs once per frame here, while Unity calls it several times per frame, once
			// per GUI event.
			Each("OnGUI");
			foreach (var p in pendingDestroy.ToArray())
				if (p.at <= Time.timeD + 1e-5) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
			Compact();
			if (pendingLoad != null) LoadScene(pendingLoad);
		}

		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			pendingLoad = null; fixedAcc = 0; QuitRequested = false;
			Time.Reset(); Input.Reset();
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			PlayerPrefs.ResetCache();
			Resources.cache.Clear();
		}

		public static void Focus(bool focused) { foreach (var b in behaviours.ToArray()) if (b.live) Call(b, "OnApplicationFocus", focused); }
		public static void Quit()
		{
			if (QuitRequested) return;
			foreach (var b in behaviours.ToArray()) if (!b.destroyed) Call(b, "OnApplicationQuit");
			QuitRequested = true;
		}

		// Scene references: public fields that the scene would fill get placeholder children named after the field.
		public static void FillSceneReferences(Component c) => Fill(c, c.transform, 0);
		static readonly Assembly stubs = typeof(EngineHost).Assembly;
		static void Fill(object target, Transform under, int depth)
		{
			if (depth > 6) return;
			for (var t = target.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					var ft = f.FieldType;
					var v = f.GetValue(target);
					if (ft.IsArray) { if (v == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); }
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(target, Activator.CreateInstance(ft)); }
					else if (typeof(Object).IsAssignableFrom(ft))
					{
						if (!Object.IsNull((Object)v)) continue;
						if (ft == typeof(GameObject)) f.SetValue(target, Child(under, f.Name).go);
						else if (ft == typeof(Transform)) f.SetValue(target, Child(under, f.Name));
						else if (GameObject.Conjurable(ft) && Concrete(ft) != null)
						{
							var ch = Child(under, f.Name).go;
							f.SetValue(target, ch.Find(ft, false) ?? ch.AddComponent(Concrete(ft)));
						}
					}
					else if (ft.IsClass && ft.Assembly != stubs && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.Assembly.GetName().Name.StartsWith("System") && ft.Assembly != typeof(object).Assembly)
					{
						if (v == null) { v = Activator.CreateInstance(ft, true); f.SetValue(target, v); }
						Fill(v, Child(under, f.Name), depth + 1);
					}
				}
		}
		internal static Transform Child(Transform under, string name)
		{
			foreach (var k in under.kids) if (!k.destroyed && k.name == name) return k;
			var g = new GameObject(name, under.go.inScene) { placeholder = true };
			g.tr.SetParent(under, false);
			return g.tr;
		}
		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
		internal static Type Concrete(Type t)
		{
			if (!t.IsAbstract && !t.IsInterface) return t;
			if (!concrete.TryGetValue(t, out var c))
				concrete[t] = c = stubs.GetTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
			return c;
		}

		// ---- lifecycle ----
		internal static void Refresh(MonoBehaviour b)
		{
			if (building || b.destroyed || !b.go.inScene) return;
			bool act = b.go.activeInHierarchy;
			if (act && !b.awoken) { b.awoken = true; Call(b, "Awake"); act = b.go.activeInHierarchy; }
			bool should = act && b.enabledF && !b.destroyed && b.awoken;
			if (should == b.live) return;
			b.live = should;
			Call(b, should ? "OnEnable" : "OnDisable");
			if (!should && !b.go.activeInHierarchy) b.StopAllCoroutines();
		}
		internal static void RefreshTree(GameObject go)
		{
			if (go == null || !go.inScene) return;
			foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour b) Refresh(b);
			foreach (var k in go.tr.kids.ToArray()) RefreshTree(k.go);
		}
		internal static void Activate(GameObject root)
		{
			foreach (var t in root.GetComponentsInChildren<Transform>(true))
				foreach (var c in t.go.comps) if (c is MonoBehaviour b) behaviours.Add(b);
			RefreshTree(root);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			// A second request for the same object keeps the earlier time (Destroy(x) after Destroy(x, 12) is now).
			int i = pendingDestroy.FindIndex(p => ReferenceEquals(p.obj, o));
			if (i < 0) pendingDestroy.Add((o, Time.timeD + t));
			else if (Time.timeD + t < pendingDestroy[i].at) pendingDestroy[i] = (o, Time.timeD + t);
		}
		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject go)
			{
				var all = go.GetComponentsInChildren<Transform>(true);
				foreach (var t in all)
					foreach (var c in t.go.comps.ToArray())
						if (c is MonoBehaviour b && !b.destroyed)
						{
							if (b.live) { b.live = false; Call(b, "OnDisable"); }
							if (b.awoken) Call(b, "OnDestroy");
						}
				go.tr.par?.kids.Remove(go.tr);
				go.tr.par = null;
				foreach (var t in all) { t.go.destroyed = true; foreach (var c in t.go.comps) c.destroyed = true; }
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.go?.comps.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			foreach (var c in coroutines) if (c.owner.destroyed) c.done = true;
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.dead || i.b.destroyed);
		}

		// ---- methods by name ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var ms)) return ms;
			var l = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
						&& !l.Exists(x => x.GetParameters().Length == m.GetParameters().Length))
						l.Add(m);
			return methods[(type, name)] = l.ToArray();
		}
		internal static MethodInfo Method(Type type, string name, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (var m in Methods(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) none ??= m;
				else if (arg == null ? !ps[0].ParameterType.IsValueType || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(arg)) one ??= m;
			}
			return arg != null ? one ?? none : none ?? one;
		}
		static object Run(MonoBehaviour b, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				var r = m.Invoke(b, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
				if (r is IEnumerator e) StartRoutine(b, e, null);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			var m = Method(b.GetType(), name, arg);
			if (m != null) Run(b, m, arg);
		}
		static void Each(string name)
		{
			foreach (var b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed)
				{
					var m = Method(b.GetType(), name, null);
					if (m != null && m.GetParameters().Length == 0) Run(b, m, null);
				}
		}
		internal static bool Deliver(GameObject go, string name, object arg)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
				{
					var m = Method(b.GetType(), name, arg);
					if (m == null) continue;
					any = true;
					Run(b, m, arg);
				}
			return any;
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			if (routine == null) { c.done = true; return c; }
			if (owner.go != null && owner.go.inScene && !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.timeD + 1e-5 >= c.until;
				// The download is awaited by blocking, so a coroutine yielding a WWW resumes on
				// the next Step however long the request takes, unlike Unity, which resumes it
				// only in a frame after the download has finished.
				case WWW w: w.Wait(); return true;
				case Coroutine k: return k.done;
				default: return true;
			}
		}
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			try
			{
				if (c.done || !c.routine.MoveNext()) { Finish(c); return; }
			}
			catch (Exception e) { Debug.LogException(e); Finish(c); return; }
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds s) c.until = Time.timeD + s.seconds;
			else if (c.wait is IEnumerator e) c.wait = StartRoutine(c.owner, e, null);
			if (c.wait is Coroutine k && !k.done) k.waiter = c;
		}
		// A coroutine waiting on this one goes on in the same frame, as in the engine.
		static void Finish(Coroutine c)
		{
			c.done = true;
			var w = c.waiter;
			if (w != null && !w.done && w.wait == c && !w.owner.destroyed) Advance(w);
		}
	}
}
