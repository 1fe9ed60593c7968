/*
 * Controls an enemy each frame as a state machine over the inherited _enemyState. Gravity, death,
 * the start delay and five cooldowns are handled first, then the branch for the current state
 * picks the next animation through ChangeState. Bosses try several timed skills in a fixed
 * priority and open each melee with a yujing clip; other types only run and attack. Skills that
 * spawn objects give each spawned Sword this enemy as _attackerOwner. Multi-clip skills advance by
 * rewriting _enemyAction when each clip ends.
 */
using UnityEngine;

public class HuangyuanshouhuzheAction : EnemyController
{
    private const string ACTION_ATTACK = "attack";
    private const string ACTION_SKILL1_01 = "skill1_01";
    private const string ACTION_SKILL2_01 = "skill2_01";
    private const string ACTION_SKILL2_02 = "skill2_02";
    private const string ACTION_SKILL2_03 = "skill2_03";
    private const string ACTION_SKILL3_01 = "skill3_01";
    private const string ACTION_SKILL4_01 = "skill4_01";
    private const string ACTION_SKILL4_02 = "skill4_02";
    /// <summary>
    /// Clip a boss plays before each melee; when it ends, the SKILL state switches to
    /// ACTION_ATTACK.
    /// </summary>
    private const string ACTION_SKILL5_01 = "yujing";
    private const string ACTION_LAUGH = "laugh";
    /// <summary>
    /// skill1 prefab, parented to the enemy and destroyed after 6 s.
    /// </summary>
    public GameObject sanlianzhan;
    /// <summary>
    /// Prefab spawned at the player's position up to three times per skill2 cast, each destroyed
    /// after 2 s.
    /// </summary>
    public GameObject penquan;
    /// <summary>
    /// skill3 shield prefab; each instance is destroyed after at most 30 s.
    /// </summary>
    public GameObject hudun;
    /// <summary>
    /// Spawn point and prefab for the skill4 object. The prefab needs a Sword in its children,
    /// because that Sword's owner is set with no null check.
    /// </summary>
    public Transform jiansudanPos;
    public GameObject jiansudan;
    /// <summary>
    /// Live skill3 shield, kept in step with hasHUDUN at the top of Update.
    /// </summary>
    private GameObject shouhujushouhudun;
    /// <summary>
    /// Cooldowns in seconds. A skill is ready once its counter is below zero, and each cast resets
    /// the counter to its start value: 8, 13, 30 and 8 for skills 1 to 4, and 17 for the laugh.
    /// </summary>
    float _skill1Counter = 8f;
    float _skill2Counter = 13f;
    float _skill3Counter = 30f;
    float _skill4Counter = 8f;
    float _laughTime = 17f;
    /// <summary>
    /// The steps before the switch run in every state, so cooldowns tick during attacks and skills.
    /// </summary>
    void Update()
    {



        // Airborne enemies are moved down by 9.8 × deltaTime this frame, with no speed carried
        // over between frames.
        if (!_character.isGrounded)
        {

            _enemymovement = Vector3.zero;
            _enemymovement.y -= 9.8f * Time.deltaTime;

            _character.Move(_enemymovement);
        }

        // The state check makes death start once; cooldowns go back to their start values before
        // DIE.
        if (_hitPoint <= 0f)
        {
            if (_enemyState != EnemyStatic.EState.DIE)
            {

                _player._target = null;
                _skill1Counter = 8f;
                _skill2Counter = 13f;
                _skill3Counter = 30f;
                _skill4Counter = 8f;
                _laughTime = 17f;
                ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
            }
        }
        // _isCounterDown turns true once the inherited start delay runs out and is not reset here.
        if (_timeCounter > 0)
        {
            _timeCounter -= Time.deltaTime;
        }
        else
        {
            _isCounterDown = true;

        }

        // Counters stop at their first value at or below zero; a value below zero means ready.
        if (_skill1Counter > 0f)
        {
            _skill1Counter -= Time.deltaTime;
        }
        if (_skill2Counter > 0f)
        {
            _skill2Counter -= Time.deltaTime;
        }
        if (_skill3Counter > 0f)
        {
            _skill3Counter -= Time.deltaTime;
        }
        if (_skill4Counter > 0f)
        {
            _skill4Counter -= Time.deltaTime;
        }

        // Two-way shield sync. If hasHUDUN is cleared, the shield is destroyed. If the shield
        // object is gone, for example after its 30-second Destroy timer, hasHUDUN is cleared.
        if (!hasHUDUN)
        {
            if (shouhujushouhudun)
            {
                Destroy(shouhujushouhudun);
            }
        }
        if (!shouhujushouhudun)
        {
            hasHUDUN = false;
        }
        if (_laughTime > 0f)
        {
            _laughTime -= Time.deltaTime;
        }
        switch (_enemyState)
        {
            case EnemyStatic.EState.BIRTH:
                if (!AniIsPlaying("birth"))
                {
                    GameObject go = GameObject.Find("CameraPivot");
                    go.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;

                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }
                break;
            case EnemyStatic.EState.IDLE:
                // Decisions start only after the start delay, and only while the player is within
                // _idleDistance on the horizontal plane and still has hit points.
                if (_isCounterDown)
                {

                    Vector3 dir = playerTransorm.position - ThisTransform.position;
                    dir.y = 0;
                    if (dir.magnitude <= _idleDistance && _player.HitPoint > 0)
                    {
                        // Boss priority, where the first match starts its skill and returns:
                        // skill4 whenever ready, skill2 then skill1 inside _skillDistance, skill3
                        // below half health, then the laugh.
                        if (_myType == EnemyStatic.EnemyType.BOSS)
                        {
                            if (_skill4Counter < 0)
                            {
                                _enemyAction = ACTION_SKILL4_01;
                                _skill4Counter = 8f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                                return;
                            }

                            // skill2 spawns the first eruption under the player now; two more
                            // follow as the clip chain advances in SKILL.
                            if (_skill2Counter < 0 && dir.magnitude <= _skillDistance)
                            {
                                _enemyAction = ACTION_SKILL2_01;
                                _skill2Counter = 13f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                GameObject go1 = (GameObject)GameObject.Instantiate(penquan, _player.ThisTransform.position, Quaternion.identity);
                                // Every Sword in the spawned object gets this enemy as
                                // _attackerOwner.
                                Sword[] swords = go1.GetComponentsInChildren<Sword>();
                                for (int i = 0; i < swords.Length; i++)
                                {
                                    swords[i]._attackerOwner = this;
                                }
                                Destroy(go1, 2.0f);

                                return;
                            }

                            if (_skill1Counter < 0 && dir.magnitude <= _skillDistance)
                            {
                                _enemyAction = ACTION_SKILL1_01;
                                _skill1Counter = 8f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                GameObject go2 = (GameObject)GameObject.Instantiate(sanlianzhan, ThisTransform.position, ThisTransform.rotation);
                                go2.transform.parent = ThisTransform;
                                Destroy(go2, 6.0f);
                                return;
                            }
                            // skill3 needs its cooldown ready and health strictly below half, such
                            // as 499 of 1000. It sets hasHUDUN, resets hitHUDUN and schedules the
                            // shield's destruction after 30 s, the same length as the cooldown.
                            if (_skill3Counter < 0 && _hitPoint < _hitPointMax / 2f)
                            {
                                _enemyAction = ACTION_SKILL3_01;
                                _skill3Counter = 30f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                shouhujushouhudun = (GameObject)Instantiate(hudun, ThisTransform.position, ThisTransform.rotation);
                                hasHUDUN = true;
                                hitHUDUN = 0;
                                shouhujushouhudun.transform.parent = ThisTransform;
                                Destroy(shouhujushouhudun, 30);
                                return;
                            }

                            if (_laughTime < 0)
                            {
                                _enemyAction = ACTION_LAUGH;
                                _laughTime = 17f;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                return;
                            }


                        }

                        // For every type, the enemy runs when outside _attackDistance. Inside it,
                        // a boss first plays the yujing clip in SKILL, which leads to
                        // ACTION_ATTACK, while other types attack at once.
                        if (dir.magnitude > _attackDistance)
                        {
                            ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                        }
                        else
                        {
                            if (_myType == EnemyStatic.EnemyType.BOSS)
                            {
                                _enemyAction = ACTION_SKILL5_01;
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
                            }

                        }

                    }

                }
                break;
            case EnemyStatic.EState.RUN:
                // RUN points man at the player every frame and repeats the boss priority list. If
                // nothing fires and the player is still out of reach, no state change is made, so
                // the enemy keeps running.
                man.SetDestination(playerTransorm.position);
                Vector3 dir2 = playerTransorm.position - ThisTransform.position;
                dir2.y = 0;
                if (dir2.magnitude <= _idleDistance && _player.HitPoint > 0)
                {
                    if (_myType == EnemyStatic.EnemyType.BOSS)
                    {

                        if (_skill4Counter < 0)
                        {
                            _enemyAction = ACTION_SKILL4_01;
                            _skill4Counter = 8f;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                            return;
                        }

                        if (_skill2Counter < 0 && dir2.magnitude <= _skillDistance)
                        {
                            _enemyAction = ACTION_SKILL2_01;
                            _skill2Counter = 13f;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            GameObject go1 = (GameObject)GameObject.Instantiate(penquan, _player.ThisTransform.position, Quaternion.identity);
                            Sword[] swords = go1.GetComponentsInChildren<Sword>();
                            for (int i = 0; i < swords.Length; i++)
                            {
                                swords[i]._attackerOwner = this;
                            }
                            Destroy(go1, 2.0f);
                            return;
                        }

                        if (_skill1Counter < 0 && dir2.magnitude <= _skillDistance)
                        {
                            _enemyAction = ACTION_SKILL1_01;
                            _skill1Counter = 8f;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            GameObject go2 = (GameObject)GameObject.Instantiate(sanlianzhan, ThisTransform.position, ThisTransform.rotation);
                            go2.transform.parent = ThisTransform;
                            Destroy(go2, 6.0f);
                            return;
                        }
                        if (_skill3Counter < 0 && _hitPoint < _hitPointMax / 2f)
                        {
                            _enemyAction = ACTION_SKILL3_01;
                            _skill3Counter = 30f;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            shouhujushouhudun = (GameObject)Instantiate(hudun, ThisTransform.position, ThisTransform.rotation);
                            hasHUDUN = true;
                            hitHUDUN = 0;
                            shouhujushouhudun.transform.parent = ThisTransform;
                            Destroy(shouhujushouhudun, 30);
                            return;
                        }
                        if (_laughTime < 0)
                        {
                            _enemyAction = ACTION_LAUGH;
                            _laughTime = 17f;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            return;
                        }
                    }

                    // Same melee choice as in IDLE.
                    if (dir2.magnitude <= _attackDistance)
                    {
                        if (_myType == EnemyStatic.EnemyType.BOSS)
                        {
                            _enemyAction = ACTION_SKILL5_01;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                        }
                        else
                        {
                            ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
                        }

                    }


                }

                break;
            case EnemyStatic.EState.HURT:
                if (!AniIsPlaying(ACTION_HURT))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }
                break;
            case EnemyStatic.EState.KNOCK_BACK:

                // The enemy moves backward by the growth of |_offset.localPosition.z| since the
                // last frame, divided by _knockbackXISHU. Clamping means a shrinking offset gives
                // no motion.
                _enemymovement = -ThisTransform.forward;
                _enemymovement.y = 0;
                _enemymovement.Normalize();
                float _knockbackdis = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
                if (_knockbackdis < 0)
                {
                    _knockbackdis = 0;
                }

                _enemymovement *= (_knockbackdis / _knockbackXISHU);
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                _character.Move(_enemymovement);

                if (!AniIsPlaying(ACTION_KNOCK))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");

                }

