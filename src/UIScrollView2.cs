/*
 * Extends the NGUI scroll view so its bounds keep the widget width and depth but take their height
 * from setHeight, and draws those bounds as an orange outline.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Scroll View2")]
public class UIScrollView2 : UIScrollView
{
	float _height;

	#region height 
	public	float	setHeight
	{
		set
		{
			_height = value;
		}
		
	}
	#endregion

	public override Bounds bounds
	{
		get
		{
			// Bounds are measured once until mCalculatedBounds is cleared, so a new height applies
			// only on the next recalculation.
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans);
				mBounds.size = new Vector3(mBounds.size.x,_height,mBounds.size.z);
			}
			return mBounds;
		}
	}

	void OnDrawGizmos ()
	{
		if(mPanel != null)
		{
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = new Color(1f,0.4f,0f);
			Gizmos.DrawWireCube(new Vector3( mBounds.center.x,  mBounds.center.y,  mBounds.min.z), new Vector3(mBounds.size.x,  mBounds.size.y, 0));
		}
	}
}
