/*
 * Runs a boss-style enemy with three skills and a laugh, as a per-frame state machine over
 * EnemyController. Update ticks four cooldowns, applies gravity and the death check, then acts on
 * _enemyState. IDLE and RUN share one priority list. It picks a ready skill, spawns that skill's
 * effect with Sword hitboxes at twice the enemy's damage, and enters SKILL. Skill 3's effect is
 * not spawned there but in StartSkill, when that method gets the matching parameter. SKILL plays
 * out with forward movement and returns to IDLE. DIE turns off the effect objects, slows time for
 * a boss and returns the object to the pool.
 */
using UnityEngine;

public class BinglongshouAction : EnemyController
{
    /// <summary>
    /// Cooldowns in seconds. Each counts down only while positive, and a skill is ready once its
    /// counter is below zero.
    /// </summary>
    private float _skill1Counter = 5f;
    /// <summary>
    /// Skill 2 starts at -1, so it is ready as soon as its health condition is met.
    /// </summary>
    private float _skill2Counter = -1f;
    private float _skill3Counter = 6f;
    private float _laughTime = 7f;

    /// <summary>
    /// Effect prefabs. Effects 1 and 2 are cloned under the skill1 and skill2 anchors, and effect 3
    /// is cloned by StartSkill. BIRTH activates and DIE deactivates these same objects.
    /// </summary>
    public GameObject skillEffect1;
    public GameObject skillEffect2;
    public GameObject skillEffect3;

    private const string ACTION_SKILL1_01 = "skill1_01";
    private const string ACTION_SKILL2_01 = "skill2_01";
    private const string ACTION_SKILL3_01 = "skill3_01";
    private const string ACTION_LAUGH = "laugh";

    /// <summary>
    /// Anchor points for the skill effects; skill2 also sets where skill 3's effect appears.
    /// </summary>
    public Transform skill1;
    public Transform skill2;

