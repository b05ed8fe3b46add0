// Stand-in for NGUI's interaction components: UIButton, UIButtonMessage, UIToggle, UIProgressBar,
// UIPopupList, UIInput, UIScrollView and SpringPanel. They react to the OnClick / OnPress messages
// the host sends and fire their callbacks; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs onClick when its object is clicked.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Sends functionName to target (or its own object) on the chosen trigger,
/// with its own object as the argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }

	void OnPress(bool isPressed)
	{
		if (isPressed && trigger == Trigger.OnPress) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A check box: a click flips value; a change of value fires onChange.</summary>
public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

/// <summary>A bar (or slider) whose value is kept in 0..1; a change fires onChange.</summary>
public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A drop-down list: items with their data; value is the selected item's text
/// (empty when none), data the selected item's data (null when none). A change of value
/// fires onChange.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mSelectedItem = "";

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			TriggerCallbacks();
		}
	}

	public object data
	{
		get
		{
			int i = items.IndexOf(mSelectedItem);
			return i >= 0 && i < itemData.Count ? itemData[i] : null;
		}
	}

	public void AddItem(string text) { AddItem(text, null); }

	public void AddItem(string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
	}

	/// <summary>Removes every item; the selected text is kept, as the list shows it.</summary>
	public void Clear()
	{
		items.Clear();
		itemData.Clear();
	}

	protected virtual void TriggerCallbacks()
	{
		EventDelegate.Execute(onChange);
	}
}

/// <summary>A text field: value is the typed text, shown by label.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label == null) FindLabel();
			label.text = mValue;
		}
	}

	void Awake()
	{
		if (label == null) FindLabel();
	}

	void FindLabel()
	{
		label = GetComponentInChildren<UILabel>();
		if (label == null) label = gameObject.AddComponent<UILabel>();
	}
}

/// <summary>A scrolled area; a subclass works out its bounds (UIScrollView2).</summary>
public class UIScrollView : MonoBehaviour
{
	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds;

	public virtual Bounds bounds
	{
		get { return mBounds; }
	}

	void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}
}

/// <summary>Moves a panel's local position toward target a little each frame (unscaled time)
/// and turns itself off on arrival.</summary>
public class SpringPanel : MonoBehaviour
{
	Vector3 target;
	float strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		float k = 1f - (float)System.Math.Exp(-strength * RealTime.deltaTime);
		Vector3 after = before + (target - before) * k;
		if ((target - after).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}
}
