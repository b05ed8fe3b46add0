// Stand-in for NGUI's tweens: UITweener, TweenScale and TweenAlpha. They really run over time
// (unscaled) and a Once tween turns itself off at its end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	/// <summary>Only held (no curve is ever made: a straight line).</summary>
	public AnimationCurve animationCurve;
	public float duration = 1f;

	float mFactor;
	float mDirection = 1f;

	/// <summary>Where the tween is, 0 (from) .. 1 (to).</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	/// <summary>Runs the tween toward to (forward) or toward from.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	void Update()
	{
		float dt = RealTime.deltaTime;
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;

		if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			enabled = false;
		}
		OnUpdate(Mathf.Clamp01(mFactor));
	}

	/// <summary>Applies the value for factor (0..1).</summary>
	protected abstract void OnUpdate(float factor);
}

/// <summary>Tweens transform.localScale from -> to.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the alpha of the widget (or else the panel) on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		float a = from + (to - from) * factor;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = a; return; }
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}
