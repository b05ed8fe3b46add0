/*
 * An obstacle that chooses its effect prefab path from GameConfig by object number, joins the
 * event layer, and fades its own alpha through the base iTween helper. ActiveDopey fades from 1 to
 * 0.6 over 2 seconds, and DeActiveDopey fades back over 1 second.
 */
using UnityEngine;

public class GameObstacleObj : GameObjectBase {

    GameConfig.ObsPt pt;

    void Start() {
        switch(objNum) {
        case Assets.Scripts.Model.OBJECT_NUM.OBS_0:		pt = getPT(GameConfig.pt_Obs_0);	break;
        case Assets.Scripts.Model.OBJECT_NUM.OBS_1:		pt = getPT(GameConfig.pt_Obs_1);	break;
        case Assets.Scripts.Model.OBJECT_NUM.OBS_2:		pt = getPT(GameConfig.pt_Obs_1);	break;
        }
        this.x_Axis = pathRotate;
        setLayer(base.gameObject);

        aniCtrl = new Assets.Scripts.Model.AnimationCtrl(base.gameObject.GetComponent<Animation>());
    }

    void Update() {
    }

    public void DeActiveDopey() {
        tweenAlpha(base.gameObject, "_MainCol", 0.6f, 1f, 1f);


    }

    public void ActiveDopey() {
        tweenAlpha(base.gameObject, "_MainCol", 1f, 0.6f, 2f);
    }

    /// <summary>
    /// Only the first array entry is used, prefixed with the obstacle effect folder.
    /// </summary>
    GameConfig.ObsPt getPT(string[] pPt) {
        return new GameConfig.ObsPt {
            dopey			= "Prefabs/Obstacles/Effect/" + pPt[0]
        };
    }
}