                break;
            case EnemyStatic.EState.SKILL:

                // The skill lunge uses the full offset growth, unscaled: an offset going from 0.2
                // to 0.5 moves the enemy 0.3 forward.
                _enemymovement = ThisTransform.forward;
                _enemymovement.y = 0;
                _enemymovement.Normalize();
                float _skilldis = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
                if (_skilldis < 0)
                {
                    _skilldis = 0;
                }

                _enemymovement *= (_skilldis);
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                _character.Move(_enemymovement);

                // Clip chaining runs skill2_01 then skill2_02 then skill2_03, each step spawning
                // another eruption under the player's current position. skill4_01 fires its
                // object, then skill4_02 plays. yujing leads to ACTION_ATTACK. Any other finished
                // clip returns to IDLE.
                if (!AniIsPlaying(_enemyAction))
                {
                    if (_enemyAction == ACTION_SKILL2_01)
                    {
                        ChangeState(EnemyStatic.EState.SKILL, ACTION_SKILL2_02);
                        GameObject go1 = (GameObject)GameObject.Instantiate(penquan, _player.ThisTransform.position, Quaternion.identity);
                        Sword[] swords = go1.GetComponentsInChildren<Sword>();
                        for (int i = 0; i < swords.Length; i++)
                        {
                            swords[i]._attackerOwner = this;
                        }
                        Destroy(go1, 2.0f);
                        // _enemyAction is rewritten so the next end check waits for the newly
                        // started clip.
                        _enemyAction = ACTION_SKILL2_02;


                    }
                    else if (_enemyAction == ACTION_SKILL2_02)
                    {
                        ChangeState(EnemyStatic.EState.SKILL, ACTION_SKILL2_03);
                        GameObject go1 = (GameObject)GameObject.Instantiate(penquan, _player.ThisTransform.position, Quaternion.identity);
                        Sword[] swords = go1.GetComponentsInChildren<Sword>();
                        for (int i = 0; i < swords.Length; i++)
                        {
                            swords[i]._attackerOwner = this;
                        }
                        Destroy(go1, 2.0f);
                        _enemyAction = ACTION_SKILL2_03;



                    }

                    else if (_enemyAction == ACTION_SKILL4_01)
                    {
                        // The object starts at jiansudanPos, takes the enemy's rotation and is
                        // destroyed after 9 s; only the first Sword found in it gets an owner.
                        GameObject go1 = (GameObject)Instantiate(jiansudan, jiansudanPos.position, ThisTransform.rotation);
                        Sword sword1 = go1.GetComponentInChildren<Sword>();

                        sword1._attackerOwner = this;
                        Destroy(go1, 9f);
                        ChangeState(EnemyStatic.EState.SKILL, ACTION_SKILL4_02);
                        _enemyAction = ACTION_SKILL4_02;


                    }
                    else if (_enemyAction == ACTION_SKILL5_01)
                    {
                        ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
                        _enemyAction = ACTION_ATTACK;
                    }
                    else
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }

                }

                break;
            case EnemyStatic.EState.ATTACK:

                // ATTACK ends with its clip, whether it was entered directly or after yujing.
                if (!AniIsPlaying(ACTION_ATTACK))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }



                break;
            case EnemyStatic.EState.DIE:
                // This setup runs at most once per death, because it sets the very layer it
                // checks. It removes the shield, and a boss also slows time to 0.3× and points the
                // camera at itself.
                if (gameObject.layer != EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
                {
                    gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;



                    if (shouhujushouhudun)
                    {
                        Destroy(shouhujushouhudun);
                    }


                    if (_myType == EnemyStatic.EnemyType.BOSS)
                    {
                        Time.timeScale = 0.3f;
                        GameObject go = GameObject.Find("CameraPivot");
                        go.GetComponent<FollowTransform>().targetTransform = ThisTransform;


                    }

                }
                // After the death clip, a boss restores time scale 1 and the player camera, then
                // the enemy goes to ReturnToPool.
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

        }

        // The hurt flash ends on the frame _flashTime reaches zero. Frames where a branch above
        // returned early skip this countdown.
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