    void Update()
    {
        if (!_character.isGrounded)
        {
            _enemymovement = Vector3.zero;
            _enemymovement.y -= 9.8f * Time.deltaTime;
            _character.Move(_enemymovement);
        }

        // Death starts only once, and every cooldown goes back to its starting value, so an object
        // reused after ReturnToPool begins with the same timing.
        if (_hitPoint <= 0 && _enemyState != EnemyStatic.EState.DIE)
        {
            _player._target = null;

            _skill1Counter = 5f;
            _skill2Counter = -1f;
            _skill3Counter = 6f;
            _laughTime = 7f;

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

        if (_skill3Counter > 0)
        {
            _skill3Counter -= Time.deltaTime;
        }

        if (_laughTime > 0)
        {
            _laughTime -= Time.deltaTime;
        }
        

        switch (_enemyState)
        {
            #region BIRTH
            case EnemyStatic.EState.BIRTH:
            {
                // Switches back on the effect objects that DIE turned off. Instantiate copies the
                // source's active state, so clones made from inactive sources would start
                // inactive.
                if (skillEffect1 != null)
                {
                    skillEffect1.SetActive(true);
                }
                if (skillEffect2 != null)
                {
                    skillEffect2.SetActive(true);
                }
                if (skillEffect3 != null)
                {
                    skillEffect3.SetActive(true);
                }

                if (!AniIsPlaying("birth"))
                {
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

                    // A decision needs the player within _idleDistance on the horizontal plane and
                    // still alive; otherwise the boss waits.
                    if (v.magnitude <= _idleDistance
                        && _player.HitPoint > 0f)
                    {
                        // Priority is skill 2, then skill 3, then skill 1, then laugh. The first
                        // ready one wins and Update returns at once, which also skips the
                        // hurt-flash timer for that frame. Skill 2 also needs health under 40%,
                        // for example below 400 of 1000.
                        if (_hitPoint < 0.4f * _hitPointMax
                            && _skill2Counter < 0)
                        {
                            _enemyAction = ACTION_SKILL2_01;
                            _skill2Counter = 8f;

                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                            // The clone is parented to the anchor, so it follows the boss, and it
                            // is destroyed after 2.5 s. Its first Sword child gets twice the
                            // enemy's damage and this enemy as owner.
                            GameObject go = Instantiate(skillEffect2, skill2.position, skill2.rotation) as GameObject;
                            go.transform.parent = skill2;

                            Destroy(go, 2.5f);

                            Sword sword = go.GetComponentInChildren<Sword>();
                            sword.Damage = 2 * damage;
                            sword.Owner = this;

                            return;
                        }
                        else if (_skill3Counter < 0f)
                        {
                            // Skill 3 spawns nothing here; its effect comes from StartSkill.
                            _enemyAction = ACTION_SKILL3_01;
                            _skill3Counter = 6f;

                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            return;
                        }
                        else if (_skill1Counter < 0
                            && v.magnitude <= _skillDistance)
                        {
                            _enemyAction = ACTION_SKILL1_01;
                            _skill1Counter = 5f;

                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                            GameObject go = Instantiate(skillEffect1, skill1.position, skill1.rotation) as GameObject;
                            go.transform.parent = skill1;

                            // Every Sword under the skill 1 effect is set up, not just the first
                            // one.
                            Sword[] sword = go.GetComponentsInChildren<Sword>();
                            for (int i = 0; i < sword.Length; i++)
                            {
                                sword[i].Damage = 2 * damage;
                                sword[i].Owner = this.GetComponent<EnemyController>();
                            }

                            Destroy(go, 3.7f);

                            return;
                        }
                        else if (_laughTime < 0f)
                        {
                            _enemyAction = ACTION_LAUGH;
                            _laughTime = 7f;

                            ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                            return;
                        }

                        // Out of attack range the boss chases. In range with no skill ready it
                        // stays in IDLE, because this class has no ATTACK branch.
                        if (v.magnitude > _attackDistance)
                        {
                            ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
                        }
                    }
                }
                break;
            }
            #endregion

            #region RUN
            case EnemyStatic.EState.RUN:
            {
                // Each RUN frame points the navigation agent at the player again, then goes
                // through the same skill priority as IDLE.
                man.SetDestination(playerTransorm.position);

                Vector3 v = playerTransorm.position - ThisTransform.position;
                v.y = 0;


                if (v.magnitude <= _idleDistance
                        && _player.HitPoint > 0f)
                {
                    if (_hitPoint < 0.4f * _hitPointMax
                            && _skill2Counter < 0)
                    {
                        _enemyAction = ACTION_SKILL2_01;
                        _skill2Counter = 8f;

                        ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                        GameObject go = Instantiate(skillEffect2, skill2.position, skill2.rotation) as GameObject;
                        go.transform.parent = skill2;

                        Destroy(go, 2.5f);

                        Sword sword = go.GetComponentInChildren<Sword>();
                        sword.Damage = 2 * damage;
                        sword.Owner = this;

                        return;
                    }
                    else if (_skill3Counter < 0f)
                    {
                        _enemyAction = ACTION_SKILL3_01;
                        _skill3Counter = 6f;

                        ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                        return;
                    }
                    else if (_skill1Counter < 0
                            && v.magnitude <= _skillDistance)
                    {
                        _enemyAction = ACTION_SKILL1_01;
                        _skill1Counter = 5f;

                        ChangeState(EnemyStatic.EState.SKILL, _enemyAction);

                        GameObject go = Instantiate(skillEffect1, skill1.position, skill1.rotation) as GameObject;
                        go.transform.parent = skill1;

                        Sword[] sword = go.GetComponentsInChildren<Sword>();
                        for (int i = 0; i < sword.Length; i++)
                        {
                            sword[i].Damage = 2 * damage;
                            sword[i].Owner = this.GetComponent<EnemyController>();
                        }

                        Destroy(go, 3.7f);

                        return;
                    }
                    else if (_laughTime < 0f)
                    {
                        _enemyAction = ACTION_LAUGH;
                        _laughTime = 7f;

                        ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
                        return;
                    }
                }
                // Chasing stops once the player is within attack range or has died.
                if (v.magnitude <= _attackDistance || _player.HitPoint <= 0f)
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }
                break;
            }
            #endregion

            #region KNOCK_BACK
            case EnemyStatic.EState.KNOCK_BACK:
            {
                // Backward push equal to the growth in the offset transform's local |z| since the
                // last frame, divided by _knockbackXISHU. Negative growth is clamped to 0.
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
                // While a skill plays, the boss moves forward by the full growth in |z|, with no
                // divisor. For example, |z| going from 0.1 to 0.4 moves it 0.3 units.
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

                // _enemyAction holds whichever skill or laugh animation was chosen, so this one
                // check ends any of them.
                if (!AniIsPlaying(_enemyAction))
                {
                    ChangeState(EnemyStatic.EState.IDLE, "idle");
                }
                break;
            }
            #endregion

            #region DIE
            case EnemyStatic.EState.DIE:
            {
                // The layer check makes this block run on the first DIE frame only.
                if (base.gameObject.layer != EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
                {
                    if (skillEffect1 != null)
                    {
                        skillEffect1.SetActive(false);
                    }
                    if (skillEffect2 != null)
                    {
                        skillEffect2.SetActive(false);
                    }
                    if (skillEffect3 != null)
                    {
                        skillEffect3.SetActive(false);
                    }

                    base.gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;

                    // A boss death slows the game to 30% speed and points the camera at the boss
                    // until the death animation ends.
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
        }

        if (_flashTime > 0)
        {
            _flashTime -= Time.deltaTime;
            if (_flashTime <= 0f)
            {
                _onHurtMaterial.SetColor("_Color", _flashColor);
            }
        }
    }

    /// <summary>
    /// Spawns skill 3's effect only when param matches; any other value does nothing. The clone
    /// appears 1 unit below the skill2 anchor, facing the boss's way. It is not parented, so it
    /// stays where it was spawned, and it is destroyed after 3 s. Every Sword in it gets twice the
    /// enemy's damage.
    /// </summary>
    public override void StartSkill(string param)
    {
        if (param == "binglongshouskill3_01")
        {
            GameObject go = Instantiate(skillEffect3, skill2.position - new Vector3(0, 1, 0), ThisTransform.rotation) as GameObject;


            Sword[] sword = go.GetComponentsInChildren<Sword>();
            foreach (var s in sword)
            {
                s.Owner = this.GetComponent<EnemyController>();
                s.Damage = 2 * damage;
            }

            Destroy(go, 3);
        }
    }
}
