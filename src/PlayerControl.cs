/*
 * Runs the player hero in a runner game. Start loads the normal and booster models, the looping
 * run sounds and the particle effects. Public methods such as run, run_left, run_right, run_jump,
 * run_land, run_fall, itmeActive and dead are called from outside to steer, animate and switch
 * effects. They share turn angles, a grounded flag and a vertical offset that applyTrans and
 * fallTranslate use. The shield time from GameCtrl's itemManager decides invincibility, and each
 * frame it picks either the full shield effect or a blinking model. A collision ends the game
 * unless a shield or booster is active.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Scripts.Common;
using Assets.Scripts.Model;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Effect prefab paths built by getPT in Start; every creatPs call reads it, so particles can't
    /// be made before Start runs.
    /// </summary>
    GameConfig.HeroPt pt;
    ParticleSystem ps_run;      //뛰는 효과
    ParticleSystem ps_land;     //착지
    ParticleSystem ps_bump;     //충돌
    ParticleSystem ps_magnet;   //마그넷
    ParticleSystem ps_booster;  //부스터
    ParticleSystem ps_shield;   //쉴드
    ParticleSystem ps_guard;    //가드 - 레벨업용
    ParticleSystem ps_bumpHead; //머리충돌

    GameObject playerCharacter;
    GameObject boosterCharacter;
    AnimationCtrl aniCtrl;

    /// <summary>
    /// Latches set once a turn has moved to its second clip (2 or 4); run clears both, and each
    /// run_ method clears its own side's flag.
    /// </summary>
    bool bool_turn_left = false;
    bool bool_turn_right = false;

    /// <summary>
    /// Set by run_jump and cleared by run_land or run_landed; while set, OnCollisionEnter ignores
    /// every hit except a transform named exactly "monster_StoneStatue".
    /// </summary>
    bool _isJumpInvi = false;
    /// <summary>
    /// True while grounded: init and run set it, run_jump clears it. It picks the fall path, the
    /// turn speed and whether run sounds play.
    /// </summary>
    bool _jumpState = false;
    /// <summary>
    /// Accumulated roll in degrees, changed by run_guide, run_left and run_right and read only
    /// through the wrapping x_Axis getter.
    /// </summary>
    float _x_Axis = 0;
    /// <summary>
    /// Angle turned in the current turn; reset to 0 when a turn clip starts, and by run and
    /// run_jump.
    /// </summary>
    float _s_Axis = 0;
    float _rotate_Speed = 0;
    /// <summary>
    /// Upward offset added in applyTrans; 0.35 while the full shield effect shows, otherwise 0.
    /// </summary>
    float _yPoz = 0;

    /// <summary>
    /// Whether shield item time is above zero, refreshed only by invincible().
    /// </summary>
    bool _invi = false;

    bool _IsFlashMode = false;

    public AudioSource _fowardRunSound = null;
    public AudioSource _leftrightRunSound = null;

    //캐릭터의 좌 우 등 돌릴때 사용 함.
    public float x_Axis
    {
        get
        {
            // C# % keeps the dividend's sign, so negatives are shifted up: -30 % 360 = -30, which
            // becomes 330. The result is in [0,360) and is stored back.
            _x_Axis = _x_Axis % 360;
            if (_x_Axis < 0)
            {
                _x_Axis = 360 + _x_Axis;
            }
            return _x_Axis;
        }
    }

    //캐릭터의 회전각도를 직접 사용
    public float s_Axis
    {
        get
        {
            //회전 중 회전속도보다 낮은 음수를 반환하면 중지
            float angle = _s_Axis;
            // A positive angle past one full turn resets the turn and returns -1, for example
            // 400/360 > 1. Exactly 360 gives 1, which isn't > 1, so it falls through and returns
            // 0. Negative angles never take this branch.
            bool neg = angle > 0 && angle / 360 > 1;
            if (neg)
            {
                _s_Axis = 0;
                return -1;
            }

            //그외의 경우 360으로 분리함.
            angle = angle % 360;

            if (angle < 0)
            {
                angle = 360 + angle;
            }

            // Fraction of a turn: 180 gives 180/359 ≈ 0.501 and 359 gives 1.0.
            return angle/359;
        }
    }

    public bool invi
    {
        get
        {
            return _invi;
        }
    }

    void Awake()
    {
        init();
    }

    /// <summary>
    /// Public so the state can be reset later; Awake also calls it. The player starts grounded, not
    /// blinking, with no offset or rotation.
    /// </summary>
    public void init()
    {
        _jumpState = true;
        _IsFlashMode = false;

        _yPoz = 0;
        _x_Axis = 0;
        _s_Axis = 0;
        _invi = false;
        _rotate_Speed = GameConf.roSpeed;
    }

    // Use this for initialization
    void Start()
    {
        // Both loops are made once and stopped at once; later code only calls Play and Stop on
        // them. Update calls Stop on them, so they must exist before the first frame.
        _fowardRunSound = SoundHelper.Sound.PlayAudioClip("ingame_play_character_gomove", this.transform.position, 1.0f, true);
        _leftrightRunSound = SoundHelper.Sound.PlayAudioClip("ingame_play_character_RLmove", this.transform.position, 1.0f, true);
        _fowardRunSound.Stop();
        _leftrightRunSound.Stop();

        //캐릭터 생성 후 모델속에 애니메이션 클립을 배열에 담음.
        playerCharacter = Instantiate(Resources.Load("Prefabs/Hero/MC") as GameObject) as GameObject;
        boosterCharacter = Instantiate(Resources.Load("Prefabs/Hero/MC_Booster") as GameObject) as GameObject;
        aniCtrl = new AnimationCtrl(playerCharacter.GetComponentInChildren<Animation>());

        playerCharacter.transform.parent = gameObject.transform;
        boosterCharacter.transform.parent = gameObject.transform;

        // Hidden until itmeActive(ITEM_BOOSTER) swaps the models.
        boosterCharacter.SetActive(false);

        //파티클 생성

        pt = getPT(GameConfig.pt_hero);

        // These effects are children of playerCharacter, so they follow it and go inactive with it
        // while the booster model is shown.
        ps_run = PUtil.creatPs(pt.run, playerCharacter.transform, playerCharacter.transform.up, playerCharacter.transform.position, 0.2f, playerCharacter.transform.rotation);
        // Turns the run effect half a turn about world Y.
        ps_run.transform.Rotate(0, 180, 0, Space.World);

        ps_land = PUtil.creatPs(pt.land, playerCharacter.transform, playerCharacter.transform.up, playerCharacter.transform.position, 0.0f, playerCharacter.transform.rotation);
        ps_bump = PUtil.creatPs(pt.crush, playerCharacter.transform, playerCharacter.transform.up, playerCharacter.transform.position, 1.0f, playerCharacter.transform.rotation);

        ps_guard = PUtil.creatPs(pt.guard, playerCharacter.transform, playerCharacter.transform.up, playerCharacter.transform.position, 0, playerCharacter.transform.rotation);

        ps_magnet = PUtil.creatPs(pt.item_magnet, playerCharacter.transform, playerCharacter.transform.up, playerCharacter.transform.position, 1.5f, playerCharacter.transform.rotation);
        ps_magnet.transform.Rotate(90, 0, 0, Space.World);

        //어차피 플레이어에 붙어있으니 플레이어 위치에 생성.
        ps_shield = PUtil.creatPs(pt.item_shield, transform, transform.up, transform.position, -0.2f, transform.rotation);

        //플레이어쪽 트렌스폼 전부 컬링할때 쓸 레이어를 변경
        Transform[] arr = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < arr.Length; ++i)
        {
            if (arr[i].gameObject != null)//Monster 레이어
            {
                arr[i].gameObject.layer = 8;
            }
        }
    }

    /// <summary>
    /// Stops and clears the run, land, magnet and guard effects. Bump and shield keep playing. Used
    /// by run_fall and dead.
    /// </summary>
    void particlesAllStop()
    {
        if (ps_run != null)
        {
            ps_run.Stop();
            ps_run.Clear();
        }

        if (ps_land != null)
        {
            ps_land.Stop();
            ps_land.Clear(true);
        }

        if (ps_magnet != null)
        {
            ps_magnet.Stop();
            ps_magnet.Clear(true);
        }

        if (ps_guard != null)
        {
            ps_guard.Stop();
            ps_guard.Clear(true);
        }
    }

    /// <summary>
    /// Stops those four effects and destroys their GameObjects; called from destroy().
    /// </summary>
    void particlesDestroy()
    {
        if (ps_run != null)
        {
            ps_run.Stop();
            ps_run.Clear();
            
            Destroy(ps_run.gameObject);
            Destroy(ps_run);
        }

        if(ps_land != null)
        {
            ps_land.Stop();
            ps_land.Clear(true);

            Destroy(ps_land.gameObject);
            Destroy(ps_land);
        }

        if (ps_magnet != null)
        {
            ps_magnet.Stop();
            ps_magnet.Clear(true);

            Destroy(ps_magnet.gameObject);
            Destroy(ps_magnet);
        }

        if (ps_guard != null)
        {
            ps_guard.Stop();
            ps_guard.Clear(true);

            Destroy(ps_guard.gameObject);
            Destroy(ps_guard);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A paused game (timeScale 0) silences both loops; run, run_left and run_right start them
        // again.
        if (Time.timeScale == 0)
        {
            _fowardRunSound.Stop();
            _leftrightRunSound.Stop();
        }

        // While a shield is active, invincible() runs every frame to notice when the time drops
        // low or runs out.
        if (invi)
        {
            invincible();
        }
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (GameCtrl.getinstance.step == GameCtrl.STEP.GAMEOVER)
        {
            return;
        }

        // The category is the name up to the first '_', e.g. "obs_rock" gives "obs". Names
        // prefixed "enm" take the parent's prefix, so a parent "monster_x" gives "monster".
        string objid = collisionInfo.transform.name.Split('_')[0];

        if (objid == "enm")
        {
            objid = collisionInfo.transform.parent.transform.name.Split('_')[0];
        }

        //점프 무적상태에서 석상 충돌시 
        if (_isJumpInvi && collisionInfo.transform.name != "monster_StoneStatue")
        {
            return;
        }

        switch (objid)
        {
            case "monster":
            case "obs":
                {
                    //쉴드가 켜져 있을때 충돌 무시.
                    if (GameCtrl.getinstance.itemManager.contain(OBJECT_NUM.ITEM_SHIELD)
                        || GameCtrl.getinstance.itemManager.contain(OBJECT_NUM.ITEM_BOOSTER))
                    {
                        break;
                    }

                    ps_bump.Play(true);
                    //게임 스탑
                    GameCtrl.getinstance.step = GameCtrl.STEP.GAMEOVER;
                    Debug.Log("adffasd");
                    SoundHelper.Sound.PlayAudioClip("ingame_play_collide", this.transform.position, GameCtrl.getinstance.effectVolume);
                }
                break;
        }


    }


    /// <summary>
    /// Grows across fallTranslate calls and is reset only in fallComplete.
    /// </summary>
    float _fallTime = 0;

    //추락시 보간을 통해 경로 조정.
    public void fallTranslate(Vector3 direcForward, Vector3 direcDown)
    {
        Physics.gravity = direcDown;
        _fallTime += Time.deltaTime;
        float t = Mathf.Clamp(_fallTime / 5, 0, 1);

        float rateF = easeOutExpo(3.5f, 0, t);
        float rateD = easeInSine(1, 35, t);

        Vector3 tr = _jumpState ? direcForward * rateF + direcDown * rateD : direcDown * GameConf.ruSpeed;

        transform.position += tr * Time.smoothDeltaTime;
    }

    /// <summary>
    /// Both easings return start at value 0 and end at value 1; easeInSine speeds up late,
    /// easeOutExpo changes most early.
    /// </summary>
    float easeInSine(float start, float end, float value)
    {
        end -= start;
        return -end * Mathf.Cos(value * (Mathf.PI * 0.5f)) + end + start;
    }

    float easeOutExpo(float start, float end, float value)
    {
        end -= start;
        return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
    }


    public void applyTrans(Vector3 poz, Quaternion rot)
    {
        // The offset uses the current rotation, before rot is assigned, so the lift follows last
        // frame's up direction.
        poz += transform.TransformDirection(Vector3.up) * _yPoz;

        transform.position = poz;
        transform.rotation = rot;
    }

    public void ready()
    {
        // Clip 0 is also played by run, the magnet pickup and booster end.
        aniCtrl.playFadeAt(0, 0.2f);
    }

    public void run()
    {
        // These two resets happen even in booster mode; the rest is skipped while the normal model
        // is hidden.
        _s_Axis = 0;
        _jumpState = true;

        if (!playerCharacter.activeSelf)
        {
            return;
        }

        bool_turn_right = false;
        bool_turn_left = false;

        //숫자는 임시 방문 손실 시간.
        if (!ps_run.isPlaying
            && GameCtrl.getinstance.itemManager.getItem(OBJECT_NUM.ITEM_SHIELD) <= GameConf.inviTime)
        {
            ps_run.Play();
        }
        aniCtrl.playFadeAt(0, 0.2f);

        //사운드 재생
        _leftrightRunSound.Stop();
        if (_jumpState && !_fowardRunSound.isPlaying)
        {
            _fowardRunSound.Play();
        }
    }

    /// <summary>
    /// Left adds and right subtracts speed×deltaTime, e.g. 90×0.02 = 1.8° a frame. The roll is then
    /// rebuilt from zero on local Z, keeping the x and y euler angles.
    /// </summary>
    public void run_guide(GameCtrl.DIRECTION dire)
    {
        //보고 있는 방향이 항상 Z축으로 유지.
        switch (dire)
        {
            case GameCtrl.DIRECTION.LEFT:
                _x_Axis += _rotate_Speed * Time.deltaTime;
                break;
            case GameCtrl.DIRECTION.RIGHT:
                _x_Axis -= _rotate_Speed * Time.deltaTime;
                break;
        }

        float x = transform.eulerAngles.x;
        float y = transform.eulerAngles.y;

        transform.eulerAngles = new Vector3(x, y, 0);
        transform.Rotate(Vector3.forward * x_Axis);
    }

    public void run_fall()
    {
        //물리효과를 삭제해야 됨.
        rigidbody.isKinematic = true;

        // The collider is disabled just below, so repeat calls skip the drop sound but each one
        // schedules another fallComplete.
        if (rigidbody.collider.enabled)
        {
            SoundHelper.Sound.PlayAudioClip("ingame_play_character_drop", this.transform.position, GameCtrl.getinstance.effectVolume);
        }
        rigidbody.collider.enabled = false;
        rigidbody.useGravity = true;
        aniCtrl.playFadeAt(7, 0.2f);

        particlesAllStop();

        // After three seconds fallComplete restores physics and ends the game; Invoke finds it by
        // name string.
        Invoke("fallComplete", 3);
    }

    void fallComplete()
    {
        rigidbody.isKinematic = false;
        rigidbody.collider.enabled = true;
        rigidbody.useGravity = false;

        _fallTime = 0;
        GameCtrl.getinstance.step = GameCtrl.STEP.GAMEOVER;
    }

    //왼쪽 가기
    public float run_left(float rate = 1)
    {
        // The first grounded call starts clip 1 and resets _s_Axis. A later call while clip 1
        // plays moves to clip 2 and sets bool_turn_right, which blocks more clip changes until run
        // or run_right clears it.
        if (_jumpState)
        {
            bool_turn_left = false;

            if (!bool_turn_right)
            {
                if (!aniCtrl.IsPlaying(1))
                {
                    _s_Axis = 0;
                    aniCtrl.playFadeAt(1, 0.2f);
                }
                else if (aniCtrl.IsPlaying(1))
                {
                    bool_turn_right = true;
                    aniCtrl.playFadeAt(2, 0.2f);
                }
            }
        }

        //사운드 재생
        _fowardRunSound.Stop();
        if (_jumpState && !_leftrightRunSound.isPlaying)
        {
            _leftrightRunSound.Play();
        }

        // In the air the turn uses 0.26 of the speed and ignores rate: at speed 100 and dt 0.02, t
        // is 2 grounded and 0.52 airborne.
        float t = _jumpState ? _rotate_Speed * rate * Time.deltaTime : _rotate_Speed * 0.26f * Time.deltaTime;

        // _s_Axis grows for either side while _x_Axis moves by direction; returning t lets the
        // caller apply the same step.
        _s_Axis += t;
        _x_Axis -= t;

        return t;
    }

    //오른쪽 가기
    public float run_right(float rate = 1)
    {
        // Same as run_left with clips 3 and 4, latching bool_turn_left.
        if (_jumpState)
        {
            bool_turn_right = false;

            if (!bool_turn_left)
            {

                if (!aniCtrl.IsPlaying(3))
                {
                    _s_Axis = 0;
                    aniCtrl.playFadeAt(3, 0.2f);
                }
                else if (aniCtrl.IsPlaying(3))
                {
                    bool_turn_left = true;
                    aniCtrl.playFadeAt(4, 0.2f);
                }
            }
        }
        //사운드 재생
        _fowardRunSound.Stop();
        if (_jumpState && !_leftrightRunSound.isPlaying)
        {
            _leftrightRunSound.Play();
        }

        float t = _jumpState ? _rotate_Speed * rate * Time.deltaTime : _rotate_Speed * 0.26f * Time.deltaTime;

        _s_Axis += t;
        _x_Axis += t;
        return t;
    }

    public void run_jump()
    {
        // Airborne and immune until run_land or run_landed; the run dust is cleared.
        _isJumpInvi = true;
        _s_Axis = 0;
        _jumpState = false;
        setJumpParticle(transform);
        ps_run.Stop();
        ps_run.Clear();
        aniCtrl.playFadeAt(5, 0.2f);
        _fowardRunSound.Stop();
        _leftrightRunSound.Stop();
        // No jump sound while the model is blinking.
        if (!_IsFlashMode) {
            SoundHelper.Sound.PlayAudioClip("ingame_play_character_jumpstartend", this.transform.position, GameCtrl.getinstance.effectVolume);
        }

    }

    /// <summary>
    /// Plays landing clip 6 only. _jumpState stays false until run is called.
    /// </summary>
    public void run_land()
    {
        _isJumpInvi = false;
        
        aniCtrl.playFadeAt(6, 0.2f);
    }

    public void run_landed()
    {
        _isJumpInvi = false;
        // Landing dust and sound; sound is skipped while blinking.
        ps_land.Play();
        if (!_IsFlashMode)
        {
            SoundHelper.Sound.PlayAudioClip("ingame_play_character_jumpstartend", this.transform.position, GameCtrl.getinstance.effectVolume);
        }
    }

    public GameObject getPlayerObj
    {
        get
        {
            return playerCharacter;
        }
    }

    public bool getJumpState
    {
        get
        {
            return _jumpState;
        }
    }

    public Transform getTranPlayer
    {
        get
        {
            return this.transform;
        }
    }

    /// <summary>
    /// One-shot effects are made, played and destroyed after a fixed delay: 2 s booster, 1.5 s
    /// booster off, 1 s jump.
    /// </summary>
    void setBoosterParticle(Transform trans)
    {
        ParticleSystem ps = PUtil.creatPs(pt.item_booster, trans, trans.up, trans.position, 0, trans.rotation);

        ps.Play(true);
        Destroy(ps.gameObject, 2);
        Destroy(ps, 2);
    }

    void setBoosterOffParticle(Transform trans)
    {
        ParticleSystem ps = PUtil.creatPs(pt.item_boosterOff, trans, trans.up, trans.position, 0, trans.rotation);

        ps.Play(true);
        Destroy(ps.gameObject, 1.5f);
        Destroy(ps, 1.5f);
    }

    void setJumpParticle(Transform trans)
    {
        // No parent, so the jump burst stays where the jump began.
        ParticleSystem ps = PUtil.creatPs(pt.jump, null, trans.up, trans.position, 0.25f, Quaternion.identity);

        ps.Play(true);
        Destroy(ps.gameObject, 1);
        Destroy(ps, 1);
    }

    public void runSoundStop()
    {
        _fowardRunSound.Stop();
        _leftrightRunSound.Stop();
    }
    public void itmeActive(OBJECT_NUM on)
    {
        // t is only logged.
        float t = GameCtrl.getinstance.itemManager.getTotalItem(on);

        Debug.Log("===========   itemTime itmeActive : " + t);

        switch (on)
        {
            case OBJECT_NUM.ITEM_MAGNET:
                {
                    aniCtrl.playFadeAt(0, 0.2f);
                    ps_magnet.Play();
                }
                break;
            case OBJECT_NUM.ITEM_MULTI:
                {
                }
                break;
            case OBJECT_NUM.ITEM_SHIELD:
                {
                    // invincible() picks either the full shield effect or blinking from the
                    // remaining time.
                    invincible();
                }
                break;
            case OBJECT_NUM.ITEM_BOOSTER:
                {

                    // Skipped if the booster model is already shown.
                    if (!playerCharacter.activeSelf)
                    {
                        return;
                    }

                    playerCharacter.SetActive(false);
                    boosterCharacter.SetActive(true);

                    setBoosterParticle(transform);
                    aniCtrl.playFadeAt(11, 0.2f);

                    // Effect volume drops to 0.6 during the booster and is set back to 1.0 in
                    // itmeDeActive.
                    GameCtrl.getinstance.effectVolume = 0.6f;
                    SoundHelper.Sound.PlayAudioClip("ingame_play_item_booster", this.transform.position, 1.0f);
                    SoundHelper.Sound.PlayAudioClip("ingame_play_item_booster_move", this.transform.position, 1.0f);
                }
                break;
        }
    }

    public void itmeDeActive(OBJECT_NUM on)
    {
        switch (on)
        {
            case OBJECT_NUM.ITEM_MAGNET:
                {
                    ps_magnet.Stop(true);
                }
                break;
            case OBJECT_NUM.ITEM_MULTI:
                {
                }
                break;
            case OBJECT_NUM.ITEM_SHIELD:

                {
                    invincible();
                }
                break;
            case OBJECT_NUM.ITEM_BOOSTER:

                GameCtrl.getinstance.effectVolume = 1.0f;
                playerCharacter.SetActive(true);
                boosterCharacter.SetActive(false);
                    // When shield time is below inviTime, GameCtrl.itemActive is asked for a
                    // shield of GameConf.inviTime; time at or under inviTime lands in
                    // invincible()'s blinking branch.
                    if (GameCtrl.getinstance.itemManager.getItem(OBJECT_NUM.ITEM_SHIELD) < GameConf.inviTime)
                    {
                        GameCtrl.getinstance.itemActive(OBJECT_NUM.ITEM_SHIELD, GameConf.inviTime);
                    }

                    setBoosterOffParticle(playerCharacter.transform);

                    aniCtrl.playFadeAt(0, 0.2f);

                    break;
        }
    }

    /// <summary>
    /// Clears effects and plays death clip 8.
    /// </summary>
    public void dead()
    {
        particlesAllStop();
        aniCtrl.playFadeAt(8, 0.2f);
    }

    /// <summary>
    /// Stops sounds, destroys the four effects and clears aniCtrl; the models, shield and bump
    /// effects are left.
    /// </summary>
    public void destroy()
    {
        _fowardRunSound.Stop();
        _leftrightRunSound.Stop();
        particlesDestroy();
        
        aniCtrl.clear();
    }

    public void result()
    {
        aniCtrl.playFadeAt(10, 0.2f);
    }

    /// <summary>
    /// Moves the player to the world origin.
    /// </summary>
    public void reset()
    {
        transform.position = Vector3.zero;
        transform.Rotate(Vector3.zero);
    }

    /// <summary>
    /// Three cases, e.g. with inviTime 2: time 5 with the shield stopped shows the shield, lifts
    /// 0.35 and ends blinking. Time 1.5 hides the shield, drops the lift and starts blinking. Time
    /// 0 ends blinking and shows the model. Time above inviTime while the shield already plays
    /// changes nothing.
    /// </summary>
    void invincible()
    {
        float item = GameCtrl.getinstance.itemManager.getItem(OBJECT_NUM.ITEM_SHIELD);
        _invi = item > 0;

        //보호 아이템 활성화 여부.
        if (!_invi)
        {
            //보호상태에 깜빡거리고 있으면 코루틴 정지 시킨 상태.
            if (_IsFlashMode)
            {
                // StopCoroutine by string only stops coroutines started by string, which is why
                // StartCoroutine below uses the name.
                StopCoroutine("OnCR_flashMode");
                _IsFlashMode = false;

                alphaCtrl(playerCharacter, true);
            }
            return;
        }

        if (ps_shield.isStopped && item > GameConf.inviTime)
        {
            ps_run.Stop();
            ps_run.Clear();
            
            ps_shield.Play(true);
            _yPoz = 0.35f;

            //플레이어 캐릭터 보호상태일때 껏다 켜짐 방지.
            if (_IsFlashMode)
            {
                StopCoroutine("OnCR_flashMode");
                _IsFlashMode = false;
                
                alphaCtrl(playerCharacter, true);
            }
        }
        else if (item > 0 && (item) <= GameConf.inviTime && !_IsFlashMode)
        {   
            ps_shield.Stop(true);
            _yPoz = 0;
            StartCoroutine("OnCR_flashMode");
        }
    }


    /// <summary>
    /// Maps fixed indices 0–9 to effect prefab paths; a shorter array throws
    /// IndexOutOfRangeException.
    /// </summary>
    GameConfig.HeroPt getPT(string[] pPt)
    {
        GameConfig.HeroPt pt = new GameConfig.HeroPt();

        pt.run = "Prefabs/Hero/Effect/" + pPt[0];                      // 0 : 뛰는거
        pt.guard = "Prefabs/Hero/Effect/" + pPt[1];                   // 1 : 가드
        pt.jump = "Prefabs/Hero/Effect/" + pPt[2];                    // 2 : 점프
        pt.land = "Prefabs/Hero/Effect/" + pPt[3];                    // 3 : 착지
        pt.item_booster = "Prefabs/Hero/Effect/" + pPt[4];             // 4 : 부스터 on
        pt.item_boosterOff = "Prefabs/Hero/Effect/" + pPt[5];          // 5 : 부스터 off
        pt.item_magnet = "Prefabs/Hero/Effect/" + pPt[6];             // 6 : 마그넷
        pt.item_multi = "Prefabs/Hero/Effect/" + pPt[7];               // 7 : 멀티
        pt.item_shield = "Prefabs/Hero/Effect/" + pPt[8];              // 8 : 쉴드
        pt.crush = "Prefabs/Hero/Effect/" + pPt[9];                  // 9 : 충돌

        return pt;
    }

    /// <summary>
    /// Hides by enabling or disabling SkinnedMeshRenderers only, so particle renderers stay
    /// visible.
    /// </summary>
    void alphaCtrl(GameObject go, bool visible)
    {
        SkinnedMeshRenderer[] renderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer t in renderers)
        {
            t.enabled = visible;
        }
    }

    /// <summary>
    /// Toggles visibility every 0.2 s while _invi holds. _invi is refreshed by invincible() in
    /// Update, so blinking stops once shield time reaches 0, and the model is then shown again.
    /// </summary>
    IEnumerator OnCR_flashMode()
    {
        _IsFlashMode = true;
        bool visible = true;

        while (_invi)
        {
            if (visible)
                visible = false;
            else
                visible = true;

            alphaCtrl(playerCharacter, visible);
            yield return new WaitForSeconds(0.2f);
        }

        _IsFlashMode = false;
        alphaCtrl(playerCharacter, true);
    }
}
