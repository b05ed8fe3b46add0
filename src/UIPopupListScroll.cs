using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map tool's data list: a popup list of object groups with a filter, the words (STAR, ITEM,
/// MONSTER, OBS) an item's text must contain to be listed when the list opens.
/// </summary>
public class UIPopupListScroll : UIPopupList
{
	public List<string> filter = new List<string>();

	GameObject mPopup;

	/// <summary>A click opens the list (a label per listed item) or closes it when open.</summary>
	void OnClick()
	{
		if (Close()) return;
		mPopup = new GameObject("Drop-down List");
		mPopup.transform.parent = transform;
		foreach (string item in items)
			if (filter.Exists(word => item.Contains(word)))
			{
				GameObject label = new GameObject("Label");
				label.transform.parent = mPopup.transform;
				label.AddComponent<UILabel>().text = item;
			}
	}

	/// <summary>Picking an item closes the list.</summary>
	protected override void TriggerCallbacks()
	{
		Close();
		base.TriggerCallbacks();
	}

	bool Close()
	{
		if (mPopup == null) return false;
		Destroy(mPopup);
		mPopup = null;
		return true;
	}
}
