// Stand-in for NGUI's widgets: UIWidget, UISprite, UILabel, UITexture, UIPanel, UIRoot and
// UISpriteAnimation. They keep their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}

	/// <summary>The art that would size the widget is missing: 100 x 100.</summary>
	public Vector2 localSize { get { return new Vector2(100f, 100f); } }

	/// <summary>Would size the widget to its art; the art is missing, so the size is kept.</summary>
	public void MakePixelPerfect() { }

	/// <summary>Called by the engine each frame and by callers to refresh; nothing to redraw.</summary>
	public void Update() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	float mFillAmount = 1f;

	/// <summary>Filled part of the sprite, 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;

	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIRoot : MonoBehaviour
{
}

/// <summary>Cycles the sprite on the same object through namePrefix + "00", "01", ...
/// (frameCount frames, the atlas that would list them being missing) at framesPerSecond,
/// on unscaled time.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	const int frameCount = 4;

	float mDelta;
	int mIndex;
	UISprite mSprite;

	void Update()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSprite == null || framesPerSecond <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		if (mDelta < rate) return;
		mIndex = (mIndex + (int)(mDelta / rate)) % frameCount;
		mDelta %= rate;
		mSprite.spriteName = namePrefix + mIndex.ToString("00");
	}
}
