/*
 * Lets the user load a stage on page 1: the labels show the theme and stage from
 * PlatformSwitch.instance, and the load button or Enter passes them to _mt.setStage together with
 * the load-type toggle.
 */
using UnityEngine;

public class MTPage_StageChoice : MapToolPage {

    public UILabel txt_theme;
    public UILabel txt_stage;

    public UIButton btn_mapLoad;

    public UIToggle chk_loadType;

    void Start()
    {
        init();
    }

    void init()
    {
        _pageNum = 1;
        txt_theme.text = PlatformSwitch.instance.gameTheme.ToString();
        txt_stage.text = PlatformSwitch.instance.gameStage.ToString();
        chk_loadType.value = false;
        EventDelegate.Add(btn_mapLoad.onClick, mapLoad_Listener);
    }

    protected override void OnScrollListner(int pageNum)
    {
        base.OnScrollListner(pageNum);
        _pageChk = _pageNum == pageNum;
        if(!_pageChk) return;
        _mt.setPage(this);
    }

    private void mapLoad_Listener()
    {
        int theme, stage;
        // Both labels must parse as integers; if either fails, nothing is loaded.
        if(!int.TryParse(txt_theme.text, out theme) || !int.TryParse(txt_stage.text, out stage)) return;
        _mt.setStage(theme, stage, chk_loadType.value);
    }

    void Update()
    {
        if(!_pageChk) return;
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) mapLoad_Listener();
    }

    #region remove event
    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventDelegate.Remove(btn_mapLoad.onClick, mapLoad_Listener);
    }
    #endregion
}
