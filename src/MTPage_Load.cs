/*
 * Loads the asset bundles on page 0 and shows their progress. init creates an AssetBundleManager,
 * shares it as _mt.mapManager, subscribes to its load callback and starts its loading coroutine.
 */
using UnityEngine;

public class MTPage_Load : MapToolPage
{

    public UIProgressBar pb_load;
    private AssetBundleManager AssetBundleManager;

    void Start()
    {
        init();
    }
    void init()
    {
        _pageNum = 0;
        AssetBundleManager = new AssetBundleManager();
        _mt.mapManager = AssetBundleManager;
        AssetBundleManager.OnLoadRequest += OnMapLoadRequest;
        StartCoroutine(AssetBundleManager.StartLoadAssetBundles(this));
    }


    protected override void OnScrollListner(int pageNum)
    {
        base.OnScrollListner(pageNum);
        _pageChk = _pageNum == pageNum;
        if(!_pageChk) return;
        _mt.setPage(this);
    }

    /// <summary>
    /// Each callback updates the bar; once loading finishes, the handler unsubscribes and opens
    /// page 1, the stage choice page.
    /// </summary>
    private void OnMapLoadRequest(bool isLoad, float progress)
    {
        pb_load.value = progress;

        if(!isLoad)
        {
            return;
        }
        this.AssetBundleManager.OnLoadRequest -= OnMapLoadRequest;
        _mt.panelPage = 1;
    }


    void Update()
    {

    }

    #region remove event
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion


}
