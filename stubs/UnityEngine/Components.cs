// Stand-in for the Unity engine's built-in components and assets (camera, audio, animation, particles, renderers, physics, lights): they keep state, no sound or pictures.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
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
		/// <summary>
		/// Always zero, where Unity gives the clip's duration in seconds.
		/// </summary>
		public float length => 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pan, panLevel = 1f, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		/// <summary>
		/// The delay is ignored: isPlaying is true at once, unlike Unity.
		/// </summary>
		public void PlayDelayed(float delay) => Play();
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class AnimationState
	{
		public string name;
		internal bool enabled;
	}

	// Clips by name; Play of an unknown name makes its state.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		AnimationState this[string name] => states.Find(s => s.name == name);
		public int GetClipCount() => states.Count;
		internal void AddClip(string name) { if (this[name] == null) states.Add(new AnimationState { name = name }); }
		public bool Play(string name)
		{
			if (name == null) return false;
			foreach (var o in states) o.enabled = false;
			var s = this[name];
			if (s == null) states.Add(s = new AnimationState { name = name });
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// No fade: the named state is enabled and all others turned off at once.
		/// </summary>
		public void CrossFade(string name, float fadeLength) => Play(name);
		public void Stop() { foreach (var s in states) s.enabled = false; }
		public bool IsPlaying(string name) => this[name]?.enabled ?? false;
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		void Set(bool withChildren, bool play) { foreach (var p in withChildren ? go.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.playing = play; }
		public void Play(bool withChildren = true) => Set(withChildren, true);
		public void Stop(bool withChildren = true) => Set(withChildren, false);
		public void Clear(bool withChildren = true) { }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material { get => mat ??= new Material { name = "Default-Material" }; set => mat = value; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { }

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
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
	}
	public class Collision
	{
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
	}

	// The map's geometry is art, which is missing: rays hit nothing.
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { hit = default; return false; }
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public int cullingMask = -1;
	}
	public class LensFlare : Behaviour
	{
		public float brightness = 1f, fadeSpeed = 3f;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color ambientLight { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public byte[] bytes => data;
		public string text => Resources.Text(data);
		public override string ToString() => text;
	}

	public class Texture : Object { }
	// Blank: the pixels are not read.
	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Material source) { name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
		public void SetColor(string n, Color c) => props[n] = c;
		public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
		/// <summary>
		/// Always true, where Unity answers false for properties the material's shader lacks.
		/// </summary>
		public bool HasProperty(string n) => true;
	}

	public enum AudioRolloffMode { Logarithmic, Linear }
	public enum LightType { Spot, Directional, Point, Area }
	public enum FogMode { Linear = 1 }
}
