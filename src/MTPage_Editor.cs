/*
 * Runs the map tool's editing page, page 3. The user picks object types into an order list,
 * chooses an align type and fills its count, arc or curve fields, then presses Apply. That stores
 * the current slide position and rotation of the shared tool `_mt` in an ObjectInfo and appends a
 * clone to `_mt.getList_obj`. setData rebuilds the list_Data popup from that list, and picking an
 * entry there moves the view to the group and reloads the form. `_editChk` tracks unsaved changes,
 * so Reset Data asks for a Y/N answer handled in Update. `_pageInit` stays false while
 * OnScrollListner prepares the page, so list changes made then don't reach
 * dataSelectionChang_Listener.
 */
using UnityEngine;
using Assets.Scripts.Model;
using System.Collections.Generic;
using JsonFx.Json;

public class MTPage_Editor : MapToolPage
{

    /// <summary>
    /// Object types picked for the next group, in pick order; a type picked twice appears twice.
    /// AddObjAlignListener copies it into the group and resetList_Listener empties it.
    /// </summary>
    private List<OBJECT_NUM> list_objOrder;
    /// <summary>
    /// Scratch group that AddObjAlignListener fills and hands to _mt.objAlign; apply_Listener
    /// stores a clone of it and then resets it for the next group.
    /// </summary>
    private ObjectInfo objInfo;
  
    /*##-----------------[각버튼]-----------------##*/
    public UIButton btn_MapView;
    public UIButton btn_ResetList;
    public UIButton btn_ResetData;
    public UIButton btn_Apply;
    public UIButton btn_Delete;
    public UIButton btn_Save;
    public UIButton btn_Move;
    public UIButton btn_Rotate;
    public UIButton btn_Distance;

    /*##-----------------[텍스트]-----------------##*/
    public UILabel txt_addList;
    public UIInput txt_count;
    public UIInput txt_arc;
    public UIInput txt_curve;
    public UIInput txt_rotateDistance;
    public UIInput txt_moveDistance;
    public UILabel txt_objList;

    /*##-----------------[팝업]-----------------##*/
    public UIPopupList list_Object;
    public UIPopupList list_Align;
    public UIPopupListScroll list_Data;

    public UIToggle chk_Star;
    public UIToggle chk_Item;
    public UIToggle chk_Monster;
    public UIToggle chk_Obs;
    public UIToggle chk_loadType;

    /// <summary>
    /// Object type the Distance button works from; selectedObject keeps it only for the four items
    /// and monsters 0 to 2 and sets NONE otherwise.
    /// </summary>
    private OBJECT_NUM _selectMon;
    /// <summary>
    /// Index into _mt.getList_obj of the group last picked in list_Data, read by distance_Listener.
    /// </summary>
    private int _selectIdx;
    /// <summary>
    /// False while OnScrollListner sets the page up, so list_Data changes made then are ignored by
    /// dataSelectionChang_Listener.
    /// </summary>
    private bool _pageInit;
    /// <summary>
    /// True when the group list has changes not yet written by save_Listener; resetData_Listener
    /// then asks for a Y/N confirmation.
    /// </summary>
    private bool _editChk;
    /// <summary>
    /// Field of view for this page; Update changes it with the arrow keys and writes it to the
    /// camera each frame, and OnScrollListner restores it when the page opens.
    /// </summary>
    private float _cameraFov;


