// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour (plain, no rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		static int nextId;
		readonly int id = ++nextId;
		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => id;

		internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && IsNull(this);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object Shallow() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Cloner.Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, false, default, default);
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineHost.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.go;
			if (go != null) go.tr.root.go.keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool placeholder, inScene, keep, selfActive = true;
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, !EngineHost.assetMode) { }
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			tr = new Transform { go = this };
			comps.Add(tr);
			if (inScene) EngineHost.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (tr.par == null || tr.par.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			EngineHost.RefreshTree(this);
		}
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour b && inScene)
			{
				EngineHost.behaviours.Add(b);
				EngineHost.Refresh(b);
			}
			return c;
		}

		internal static bool Conjurable(Type t) => t.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(t)
			&& t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		internal Component Find(Type t, bool conjure)
		{
			foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			if (conjure && placeholder && Conjurable(t))
			{
				var ct = EngineHost.Concrete(t);
				if (ct == null) return null;
				var made = AddComponent(ct);
				// The missing art's animation: blank clips for the clip indexes the game plays (0-11).
				if (made is Animation a) for (int i = 0; i < 12; i++) a.AddClip(new AnimationClip { name = "clip" + i }, "clip" + i);
				return made;
			}
			return null;
		}
		public T GetComponent<T>() => (T)(object)Find(typeof(T), true);
		public Component GetComponent(Type t) => Find(t, true);
		public Component GetComponent(string type)
		{
			foreach (var c in comps) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
		public Component[] GetComponents(Type t) => comps.FindAll(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();

		internal void Collect(Type t, bool inactive, List<Component> into, bool first)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (var c in comps)
				if (!c.destroyed && t.IsInstanceOfType(c)) { into.Add(c); if (first) return; }
			foreach (var k in tr.kids.ToArray())
			{
				if (first && into.Count > 0) return;
				if (!k.destroyed) k.go.Collect(t, inactive, into, first);
			}
		}
		public Component GetComponentInChildren(Type t) => GetComponentInChildren(t, false);
		public Component GetComponentInChildren(Type t, bool includeInactive)
		{
			var l = new List<Component>();
			Collect(t, includeInactive, l, true);
			return l.Count > 0 ? l[0] : placeholder ? Find(t, true) : null;
		}
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
		{
			var l = new List<Component>();
			Collect(t, includeInactive, l, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

		public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!EngineHost.Deliver(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method) => BroadcastMessage(method, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string method, object value) => BroadcastMessage(method, value, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var t in GetComponentsInChildren<Transform>()) any |= EngineHost.Deliver(t.go, method, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			bool rooted = name.StartsWith("/");
			foreach (var go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var t = go.tr;
				int i = parts.Length - 1;
				while (i > 0 && t.par != null && t.par.name == parts[i - 1]) { t = t.par; i--; }
				if (i == 0 && (!rooted || t.par == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in EngineHost.objects) if (!go.destroyed && go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.FindAll(go => !go.destroyed && go.activeInHierarchy && go.tag == tag).ToArray();

		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Camera camera => GetComponent<Camera>();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public Component GetComponent(string t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponents(Type t) => go.GetComponents(t);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);

		public void SendMessage(string method) => go.SendMessage(method);
		public void SendMessage(string method, object value) => go.SendMessage(method, value);
		public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, options);
		public void SendMessage(string method, object value, SendMessageOptions options) => go.SendMessage(method, value, options);
		public void BroadcastMessage(string method) => go.BroadcastMessage(method);
		public void BroadcastMessage(string method, object value) => go.BroadcastMessage(method, value);
		public void BroadcastMessage(string method, SendMessageOptions options) => go.BroadcastMessage(method, options);
		public void BroadcastMessage(string method, object value, SendMessageOptions options) => go.BroadcastMessage(method, value, options);

		public AudioSource audio => go.audio;
		public Light light => go.light;
		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public Rigidbody rigidbody => go.rigidbody;
		public Animation animation => go.animation;
		public ParticleSystem particleSystem => go.particleSystem;
		public Camera camera => go.camera;
	}

	public class Behaviour : Component
	{
		internal bool enabledF = true;
		public bool enabled
		{
			get => enabledF;
			set
			{
				if (enabledF == value) return;
				enabledF = value;
				if (this is MonoBehaviour b) EngineHost.Refresh(b);
			}
		}
		public bool isActiveAndEnabled => enabledF && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.Method(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return EngineHost.StartRoutine(this, r, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { foreach (var c in EngineHost.coroutines) if (c.owner == this && c.routine == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(string methodName) { foreach (var c in EngineHost.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in EngineHost.coroutines) if (c.owner == this) c.done = true; }

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Inv { b = this, name = methodName, at = Time.timeD + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			EngineHost.invokes.Add(new EngineHost.Inv { b = this, name = methodName, at = Time.timeD + time, rate = repeatRate, repeat = true });
		public void CancelInvoke() { foreach (var i in EngineHost.invokes) if (i.b == this) i.dead = true; }
		public void CancelInvoke(string methodName) { foreach (var i in EngineHost.invokes) if (i.b == this && i.name == methodName) i.dead = true; }
		public bool IsInvoking() => EngineHost.invokes.Exists(i => i.b == this && !i.dead);
		public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => i.b == this && !i.dead && i.name == methodName);
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal Coroutine waiter;
		internal string method;
		internal bool done;
		internal object wait;
		internal double until;
		internal int frame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Instantiate: copies a hierarchy with its components' field values, remapping references inside the copy.
	static class Cloner
	{
		public static Object Clone(Object o, bool posed, Vector3 pos, Quaternion rot)
		{
			if (Object.IsNull(o)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (o is GameObject g) return CloneGo(g, posed, pos, rot);
			if (o is Component c) return CloneGo(c.go, posed, pos, rot).comps[c.go.comps.IndexOf(c)];
			var copy = o.Shallow();
			copy.name = o.name + "(Clone)";
			return copy;
		}

		static GameObject CloneGo(GameObject g, bool posed, Vector3 pos, Quaternion rot)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var root = Build(g, null, map, pairs);
			root.name = g.name + "(Clone)";
			root.tr.localPosition = posed ? pos : g.tr.position;
			root.tr.localRotation = posed ? rot : g.tr.rotation;
			foreach (var (s, d) in pairs)
			{
				if (s is Behaviour sb) ((Behaviour)d).enabledF = sb.enabledF;
				for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(d, Conv(f.GetValue(s), map));
			}
			EngineHost.Activate(root);
			return root;
		}

		static GameObject Build(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var n = new GameObject(g.name, true) { tag = g.tag, layer = g.layer, isStatic = g.isStatic, placeholder = g.placeholder, selfActive = g.selfActive };
			map[g] = n;
			map[g.tr] = n.tr;
			n.tr.CopyLocal(g.tr);
			if (parent != null) { n.tr.par = parent; parent.kids.Add(n.tr); }
			foreach (var c in g.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.go = n;
				n.comps.Add(d);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (var k in g.tr.kids) if (!k.destroyed) Build(k.go, n.tr, map, pairs);
			return n;
		}

		static bool IsSystem(Type t) => t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System");

		static object Conv(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Delegate del)
				return del.Target != null && del.GetInvocationList().Length == 1 && map.TryGetValue(del.Target, out var nt)
					? Delegate.CreateDelegate(t, nt, del.Method) : v;
			if (v is Array a && a.Rank == 1)
			{
				var n = (Array)a.Clone();
				map[v] = n;
				for (int i = 0; i < n.Length; i++) n.SetValue(Conv(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (var e in (IList)v) n.Add(Conv(e, map));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t))
			{
				var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, Conv(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}
}
