/*
 * Holds one string table entry: an integer id and one text per supported language, each read from
 * the lowercase attribute of the same name on an XML node. LanguageManger builds one per
 * StringData node and picks the field that matches its current language.
 */
using UnityEngine;
using System.Xml;

public class TextInfo
{
	public int Id;
	public string English;
	public string Korea;
	public string France;
	public string Germany;
	public string Portugal;
	public string Spain;
	public string Japan;
	public string Thailand;
	public string China;
	public string Taiwan;
	
	public void LoadFromXmlNode(XmlNode node)
	{
		// Used as the dictionary key, so it must be unique across the data file.
		Id 				= Helper.Xml.LoadAttributeInt(node, "id");
		English 		= Helper.Xml.LoadAttributeString(node, "english");
		Korea 			= Helper.Xml.LoadAttributeString(node, "korea");
		France 			= Helper.Xml.LoadAttributeString(node, "france");
		Germany 		= Helper.Xml.LoadAttributeString(node, "germany");
		Portugal 		= Helper.Xml.LoadAttributeString(node, "portugal");
		Spain 			= Helper.Xml.LoadAttributeString(node, "spain");
		Japan 			= Helper.Xml.LoadAttributeString(node, "japan");
		Thailand 		= Helper.Xml.LoadAttributeString(node, "thailand");
		China 			= Helper.Xml.LoadAttributeString(node, "china");
		Taiwan 			= Helper.Xml.LoadAttributeString(node, "taiwan");
	}
}
