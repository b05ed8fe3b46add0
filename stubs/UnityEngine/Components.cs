// Stand-in for the Unity engine's built-in components and assets (camera, audio, animation, particles, renderers, physics, lights): they keep state, no sound or pictures.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor;
		public float aspect => Screen.height == 0 ? 1 : (float)Screen.width / Screen.height;
		public float GetScreenWidth() => Screen.width;
		public float GetScreenHeight() => Screen.height;
		// The active, enabled camera on an object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (var go in EngineHost.objects)
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (var c in go.comps) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
				return null;
			}
		}
		public static Camera mainCamera => main;
	}

	public class AudioClip : Object
	{
		public float length => 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, pan, panLevel = 1f, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f, time;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; time = 0; }
		public void PlayDelayed(float delay) => Play();
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class AnimationClip : Object
	{
		public float length;
	}
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float speed = 1f, time, weight;
		public float length => clip != null ? clip.length : 0f;
	}

	// Clips by name; Play of an unknown name makes its state.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.enabled);
		public int GetClipCount() => states.Count;
		public void AddClip(AnimationClip c, string name)
		{
			var s = this[name];
			if (s == null) states.Add(s = new AnimationState { name = name });
			s.clip = c;
		}
		public bool Play() => Play(clip != null ? clip.name : states.Count > 0 ? states[0].name : null);
		public bool Play(string name)
		{
			if (name == null) return false;
			foreach (var o in states) o.enabled = false;
			var s = this[name];
			if (s == null) states.Add(s = new AnimationState { name = name, clip = new AnimationClip { name = name } });
			s.enabled = true; s.time = 0; s.weight = 1;
			return true;
		}
		public void CrossFade(string name) => Play(name);
		public void CrossFade(string name, float fadeLength) => Play(name);
		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public bool IsPlaying(string name) => this[name]?.enabled ?? false;
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
	}

	public class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true;
		public Color startColor = Color.white;
		bool playing, paused;
		public bool isPlaying => playing;
		public bool isStopped => !playing && !paused;
		public bool isPaused => paused;
		void Set(bool withChildren, bool play, bool pause) { foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) { p.playing = play; p.paused = pause; } }
		public void Play(bool withChildren = true) => Set(withChildren, true, false);
		public void Stop(bool withChildren = true) => Set(withChildren, false, false);
		public void Pause(bool withChildren = true) => Set(withChildren, false, true);
		public void Clear(bool withChildren = true) { }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public bool enabled { get; set; } = true;
		public Material material
		{
			get { if (mats.Length == 0) mats = new[] { new Material((Shader)null) { name = "Default-Material" } }; return mats[0]; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get => m ??= new Mesh(); set => m = value; }
		public Mesh sharedMesh { get => m; set => m = value; }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), transform.lossyScale * (radius * 2));
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
	}
	public class Collision
	{
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
		public GameObject gameObject => collider?.gameObject;
	}

	// The map's geometry is art, which is missing: rays hit nothing.
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -5) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { hit = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { hit = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { hit = default; return false; }
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f;
		public int cullingMask = -1;
	}
	public class LensFlare : Behaviour
	{
		public float brightness = 1f, fadeSpeed = 3f;
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public byte[] bytes => data;
		public string text => Resources.Text(data);
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public int width { get; set; } = 2;
		public int height { get; set; } = 2;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
		// The PNG header gives the size; the pixels stay blank.
		public bool LoadImage(byte[] d)
		{
			if (d == null || d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
			width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return true;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
		public void SetColor(string n, Color c) => props[n] = c;
		public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
		public void SetFloat(string n, float f) => props[n] = f;
		public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
		public bool HasProperty(string n) => true;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum LightType { Spot, Directional, Point, Area }
	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
}
