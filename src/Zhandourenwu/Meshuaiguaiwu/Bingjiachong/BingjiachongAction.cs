/*
 * Drives one enemy type, which may be a boss, as a per-frame state machine on top of
 * EnemyController. Update first ticks timers, applies gravity and the death check. It then runs
 * the branch for the current _enemyState, and last the hurt-flash timer. IDLE and RUN chase and
 * attack the player, and a boss below half health spawns a shield as a child object that is kept
 * in step with the inherited hasHUDUN flag. Hurt, knockback, attack and throw-back return to IDLE
 * when their animation ends, and DIE slows time and moves the camera for a boss before returning
 * the object to the pool.
 */
using UnityEngine;

public class BingjiachongAction : EnemyController
{
    /// <summary>
    /// Prefab cloned when the shield is raised; the clone is kept in bingdongshouhujushouHUDUN.
    /// </summary>
    public GameObject huhudun;
    public GameObject shadow;
    /// <summary>
    /// The live shield clone. Unity's bool test on an object treats a destroyed one as false, and
    /// the checks in Update rely on that.
    /// </summary>
    GameObject bingdongshouhujushouHUDUN;
    /// <summary>
    /// Shield cooldown in seconds. It starts at 1 and is set very high once the shield is raised,
    /// so the shield cannot come back during this life. Death resets it to 1.
    /// </summary>
    float skilltime = 1f;

    const string ACTION_ATTACK = "attack";

    void Update()
    {
        if (skilltime > 0f)
        {
            skilltime -= Time.deltaTime;
        }

        // The shield is removed through the flag: if hasHUDUN is cleared while the clone exists,
        // the clone is destroyed here.
        if (!hasHUDUN
            && bingdongshouhujushouHUDUN)
        {
            Destroy(bingdongshouhujushouHUDUN);
        }

        // The reverse also holds: once the clone is gone the flag is cleared, so the two stay in
        // step.
        if (!bingdongshouhujushouHUDUN)
        {
            hasHUDUN = false;
        }
        // Hand-made gravity. While airborne the enemy moves straight down by 9.8 × deltaTime,
        // about 0.16 units per frame at 60 fps, and any other movement for that frame is dropped.
        if (!_character.isGrounded)
        {
            _enemymovement = Vector3.zero;
            _enemymovement.y -= 9.8f * Time.deltaTime;
            _character.Move(_enemymovement);
        }

        // The state check makes death start only once. The player's target is cleared and the
        // shield cooldown goes back to 1 s.
        if (_hitPoint <= 0 && _enemyState != EnemyStatic.EState.DIE)
        {
            _player._target = null;
            skilltime = 1f;
            ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
        }


        // In this class _isCounterDown is set only here, once _timeCounter has run out, and IDLE
        // makes no decision before that.
        if (_timeCounter > 0)
        {
            _timeCounter -= Time.deltaTime;
        }
        else
        {
            _isCounterDown = true;
        }


        switch (_enemyState)
        {
                #region BIRTH
            case EnemyStatic.EState.BIRTH:
            {
                if (!AniIsPlaying("birth"))
                {
                    // After the birth animation the camera pivot is pointed back at the player.
                    GameObject gb = GameObject.Find("CameraPivot");
                    gb.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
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

                    // Distances are measured on the horizontal plane only. Beyond _idleDistance
                    // the enemy stays idle.
                    if (v.magnitude <= _idleDistance)
                    {
                        // Shield trigger: a boss below half health (for example 499 of 1000), with
                        // no shield present and the cooldown below zero. RUN runs the same check.
                        if (_hitPoint < _hitPointMax / 2f 
                            && !bingdongshouhujushouHUDUN 
                            && _myType == EnemyStatic.EnemyType.BOSS
                            && skilltime < 0f)
                        {
                            // This value keeps the cooldown from running out again, so the shield
                            // is raised at most once before death resets skilltime.
                            skilltime = 100000000;
                            hasHUDUN = true;
                            hitHUDUN = 0;

                            bingdongshouhujushouHUDUN = Instantiate(huhudun, ThisTransform.position, ThisTransform.rotation) as GameObject; 
                            // Parenting makes the shield move with the enemy.
                            bingdongshouhujushouHUDUN.transform.parent = ThisTransform;
                            ControlManager.Instance().WhenFirstBossShield();
                        }

                        // If the player is dead neither branch fires and the enemy stays in IDLE.
                        if (v.magnitude > _attackDistance
                            && _player.HitPoint > 0f)
                        {
                            ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                        }
                        else if (v.magnitude <= _attackDistance
                            && _player.HitPoint > 0f)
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
                // The shadow is switched on while running and switched off in DIE.
                if(!shadow.activeSelf)
                {
                    shadow.SetActive(true);
                }
                man.SetDestination(playerTransorm.position);

                Vector3 v = playerTransorm.position - ThisTransform.position;
                v.y = 0;

                if (_hitPoint < _hitPointMax / 2f
                         && !bingdongshouhujushouHUDUN
                         && _myType == EnemyStatic.EnemyType.BOSS
                           && skilltime < 0f)
                {
                    skilltime = 1000000000;
                    hasHUDUN = true;
                    hitHUDUN = 0;

                    bingdongshouhujushouHUDUN = Instantiate(huhudun, ThisTransform.position, ThisTransform.rotation) as GameObject;


                    bingdongshouhujushouHUDUN.transform.parent = ThisTransform;

                    ControlManager.Instance().WhenFirstBossShield();
                }
                // RUN is left only for ATTACK; out of range the enemy keeps chasing.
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
                // Pushes the enemy backwards by how far the offset transform's local |z| grew
                // since the last frame, divided by _knockbackXISHU. For example, |z| going from
                // 0.2 to 0.5 with a divisor of 2 moves it 0.15 units.
                _enemymovement = -ThisTransform.forward;
                _enemymovement.y = 0;

                _enemymovement.Normalize();

                float distance = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;

                // A shrinking |z| is clamped to 0, so the push never pulls the enemy forward.
                if (distance < 0)
                {
                    distance = 0;
                }

                _enemymovement *= distance / _knockbackXISHU;
                // Stored for the next frame's difference, so it must be updated after the distance
                // is computed.
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);

                _character.Move(_enemymovement);

                if (!AniIsPlaying(ACTION_KNOCK))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");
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
                if(shadow.activeSelf)
                {
                    shadow.SetActive(false);
                }
                // The layer doubles as a run-once guard. The first DIE frame moves the enemy to
                // the layer that does not collide with the player, and for a boss also slows time
                // to 0.3 and points the camera at it.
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
                    // When the death animation ends, a boss restores normal time and returns the
                    // camera to the player before the object goes back to the pool.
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
                // Same backward push as KNOCK_BACK, but divided by _throwbackXISHU. It is added to
                // the position directly rather than moved through the CharacterController, so
                // collisions do not stop it.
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