    #region init
    void Start()
    {
        init();
    }
    void init()
    {
        _editChk = false;
        _pageInit = false;
        // Page number 3 is the value other pages assign to _mt.panelPage to open this editor.
        _pageNum = 3;
        _cameraFov = 60f;
        addListObject();
        addListAlign();
        objInfo = new ObjectInfo();
        list_objOrder = new List<OBJECT_NUM>();
        // The count, arc and curve fields stay hidden until an align type is picked, and the
        // Distance button until a group with a supported first type is selected.
        txt_count.gameObject.SetActive(false);
        txt_arc.gameObject.SetActive(false);
        txt_curve.gameObject.SetActive(false);
        btn_Distance.gameObject.SetActive(false);

        // The filter starts with all four categories, the same list dataFilterOnChange builds when
        // every toggle is on.
        list_Data.filter.Add("STAR");
        list_Data.filter.Add("ITEM");
        list_Data.filter.Add("MONSTER");
        list_Data.filter.Add("OBS");

        EventDelegate.Add(btn_MapView.onClick, mapView_Listener);
        EventDelegate.Add(btn_ResetList.onClick, resetList_Listener);
        EventDelegate.Add(btn_ResetData.onClick, resetData_Listener);
        EventDelegate.Add(btn_Delete.onClick, delete_Listener);
        EventDelegate.Add(btn_Apply.onClick, apply_Listener);
        EventDelegate.Add(btn_Save.onClick, save_Listener);
        EventDelegate.Add(btn_Distance.onClick, distance_Listener);
        EventDelegate.Add(btn_Move.onClick, move_Listener);
        EventDelegate.Add(btn_Rotate.onClick, rotate_Listener);

        // The false argument registers these handlers as persistent rather than one-shot, so they
        // fire on every change.
        EventDelegate.Add(list_Object.onChange, objectSelectionChang_Listener, false);
        EventDelegate.Add(list_Align.onChange, alignSelectionChang_Listener, false);
        EventDelegate.Add(chk_Star.onChange, dataFilterOnChange, false);
        EventDelegate.Add(chk_Item.onChange, dataFilterOnChange, false);
        EventDelegate.Add(chk_Monster.onChange, dataFilterOnChange, false);
        EventDelegate.Add(chk_Obs.onChange, dataFilterOnChange, false);
        EventDelegate.Add(list_Data.onChange, dataSelectionChang_Listener, false);
    }
    #endregion

    #region Event

