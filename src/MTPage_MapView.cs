/*
 * Shows the map on page 2 with two navigation sliders: the horizontal one sets _mt.SlideView, and
 * the vertical one sets _mt.RoteView as a fraction of a full turn. reFresh copies the current view
 * back onto the sliders when the page opens, and Enter or the edit button opens the editor, page
 * 3.
 */
using UnityEngine;

public class MTPage_MapView : MapToolPage
{
    public UIProgressBar sld_horiNavi;
    public UIProgressBar sld_vertNavi;

    public UIButton btn_stageChange;
    public UIButton btn_showEdit;

    void Start()
    {
        init();
    }
    void init()
    {
        _pageNum = 2;
        EventDelegate.Add(sld_horiNavi.onChange, naviHoriChange_Listener);
        EventDelegate.Add(sld_vertNavi.onChange, naviVertChange_Listener);
        EventDelegate.Add(btn_showEdit.onClick, showEdit_Listener);
        EventDelegate.Add(btn_stageChange.onClick, stageChange_Listener);
    }


    protected override void OnScrollListner(int pageNum)
    {
        base.OnScrollListner(pageNum);
        _pageChk = _pageNum == pageNum;
        if(!_pageChk) return;
        
        _mt.setPage(this);      
        reFresh();
    }

    private void naviVertChange_Listener()
    {
        // A slider value of 0.25 gives a 90 degree rotation; reFresh divides by 360 to go back.
        _mt.RoteView = 360 * Mathf.Clamp(sld_vertNavi.value, 0f, 1f);
    }
    private void naviHoriChange_Listener()
    {
        _mt.SlideView = sld_horiNavi.value;
    }

    private void stageChange_Listener()
    {
        _mt.panelPage = 1;
    }
    private void showEdit_Listener()
    {
        _mt.panelPage = 3;
    }
    
    void Update()
    {
        if(!_pageChk) return;
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) showEdit_Listener();
    }
    public override void reFresh()
    {
        base.reFresh();
        // Resets the field of view to 60 here; the editor page restores its own value when it
        // opens.
        Camera.main.fieldOfView = 60;
        sld_horiNavi.value = _mt.SlideView;
        sld_vertNavi.value = _mt.RoteView / 360f;
    }

    #region remove event
    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventDelegate.Remove(btn_showEdit.onClick, showEdit_Listener);
        EventDelegate.Remove(btn_stageChange.onClick, stageChange_Listener);
    }
    #endregion
}
