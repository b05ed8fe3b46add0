// Stand-in for the iTween tween library (plain, written from its callers in src/): path maths
// (PathLength, PointOnPath), ValueTo tweens run by an iTween component, Stop, Hash, DrawPath.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	public enum EaseType
	{
		linear, spring,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInSine, easeOutSine, easeInOutSine,
		easeInBounce, easeOutBounce, easeInOutBounce
	}

	static readonly List<iTween> running = new List<iTween>();

	object from, to;
	float time = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	string onupdate, oncomplete;
	GameObject onupdatetarget, oncompletetarget;
	bool ignoreTimeScale, stopped;

	// ---- arguments ----

	/// <summary>Pairs of name, value into a Hashtable.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Tweens a value (float or Vector3) from "from" to "to" over "time" seconds after
	/// "delay", with "easetype" (EaseType or its name) and "looptype"; sends "onupdate" with the
	/// value each frame to "onupdatetarget" (or target) and "oncomplete" at the end to
	/// "oncompletetarget" (or target). Keys are case-insensitive.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;

		iTween t = target.AddComponent<iTween>();
		t.from = a["from"];
		t.to = a["to"];
		if (a["time"] != null) t.time = Convert.ToSingle(a["time"]);
		if (a["delay"] != null) t.delay = Convert.ToSingle(a["delay"]);
		if (a["easetype"] is EaseType et) t.ease = et;
		else if (a["easetype"] is string es && Enum.TryParse(es, true, out EaseType ep)) t.ease = ep;
		if (a["looptype"] is LoopType lt) t.loop = lt;
		else if (a["looptype"] is string ls && Enum.TryParse(ls, true, out LoopType lp)) t.loop = lp;
		t.onupdate = a["onupdate"] as string;
		t.oncomplete = a["oncomplete"] as string;
		t.onupdatetarget = a["onupdatetarget"] as GameObject;
		t.oncompletetarget = a["oncompletetarget"] as GameObject;
		if (a["ignoretimescale"] is bool b) t.ignoreTimeScale = b;
		running.Add(t);
	}

	/// <summary>Stops every tween on target.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in running.ToArray())
			if (t == null || t.gameObject == target) t.Kill();
	}

	/// <summary>Stops every tween.</summary>
	public static void Stop()
	{
		foreach (iTween t in running.ToArray()) t.Kill();
	}

	void Kill()
	{
		running.Remove(this);
		if (stopped) return;
		stopped = true;
		if (this != null) Destroy(this);
	}

	void OnDestroy()
	{
		stopped = true;
		running.Remove(this);
	}

	void Update()
	{
		if (stopped) return;
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		float p = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		Send(onupdatetarget, onupdate, Value(Ease(ease, p)));
		if (p < 1f || stopped) return;

		if (loop == LoopType.none)
		{
			Kill();
			Send(oncompletetarget, oncomplete, null);
			return;
		}
		elapsed = delay;
		if (loop == LoopType.pingPong) { object f = from; from = to; to = f; }
	}

	void Send(GameObject target, string method, object value)
	{
		if (string.IsNullOrEmpty(method)) return;
		GameObject go = target != null ? target : gameObject;
		if (value == null) go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	object Value(float k)
	{
		if (from is Vector3 v0 && to is Vector3 v1) return v0 + (v1 - v0) * k;
		float f0 = from == null ? 0f : Convert.ToSingle(from);
		float f1 = to == null ? 0f : Convert.ToSingle(to);
		return f0 + (f1 - f0) * k;
	}

	/// <summary>Eased progress for p in 0..1 (0 at 0, 1 at 1).</summary>
	static float Ease(EaseType e, float p)
	{
		switch (e)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return 1f - (1f - p) * (1f - p);
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
			case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
			case EaseType.easeInExpo: return p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f));
			case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
			case EaseType.easeInOutExpo:
				if (p <= 0f || p >= 1f) return p;
				return p < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * p - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * p + 10f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(p * Mathf.PI * 0.5f);
			case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI * 0.5f);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(p * Mathf.PI);
			case EaseType.easeInBounce: return 1f - Bounce(1f - p);
			case EaseType.easeOutBounce: return Bounce(p);
			case EaseType.easeInOutBounce: return p < 0.5f ? 0.5f - 0.5f * Bounce(1f - 2f * p) : 0.5f + 0.5f * Bounce(2f * p - 1f);
			case EaseType.spring: return 1f - Mathf.Cos(p * Mathf.PI * 3f) * (1f - p) * (1f - p); // damped overshoot settling on 1
			default: return p;
		}
	}

	static float Bounce(float p)
	{
		const float n = 7.5625f, d = 2.75f;
		if (p < 1f / d) return n * p * p;
		if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
		if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
		p -= 2.625f / d;
		return n * p * p + 0.984375f;
	}

	// ---- paths ----

	/// <summary>The path's points with an extra control point at each end, continuing the
	/// first and last segments.</summary>
	static Vector3[] Controls(Vector3[] path)
	{
		int n = path.Length;
		Vector3[] c = new Vector3[n + 2];
		Array.Copy(path, 0, c, 1, n);
		c[0] = path[0] + (path[0] - path[1]);
		c[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		return c;
	}

	/// <summary>A point on the smooth (Catmull-Rom) curve through the path's points:
	/// percent 0 is the first point, 1 the last; outside 0..1 the end pieces are continued.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path == null || path.Length == 0) return Vector3.zero;
		if (path.Length == 1) return path[0];
		return Interp(Controls(path), percent);
	}

	static Vector3 Interp(Vector3[] c, float t)
	{
		int sections = c.Length - 3;
		int i = Mathf.Clamp(Mathf.FloorToInt(t * sections), 0, sections - 1);
		float u = t * sections - i;
		Vector3 a = c[i], b = c[i + 1], d = c[i + 2], e = c[i + 3];
		return ((-a + b * 3f - d * 3f + e) * (u * u * u)
			+ (a * 2f - b * 5f + d * 4f - e) * (u * u)
			+ (d - a) * u
			+ b * 2f) * 0.5f;
	}

	/// <summary>Length of the smooth curve PointOnPath follows, summed over small steps.</summary>
	public static float PathLength(Vector3[] path)
	{
		if (path == null || path.Length < 2) return 0f;
		Vector3[] c = Controls(path);
		int steps = path.Length * 20;
		float length = 0f;
		Vector3 prev = Interp(c, 0f);
		for (int i = 1; i <= steps; i++)
		{
			Vector3 p = Interp(c, (float)i / steps);
			length += Vector3.Distance(prev, p);
			prev = p;
		}
		return length;
	}

	/// <summary>Would draw the path as a gizmo in the editor; nothing is drawn.</summary>
	public static void DrawPath(Vector3[] path, Color color) { }
}