    /// <summary>
    /// Moves or turns the view from the selected group's start position by an amount derived from
    /// its first object type: forward by the effect length for items, back by a meeting-point
    /// distance for monsters 0 and 1, and a turn for monster 2. Any other type has no case and
    /// changes nothing.
    /// </summary>
    private void distance_Listener()
    {
        if(_selectMon == OBJECT_NUM.NONE) return;

        // Distances are scaled by 100000 and rounded, which cuts them to five decimal places
        // before the modulo and ratio steps; in each ratio the scale cancels out.
        int convertValue = 100000;
        float startPath = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz;
        float ruSpeed = GameConf.unitDist * GameConf.ruSpeed;
        float getShotDist = 0;
        float getTotalPath = 0;
        float getBulletSpeed = 0;
        float getDistSp = 0;
        // Length of the start stretch, which is covered at nonPlay_ruSpeed; when startPath_errChk
        // is set, the monster cases add a term for it.
        float nonPlayTime = GameConf.unitDist * 15;
        bool startPath_errChk = false;
        
        // Near the path start, the shot distance is what remains after the start stretch.
        // Otherwise it is startPath modulo half of objActivePathRatio, plus that half. With a
        // ratio of 0.1 and startPath 0.37: 37000 % 5000 = 2000, so the result is 0.02 + 0.05 =
        // 0.07.
        if(startPath <= GameConf.objActivePathRatio + 5 * GameConf.unitDist) {
            startPath_errChk = true;
            getShotDist = startPath - nonPlayTime;
        } else {
            startPath = Mathf.Round(startPath * convertValue);
            getShotDist = Mathf.Round(GameConf.objActivePathRatio * 0.5f * convertValue);
            getShotDist = (startPath % getShotDist) / convertValue;
            getShotDist += GameConf.objActivePathRatio * 0.5f;
        }

        switch(_selectMon){
            // Item cases move the view forward from the start by effect time times run speed, the
            // path covered while the item lasts.
            case OBJECT_NUM.ITEM_BOOSTER:
                getTotalPath = GameConf.itemTime_booster * ruSpeed;
                _mt.SlideView = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz + getTotalPath;
                break;
            case OBJECT_NUM.ITEM_MAGNET:
                getTotalPath = GameConf.itemTime_magnet * ruSpeed;
                _mt.SlideView = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz + getTotalPath;
                break;
            case OBJECT_NUM.ITEM_MULTI:
                getTotalPath = GameConf.itemTime_multi * ruSpeed;
                _mt.SlideView = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz + getTotalPath;
                break;
            case OBJECT_NUM.ITEM_SHIELD:
                getTotalPath = GameConf.itemTime_shield * ruSpeed;
                _mt.SlideView = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz + getTotalPath;
                break;
            // Shot and runner close in at bulletSpeed plus run speed, so they meet at getShotDist
            // * bullet / (bullet + run). With bullet 3 and run 1 that is 0.75 of getShotDist, and
            // the view moves back by it.
            case OBJECT_NUM.MONSTER_0:
                getBulletSpeed = Mathf.Round(GameConf.monData[_selectMon].bulletSpeed * GameConf.unitDist * convertValue);
                getDistSp = Mathf.Round(ruSpeed * convertValue);
                getTotalPath = getShotDist * (getBulletSpeed / (getBulletSpeed + getDistSp));
               
                
                // Near the start, the start stretch is added with the same ratio, using the slower
                // start speed for the runner.
                if(startPath_errChk) {
                    getDistSp = Mathf.Round(GameConf.unitDist * GameConf.nonPlay_ruSpeed * convertValue);
                    getTotalPath += nonPlayTime * (getBulletSpeed / (getBulletSpeed + getDistSp));
                }
                _mt.SlideView = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz - getTotalPath;
                break;
            case OBJECT_NUM.MONSTER_1:
                // Same meeting-point sum as MONSTER_0, but with the monster's speed in place of
                // its bulletSpeed.
                getBulletSpeed = Mathf.Round(GameConf.monData[_selectMon].speed * GameConf.unitDist * convertValue);
                getDistSp = Mathf.Round(ruSpeed * convertValue);
                getTotalPath = getShotDist * (getBulletSpeed / (getBulletSpeed + getDistSp));

                if(startPath_errChk) {
                    getDistSp = Mathf.Round(GameConf.unitDist * GameConf.nonPlay_ruSpeed * convertValue);
                    getTotalPath += nonPlayTime * (getBulletSpeed / (getBulletSpeed + getDistSp));
                }
                _mt.SlideView = _mt.getList_obj.getObjectInfoAt(_selectIdx).startPoz - getTotalPath;
                break;
            // Here getTotalPath is a time: shot distance divided by run speed, plus the start
            // stretch over its own speed when flagged. The view turns by rotate per unit of that
            // time.
            case OBJECT_NUM.MONSTER_2:
                getBulletSpeed = Mathf.Round(getShotDist * convertValue);
                getDistSp = Mathf.Round(ruSpeed * convertValue);
                getTotalPath = getBulletSpeed / getDistSp;
                if(startPath_errChk) {
                    getBulletSpeed = Mathf.Round(nonPlayTime * convertValue);
                    getDistSp = Mathf.Round(GameConf.unitDist * GameConf.nonPlay_ruSpeed * convertValue);
                    getTotalPath += getBulletSpeed / getDistSp;
                }
                _mt.RoteView += GameConf.monData[_selectMon].rotate * getTotalPath;
                break;
        }
    }
    private void rotate_Listener()
    {
        int value = 0;
        // The typed integer is a count of degrees added to the view rotation; text that does not
        // parse leaves the rotation as it is.
        if(int.TryParse(txt_rotateDistance.value, out value)) _mt.RoteView += value;
    }
    private void move_Listener()
    {
        int value = 0;
        // The typed integer counts path units, so 3 moves the view by 3 * unitDist.
        if(int.TryParse(txt_moveDistance.value, out value)) _mt.SlideView += value * GameConf.unitDist;
    }
      
    private void dataFilterOnChange()
    {
        // The filter is rebuilt from the four toggles on each change, so it lists just the
        // categories now ticked; Capacity 0 also drops the old backing storage.
        list_Data.filter.Clear();
        list_Data.filter.Capacity = 0;
       
        if(chk_Star.value) list_Data.filter.Add("STAR");
        if(chk_Item.value) list_Data.filter.Add("ITEM");
        if(chk_Monster.value) list_Data.filter.Add("MONSTER");
        if(chk_Obs.value) list_Data.filter.Add("OBS");
    }


