// Stand-in for NGUI's EventDelegate, RealTime and NGUIMath (plain, written from their callers in src/).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback kept in a list such as UIButton.onClick or UIToggle.onChange.</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	EventDelegate(Callback call) { mCallback = call; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds callback once; adding the same callback again returns the one already there.
	/// (The game asks for no one-shot callbacks: oneShot is always false.)</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate d in list)
			if (callback.Equals(d.mCallback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (callback.Equals(list[i].mCallback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	/// <summary>Runs every callback in order.
	/// Callbacks removed by an earlier callback in the same pass are skipped.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (list.Contains(d)) d.mCallback();
	}
}

/// <summary>Unscaled time: keeps running while Time.timeScale is 0.</summary>
public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUIMath
{
	/// <summary>Bounds, in trans's local space, of the corners of every enabled widget
	/// under trans (each widget centred on its transform, localSize wide and high).
	/// No widget: an empty box at the origin.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		if (trans == null) return b;
		bool any = false;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 size = w.localSize;
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -size.x * 0.5f : size.x * 0.5f,
					(i & 2) == 0 ? -size.y * 0.5f : size.y * 0.5f, 0f);
				Vector3 p = trans.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
