using System.Collections.Generic;

/// <summary>
/// The map tool's data list: a popup list of object groups with a filter, the words (STAR, ITEM,
/// MONSTER, OBS) an item's text must contain to be listed when the list opens.
/// </summary>
public class UIPopupListScroll : UIPopupList
{
	public List<string> filter = new List<string>();
}