    private void objectSelectionChang_Listener()
    {
        // Each pick appends to the order list, repeats included, and adds its label to the order
        // text.
        list_objOrder.Add((OBJECT_NUM)list_Object.data);
        addListText = list_Object.value;
    }
    /// <summary>
    /// Assigning empty restores the "Item Order" placeholder; any other value replaces the
    /// placeholder or is appended after ", ". Picking Star Gold then Item Magnet gives "Star Gold,
    /// Item Magnet".
    /// </summary>
    private string addListText{
        set{
            if(value == string.Empty){
                txt_addList.text = "Item Order";
            } else {
                if(txt_addList.text != "Item Order") txt_addList.text += ", ";
                else txt_addList.text = string.Empty;
                txt_addList.text += value;
            }
        }
    }

    /// <summary>
    /// Hides the count, arc and curve inputs, then shows just those the given align type reads:
    /// none for JUMP, count plus arc for HALFCIRCLE, count plus curve for LINER, and count alone
    /// for the other listed types.
    /// </summary>
    private ALIGN_TYPE valueFieldActive{
        set{
            txt_count.gameObject.SetActive(false);
            txt_arc.gameObject.SetActive(false);
            txt_curve.gameObject.SetActive(false);
            switch(value){
                case ALIGN_TYPE.JUMP :
                    //Nothing
                    break;
                case ALIGN_TYPE.SCREW :
                case ALIGN_TYPE.CIRCLE :
                case ALIGN_TYPE.SCREWCW :
                case ALIGN_TYPE.CENTER :
                    txt_count.gameObject.SetActive(true);
                    break;
                case ALIGN_TYPE.HALFCIRCLE : 
                    txt_count.gameObject.SetActive(true);
                    txt_arc.gameObject.SetActive(true);
                    break;
                case ALIGN_TYPE.LINER :
                    txt_count.gameObject.SetActive(true);
                    txt_curve.gameObject.SetActive(true);
                    break;
            }
        }
    }
    private void objListShow()
    {
        // Rebuilds the summary of how many objects of each type _mt.getObjectList holds.
        txt_objList.text = 
            "Coin Gold : " + getObjCount(OBJECT_NUM.COIN_GOLD) +
            "   //   Coin Silver : " + getObjCount(OBJECT_NUM.COIN_SILVER) +
            "   //   Coin Bronze : " + getObjCount(OBJECT_NUM.COIN_BRONZE) + "\r\n" +
            "Star Gold : " + getObjCount(OBJECT_NUM.STAR_GOLD) +
            "   //   Star Silver : " + getObjCount(OBJECT_NUM.STAR_SILVER) +
            "   //   Star Bronze : " + getObjCount(OBJECT_NUM.STAR_BRONZE) + "\r\n" + 
            "Item Magnet : " + getObjCount(OBJECT_NUM.ITEM_MAGNET) + 
            "   //   Item Multi : " + getObjCount(OBJECT_NUM.ITEM_MULTI) + "\r\n" +
            "Item Shield : " + getObjCount(OBJECT_NUM.ITEM_SHIELD) +
            "   //   Item Booster : " + getObjCount(OBJECT_NUM.ITEM_BOOSTER) + "\r\n" +
            "Monster 0 : " + getObjCount(OBJECT_NUM.MONSTER_0) +
            "   //   Monster 1 : " + getObjCount(OBJECT_NUM.MONSTER_1) +
            "   //   Monster 2 : " + getObjCount(OBJECT_NUM.MONSTER_2) +
            "   //   Monster 3 : " + getObjCount(OBJECT_NUM.MONSTER_3) + "\r\n" +
            "Obs 0 : " + getObjCount(OBJECT_NUM.OBS_0) +
            "   //   Obs 1 : " + getObjCount(OBJECT_NUM.OBS_1) +
            "   //   Obs 2 : " + getObjCount(OBJECT_NUM.OBS_2);
    }

