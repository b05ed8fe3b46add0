/*
 * A monster that walks along the shared iTween path toward its start, with looping bark and move
 * sounds attached to it. Start reads its speed and the total map length. When _IsPlay holds, Start
 * also schedules the monster's destruction after the configured time. Each frame, Update stops the
 * sounds when not playing or when time is paused, restarts them when they have stopped, and keeps
 * their volume at the effect volume. It then moves the monster along the path, faces it ahead,
 * rolls it by x_Axis and lowers it off the path line.
 */
using UnityEngine;
using System;

public class GameMonsterT1Obj : GameMonsterObj
{

    /// <summary>
    /// sec_distance is the speed in map units per second and total_distance is the map length;
    /// their ratio gives the path fraction covered per second.
    /// </summary>
    private float sec_distance;
    private float total_distance;

    private AudioSource _audioSource1;
    private AudioSource _audioSource2;

    void Start()
    {
        pt = getPT(GameConfig.pt_Mon_1);

        aniCtrl = new Assets.Scripts.Model.AnimationCtrl(base.gameObject.GetComponent<Animation>());
        sec_distance = GameConf.monData[objNum].speed;
        total_distance = GameConf.totalMapLength;


        x_Axis = pathRotate;
        setLayer(base.gameObject);

        if (this._IsPlay)
        {
            aniCtrl.playAt(1);

            // Destroy monster after path time
            Destroy(this.gameObject, GameConf.monData[objNum].time);
            Destroy(this, GameConf.monData[objNum].time);
        }
        else
            aniCtrl.playAt(4);


        _audioSource1 = SoundHelper.Sound.PlayAudioClip("ingame_play_monster_dog_bark", this.transform.position, 1f, true);
        _audioSource2 = SoundHelper.Sound.PlayAudioClip("ingame_play_monster_dog_move", this.transform.position, 1f, true);
        if (_audioSource1 != null)
        {
            _audioSource1.maxDistance = 30f;
            _audioSource1.minDistance = 5f;
            _audioSource1.panLevel = 1f;

            _audioSource1.transform.parent = this.transform;
            _audioSource1.transform.localPosition = Vector3.zero;

            _audioSource1.PlayDelayed(UnityEngine.Random.Range(0f, 0.5f));
        }
        if (_audioSource2 != null)
        {
            _audioSource2.maxDistance = 30f;
            _audioSource2.minDistance = 5f;
            _audioSource2.panLevel = 1f;

            _audioSource2.transform.parent = this.transform;
            _audioSource2.transform.localPosition = Vector3.zero;

            _audioSource2.PlayDelayed(UnityEngine.Random.Range(0f, 0.5f));
        }

    }

    void Update()
    {
        // Either audio source may be null when PlayAudioClip gave none; the missing one is skipped.
        if (!this._IsPlay)
        {
            if (_audioSource1 != null) _audioSource1.Stop();
            if (_audioSource2 != null) _audioSource2.Stop();
            return;
        }

        if (Time.timeScale == 0f)
        {
            if (_audioSource1 != null) _audioSource1.Stop();
            if (_audioSource2 != null) _audioSource2.Stop();
        }
        else if (_audioSource1 != null ? !_audioSource1.isPlaying : _audioSource2 != null && !_audioSource2.isPlaying)
        {
            if (_audioSource1 != null) _audioSource1.PlayDelayed(UnityEngine.Random.Range(0f, 0.5f));
            if (_audioSource2 != null) _audioSource2.PlayDelayed(UnityEngine.Random.Range(0f, 0.5f));
        }

        // A null source 1 makes this branch run every frame, so source 2's volume still tracks the
        // effect volume.
        if (_audioSource1 == null || _audioSource1.volume != GameCtrl.getinstance.effectVolume)
        {
            if (_audioSource1 != null) _audioSource1.volume = GameCtrl.getinstance.effectVolume;
            if (_audioSource2 != null) _audioSource2.volume = GameCtrl.getinstance.effectVolume;
        }



        // Movement runs toward path position 0. With speed 10, map length 1000 and deltaTime 0.02,
        // pathPosition drops by 0.0002 per frame. The clamp holds it at 0 once the start is
        // reached.
        pathPosition -= sec_distance * Time.deltaTime / total_distance;
        pathPosition = Mathf.Clamp(pathPosition, 0, 1);

        Vector3 coordinateOnPath = iTween.PointOnPath(GameConf.path, pathPosition);

        // The look target lies lookAheadAmount further toward 0, which is the direction of travel,
        // so LookAt faces where the monster is heading.
        float lookAheadPos = Mathf.Clamp(pathPosition - GameConf.lookAheadAmount, 0, 1);
        Vector3 lookTarget = iTween.PointOnPath(GameConf.path, lookAheadPos);
        transform.position = coordinateOnPath;
        transform.LookAt(lookTarget);

        var tempX = transform.eulerAngles.x; //you have to created your separate vars because one line doesnt work
        var tempY = transform.eulerAngles.y;
        // Roll is zeroed first, so the x_Axis rotation about the forward axis is applied fresh
        // each frame and does not accumulate.
        transform.eulerAngles = new Vector3(tempX, tempY, 0f);
        transform.Rotate(Vector3.forward * x_Axis);

        // The 3.2 unit offset follows the rolled local down, so x_Axis decides which side of the
        // path line the monster sits on.
        transform.position += -transform.up * 3.2f;


    }
}
