// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour (plain, no rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model with plain managed objects. A destroyed flag gives the
	/// engine's fake-null comparisons. GameObjects keep a component list headed by their Transform,
	/// and scene objects and behaviours are added to EngineHost lists that the lookups here scan.
	/// Instantiate goes through Cloner, which rebuilds the hierarchy and copies field values by
	/// reflection.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		static int nextId;
		readonly int id = ++nextId;
		public virtual string name { get => _name; set => _name = value; }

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
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.go;
			if (go != null) go.tr.root.go.keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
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
				// The missing model art's animation: blank clips for the clip indexes the game's scripts play (0-11), as the models had.
				if (made is Animation a) for (int i = 0; i < 12; i++) a.AddClip("clip" + i);
				return made;
			}
			return null;
		}
		/// <summary>
		/// On a placeholder object, a missing engine component type is created and added on first
		/// request, where Unity would give null. Game types and the base classes excluded in
		/// Conjurable are never conjured.
		/// </summary>
		public T GetComponent<T>() => (T)(object)Find(typeof(T), true);
		public T[] GetComponents<T>() => comps.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)(object)c).ToArray();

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
		Component GetComponentInChildren(Type t, bool includeInactive)
		{
			var l = new List<Component>();
			Collect(t, includeInactive, l, true);
			return l.Count > 0 ? l[0] : placeholder ? Find(t, true) : null;
		}
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		internal Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			var l = new List<Component>();
			Collect(t, includeInactive, l, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

		public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!EngineHost.Deliver(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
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
		/// <summary>
		/// An unknown tag just finds nothing and gives null, unlike Unity, which throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in EngineHost.objects) if (!go.destroyed && go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}

		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();
		public Collider collider => GetComponent<Collider>();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();

		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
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
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.Method(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return EngineHost.StartRoutine(this, r, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in EngineHost.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in EngineHost.coroutines) if (c.owner == this) c.done = true; }

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Inv { b = this, name = methodName, at = Time.timeD + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			EngineHost.invokes.Add(new EngineHost.Inv { b = this, name = methodName, at = Time.timeD + time, rate = repeatRate, repeat = true });
		public void CancelInvoke(string methodName) { foreach (var i in EngineHost.invokes) if (i.b == this && i.name == methodName) i.dead = true; }
		public bool IsInvoking() => EngineHost.invokes.Exists(i => i.b == this && !i.dead);
	}

	public sealed class Coroutine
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
	public sealed class WaitForSeconds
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
				// Copies every instance field, private and non-serialized ones included, whereas
				// Unity's Instantiate copies only serialized fields. A reference object that is
				// not an Object, array, List or [Serializable] type ends up shared between the
				// original and the copy.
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