    /// <summary>
    /// Returns "0" for a type with no entry in the count map instead of failing on the lookup.
    /// </summary>
    private string getObjCount(OBJECT_NUM on)
    {
        string value = "0";
        if(_mt.getObjectList.ContainsKey(on)) value = _mt.getObjectList[on].ToString();
        return value;
    }

    private void alignSelectionChang_Listener()
    {
        // The popup can report no data when nothing is picked, and the cast below needs a value.
        if(list_Align.data == null) return;
        valueFieldActive = (ALIGN_TYPE)list_Align.data;
    }
    private void dataSelectionChang_Listener()
    {
        // Ignores changes fired while the page is being set up.
        if(!_pageInit) return;
        // With no group list or no selection, the view goes back to the path start.
        if(_mt.getList_obj == null || list_Data.data == null){
            _mt.SlideView = 0;
            return;
        }
        
        int value = (int)list_Data.data;
        if (_pageInit)
        {
            if (txt_addList.text != string.Empty) addListText = string.Empty;
            _selectIdx = value;
            _mt.SlideView = _mt.getList_obj.getObjectInfoAt(value).startPoz;
            // Rotations are stored as the negation of RoteView, so the sign is flipped back here.
            _mt.RoteView = -_mt.getList_obj.getObjectInfoAt(value).rotate;
            // Align entries are labelled with the enum name, so setting the popup value to
            // type.ToString() selects the matching entry.
            list_Align.value = _mt.getList_obj.getObjectInfoAt(value).type.ToString();
            valueFieldActive = _mt.getList_obj.getObjectInfoAt(value).type;
            txt_count.value = _mt.getList_obj.getObjectInfoAt(value).cunt.ToString();
            txt_arc.value = _mt.getList_obj.getObjectInfoAt(value).arc.ToString();
            txt_curve.value = _mt.getList_obj.getObjectInfoAt(value).curve.ToString();
            // The group's first type decides whether the Distance button applies; oderList must
            // hold at least one entry.
            selectedObject(_mt.getList_obj.getObjectInfoAt(value).oderList[0]);
            // The order list and its text are cleared and then refilled from the group, so
            // pressing Apply next reuses the same order.
            resetList_Listener();

            for (int i = 0; i < _mt.getList_obj.getObjectInfoAt(value).oderList.Length; i++ )
            {
                addListText = _mt.getList_obj.getObjectInfoAt(value).oderList[i].ToString();
                list_objOrder.Add(_mt.getList_obj.getObjectInfoAt(value).oderList[i]);
            }
        }
    }

