/*
 * A monster that stays in place and attacks on a timer while _IsPlay holds. Each attack plays a
 * stone sound and animation clip 1, then sets _IsAttck. Update waits until clip 1 stops, then
 * FireBullet spawns a launch prefab as a child carrying a GameMonsterBullet. A collision cancels
 * the scheduled attacks.
 */
using UnityEngine;

public class GameMonsterT0Obj : GameMonsterObj
{

    void Start()
    {
        pt = getPT(GameConfig.pt_Mon_0);
        aniCtrl = new Assets.Scripts.Model.AnimationCtrl(base.gameObject.GetComponent<Animation>());
        x_Axis = pathRotate;
        setLayer(base.gameObject);

        if (this._IsPlay)
            aniCtrl.playAt(1);
        else
            aniCtrl.playAt(4);

    }

    void Update()
    {
        if (!this._IsPlay)
            CancelInvoke("attck");

        // IsInvoking() with no argument checks for any pending invoke on this behaviour, so the
        // repeat is scheduled once: the first attack runs at once, then one runs every coolTime
        // seconds.
        if (this._IsPlay && !IsInvoking())
        {
            Debug.Log("T0 Obj::Update attck invoke");
            InvokeRepeating("attck", 0f, GameConf.monData[objNum].coolTime);
        }
        if (_IsAttck)
        {
            // The bullet fires on the first frame after clip 1 stops, and FireBullet clears
            // _IsAttck, so each attack yields one bullet.
            if (!aniCtrl.IsPlaying(1))
                FireBullet();
        }




    }

    private void attck()
    {
        AudioSource audioSource = SoundHelper.Sound.PlayAudioClip("ingame_play_monster_stone", this.transform.position, GameCtrl.getinstance.effectVolume);
        if (audioSource != null)
        {
            audioSource.maxDistance = 55f;
            audioSource.minDistance = 10f;
            audioSource.panLevel = 1f;
        }

        aniCtrl.playAt(1);
        _IsAttck = true;
    }

    void FireBullet()
    {
        aniCtrl.playFadeAt(2, 0.2f);

        _IsAttck = false;
        GameObject bullet = Instantiate(Resources.Load("Prefabs/Monster/monster_StoneStatue_launch") as GameObject, this.transform.position, Quaternion.Euler(this.transform.eulerAngles)) as GameObject;
        bullet.transform.parent = this.transform;
        GameMonsterBullet bt = bullet.AddComponent<GameMonsterBullet>();
        // The bullet copies the monster's path position and takes the monster's local down as its
        // downward direction.
        bt.pathPosition = this.pathPosition;
        bt.transDown = -this.transform.up;

    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        CancelInvoke("attck");
    }
}
