/*
 * Controls a bomb-throwing enemy, normal or boss, as a per-frame state machine over
 * EnemyController. Update ticks two skill cooldowns, applies gravity and the death check, then
 * acts on the current state. IDLE and RUN choose between a boss-only skill 2, skill 1 and a plain
 * attack. Skill 1 has two parts: when the first animation ends, the enemy plays the second part
 * and spawns a BingyichongBomb. That bomb falls, lands and passes its damage on to a
 * BingyichongBombLuodi. DIE slows time for a boss and returns the object to the pool.
 */
using UnityEngine;

public class BingyichongAction : EnemyController
{

    //炸弹虫 四种动作
    private float _skill1Counter = 6f;
    /// <summary>
    /// Skill 2 cooldown. It starts at 10 s, is reset to 16 s after each use, and only a boss uses
    /// it.
    /// </summary>
    private float _skill2Counter = 10f;
    const string ACTION_ATTACK = "attack";
    const string ACTION_SKILL1_01 = "skill1_01";
    const string ACTION_SKILL1_02 = "skill1_02";
    const string ACTION_SKILL2_01 = "skill2_01";
    /// <summary>
    /// Point the bomb spawns from. Normal enemies throw bomb, and a boss throws bombBoss.
    /// </summary>
    public Transform spwanBomb;
    public GameObject bomb;
    public GameObject bombBoss;