    /// <summary>
    /// Records the type for distance_Listener and shows the Distance button for the types it has a
    /// case for. Any other type resets the selection to NONE and hides the button.
    /// </summary>
    private void selectedObject(OBJECT_NUM on)
    {
        _selectMon = on;
        switch(on){
            case OBJECT_NUM.ITEM_MAGNET:
            case OBJECT_NUM.ITEM_MULTI:
            case OBJECT_NUM.ITEM_SHIELD:
            case OBJECT_NUM.ITEM_BOOSTER:
            case OBJECT_NUM.MONSTER_0:
            case OBJECT_NUM.MONSTER_1:
            case OBJECT_NUM.MONSTER_2:
                btn_Distance.gameObject.SetActive(true);
                break;
            default:
                _selectMon = OBJECT_NUM.NONE;
                btn_Distance.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Each entry's data is its OBJECT_NUM, which objectSelectionChang_Listener casts back from
    /// list_Object.data.
    /// </summary>
    private void addListObject()
    {
        list_Object.AddItem("Star Gold", OBJECT_NUM.STAR_GOLD);
        list_Object.AddItem("Star Silver", OBJECT_NUM.STAR_SILVER);
        list_Object.AddItem("Star Bronze", OBJECT_NUM.STAR_BRONZE);
        list_Object.AddItem("Item Magnet", OBJECT_NUM.ITEM_MAGNET);
        list_Object.AddItem("Item MULTI", OBJECT_NUM.ITEM_MULTI);
        list_Object.AddItem("Item SHIELD", OBJECT_NUM.ITEM_SHIELD);
        list_Object.AddItem("Item Booster", OBJECT_NUM.ITEM_BOOSTER);
        list_Object.AddItem("Monster Type 0", OBJECT_NUM.MONSTER_0);
        list_Object.AddItem("Monster Type 1", OBJECT_NUM.MONSTER_1);
        list_Object.AddItem("Monster Type 2", OBJECT_NUM.MONSTER_2);
        list_Object.AddItem("Obstacle Type 0", OBJECT_NUM.OBS_0);
        list_Object.AddItem("Obstacle Type 1", OBJECT_NUM.OBS_1);
    }
    private void addListAlign()
    {
        list_Align.AddItem(ALIGN_TYPE.SCREW.ToString(), ALIGN_TYPE.SCREW);
        list_Align.AddItem(ALIGN_TYPE.SCREWCW.ToString(), ALIGN_TYPE.SCREWCW);
        list_Align.AddItem(ALIGN_TYPE.CIRCLE.ToString(), ALIGN_TYPE.CIRCLE);
        list_Align.AddItem(ALIGN_TYPE.HALFCIRCLE.ToString(), ALIGN_TYPE.HALFCIRCLE);
        list_Align.AddItem(ALIGN_TYPE.LINER.ToString(), ALIGN_TYPE.LINER);
        list_Align.AddItem(ALIGN_TYPE.JUMP.ToString(), ALIGN_TYPE.JUMP);
        list_Align.AddItem(ALIGN_TYPE.CENTER.ToString(), ALIGN_TYPE.CENTER);
    }

    #endregion


     #region func

    /// <summary>
    /// Runs when the scroll view switches page; only the page whose number matches does its setup.
    /// </summary>
    protected override void OnScrollListner(int pageNum)
    {
        base.OnScrollListner(pageNum);
        _pageChk = _pageNum == pageNum;
        if(!_pageChk) return;
        // Held false until the end, so the list_Data changes setData makes below don't trigger
        // dataSelectionChang_Listener.
        _pageInit = false;
        _mt.setPage(this);
        _selectMon = OBJECT_NUM.NONE;
        Camera.main.fieldOfView = _cameraFov;
        // After a fresh load with at least one group, the load flag is cleared, so this runs once
        // per load. _editChk becomes false because the flag was true, and the map and group list
        // are rebuilt.
        if(_mt.dataLoadChk)
        {
            if(_mt.getList_obj != null && _mt.getList_obj.length > 0)
            {
                _editChk = !_mt.dataLoadChk;
                _mt.dataLoadChk = false;
                chk_loadType.value = false;
                _mt.objReFresh();
                setData();
            }
        }
        _pageInit = true;
    }

    /// <summary>
    /// Empties the pending order list and puts the order text back to its placeholder.
    /// </summary>
    void resetList_Listener()
    {
        list_objOrder.Clear();
        list_objOrder.Capacity = 0;
        addListText = string.Empty;
    }

    /// <summary>
    /// Builds the pending group from the form and passes it to _mt.objAlign without adding it to
    /// the group list; apply_Listener does that.
    /// </summary>
    private void AddObjAlignListener(ALIGN_TYPE type)
    {
        // A pending group with a count above zero blocks building another.
        if(objInfo.cunt > 0)
        {
            _mt.showState = "Apply Button or Reset Button press";
            return;
        }
        // The placeholder text means no object type has been picked yet.
        if (txt_addList.text == "Item Order")
        {
            _mt.showState = "Non select position or Non Object";
            return;
        }
        // The position is clamped to the 0..1 path range. A count, arc or curve field left empty or
        // showing its placeholder reads as 0 (no arc, no curve), as the align types that hide it expect.
        float pos = Mathf.Clamp(_mt.SlideView, 0, 1);
        int cunt, arc, curve;
        int.TryParse(txt_count.label.text, out cunt);
        int.TryParse(txt_arc.label.text, out arc);
        int.TryParse(txt_curve.label.text, out curve);
        // The order is copied into a new array, so later changes to list_objOrder don't alter this
        // group.
        OBJECT_NUM[] list_temp = new OBJECT_NUM[list_objOrder.Count];
        list_objOrder.CopyTo(list_temp);
        // Rotation is stored as the rounded negation of RoteView; dataSelectionChang_Listener and
        // editObject use the same sign.
        objInfo.data(type, pos, cunt, Mathf.RoundToInt(-(_mt.RoteView)), arc, curve, 0, list_temp);
        _mt.objAlign(objInfo);
        selectedObject(list_temp[0]);
    }

    /// <summary>
    /// Stores objInfo only when its count is at least 1 after AddObjAlignListener runs.
    /// </summary>
    private void apply_Listener()
    {
        if (list_Align.value == string.Empty)
        {
            _mt.showState = "Non select Align Type";
            return;
        }
        AddObjAlignListener((ALIGN_TYPE)list_Align.data);
        if (objInfo.cunt < 1) return;
        // A clone is stored, so the reset of objInfo below leaves the stored group intact.
        _mt.getList_obj.addObjectinfo(objInfo.clone());
        objInfo.reset();
        setData();
    }

    /// <summary>
    /// Rebuilds list_Data from the group list, selects the last group and refreshes the object
    /// counts.
    /// </summary>
    private void setData()
    {  
        // The handler is detached during the rebuild, so Clear, AddItem and the value change don't
        // select groups one by one.
        EventDelegate.Remove(list_Data.onChange, dataSelectionChang_Listener);
        int count = _mt.getList_obj.length;
        // Rebuilding a list that already had entries, while groups remain, marks the data unsaved;
        // save_Listener clears the flag after its own call.
        if (list_Data.itemData.Count > 0 && count > 0) _editChk = true;
        
        list_Data.Clear();
        for (int i = 0; i < count; i++)
        {
            // Each entry shows its index and first object type, with the index as data; three
            // groups give "[ 0 ]  ..." to "[ 2 ]  ...", and the last one is selected.
            list_Data.AddItem("[ " + i.ToString() + " ]  " + _mt.getList_obj.getObjectInfoAt(i).oderList[0].ToString(), i);
        }
        
        list_Data.value = count < 1 ? string.Empty : 
            "[ " + (count - 1).ToString() + " ]  " + _mt.getList_obj.getObjectInfoAt(count - 1).oderList[0].ToString();
        
        EventDelegate.Add(list_Data.onChange, dataSelectionChang_Listener, false);
        objListShow();
    }

    /// <summary>
    /// Removes the selected group by index, refreshes the map and rebuilds the list, which moves
    /// the selection to the last group.
    /// </summary>
    private void delete_Listener()
    {
        if(list_Data.data == null) return;
        int idx = (int)list_Data.data;
        _mt.getList_obj.removeObjectInfoAt(idx);
        _mt.objReFresh();
        setData();
    }

    private void resetData_Listener()
    {
        // With unsaved changes, a Y/N prompt is shown instead; Update's Y key clears _editChk and
        // calls this again.
        if(_editChk)
        {
            _mt.showState = "Don't Data Save! Countinue (Y/N)";
            return;
        }
        // Clears both the group list and the per-type count map before rebuilding.
        _mt.getList_obj.reset();
        _mt.getObjectList.Clear();
        setData();
        _mt.objReFresh();
    }
    private void save_Listener()
    {
        _mt.writePoint();
        setData();
        // Cleared after setData, which can set it while rebuilding the list.
        if(_editChk) _editChk = false;
    }
    private void mapView_Listener()
    {
        // Page 2 is the map view page.
        _mt.panelPage = 2;
    }
    /// <summary>
    /// Input works only on the active page. All key branches share one else-if chain, so only the
    /// first matching key in the order below is handled each frame.
    /// </summary>
    void Update()
    {
        if(!_pageChk) return;
        
        // Either Shift multiplies the rate by 20: 20 * (speed * 0.5) gives 10 degrees a second, or
        // 200 with Shift.
        float speed = 1;
        if(Input.GetKey(KeyCode.LeftShift)) speed = 20;
        else if(Input.GetKey(KeyCode.RightShift)) speed = 20;

        // Up narrows the field of view down to 60, and Down widens it up to 110.
        if(Input.GetKey(KeyCode.UpArrow))
        {
            if (_cameraFov > 60f)
                _cameraFov -= 20 * (speed * 0.5f) * Time.deltaTime;
            else
                _cameraFov = 60;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            // The camera FOV is raised here, but the end of Update overwrites it with _cameraFov each
            // frame. _cameraFov is capped at 110.
            if (Camera.main.fieldOfView < 110)
                Camera.main.fieldOfView += 20 * (speed * 0.5f) * Time.deltaTime;
            else
                Camera.main.fieldOfView = 110f;
            if (_cameraFov < 110)
                _cameraFov += 20 * (speed * 0.5f) * Time.deltaTime;
            else
                _cameraFov = 110;
        }
        else if(Input.GetKeyUp(KeyCode.KeypadPlus))
        {
            // With chk_loadType on, each of the four keypad keys writes the current view position
            // and rotation into the selected group.
            if(chk_loadType.value) editObject();
        }
        else if(Input.GetKeyUp(KeyCode.KeypadMinus))
        {
            if(chk_loadType.value) editObject();
        }
        else if(Input.GetKeyUp(KeyCode.KeypadDivide))
        {
            if(chk_loadType.value) editObject();
        }
        else if(Input.GetKeyUp(KeyCode.KeypadMultiply))
        {
            if(chk_loadType.value) editObject();
        }
        else if(Input.GetKeyUp(KeyCode.Y))
        {
            // Only answers the prompt when the status text exactly matches the one set by
            // resetData_Listener; Y confirms the reset and N dismisses it.
            if(_mt.showState == "Don't Data Save! Countinue (Y/N)"){
                _editChk = false;
                resetData_Listener();
                _mt.showState = string.Empty;
            }
        }
        else if(Input.GetKeyUp(KeyCode.N))
        {
            if(_mt.showState == "Don't Data Save! Countinue (Y/N)"){
                _mt.showState = string.Empty;
            }
        }
        Camera.main.fieldOfView = _cameraFov; 
    }

    /// <summary>
    /// Saves the current slide position and negated rotation into the selected group, marks the
    /// data unsaved and refreshes the map.
    /// </summary>
    private void editObject()
    {
        if(list_Data.data == null){
            _mt.showState = "Not Select Object Group!";
            return;
        }
        int idx = (int)list_Data.data;
        _mt.getList_obj.getObjectInfoAt(idx).startPoz = _mt.SlideView;
        _mt.getList_obj.getObjectInfoAt(idx).rotate = Mathf.RoundToInt(-(_mt.RoteView));
        _editChk = true;
        _mt.objReFresh();
    }    
    
    #endregion

    #region remove event
    /// <summary>
    /// Detaches each handler that init attached.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventDelegate.Remove(btn_Delete.onClick, delete_Listener);
        EventDelegate.Remove(btn_ResetData.onClick, resetData_Listener);
        EventDelegate.Remove(btn_MapView.onClick, mapView_Listener);
        EventDelegate.Remove(btn_ResetList.onClick, resetList_Listener);
        EventDelegate.Remove(btn_Apply.onClick, apply_Listener);
        EventDelegate.Remove(btn_Save.onClick, save_Listener);
        EventDelegate.Remove(list_Object.onChange, objectSelectionChang_Listener);
        EventDelegate.Remove(list_Align.onChange, alignSelectionChang_Listener);
        EventDelegate.Remove(list_Data.onChange, dataSelectionChang_Listener);
        EventDelegate.Remove(btn_Distance.onClick, distance_Listener);
        EventDelegate.Remove(btn_Move.onClick, move_Listener);
        EventDelegate.Remove(btn_Rotate.onClick, rotate_Listener);
        EventDelegate.Remove(chk_Star.onChange, dataFilterOnChange);
        EventDelegate.Remove(chk_Item.onChange, dataFilterOnChange);
        EventDelegate.Remove(chk_Monster.onChange, dataFilterOnChange);
        EventDelegate.Remove(chk_Obs.onChange, dataFilterOnChange);
    }
    #endregion
}
