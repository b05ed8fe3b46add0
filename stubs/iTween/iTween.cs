// Stand-in for the iTween tween library (plain, written from its callers in src/): path maths
// (PathLength, PointOnPath), float ValueTo tweens run by an iTween component, Stop, Hash, DrawPath.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// The game's tweens do not loop: "loopType" is always none.
	public enum LoopType { none }

	public enum EaseType { easeInCubic, easeOutCubic, easeOutBounce }

	static readonly List<iTween> running = new List<iTween>();

	object from, to;
	float time = 1f, elapsed;
	EaseType ease;
	string onupdate, oncomplete;
	GameObject onupdatetarget;
	bool stopped;

	// ---- arguments ----

	/// <summary>Pairs of name, value into a Hashtable.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Tweens a float from "from" to "to" over "time" seconds with "easetype"; sends
	/// "onupdate" with the value each frame to "onupdatetarget" (or target) and "oncomplete" at
	/// the end to target.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		iTween t = target.AddComponent<iTween>();
		t.from = args["from"];
		t.to = args["to"];
		if (args["time"] != null) t.time = Convert.ToSingle(args["time"]);
		if (args["easetype"] is EaseType et) t.ease = et;
		t.onupdate = args["onupdate"] as string;
		t.oncomplete = args["oncomplete"] as string;
		t.onupdatetarget = args["onupdatetarget"] as GameObject;
		running.Add(t);
	}

	/// <summary>Stops every tween on target.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in running.ToArray())
			if (t == null || t.gameObject == target) t.Kill();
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
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Send(onupdatetarget, onupdate, Value(Ease(ease, p)));
		if (p < 1f || stopped) return;
		Kill();
		Send(null, oncomplete, null);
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
		float f0 = Convert.ToSingle(from), f1 = Convert.ToSingle(to);
		return f0 + (f1 - f0) * k;
	}

	/// <summary>Eased progress for p in 0..1 (0 at 0, 1 at 1).</summary>
	static float Ease(EaseType e, float p)
	{
		switch (e)
		{
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
			default: return Bounce(p);
		}
	}

	// easeOutBounce.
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
