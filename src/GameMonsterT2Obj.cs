/*
 * A monster fixed at one point of the path that keeps spinning about the path direction. Start
 * computes the path point and look target once, from the given pathPosition. Each frame, Update
 * resets the monster to that point and faces it, then applies the accumulated x_Axis roll. It then
 * snaps the monster onto whatever a raycast along its local down hits. The looping move sound is
 * stopped, restarted and volume-matched like the other monsters' sounds.
 */
using UnityEngine;
using System;

public class GameMonsterT2Obj : GameMonsterObj
{

    private float rollSpeed;

    private Vector3 _coordinateOnPath;
    private Vector3 _lookTarget;

    private AudioSource _audioSource;

    void Start()
    {

        pt = getPT(GameConfig.pt_Mon_2);
        aniCtrl = new Assets.Scripts.Model.AnimationCtrl(base.gameObject.GetComponent<Animation>());

        _audioSource = base.gameObject.AddComponent<AudioSource>();


        rollSpeed = GameConf.roSpeed + 5.5f;

        // These stay fixed after Start, so the monster never travels along the path; only its roll
        // angle changes.
        _coordinateOnPath = iTween.PointOnPath(GameConf.path, pathPosition);

        float lookAheadPos = Mathf.Clamp(pathPosition - GameConf.lookAheadAmount, 0, 1);
        _lookTarget = iTween.PointOnPath(GameConf.path, lookAheadPos);

        x_Axis = pathRotate;
        setLayer(base.gameObject);

        if (this._IsPlay)
            aniCtrl.playAt(1);
        else
            aniCtrl.playAt(4);

        _audioSource = SoundHelper.Sound.PlayAudioClip("ingame_play_monster_mushroom_move", this.transform.position, 1f, true);
        if (_audioSource != null)
        {
            _audioSource.maxDistance = 30f;
            _audioSource.minDistance = 5f;
            _audioSource.panLevel = 1f;

            _audioSource.transform.parent = this.transform;
            _audioSource.transform.localPosition = Vector3.zero;

            _audioSource.PlayDelayed(UnityEngine.Random.Range(0f, 0.5f));
        }

    }

    void Update()
    {
        if (!this._IsPlay)
        {
            if (_audioSource != null) _audioSource.Stop();
            return;
        }

        if (_audioSource != null && Time.timeScale == 0f)
        {
            _audioSource.Stop();
        }
        else if (_audioSource != null && !_audioSource.isPlaying)
        {
            _audioSource.PlayDelayed(UnityEngine.Random.Range(0f, 0.5f));
        }

        if (_audioSource != null && _audioSource.volume != GameCtrl.getinstance.effectVolume)
        {
            _audioSource.volume = GameCtrl.getinstance.effectVolume;
        }

        // Each frame starts again from the path point, so the raycast comes from the path line and
        // not from last frame's ground point.
        transform.position = _coordinateOnPath;
        transform.LookAt(_lookTarget);

        var tempX = transform.eulerAngles.x; //you have to created your separate vars because one line doesnt work
        var tempY = transform.eulerAngles.y;
        transform.eulerAngles = new Vector3(tempX, tempY, 0f);
        transform.Rotate(Vector3.forward * x_Axis);

        Vector3 pointDown = transform.TransformDirection(Vector3.down);
        // The ray is cast along the rolled local down, so the contact point moves around the
        // surface as x_Axis changes.
        Assets.Scripts.Common.RayData r = Assets.Scripts.Common.PUtil.RaycastHitPoz(transform, pointDown);
        transform.position = r.poz;

        // x_Axis falls every frame, so the roll keeps growing. For example, a roSpeed of 2 gives
        // 7.5 degrees per second, about 0.125 degrees per frame at 60 fps.
        x_Axis -= rollSpeed * Time.deltaTime;

    }

}
