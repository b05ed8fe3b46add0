/*
 * Downloads the game's asset bundles in two phases and keeps the loaded ones by file name.
 * StartLoadAssetBundles asks WWWHelper for a file list, then waits while fileListResponse fills in
 * Version, several GameConf values and the queue of bundles to fetch. fileListResponse is
 * subscribed to the shared OnWWWRequest event. UpdateLoadAssetBundle then downloads that queue
 * into the dictionary and reports progress through OnLoadRequest. A failed download offers a retry
 * that clears the stored bundles and starts a new pass after a pause; GetAssetBundle and
 * GetAssetBundleInfo read the dictionary afterward.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

using Helper;
using Assets.Scripts.Common;
using Assets.Scripts.Model;

using JsonFx.Json;

public class AssetBundleManager
{  
	public delegate void LoaderDelegate(bool IsLoad, float progress);
    /// <summary>
    /// Raised after each bundle is stored, with IsLoad false and the fraction done so far. It is
    /// raised once more with IsLoad true when the pass reaches the end of the queue.
    /// </summary>
    public event LoaderDelegate OnLoadRequest;

    //Public	
    public int Version { get; private set; }
	public bool IsLoaded { get {return _isLoaded;} }
    public float Progress { get; private set; }
    public int FileCount { get; private set; }
	/// <summary>
	/// Counts bundles stored so far, not the size of the server list; FileCount holds that.
	/// </summary>
	public int CheckCount{ get {return _assetBundleInfoDictionary.Count;} }
	
    //Private    
	private bool _isLoaded = false;	        
    private bool _isGetFileList = false;
    /// <summary>
    /// Bundles that finished downloading, keyed by FileName. Add throws on a repeated name, which
    /// is why the retry path calls Clear first.
    /// </summary>
    private Dictionary<string, AssetBundleInfo> _assetBundleInfoDictionary = new Dictionary<string, AssetBundleInfo>();
	/// <summary>
	/// Pending downloads from the server list, leaving out the entries that only carry settings.
	/// The list is emptied when a pass finishes, but a pass that stops on an error leaves it whole,
	/// so a retry walks it again.
	/// </summary>
	private List<AssetBundleInfo> _serverAssetBundleFileList = new List<AssetBundleInfo>();
    
    public static void DeleteAssetBundle(string url)
    {   
    }

    public static bool HasAssetBundle(string url)
    {
        return false;
    }

    public static UnityEngine.AssetBundle GetAssetsBundle(string url)
    {        
        return null;
    }

    public static void AddAssetBundle(WWW www)
    {       
    }


    /// <summary>
    /// Returns null for a name not yet loaded, so callers must wait for IsLoaded or check the
    /// result.
    /// </summary>
    public AssetBundle GetAssetBundle(string assetbundleName)
    {
        if (_assetBundleInfoDictionary.ContainsKey(assetbundleName) == true)
        {
            return _assetBundleInfoDictionary[assetbundleName].AssetBundle;
        }

        return null;
    }

    public AssetBundleInfo GetAssetBundleInfo(string assetbundleName)
    {
        if (_assetBundleInfoDictionary.ContainsKey(assetbundleName) == true)
        {
            return _assetBundleInfoDictionary[assetbundleName];
        }

        return null;
    }
	

	/// <summary>
	/// Runs as a coroutine on the caller's MonoBehaviour and polls once per frame, first for
	/// Version and then for _isGetFileList; fileListResponse sets both. Version is not reset here,
	/// so on a second call the first wait ends at once with the earlier value.
	/// </summary>
	public IEnumerator StartLoadAssetBundles(MonoBehaviour monoBehaviour)
	{
        _isLoaded = false; 
        _isGetFileList = false;

        WWWHelper.getinstance.getFileList();

        WWWHelper.OnWWWRequest += fileListResponse;

        // Version stays 0 until a "version" entry arrives, so a list without one keeps this loop
        // waiting.
        while(Version == 0)
        {
            yield return null;
        }
        // A server version above 15 stops loading here. The Yes answer opens the app page and
        // quits; the No answer quits.
        if(Version > 15)
        {
            StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText((int)LANG.NEW_VERSION),  openUpdate,  PopupType.YesNo, cancelUpdate);
            yield break;
        }

        while(_isGetFileList == false)
        {
            yield return null;
        }
        
        // Removed once the list is in, so later responses on the shared event no longer reach
        // fileListResponse.
        WWWHelper.OnWWWRequest -= fileListResponse;

        yield return monoBehaviour.StartCoroutine(UpdateLoadAssetBundle());
	}

    private void cancelUpdate()
    {
        Application.Quit();
    }

    private void openUpdate()
    {
        StateManager.getinstance.openAppURL();
        Application.Quit();
    }

    /// <summary>
    /// Receives every response on WWWHelper's shared event, so a response that fails to
    /// deserialize, or whose signal is not the version code, is ignored. The queue is cleared
    /// first, so a repeated list replaces it rather than appending.
    /// </summary>
    private void fileListResponse(string data)
    {
        XmlApiModel fileList = JsonReader.Deserialize<XmlApiModel>(data);
        if(fileList == null)
        {
            return;
        }

        if(fileList.signal == WWWHelper.RESPONSE_CODE_VERSION)
        {
            _serverAssetBundleFileList.Clear();

            foreach(FileModel model in fileList.fileModel)
            {
                AssetBundleInfo assetBundleInfo = new AssetBundleInfo();
                assetBundleInfo.FileName = model.file;
                // int.Parse throws on a version that isn't an integer, and then _isGetFileList
                // stays false.
                assetBundleInfo.Version = int.Parse(model.version);
                assetBundleInfo.Url = model.url;
                assetBundleInfo.Size = model.size;


                if(assetBundleInfo.FileName == "version")
                {
                    Version = assetBundleInfo.Version;
                }
                else if(assetBundleInfo.FileName.Contains("UADCount_"))
                {
                    // Settings are carried in the file name and split on '_': "UADCount_2_5_0.3"
                    // gives min 2, max 5 and probability 0.3. Contains matches the tag anywhere in
                    // the name, and float.Parse follows the current culture's decimal separator.
                    string[] ad = assetBundleInfo.FileName.Split('_');
                    GameConf.uadMinCount = int.Parse(ad[1]);
                    GameConf.uadMaxCount = int.Parse(ad[2]);
                    GameConf.uadProbability = float.Parse(ad[3]);
                }
                else if(assetBundleInfo.FileName.Contains("UADReward_"))
                {
                    string[] ad = assetBundleInfo.FileName.Split('_');
                    // "UADReward_3" sets the heart reward to 3.
                    GameConf.uadHeartReward = int.Parse(ad[1]);
                }
                else if(assetBundleInfo.FileName.Contains("ClearReward_"))
                {
                    // Stores the rest of the name as a raw string, so "ClearReward_abc" gives
                    // "abc"; Replace removes every occurrence of the tag.
                    GameConf.setClearReward = assetBundleInfo.FileName.Replace("ClearReward_", string.Empty);
                }
                else
                {
                    _serverAssetBundleFileList.Add(assetBundleInfo);
                }
            }
            // FileCount is set before the flag, so the waiting coroutine sees the final count.
            FileCount = _serverAssetBundleFileList.Count;
            _isGetFileList = true;
        }
    }

    /// <summary>
    /// Unload(true) also unloads assets already loaded from each bundle. Afterward the dictionary
    /// is empty and CheckCount is 0.
    /// </summary>
    public void Clear()
    {
        foreach (AssetBundleInfo assetBundleInfo in _assetBundleInfoDictionary.Values)
        {
            if (assetBundleInfo.AssetBundle != null)
            {
                assetBundleInfo.AssetBundle.Unload(true);
                assetBundleInfo.AssetBundle = null;
            }
        }

        _assetBundleInfoDictionary.Clear();
    }


	/// <summary>
	/// Retry path from the failure popup. Clear drops every bundle stored in the failed pass, so
	/// re-adding them doesn't hit duplicate keys. The queue was not cleared on failure, so the new
	/// pass starts again from its first entry.
	/// </summary>
	private void restartLoadAssetBundle()
	{   
        StateManager.getinstance.CreateGlobalLoading();
        Clear();
        StateManager.getinstance.StartCoroutine(waitingRestartLoadAssetBundle());
	}

	/// <summary>
	/// Keeps the loading overlay up for 10 seconds, then starts the new pass on StateManager's
	/// coroutine runner.
	/// </summary>
	private IEnumerator waitingRestartLoadAssetBundle()
	{   
		yield return new WaitForSeconds(10);
		StateManager.getinstance.DestroyGlobalLoading();
		StateManager.getinstance.StartCoroutine(UpdateLoadAssetBundle());
	}

    private IEnumerator UpdateLoadAssetBundle()
    {
        StateManager.getinstance.GAV.LogScreen("ResourceDownload");
        foreach(AssetBundleInfo fileInfo in _serverAssetBundleFileList)
        {
            // Entries with an empty Url are skipped and never counted, so Progress can end below
            // 1: with 10 entries and one empty, the final value is 0.9.
            if(fileInfo.Url == string.Empty)
            {
                continue;
            }

            string url = AssetHelper.AssetBundleDownPath() + fileInfo.Url;
            WWW www = WWW.LoadFromCacheOrDownload(url, fileInfo.Version);
            yield return www;

            // An error stops the pass at this file and a popup offers retry or quit. Bundles
            // already stored stay in the dictionary until the retry clears them.
            if(www.error != null)
            {
                Debug.LogError(www.error);
                www.Dispose();
                if(fileInfo.FileName != "version")
                {
                    StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText((int)LANG.RECEIPT_NOTING), restartLoadAssetBundle, PopupType.YesNo, Application.Quit);
                    yield break;
                }
            }
            else
            {
                // The bundle is taken before Dispose and stays loaded after the WWW is released.
                fileInfo.AssetBundle = www.assetBundle;
                www.Dispose();
                _assetBundleInfoDictionary.Add(fileInfo.FileName, fileInfo);

                // Fraction of the whole queue stored so far; for example, 3 of 12 gives 0.25.
                Progress = (float)_assetBundleInfoDictionary.Count / (float)_serverAssetBundleFileList.Count;
                if(OnLoadRequest != null)
                {
                    OnLoadRequest(_isLoaded, Progress);
                }
            }
        }
        
        _serverAssetBundleFileList.Clear();
        _isLoaded = true;
        
        if(OnLoadRequest != null)
        {
            OnLoadRequest(_isLoaded, Progress);
        }

        Debug.Log("AssetBundle load complete");
    }
    
    /// <summary>
    /// Reads the list from FileList.xml instead and applies the same special-name rules, except
    /// that ClearReward entries are queued like bundles. It sets FileCount but not _isGetFileList.
    /// A failed download or unparsable XML leaves the queue as it was.
    /// </summary>
    private IEnumerator LoadXmlFileList()
    {
        string url = AssetHelper.AssetBundleFileListPath() + "/FileList.xml";
        WWW www = new WWW(url);
        yield return www;

        if(www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }
        
        Debug.Log("Down Complete = FileList.xml");
        Debug.Log("xmlDocument : " + www.text);
        
        XmlDocument xmlDocument = Helper.Xml.LoadXmlText(www.text);
        if (xmlDocument == null)
        {
            yield break;
        }

        XmlNodeList fileNodes = Helper.Xml.GetXmlNodes(xmlDocument, "xml/file");
        foreach (XmlNode node in fileNodes)
        {
            AssetBundleInfo assetBundleInfo = new AssetBundleInfo();
            assetBundleInfo.LoadFromXmlNode(node);
            
            if(assetBundleInfo.FileName == "version")
            {
                Version = assetBundleInfo.Version;
            }
            else if(assetBundleInfo.FileName.Contains("UADCount_"))
            {
                string[] ad = assetBundleInfo.FileName.Split('_');
                GameConf.uadMinCount = int.Parse(ad[1]);
                GameConf.uadMaxCount = int.Parse(ad[2]);
                GameConf.uadProbability = float.Parse(ad[3]);
                Debug.LogError(GameConf.uadMinCount + "   " + GameConf.uadMaxCount + "  " + GameConf.uadProbability);
            }
            else if(assetBundleInfo.FileName.Contains("UADReward_"))
            {
                string[] ad = assetBundleInfo.FileName.Split('_');
                GameConf.uadHeartReward = int.Parse(ad[1]);
                Debug.LogError(GameConf.uadHeartReward);
            }
            else
            {
                _serverAssetBundleFileList.Add(assetBundleInfo);
            }
        }
        FileCount = _serverAssetBundleFileList.Count;
    }
	
    private IEnumerator LoadLocalAssetBundle()
    {
        string path = Application.dataPath + "/../../AssetBundles/";

        _assetBundleInfoDictionary.Clear();
        foreach(AssetBundleInfo fileInfo in _serverAssetBundleFileList)
        {            
            string url = path + fileInfo.Url;
            WWW www = new WWW("file://" + url);
            yield return www;
            
            if(www.error != null)
            {
                Debug.LogError(www.error);
            }
            else
            {
                fileInfo.AssetBundle = www.assetBundle;
                _assetBundleInfoDictionary.Add(fileInfo.FileName, fileInfo);

                Progress = (float)_assetBundleInfoDictionary.Count / (float)_serverAssetBundleFileList.Count;
                if(OnLoadRequest != null)
                {
                    OnLoadRequest(_isLoaded, Progress);
                }
            }
        }
        
        _serverAssetBundleFileList.Clear();
        _isLoaded = true;
        
        if(OnLoadRequest != null)
        {
            OnLoadRequest(_isLoaded, Progress);
        }

        Debug.Log("AssetBundle load complete");
    }
}
