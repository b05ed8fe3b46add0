using UnityEngine;
using System.Collections;

/// <summary>
/// Downloads the exit popup's advert from the download server: the image and a text file holding
/// the link it opens. Until both have arrived (or when either fails) there is no advert and
/// GetADImageInfo returns null.
/// </summary>
public class ADImageManager
{
	private const string AD_IMAGE_PATH = "AD/ad_image.png";
	private const string AD_LINK_PATH = "AD/ad_link.txt";

	private ADImageInfo _adImageInfo = null;

	public IEnumerator startImageDown()
	{
		WWW linkWWW = new WWW(AssetHelper.AssetBundleDownPath() + AD_LINK_PATH);
		yield return linkWWW;

		if (linkWWW.error != null)
		{
			Debug.LogError(linkWWW.error);
			yield break;
		}

		WWW imageWWW = new WWW(AssetHelper.AssetBundleDownPath() + AD_IMAGE_PATH);
		yield return imageWWW;

		if (imageWWW.error != null)
		{
			Debug.LogError(imageWWW.error);
			yield break;
		}

		ADImageInfo info = new ADImageInfo();
		info.Texture = imageWWW.texture;
		info.Url = linkWWW.text.Trim();
		_adImageInfo = info;
	}

	public ADImageInfo GetADImageInfo()
	{
		return _adImageInfo;
	}
}