    void Update()
    {
        if (!_character.isGrounded)
        {
            _enemymovement = Vector3.zero;
            _enemymovement.y -= 9.8f * Time.deltaTime;
            _character.Move(_enemymovement);
        }

        // Death starts only once, and the cooldowns go back to 6 and 10 s.
        if (_hitPoint <= 0 && _enemyState != EnemyStatic.EState.DIE)
        {
            _player._target = null;
            _skill1Counter = 6f;
            _skill2Counter = 10f;
            ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
        }


        if (_timeCounter > 0)
        {
            _timeCounter -= Time.deltaTime;
        }
        else
        {
            _isCounterDown = true;
        }

        if (_skill1Counter > 0)
        {
            _skill1Counter -= Time.deltaTime;
        }

        if (_skill2Counter > 0)
        {
            _skill2Counter -= Time.deltaTime;
        }

        switch (_enemyState)
        {
            #region BIRTH
            case EnemyStatic.EState.BIRTH:
                {
                    if (!AniIsPlaying("birth"))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                    break;
                }
            #endregion

            #region IDLE
            case EnemyStatic.EState.IDLE:
                {
                    if (_isCounterDown)
                    {
                        Vector3 v = playerTransorm.position - ThisTransform.position;
                        v.y = 0;

                        if (v.magnitude <= _idleDistance
                            && _player.HitPoint > 0f)
                        {
                            // Skill 2 comes before skill 1, and both need the player within
                            // _skillDistance as well as _idleDistance.
                            if (_myType == EnemyStatic.EnemyType.BOSS
                                && _skill2Counter < 0f
                                && v.magnitude <= _skillDistance)
                            {
                                _enemyAction = ACTION_SKILL2_01;
                                _skill2Counter = 16f;
                                // Looks up a scene object by name. If it exists, its
                                // EnemyController Damage is multiplied by 1.5 on every use, so
                                // repeated uses compound: 1.5×, 2.25×, 3.375×. This enemy also
                                // turns to face it. If the object is missing, the skill still
                                // plays.
                                GameObject bossLongshou = GameObject.Find("bingjiachongboss");
                                if(bossLongshou)
                                { 
                                    bossLongshou.GetComponent<EnemyController>().Damage *= 1.5f;
                                    ThisTransform.forward = (bossLongshou.transform.position - ThisTransform.position).normalized;
                                }
                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                                return;
                            }else if (_skill1Counter < 0
                                && v.magnitude <= _skillDistance)
                            {
                                _enemyAction = ACTION_SKILL1_01;
                                // Random.Range with int arguments excludes the upper bound, so the
                                // next cooldown is 5, 6 or 7 s.
                                _skill1Counter = Random.Range(5, 8);

                                ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                                return;
                            }

                            // With no skill ready, the enemy chases when out of attack range and
                            // attacks otherwise.
                            if (v.magnitude > _attackDistance)
                            {
                                ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                            }
                            else
                            {
                                ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
                            }
                        }
                    }
                    break;
                }
            #endregion

            #region RUN
            case EnemyStatic.EState.RUN:
                {
                    man.SetDestination(playerTransorm.position);

                    Vector3 v = playerTransorm.position - ThisTransform.position;
                    v.y = 0;

                    // Same skill order as IDLE, but this skill 2 path neither looks up the named
                    // object nor raises its Damage or turns toward it. RUN also has no
                    // _idleDistance check.
                    if (_myType == EnemyStatic.EnemyType.BOSS
                                   && _skill2Counter < 0f
                                   && v.magnitude <= _skillDistance
                                   && _player.HitPoint > 0f)
                    {
                        _enemyAction = ACTION_SKILL2_01;
                        _skill2Counter = 16f;

                        ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                        return;
                    }
                    else if (_skill1Counter < 0
                               && v.magnitude <= _skillDistance
                                   && _player.HitPoint > 0f)
                    {
                        _enemyAction = ACTION_SKILL1_01;
                        _skill1Counter = Random.Range(5, 8);

                        ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                        return;
                    }

                    // RUN is left only for a skill or for ATTACK.
                    if (v.magnitude <= _attackDistance
                                && _player.HitPoint > 0f)
                    {
                        ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
                    }

                    break;
                }
            #endregion

            #region HURT
            case EnemyStatic.EState.HURT:
                {
                    if (!AniIsPlaying(ACTION_HURT))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                    break;
                }
            #endregion

            #region KNOCK_BACK
            case EnemyStatic.EState.KNOCK_BACK:
                {
                    // Backward push by the growth in the offset transform's local |z| since the
                    // last frame, divided by _knockbackXISHU. A shrinking |z| is clamped to 0.
                    _enemymovement = -ThisTransform.forward;
                    _enemymovement.y = 0;

                    _enemymovement.Normalize();

                    float distance = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;

                    if (distance < 0)
                    {
                        distance = 0;
                    }

                    _enemymovement *= distance / _knockbackXISHU;
                    _offsetDistance = Mathf.Abs(_offset.localPosition.z);

                    _character.Move(_enemymovement);

                    if (!AniIsPlaying(ACTION_KNOCK))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                    break;
                }
            #endregion

            #region SKILL
            case EnemyStatic.EState.SKILL:
                {
                    // During a skill the enemy moves forward by the full growth in |z|, with no
                    // divisor. For example, 0.1 to 0.4 moves it 0.3 units.
                    _enemymovement = ThisTransform.forward;
                    _enemymovement.y = 0;
                    _enemymovement.Normalize();

                    float distance = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;

                    if (distance < 0)
                    {
                        distance = 0;
                    }

                    _enemymovement *= distance;
                    _offsetDistance = Mathf.Abs(_offset.localPosition.z);

                    _character.Move(_enemymovement);

                    if (!AniIsPlaying(_enemyAction))
                    {
                        // When skill1_01 ends, skill1_02 starts and the bomb is spawned. Because
                        // _enemyAction is then skill1_02, the next end goes to IDLE. If the player
                        // is dead, skill1_01 ends straight into IDLE with no bomb, and skill2_01
                        // also ends into IDLE.
                        if (_enemyAction == ACTION_SKILL1_01 &&
                                _player.HitPoint > 0f)
                        {
                            _enemyAction = ACTION_SKILL1_02;
                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            //生成炸弹
                            if (_myType == EnemyStatic.EnemyType.BOSS)
                            {
                                // A boss throws bombBoss at twice the enemy's damage and others
                                // throw bomb at normal damage. The value travels on through
                                // hValue.
                                GameObject go = Instantiate(bombBoss, spwanBomb.position, ThisTransform.rotation) as GameObject;
                                go.GetComponent<BingyichongBomb>().hValue = 2 * damage;
                            }
                            else
                            {
                                GameObject go = Instantiate(bomb, spwanBomb.position, ThisTransform.rotation) as GameObject;
                                go.GetComponent<BingyichongBomb>().hValue = damage;
                            }
                        }
                        else
                        {
                            ChangeState(EnemyStatic.EState.IDLE, "idle");
                        }
                    }
                    break;
                }
            #endregion

            #region ATTACK
            case EnemyStatic.EState.ATTACK:
                {
                    if (!AniIsPlaying(ACTION_ATTACK))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                    break;
                }
            #endregion

            #region DIE
            case EnemyStatic.EState.DIE:
                {
                    // The layer check makes this block run on the first DIE frame only; for a boss
                    // it slows time to 0.3 and points the camera at the enemy.
                    if (base.gameObject.layer != EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
                    {
                        base.gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;

                        if (_myType == EnemyStatic.EnemyType.BOSS)
                        {
                            Time.timeScale = 0.3f;
                            GameObject gb = GameObject.Find("CameraPivot");
                            gb.GetComponent<FollowTransform>().targetTransform = ThisTransform;
                        }
                    }

                    if (!AniIsPlaying(ACTION_DIE))
                    {
                        if (_myType == EnemyStatic.EnemyType.BOSS)
                        {
                            Time.timeScale = 1f;
                            GameObject gb = GameObject.Find("CameraPivot");
                            gb.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
                        }

                        ReturnToPool();
                    }
                    break;
                }
            #endregion

            #region THROW_BACK
            case EnemyStatic.EState.THROW_BACK:
                {
                    // Same backward push as KNOCK_BACK but divided by _throwbackXISHU and added to
                    // the position directly, so the CharacterController's collisions do not limit
                    // it.
                    _enemymovement = -ThisTransform.forward;
                    _enemymovement.y = 0;
                    _enemymovement.Normalize();

                    float distance = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;

                    if (distance < 0)
                    {
                        distance = 0;
                    }

                    _enemymovement *= distance / _throwbackXISHU;
                    _offsetDistance = Mathf.Abs(_offset.localPosition.z);

                    ThisTransform.position += _enemymovement;

                    if (!AniIsPlaying(ACTION_THROW_BACK))
                    {
                        ChangeState(EnemyStatic.EState.IDLE, "idle");
                    }
                    break;
                }
            #endregion
        }

        // Only the frame on which _flashTime crosses zero sets the material colour to _flashColor.
        if (_flashTime > 0)
        {
            _flashTime -= Time.deltaTime;
            if (_flashTime <= 0f)
            {
                _onHurtMaterial.SetColor("_Color", _flashColor);
            }
        }
    }
}
