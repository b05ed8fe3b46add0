/*
 * The shared base for objects placed on the path. It holds the object number, floor type, path
 * position and rotation, an animation controller and an optional shadow. Subclasses call setLayer
 * and createShadow during setup. ChangeMaterial and RestoreMaterial swap the renderer's material
 * and back, with the saved original acting as the guard between them. tweenAlpha drives OnUpdated
 * through iTween to fade every child renderer's alpha. exDestory releases the shadow, material and
 * animation controller before destroying the object.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Model;

public class GameObjectBase : MonoBehaviour
{

    /// <summary>
    /// Only setObjNum writes this, so objNum_ori keeps the number given at assignment even if
    /// objNum is later changed through its setter.
    /// </summary>
    OBJECT_NUM _objNum_ori;
    public OBJECT_NUM objNum { get; set; }
    public string floorType { get; set; }

    protected float x_Axis;

    public float pathPosition { get; set; }
    public float pathRotate { get; set; }
    public float _height { get; set; }

    protected Assets.Scripts.Model.AnimationCtrl aniCtrl;

    protected Material _originalMaterial = null;

    protected GameObject obj_Shadow = null;

    public void setObjNum(OBJECT_NUM on)
    {
        this.objNum = on;
        this._objNum_ori = on;
    }

    protected void setLayer(GameObject go)
    {
        // GetComponentsInChildren includes go's own transform, so the root and its active
        // descendants all move to the OBJECT_EVENT layer.
        Transform[] objNorm = go.GetComponentsInChildren<Transform>();
        for (int i = 0; i < objNorm.Length; i++)
        {
            if (objNorm[i].gameObject != null)
                objNorm[i].gameObject.layer = (int)GameLayer.OBJECT_EVENT;
        }
    }

    protected void createShadow(string pFloorType, float yPoz = 0)
    {
        // Objects on the "Center" floor get no shadow.
        if (pFloorType == "Center") return;

        obj_Shadow = Instantiate(Resources.Load("Prefabs/Common/obj_shadow") as GameObject,
                           this.transform.position, Quaternion.Euler(this.transform.eulerAngles)) as GameObject;
        obj_Shadow.transform.parent = this.transform;

        // The shadow sits yPoz units along the object's local down; the default of 0 leaves it at
        // the object's origin.
        obj_Shadow.transform.position = this.transform.position + this.transform.TransformDirection(Vector3.down) * yPoz;
    }

    public OBJECT_NUM objNum_ori
    {
        get
        {
            return this._objNum_ori;
        }
    }

    public float GetX_Axis
    {
        get
        {
            return this.x_Axis;
        }
    }

    void Update()
    {
    }

    public void exDestory()
    {

        // The shadow is destroyed explicitly first, then the animation controller is cleared, then
        // both the game object and this component are destroyed.
        if (obj_Shadow != null)
            Destroy(obj_Shadow);

        _originalMaterial = null;

        if (this.aniCtrl != null) this.aniCtrl.clear();
        this.aniCtrl = null;

        Destroy(this.gameObject);
        Destroy(this);
    }

    public void ChangeMaterial()
    {
        // A saved original means the swap already happened, so a second call cannot overwrite the
        // original with the replacement.
        if (_originalMaterial != null) return;

        Renderer oRenderer = base.gameObject.GetComponentInChildren<Renderer>();
        if (oRenderer != null)
        {
            _originalMaterial = oRenderer.material;
            // The replacement material is looked up by the game object's name.
            oRenderer.material = GameCtrl.getinstance.GetMonsterMaterial(base.gameObject.name);
        }
    }

    public void RestoreMaterial()
    {
        if (_originalMaterial == null)
            return;

        Renderer oRenderer = base.gameObject.GetComponentInChildren<Renderer>();
        if (oRenderer != null)
        {
            // The saved material is cleared only when a renderer was found, so a later call can
            // still restore it.
            oRenderer.material = _originalMaterial;
            _originalMaterial = null;
        }
    }

    protected void tweenAlpha(GameObject go, string msg, float pStart, float pEnd, float pTime)
    {
        // iTween calls OnUpdated on go each frame with a value eased from pStart to pEnd over
        // pTime seconds, and does not loop.
        Hashtable valuesToTween = iTween.Hash(
            "from", pStart,
            "to", pEnd,
            "time", pTime,
            "loopType", iTween.LoopType.none,
            "onupdate", "OnUpdated",
            "onupdatetarget", go,
            "easetype", iTween.EaseType.easeOutCubic
        );
        iTween.ValueTo(go, valuesToTween);
    }

    protected void OnUpdated(float _alpha)
    {
        this.alphaCtrl(base.gameObject, "_MainCol", _alpha);
    }

    protected void alphaCtrl(GameObject go, string msg, float value)
    {
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer m in renderers)
        {
            // Renderers whose material lacks the property are skipped. For the rest, red, green
            // and blue are kept and only alpha is replaced.
            if (m.material.HasProperty(msg))
            {
                Color prevColor = m.material.GetColor(msg);
                m.material.SetColor(msg, new Color(prevColor.r, prevColor.g, prevColor.b, value));
            }
        }
    }
}
