/*
 * Drives an enemy each frame as a state machine over the inherited _enemyState, choosing the next
 * state and animation through ChangeState. The choice depends on the horizontal distance to the
 * player, _myType, _myOtherType and three local cooldowns. Each frame it first applies gravity,
 * handles death, and ticks the start delay and cooldowns, then runs the branch for the current
 * state, and then counts down the hurt flash. Variant TWO enemies raise a shield through the
 * two-clip skill2, tracked by the local hashudun and inherited hasHUDUN flags, and SENIOR variant
 * THREE spawns three timed effects with skill1.
 */
using UnityEngine;

public class HuangyuanliulangzheAction : EnemyController
{
    private const string ACTION_ATTACK = "attack";
    /// <summary>
    /// Melee clip used by bosses and by variants TWO and THREE; JUNIOR and SENIOR variant ONE play
    /// ACTION_ATTACK instead.
    /// </summary>
    private const string ACTION_ATTACK2 = "attackk";
    private const string ACTION_SKILL1_01 = "skill1_01";
    private const string ACTION_SKILL2_01 = "skill2_01";
    private const string ACTION_SKILL2_02 = "skill2_02";
    private const string ACTION_LAUGH = "laugh";

    /// <summary>
    /// Effect prefabs spawned together when SENIOR variant THREE starts skill1; see that branch for
    /// their parenting and lifetimes.
    /// </summary>
    public GameObject down;
    public GameObject up;
    public GameObject follow;
    /// <summary>
    /// Shield prefab created for non-boss enemies when skill2_01 finishes; bosses get bosshudun
    /// instead.
    /// </summary>
    public GameObject hudun;
    /// <summary>
    /// Live shield instance, parented to this enemy; destroyed when hasHUDUN goes false or when the
    /// enemy dies.
    /// </summary>
    private GameObject liulanghudun;
    /// <summary>
    /// True from shield creation until hasHUDUN is seen false or the enemy dies; while it is true,
    /// skill2 cannot start again.
    /// </summary>
    bool hashudun;
    public GameObject bosshudun;
    /// <summary>
    /// skill1 cooldown in seconds; the skill may start only once it is below zero, and each start
    /// resets it to 8.
    /// </summary>
    float _skillCounter = 8f;
    /// <summary>
    /// skill2 (shield) cooldown; the small start value makes the shield available almost at once,
    /// and each cast resets it to 15.
    /// </summary>
    float _skill2Counter = 0.3f;
    /// <summary>
    /// Seconds until a boss may laugh; reset to 6 each time the laugh starts.
    /// </summary>
    float _laughTime = 6f;
    /// <summary>
    /// Everything before the switch runs in every state, so cooldowns keep ticking while the enemy
    /// attacks, is hurt or is in a skill.
    /// </summary>
    void Update()
    {



        // While airborne the controller is moved straight down by 9.8 × deltaTime this frame,
        // about 0.16 units at 60 fps; the vector is rebuilt from zero each frame, so no fall speed
        // builds up.
        if (!_character.isGrounded)
        {

            _enemymovement = Vector3.zero;
            _enemymovement.y -= 9.8f * Time.deltaTime;

            _character.Move(_enemymovement);
        }

        // The state check makes death start once: without it the die clip would be restarted every
        // frame while hit points stay at or below zero.
        if (_hitPoint <= 0f)
        {
            if (_enemyState != EnemyStatic.EState.DIE)
            {

                // Clears the player's target and puts the shield flag and all cooldowns back to
                // the values the fields start with before entering DIE.
                _player._target = null;
                hashudun = false;

                _skillCounter = 8f;
                _skill2Counter = 0.3f;
                _laughTime = 6f;
                ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
            }
        }

        // _isCounterDown becomes true once the inherited _timeCounter has run out; nothing here
        // sets it back, so IDLE decisions only wait out the first delay.
        if (_timeCounter > 0)
        {
            _timeCounter -= Time.deltaTime;
        }
        else
        {
            _isCounterDown = true;

        }

        // Keeps the local shield in step with the inherited hasHUDUN flag: once hasHUDUN is false,
        // the shield object is destroyed and hashudun cleared, so skill2 can be cast again after
        // its cooldown.
        if (!hasHUDUN)
        {
            if (liulanghudun)
            {
                Destroy(liulanghudun);

            }
            hashudun = false;

        }
        // Counters only count down while positive, so they stop at their first value at or below
        // zero; the decisions below treat a value below zero as ready.
        if (_skillCounter > 0f)
        {
            _skillCounter -= Time.deltaTime;
        }
        if (_skill2Counter > 0f)
        {
            _skill2Counter -= Time.deltaTime;
        }

        if (_laughTime > 0f)
        {
            _laughTime -= Time.deltaTime;
        }

        switch (_enemyState)
        {
            case EnemyStatic.EState.BIRTH:
                // When the birth clip ends, the camera pivot is pointed back at the player before
                // the enemy goes idle; GameObject.Find looks the pivot up by name each time.
                if (!AniIsPlaying("birth"))
                {
                    GameObject go = GameObject.Find("CameraPivot");
                    go.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;

                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }
                break;
            case EnemyStatic.EState.IDLE:
                // No decision is made until the start delay has passed; until then the enemy stays
                // idle.
                if (_isCounterDown)
                {

                    // Distance is measured on the horizontal plane only: a player 3 units away
                    // horizontally and 5 higher measures 3. Beyond _idleDistance, or once the
                    // player has no hit points, the enemy stays idle.
                    Vector3 dir = playerTransorm.position - ThisTransform.position;
                    dir.y = 0;
                    if (dir.magnitude <= _idleDistance && _player.HitPoint > 0)
                    {
                        // Boss order: variant TWO first tries the shield, then any boss laughs
                        // when _laughTime is below zero, otherwise it uses ACTION_ATTACK2 inside
                        // _attackDistance or runs toward the player.
                        if (_myType == EnemyStatic.EnemyType.BOSS)
                        {
                            if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                            {
                                // The shield needs its cooldown below zero and no shield up. The
                                // return ends Update for this frame, skipping the hurt-flash
                                // countdown at its end.
                                if (_skill2Counter < 0 && hashudun == false)
                                {
                                    _enemyAction = ACTION_SKILL2_01;
                                    _skill2Counter = 15f;
                                    ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                                    return;
                                }
                            }

                            if (_laughTime < 0)
                            {
                                _enemyAction = ACTION_LAUGH;

                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                _laughTime = 6f;
                                return;
                            }

                            if (dir.magnitude <= _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }


                        }
                        else if (_myType == EnemyStatic.EnemyType.JUNIOR)
                        {
                            // JUNIOR variant ONE only chooses between ACTION_ATTACK and running; a
                            // JUNIOR of any variant other than ONE or TWO makes no choice here and
                            // stays idle.
                            if (_myOtherType == EnemyStatic.EnemyOtherType.ONE)
                            {
                                if (dir.magnitude <= _attackDistance)
                                {
                                    ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);

                                }
                                else
                                {
                                    ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                                }

                            }
                            else if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                            {
                                // Variant TWO casts the shield when ready; otherwise it melees
                                // with ACTION_ATTACK2 or runs.
                                if (_skill2Counter < 0 && hashudun == false)
                                {
                                    _enemyAction = ACTION_SKILL2_01;
                                    _skill2Counter = 15f;
                                    ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                                    return;
                                }
                                if (dir.magnitude <= _attackDistance)
                                {
                                    ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                                }
                                else
                                {
                                    ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                                }
                            }

                        }
                        else if (_myType == EnemyStatic.EnemyType.SENIOR)
                        {
                            // SENIOR variants ONE and TWO behave as the JUNIOR ones; variant THREE
                            // adds skill1 ahead of its melee.
                            if (_myOtherType == EnemyStatic.EnemyOtherType.ONE)
                            {
                                if (dir.magnitude <= _attackDistance)
                                {
                                    ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);

                                }
                                else
                                {
                                    ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                                }

                            }
                            else if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                            {
                                if (_skill2Counter < 0 && hashudun == false)
                                {
                                    _enemyAction = ACTION_SKILL2_01;
                                    _skill2Counter = 15f;
                                    ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                                    return;
                                }

                                if (dir.magnitude <= _attackDistance)
                                {
                                    ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                                }
                                else
                                {
                                    ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                                }
                            }
                            else if (_myOtherType == EnemyStatic.EnemyOtherType.THREE)
                            {
                                // skill1 needs its own cooldown below zero and the player within
                                // _skillDistance. The enemy moves to the layer that does not
                                // collide with the player for the skill, and the SKILL state puts
                                // it back on ENEMY_LAYER when the clip ends.
                                if (_skillCounter < 0 && dir.magnitude <= _skillDistance)
                                {
                                    gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
                                    _enemyAction = ACTION_SKILL1_01;
                                    _skillCounter = 8f;
                                    ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                    // The three effects start at the enemy's position. down is
                                    // left unparented, so it stays where the skill began, for 2 s.
                                    // follow and up are parented, so they move with the enemy, for
                                    // 2.6 s and 3 s.
                                    GameObject go = (GameObject)GameObject.Instantiate(down, ThisTransform.position, Quaternion.identity);
                                    Destroy(go, 2.0f);
                                    GameObject go2 = (GameObject)GameObject.Instantiate(follow, ThisTransform.position, Quaternion.identity);
                                    go2.transform.parent = ThisTransform;
                                    Destroy(go2, 2.6f);
                                    GameObject go3 = (GameObject)GameObject.Instantiate(up, ThisTransform.position, Quaternion.identity);
                                    go3.transform.parent = ThisTransform;
                                    Destroy(go3, 3.0f);

                                    return;
                                }
                                if (dir.magnitude <= _attackDistance)
                                {
                                    ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                                }
                                else
                                {
                                    ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                                }
                            }

                        }


                    }

                }
                break;
            // RUN points man at the player's current position every frame, then repeats the IDLE
            // decisions without waiting for the start delay. When the player is beyond
            // _idleDistance or has no hit points, no state change is made and the chase continues.
            case EnemyStatic.EState.RUN:
                man.SetDestination(playerTransorm.position);
                Vector3 dir2 = playerTransorm.position - ThisTransform.position;
                dir2.y = 0;
                if (dir2.magnitude <= _idleDistance && _player.HitPoint > 0)
                {
                    // Same boss order as in IDLE: shield for variant TWO, then the laugh, then
                    // ACTION_ATTACK2 or keep running.
                    if (_myType == EnemyStatic.EnemyType.BOSS)
                    {
                        if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                        {
                            if (_skill2Counter < 0 && hashudun == false)
                            {
                                _enemyAction = ACTION_SKILL2_01;
                                _skill2Counter = 15f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                                return;
                            }
                        }

                        if (_laughTime < 0)
                        {
                            _enemyAction = ACTION_LAUGH;

                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            _laughTime = 6f;
                            return;
                        }


                        if (dir2.magnitude <= _attackDistance)
                        {
                            ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                        }
                        else
                        {
                            ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                        }


                    }
                    else if (_myType == EnemyStatic.EnemyType.JUNIOR)
                    {
                        // The JUNIOR and SENIOR branches copy the IDLE ones; a change to one copy
                        // needs the same change in the other to keep both states choosing alike.
                        if (_myOtherType == EnemyStatic.EnemyOtherType.ONE)
                        {
                            if (dir2.magnitude <= _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);

                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }

                        }
                        else if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                        {
                            if (_skill2Counter < 0 && hashudun == false)
                            {
                                _enemyAction = ACTION_SKILL2_01;
                                _skill2Counter = 15f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);


                                return;
                            }

                            if (dir2.magnitude <= _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }
                        }

                    }
                    else if (_myType == EnemyStatic.EnemyType.SENIOR)
                    {
                        if (_myOtherType == EnemyStatic.EnemyOtherType.ONE)
                        {
                            if (dir2.magnitude <= _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);

                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }

                        }
                        else if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                        {
                            if (_skill2Counter < 0 && hashudun == false)
                            {
                                _enemyAction = ACTION_SKILL2_01;
                                _skill2Counter = 15f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);


                                return;
                            }

                            if (dir2.magnitude <= _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }
                        }
                        else if (_myOtherType == EnemyStatic.EnemyOtherType.THREE)
                        {
                            // Same skill1 start as in IDLE: non-colliding layer, 8-second cooldown
                            // and the three timed effects.
                            if (_skillCounter < 0 && dir2.magnitude <= _skillDistance)
                            {
                                gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
                                _enemyAction = ACTION_SKILL1_01;
                                _skillCounter = 8f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                GameObject go = (GameObject)Instantiate(down, ThisTransform.position, Quaternion.identity);
                                Destroy(go, 2.0f);
                                GameObject go2 = (GameObject)Instantiate(follow, ThisTransform.position, Quaternion.identity);
                                go2.transform.parent = ThisTransform;
                                Destroy(go2, 2.6f);
                                GameObject go3 = (GameObject)Instantiate(up, ThisTransform.position, Quaternion.identity);
                                go3.transform.parent = ThisTransform;
                                Destroy(go3, 3.0f);
                                return;
                            }
                            if (dir2.magnitude <= _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK2);

                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }
                        }
                    }




                }


                break;
            // HURT lasts exactly as long as the hurt clip.
            case EnemyStatic.EState.HURT:
                if (!AniIsPlaying(ACTION_HURT))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }
                break;
            case EnemyStatic.EState.KNOCK_BACK:

                // The enemy moves backward by how much |_offset.localPosition.z| grew since the
                // last frame, divided by _knockbackXISHU. With an offset of 0.5 last frame, 0.8
                // now and _knockbackXISHU 2, it moves 0.15 back. A shrinking offset is clamped to
                // 0, so it never pulls the enemy forward.
                _enemymovement = -ThisTransform.forward;
                _enemymovement.y = 0;
                _enemymovement.Normalize();
                float _knockbackdis = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
                if (_knockbackdis < 0)
                {
                    _knockbackdis = 0;
                }

                _enemymovement *= (_knockbackdis / _knockbackXISHU);
                // Stores this frame's offset so the next frame moves only by the new growth.
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                _character.Move(_enemymovement);

                if (!AniIsPlaying(ACTION_KNOCK))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");

                }

                break;
            case EnemyStatic.EState.SKILL:

                // The skill lunge works like knockback but forward, with the offset growth divided
                // by a fixed 1.4: growth of 0.7 moves the enemy 0.5.
                _enemymovement = ThisTransform.forward;
                _enemymovement.y = 0;
                _enemymovement.Normalize();
                float _skilldis = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
                if (_skilldis < 0)
                {
                    _skilldis = 0;
                }

                _enemymovement *= (_skilldis / 1.4f);
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                _character.Move(_enemymovement);

                // When the current skill clip ends, the layer skill1 changed is restored. Only
                // skill2_01 leads on to another clip; every other skill returns to IDLE.
                if (!AniIsPlaying(_enemyAction))
                {
                    if (gameObject.layer == EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
                    {
                        gameObject.layer = EnemyStatic.ENEMY_LAYER;
                    }
                    if (_enemyAction == ACTION_SKILL2_01)
                    {
                        // skill2_01 chains into skill2_02 and creates the shield, bosshudun for
                        // bosses and hudun otherwise, parented to the enemy at unit local scale.
                        // Both flags are set so the sync at the top of Update keeps the shield.
                        ChangeState(EnemyStatic.EState.SKILL, ACTION_SKILL2_02);
                        if (_myType == EnemyStatic.EnemyType.BOSS)
                        {
                            liulanghudun = (GameObject)Instantiate(bosshudun, ThisTransform.position, ThisTransform.rotation);
                            liulanghudun.transform.parent = ThisTransform;
                            liulanghudun.transform.localScale = new Vector3(1f, 1f, 1f);
                            hashudun = true;
                            hasHUDUN = true;
                        }
                        else
                        {
                            liulanghudun = (GameObject)Instantiate(hudun, ThisTransform.position, ThisTransform.rotation);
                            liulanghudun.transform.parent = ThisTransform;
                            liulanghudun.transform.localScale = new Vector3(1f, 1f, 1f);
                            hashudun = true;
                            hasHUDUN = true;
                        }
                        // _enemyAction becomes skill2_02 so the next end-of-clip check waits for
                        // that clip and then goes to IDLE.
                        _enemyAction = ACTION_SKILL2_02;




                    }
                    else
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }

                }

                break;
            case EnemyStatic.EState.ATTACK:
                // An attack ends when its clip stops. Variant ONE checks both clips because a boss
                // of variant ONE attacks with ACTION_ATTACK2, while TWO and THREE only use
                // ACTION_ATTACK2.
                if (_myOtherType == EnemyStatic.EnemyOtherType.ONE)
                {
                    if (!AniIsPlaying(ACTION_ATTACK) && !AniIsPlaying(ACTION_ATTACK2))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                }
                else if (_myOtherType == EnemyStatic.EnemyOtherType.TWO)
                {
                    if (!AniIsPlaying(ACTION_ATTACK2))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                }
                else if (_myOtherType == EnemyStatic.EnemyOtherType.THREE)
                {
                    if (!AniIsPlaying(ACTION_ATTACK2))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                }


                break;
            case EnemyStatic.EState.DIE:
                // This setup runs only while the layer is not yet NONE_COLLIDE_WITH_PLAYER, and it
                // sets that layer, so it runs at most once per death. It removes the shield, and a
                // boss also slows the game to 0.3× time and moves the camera to itself.
                if (gameObject.layer != EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
                {
                    gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;



                    if (liulanghudun)
                    {
                        Destroy(liulanghudun);
                    }


                    if (_myType == EnemyStatic.EnemyType.BOSS)
                    {
                        Time.timeScale = 0.3f;
                        GameObject go = GameObject.Find("CameraPivot");
                        go.GetComponent<FollowTransform>().targetTransform = ThisTransform;


                    }
                }
                // When the death clip ends, a boss restores normal time and the player camera
                // before the enemy is handed to ReturnToPool.
                if (!AniIsPlaying(ACTION_DIE))
                {
                    if (_myType == EnemyStatic.EnemyType.BOSS)
                    {
                        Time.timeScale = 1f;
                        GameObject go = GameObject.Find("CameraPivot");
                        go.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
                    }

                    ReturnToPool();

                }
                break;
            case EnemyStatic.EState.THROW_BACK:

                // Same offset-driven backward motion as KNOCK_BACK, scaled by _throwbackXISHU. It
                // is written to the transform directly instead of through the CharacterController,
                // so collisions do not stop it.
                _enemymovement = -ThisTransform.forward;
                _enemymovement.y = 0;
                _enemymovement.Normalize();
                float _throwbackdis = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
                if (_throwbackdis < 0)
                {
                    _throwbackdis = 0;
                }

                _enemymovement *= (_throwbackdis / _throwbackXISHU);
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                ThisTransform.position += _enemymovement;

                if (!AniIsPlaying(ACTION_THROW_BACK))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");

                }

                break;
        }

        // _flashTime counts down, and on the frame it reaches zero or below, the hurt material's
        // _Color is set to _flashColor once.
        if (_flashTime > 0)
        {

            _flashTime -= Time.deltaTime;
            if (_flashTime <= 0)
            {

                _onHurtMaterial.SetColor("_Color", _flashColor);

            }
        }

    }

}
