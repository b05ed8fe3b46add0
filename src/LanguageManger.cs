/*
 * Loads a table of translated strings from an XML resource into a dictionary keyed by id, and
 * answers text requests in the current language. Init sets the language from saved option data and
 * then fills the table, so it must run only once: Dictionary.Add throws on a repeated id.
 * DownLanguagePack is a coroutine that, for any language other than English, downloads an asset
 * bundle once and caches it per language in _languagePackList, then raises OnLanguageRequest. With
 * no network or a download error it shows a yes/no popup: yes waits ten seconds and retries, no
 * quits the application.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class LanguageManger
{
	private Language _language;
	public Dictionary<Language, AssetBundle> _languagePackList = new Dictionary<Language, AssetBundle>();
	private Dictionary<int,TextInfo> _textInfoDictionary = new Dictionary<int, TextInfo>();
	private bool _isLoaded;

	public delegate void LanguageDelegate(bool isLoaded);

	public event LanguageDelegate OnLanguageRequest;
	
	public Language Language
	{
		get {return _language;}
		set {_language = value;}
	}
	
	public void Init()
	{
		// The saved option number is cast straight to the enum, so it must match a Language
		// member; any other value falls through GetText's switch and yields an empty string.
		_language = (Language)StateManager.getinstance.data.opt_country;
		
		loadXml();
	}
	
	private void loadXml()
	{
		TextAsset textAsset = Resources.Load("Language/LanguageData") as TextAsset;
		
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(textAsset.text);		

		// Each matched StringData node becomes one TextInfo; two nodes with the same id make Add
		// throw an ArgumentException.
		XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/StringData");
		
		foreach (XmlNode node in nodes)
		{
			TextInfo info;
			info = new TextInfo();           
			info.LoadFromXmlNode(node);
			
			_textInfoDictionary.Add(info.Id, info);
		}	
	}
	
	public string GetText(int id)
	{
		TextInfo info;
		
		// An unknown id returns string.Empty rather than throwing, so callers get a blank label
		// instead of an error.
		if (!_textInfoDictionary.TryGetValue(id, out info) || info == null)
		{
			return string.Empty;
		}
		
		string result = string.Empty;
		
		switch (_language)
		{
			case Language.English: 
				result = info.English;
			break;
			
			case Language.China: 
				result = info.China;
			break;
			
			case Language.France: 
				result = info.France;
			break;
			
			case Language.Germany: 				
				result = info.Germany;
			break;
			
			case Language.Japan: 				
				result = info.Japan;
			break;
			
			case Language.Korea: 				
				result = info.Korea;
			break;
			
			case Language.Portugal: 				
				result =  info.Portugal;
			break;
			
			case Language.Spain: 				
				result = info.Spain;
			break;
			
			case Language.Thailand: 				
				result = info.Thailand;
			break;
			
			case Language.Taiwan: 				
				result =  info.Taiwan;
			break;
		}
		
		return result;
	}

	/// <summary>
	/// Runs from the popup's yes button: it shows the loading overlay again and retries through a
	/// delayed coroutine hosted on StateManager.
	/// </summary>
	private void restartDownLanguagePack()
	{
		StateManager.getinstance.CreateGlobalLoading();
		StateManager.getinstance.StartCoroutine(waitingRestartDownLanguagePack());
	}
	   
	private IEnumerator waitingRestartDownLanguagePack ()
	{
		// WaitForSeconds uses scaled time, so a time scale of zero would hold the retry
		// indefinitely.
		yield return new WaitForSeconds(10);
		
		StateManager.getinstance.StartCoroutine(DownLanguagePack());
	}
	
	public IEnumerator DownLanguagePack()
	{
		// Cleared first and set again only at the end, so the flag stays false for the whole time
		// any failure popup is open.
		_isLoaded = false;
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {     
			StateManager.getinstance.DestroyGlobalLoading();
			StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1003), restartDownLanguagePack, PopupType.YesNo, Application.Quit);
			yield break;
		}
		
		// English needs no pack and goes straight to the success event.
		if (Language.English != _language)
		{		
			string url = AssetHelper.LanguagePackPath(_language);
			
			//이미 언어팩을 다운 완료했으면 패스
			if (!_languagePackList.ContainsKey(_language))
			{
				// Passing version 1 lets Unity serve this url from its cache after the first
				// successful download.
				WWW www = WWW.LoadFromCacheOrDownload(url, 1);
				
				Debug.Log(url);
				
				yield return www;
				
				if (www.error != null)
				{
					Debug.LogError(www.error);
					www.Dispose();
					StateManager.getinstance.DestroyGlobalLoading();
					StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1006), restartDownLanguagePack, PopupType.YesNo, Application.Quit);
                    yield break;
				}	
				else 
				{
					// Only successful downloads are cached, so a failed language is downloaded
					// again on the next call.
					_languagePackList.Add(_language, www.assetBundle);
					www.Dispose();
				}
			}	
		}			
		
		// Failure paths leave with yield break before this point, so the event is only ever raised
		// with true.
		_isLoaded = true;
		if (OnLanguageRequest != null)
			OnLanguageRequest(_isLoaded);
	}	
}
