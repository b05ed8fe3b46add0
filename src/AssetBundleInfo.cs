using UnityEngine;
using System.Xml;

/// <summary>
/// One downloadable asset bundle: its name, version (the cache key), address relative to the
/// download server, size in bytes, and the bundle once loaded.
/// </summary>
public class AssetBundleInfo
{
	public string FileName = string.Empty;
	public int Version;
	public string Url = string.Empty;
	public int Size;
	public AssetBundle AssetBundle;

	/// <summary>
	/// Reads one FileList.xml node, e.g. &lt;file name="Collider" version="3" url="Android/Collider.unity3d" size="1024"/&gt;.
	/// </summary>
	public void LoadFromXmlNode(XmlNode node)
	{
		FileName		= Helper.Xml.LoadAttributeString(node, "name");
		Version			= Helper.Xml.LoadAttributeInt(node, "version");
		Url				= Helper.Xml.LoadAttributeString(node, "url");
		Size			= Helper.Xml.LoadAttributeInt(node, "size");
	}
}
