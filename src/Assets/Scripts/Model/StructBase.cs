/*
 * Declares shared types with no behaviour of their own: an interface for state objects, enums for
 * object kinds, popups, game modes, alignment, object codes, input and languages, and three small
 * value structs.
 */
using UnityEngine;

/// <summary>
/// Implementers expose their StateManager and separate awake, update and last-update hooks; the
/// interface itself fixes no call order.
/// </summary>
public interface IStateBase
{
    StateManager getManager();

    void StateAwake();

    void StateUpdate();

    void StateLastUpdate();

    void ShowIt();

    void Switch();
}

#region NestedTypes

public enum ObjectType
{
    MapCollider,
    MapRender,
    Audio,
    Decoration,
    Item,
    LensFlare,
    Light,
    SkyBox,
    SkyBoxChild
};

public enum PopupType
{
    YesNo,  //예, 아니오 
    Confirm,  //확인 
    ADYesNo
};

#region Game
public enum GameMode
{
    /// <summary>
    /// None is -1 so that the default 0 is Practice, and the playable modes run 0 to 5 in one step
    /// each.
    /// </summary>
    None = -1,
    Practice = 0,
    Easy = 1,
    Normal = 2,
    Expert = 3,
    Hard = 4,
    Crazy = 5,
};

namespace Assets.Scripts.Model
{
    public enum ALIGN_TYPE
    {
        SCREW,
        CIRCLE,
        HALFCIRCLE,
        LINER,
        JUMP,
        SCREWCW,
        CENTER
    };

    public enum OBJECT_NUM
    {
        /// <summary>
        /// NONE is 0, the default value; the other codes are grouped by hundreds, so code / 100
        /// gives the group, e.g. 302 / 100 = 3 for items.
        /// </summary>
        NONE = 0,

        // COLLECTS
        COIN_GOLD = 100,
        COIN_SILVER = 101,
        COIN_BRONZE = 102,
        STAR_GOLD = 200,
        STAR_SILVER = 201,
        STAR_BRONZE = 202,

        // Items
        ITEM_MAGNET = 300,
        ITEM_MULTI = 301,
        ITEM_SHIELD = 302,
        ITEM_BOOSTER = 303,

        // Monsters
        MONSTER_0 = 400,
        MONSTER_1 = 401,
        MONSTER_2 = 402,
        MONSTER_3 = 403,
        MONSTER_4 = 404,

        // Obstacles
        OBS_0 = 500,
        OBS_1 = 501,
        OBS_2 = 502
    };
};

namespace Assets.Scripts.Common
{
    public struct RayData
    {
        public bool _isRD;
        public string zoneType;
        public Vector3 poz;
    }
}
#endregion

public enum InputType
{
    /// <summary>
    /// None is the default 0; the other inputs follow as 1 to 4.
    /// </summary>
    None = 0,
    Left,
    Right,
    Jump,
    JumpRelease
}

public struct ResultData
{
    public bool newRec;
    public int starCunt;
    public int recType;
}

public enum Language
{
    English,
    Korea,
    France,
    Germany,
    Portugal,
    Spain,
    Japan,
    Thailand,
    China,
    Taiwan
}
#endregion //~NestedTypes
