using System;
using System.Xml;
using UnityEngine;

namespace Helper
{
	/// <summary>
	/// XML의 파일을 로드하거나 로드된 XML의 내용에서 특정 노드 및 요소(element) 및
	/// 속성(Attribute)을 얻을 수 있는 유틸 클래스
	/// </summary>
	public class Xml
	{
		/// <summary>
		/// 지정된 경로의 XML Asset을 읽어 XmlDocument 형태로 반환한다.
		/// </summary>
		/// <param name="path">asset 경로</param>
		/// <returns>로드된 XmlDocument, 실패 시 null</returns>
		public static XmlDocument LoadXmlAsset(string path)
		{
			// A missing asset or malformed XML gives null, never an exception.
			try
			{
				TextAsset textAsset = Resources.Load(path) as TextAsset;
				if (textAsset == null)
				{
					return null;
				}

				XmlDocument xmlDocument = new XmlDocument();
				// A null resolver keeps parsing from fetching external DTDs or entities.
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(textAsset.text);

				return xmlDocument;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// 지정된 경로의 XML 파일을 읽어 XmlDocument 형태로 반환한다.
		/// </summary>
		/// <param name="fileName">파일 경로</param>
		/// <returns>로드된 XmlDocument, 실패 시 null</returns>
		public static XmlDocument LoadXmlFile(string fileName)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(fileName);

				return xmlDocument;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// 지정된 문자열을 XML Document로 변환
		/// </summary>
		/// <param name="text">XML</param>
		/// <returns>로드된 XmlDocument, 실패 시 null</returns>
		public static XmlDocument LoadXmlText(string text)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(text);

				return xmlDocument;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns null without a document. With a null parentNode the element is created but left
		/// detached.
		/// </summary>
		public static XmlElement AppendElement(XmlDocument xmlDocument, XmlNode parentNode, string name)
		{
			if (xmlDocument == null)
			{
				return null;
			}

			XmlElement xmlElement = xmlDocument.CreateElement(name);
			if (parentNode != null)
			{
				parentNode.AppendChild(xmlElement);
			}

			return xmlElement;
		}
		
		//  XmlNode , XmlDocument  XmlElement 는 모두 XmlNode를 상속 받고 있음
		//  "/Params/Item1" 형식 , param 은 XmlDocument 또는 XmlElement를 넣을수 있음
		public static XmlNode GetXmlNode(XmlNode xmlDocument, string xpath)
		{
			// Returns null when nothing matches and throws on a null node.
			return xmlDocument.SelectSingleNode(xpath);
		}
		
		//  XmlNode , XmlDocument  XmlElement 는 모두 XmlNode를 상속 받고 있음
		//  "/Params/Item1" 형식 , param 은 XmlDocument 또는 XmlElement를 넣을수 있음
		public static XmlNodeList GetXmlNodes(XmlNode xmlDocument, string xpath)
		{
			return xmlDocument.SelectNodes(xpath);
		}
		
		//XML 태그 속성(attribute)의 값을 읽어온다
		private static XmlAttribute GetAttribute(XmlNode node, string key)
		{
			// The match ignores case, and the first matching attribute wins. Throws when
			// node.Attributes is null, as on non-element nodes.
			foreach (XmlAttribute curAttribute in node.Attributes)
			{
				if (curAttribute.Name.ToLower() == key.ToLower())
				{
					return curAttribute;
				}
			}

			return null;
		}
		
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static bool LoadAttribute(XmlNode node, string key, ref string value)
		{
			// Always returns true; a missing attribute yields an empty string.
			value = LoadAttributeString(node, key);

			return true;
		}
		
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static string LoadAttributeString(XmlNode node, string key)
		{
			XmlAttribute curAttribute = GetAttribute(node, key);
			if (curAttribute != null)
			{
				return curAttribute.Value;
			}

			return string.Empty;
		}
		
		public static bool LoadAttribute(XmlNode node, string key, ref int value)
		{
			value = LoadAttributeInt(node, key);

			return true;
		}
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static int LoadAttributeInt(XmlNode node, string key)
		{
			XmlAttribute curAttribute = GetAttribute(node, key);
			if (curAttribute != null)
			{
				// Non-numeric text throws FormatException and values outside int range throw
				// OverflowException. Only a missing attribute gives 0.
				return Convert.ToInt32(curAttribute.Value);
			}
			
			return 0;
		}
		
		public static bool LoadAttribute(XmlNode node, string key, ref long value)
		{
			value = LoadAttributeLong(node, key);

			return true;
		}
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static long LoadAttributeLong(XmlNode node, string key)
		{
			long value = 0;
			XmlAttribute curAttribute = GetAttribute(node, key);
			if (curAttribute != null)
			{
				value = Convert.ToInt64(curAttribute.Value);
			}
			return value;
		}

		public static bool LoadAttribute(XmlNode node, string key, ref float value)
		{
			value = LoadAttributeFloat(node, key);

			return true;
		}
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static float LoadAttributeFloat(XmlNode node, string key)
		{
			XmlAttribute curAttribute = GetAttribute(node, key);
			if (curAttribute != null)
			{
				// Parsing follows the current culture, so "1.5" can fail where the decimal
				// separator is a comma.
				return (float)Convert.ToDouble(curAttribute.Value);
			}
			return 0;
		}
		
		public static bool LoadAttribute(XmlNode node, string key, ref bool value)
		{
			value = LoadAttributeBool(node, key);
			return true;
		}
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static bool LoadAttributeBool(XmlNode node, string key)
		{
			XmlAttribute curAttribute = GetAttribute(node, key);
			if (curAttribute != null)
			{
				// Accepts only "true" or "false" in any case; other text throws.
				return Convert.ToBoolean(curAttribute.Value);
			}
			return false;
		}
		
		//XML 태그 속성(attribute)의 값을 읽어온다
		public static T LoadAttributeEnum<T>(XmlNode node, string key) where T : struct, IConvertible, System.IFormattable
		{
			// A non-enum T, a missing attribute or an unknown name all give default(T). The name
			// match is case-sensitive.
			if (typeof(T).IsEnum)
			{
				try
				{
					string text = LoadAttributeString(node, key);
					T value = (T)Enum.Parse(typeof(T), text);
					return value;
				}
				catch (Exception)
				{
				}
			}

			return default(T);
		}

		public static void SetAttribute(XmlElement node, string key, object value)
		{
			// A null node or value is skipped silently.
			if (node != null && value != null)
			{
				node.SetAttribute(key, value.ToString());
			}
		}
	}
}
