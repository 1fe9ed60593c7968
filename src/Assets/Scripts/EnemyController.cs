/*
 * Runs one enemy through its life: setup when it spawns, an animation state machine, taking damage
 * from the player's weapons and bullets, hit effects, and return to a pool. Start finds the scene
 * singletons, nav agent, player, hurt-flash material, blood bar, direction arrow and weapons, then
 * applies per-type scaling, birth effects and texture swaps. A hit flows OnCollisionEnter →
 * ReceiveAttack → OnHurt → HandleDamage, which lowers the clamped HitPoint, updates the bar,
 * flashes, may change state and plays a pooled hit effect. Animation events StartAttack and
 * StopAttack switch the weapon colliders between attack and non-attack layers. ReturnToPool and
 * OnDestroy share the kill and live-enemy counting, and OnDestroy skips it for enemies already
 * pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Implements IAnimationEventReceiver, so StartAttack, StartSkill, CanAttack, StopAttack and
/// StartPlaySFX are the string-parameter callbacks that animation events reach.
/// </summary>
public class EnemyController : IObjectEW,IAnimationEventReceiver {

    /// <summary>
    /// Clip names passed to SetAni, which also hands them to SoundEffect.PlaySound as sound keys;
    /// ACTION_BIRTH reuses the "idle" clip.
    /// </summary>
    protected const string ACTION_BIRTH = "idle";            //出生                 
    protected const string ACTION_IDLE = "idle";			//待机
    protected const string ACTION_RUN = "run";				//跑动
    protected const string ACTION_HURT = "hurt";            //受伤
    protected const string ACTION_DIE = "die";              //死亡
    protected const string ACTION_KNOCK = "knock_back";	    //击退
    protected const string ACTION_THROW_BACK = "throw_back"; //击飞

    #region 受击特效
    /// <summary>
    /// Public hit-effect prefabs set from outside; each private field below without the leading
    /// underscore, or with it for the bullet ones, holds the single instance PlayHitEffect creates
    /// from its prefab on first use and then reuses.
    /// </summary>
    public GameObject _swordHit;
    public GameObject _longHit;
    public GameObject _doubleHit;
    public GameObject LaserCastBulletHit;
    public GameObject FireRayBulletHit;
    private GameObject swordHit;
    private GameObject longHit;
    private GameObject doubleHit; 
    private GameObject _LaserCastBulletHit;
    private GameObject _FireRayBulletHit;
    private GameObject _ThunderBoltBulletHit;
    private GameObject _PunisherBulletHit;
    private GameObject _OutsiderBulletHit;
    private GameObject _IceSoulBulletHit;
    private GameObject _DeathPenaltyBulletHit;
    private GameObject _CouquerorBulletHit;
    private GameObject _PeacemakerBulletHit;
    private GameObject _MaxRayBulletHit; 
    private GameObject sword_skill1Hit;
    private GameObject sword_skill2Hit;
    private GameObject sword_skill4Hit;
    private GameObject sword_skill5Hit;

    private GameObject long_skill1Hit;
    private GameObject long_skill2Hit;
    private GameObject long_skill4Hit;
    private GameObject long_skill5Hit;

    private GameObject double_skill1Hit;
    private GameObject double_skill2Hit;
    private GameObject double_skill4Hit;
    private GameObject double_skill5Hit;
    #endregion

    /// <summary>
    /// Component whose clips SetAni plays by name; a missing clip name makes SetAni skip the
    /// animation but still play the sound.
    /// </summary>
    public Animation _animationTarget;
    /// <summary>
    /// _myType selects the birth effect, blood bar index (NORMAL 0, JUNIOR 1, BOSS 2), scale and
    /// which hurt reactions apply; _myOtherType picks texture variants in Start.
    /// </summary>
    public EnemyStatic.EnemyType _myType;
    public EnemyStatic.EnemyOtherType _myOtherType;
    public EnemyStatic.AttackType _myAttackType;
    public EnemyStatic.SkillType _mySkillType;
    /// <summary>
    /// SINGLE wires only the "blade" child as a weapon, DOUBLE wires "blade" and "bladeleft"; any
    /// other value leaves _weapon unset, so Damage and the weapon-layer switches have nothing to
    /// act on.
    /// </summary>
    public EnemyStatic.WeaponType _myWeaponType;

    protected GameObject _modelRightHandInstance;
    protected GameObject _modelLeftHandInstance;
    protected WeaponBase _weapon;
    protected WeaponBase _weaponLeft;
    /// <summary>
    /// Coin pickup spawned on death; it gets CoinNum coins and spawns only when a random roll is
    /// below CoinPosi.
    /// </summary>
    public GameObject _dropPrefab;
    public int damage;//伤害值
    public int exp;//掉落经验
    public int CoinNum;//金币
    public float CoinPosi;//金币掉落概率

    private bool _isInAttacking;
    /// <summary>
    /// Current health, kept in 0.._hitPointMax by the HitPoint setter; the bar shows _hitPoint /
    /// _hitPointMax.
    /// </summary>
    public float _hitPoint = 5;
    public float _hitPointMax = 5;

    /// <summary>
    /// Cleared on entering DIE so every later ChangeState call is ignored; only ReturnToPool sets
    /// it back to true.
    /// </summary>
    private bool _canChangeState = true;
    public float _attackDistance = 1.6f;
    public float _idleDistance = 8;
    public float _skillDistance = 5;//技能断距离
    protected float _fadeinTime = 1;

    /// <summary>
    /// Nav agent stopped by most states and resumed only by RUN.
    /// </summary>
    protected NavMeshAgent man;
    protected SceneManager sceneManager;
    protected Combos combos;
    /// <summary>
    /// Written by SetTimerEvent together with _isCounterDown, which goes false while a wait is
    /// pending.
    /// </summary>
    protected float _timeCounter;
    protected bool _isCounterDown = true;
    protected PlayerLogicManager _player;
    protected Transform playerTransorm;
    /// <summary>
    /// Child marker whose local z distance, as an absolute value, is copied into _offsetDistance on
    /// SKILL, KNOCK_BACK and THROW_BACK.
    /// </summary>
    public Transform _offset;
    protected float _offsetDistance;
    protected Color _hurtColor = new Color(1, 0, 0);
    protected Vector3 _enemymovement = Vector3.zero;
    /// <summary>
    /// Knockback strength copied from the attacker's _backXISHU before entering KNOCK_BACK; both
    /// multipliers start at 1.
    /// </summary>
    protected float _knockbackXISHU = 1;
    protected float _throwbackXISHU = 1;
    /// <summary>
    /// Stores the distance 20 already squared, 400.
    /// </summary>
    protected int _targetLengthSqrt = 20 * 20;

    protected int bloodBarId;
    private GameObject _bloodBarPrefab;
    private EZBloodBar bloodBar;
    private Arrow arrow;
    public Texture arrowUp;
    public bool hasHUDUN;//是否有护盾
    public int hitHUDUN;
    /// <summary>
    /// Time left on the current hurt flash; it starts at -1 so the first SetFlash call is not
    /// blocked.
    /// </summary>
    protected float _flashTime = -1;
    protected Color _flashColor;
    /// <summary>
    /// Material of the last child renderer tagged "OnHurt"; both the flash colour and the texture
    /// swaps in Start are applied to it.
    /// </summary>
    protected Material _onHurtMaterial;

    protected GameObject special;//受击特效
    protected string _enemyAction;

    public GameObject enemyBirthEffect;//普通怪出生特效
    public GameObject bossBirthEffect;//BOSS出生特效

    protected GameObject bar;

    /// <summary>
    /// Reads and writes the right-hand weapon's _damage, so it only works once Start has assigned
    /// _weapon.
    /// </summary>
    public float Damage {
        get { return this._weapon._damage; }
        set { this._weapon._damage = value; }
    }

    /// <summary>
    /// Only the sword hit effect instance is added to this list.
    /// </summary>
    protected List<GameObject> effects = new List<GameObject>();
    protected SoundEffect soundEffect;    //敌人音效

    /// <summary>
    /// Last state passed to ChangeState; it is written after that state's switch case runs, so a
    /// case still sees the previous state here.
    /// </summary>
    protected EnemyStatic.EState _enemyState;
    protected CharacterController _character;

    public bool IsInAttacking {
        get { return this._isInAttacking; }
    }

    public float HitPoint {
        get { return this._hitPoint; }
        // Clamps to 0.._hitPointMax, for example with max 5 and health 3, subtracting 7 gives -4,
        // which is stored as 0, and adding 10 is stored as 5.
        set {                              // value is the implicite parameter used by setter
            this._hitPoint = value;

            if (this._hitPoint > this._hitPointMax) {
                this._hitPoint = this._hitPointMax;
            } else if (this._hitPoint < 0) {
                this._hitPoint = 0;
            }
        }
    }

    public void OnCollisionEnter(Collision collision) {
        ReceiveAttack(collision);
    }

    public void OnCollisionStay(Collision collision) {

    }

    /// <summary>
    /// Only colliders carrying an Attacker that accepts this enemy's ObjectType count as attacks;
    /// all other collisions are ignored.
    /// </summary>
    public void ReceiveAttack(Collision collision) {
        Attacker attacker = collision.gameObject.GetComponent<Attacker>();
        if (attacker != null && attacker.CanCollisionWith(this.ObjectType)) {
            OnHurt(attacker, attacker._hurtType, collision);
        } else {
            return;
        }
    }

    //获取节点
    public GameObject GetNode(string nodeName, GameObject rootNode) {
        // Walks every descendant transform and returns the first whose name matches, skipping the
        // root itself; GetComponentsInChildren without arguments leaves out inactive children, so
        // a disabled node is not found.
        if (rootNode == null) {
            return null;
        }
        Transform[] aryTransform = rootNode.GetComponentsInChildren<Transform>();
        foreach (Transform childTransform in aryTransform) {
            if (childTransform.gameObject != rootNode && childTransform.gameObject.name == nodeName) {
                return childTransform.gameObject;
            }
        }
        return null;
    }

    public GameObject GetNode(string nodeName) {
        return GetNode(nodeName, gameObject);
    }

    /// <summary>
    /// Animation event at the start of a swing: marks the enemy as attacking and arms its weapon
    /// colliders.
    /// </summary>
    public void StartAttack(string param) {
        this._isInAttacking = true;
        StartAttackCollision();
    }

    public void StartAttackCollision() {
        // Checks the hand node instead of the weapon, so an enemy whose weapon type set no hand
        // node is left alone.
        if (_modelRightHandInstance) {
            _weapon.WeaponLayer = EnemyStatic.ATTACK_LAYER;
        }
        if (_modelLeftHandInstance) {
            _weaponLeft.WeaponLayer = EnemyStatic.ATTACK_LAYER;
        }
    }

    public virtual void StartSkill(string param) {

    }

    public void CanAttack(string param) {

    }

    /// <summary>
    /// Animation event at the end of a swing, also reached through StopAttackCollision; it moves
    /// both weapons back to the non-attack layer so they stop dealing damage.
    /// </summary>
    public void StopAttack(string param) {
        this._isInAttacking = false;

        if (_modelRightHandInstance) {
            _weapon.WeaponLayer = EnemyStatic.NONE_ATTACK_LAYER;
        }
        if (_modelLeftHandInstance) {
            _weaponLeft.WeaponLayer = EnemyStatic.NONE_ATTACK_LAYER;
        }
    }

    public void StartPlaySFX(string param) {

    }

    /// <summary>
    /// Marks a timed wait as pending with the given length in seconds, for example 0.3 at birth,
    /// 0.1 after being hurt, 1.1 or 1.6 after attacking and 1.2 for a skill.
    /// </summary>
    private void SetTimerEvent(float timeLen) {
        this._timeCounter = timeLen;
        this._isCounterDown = false;
    }
    public void Start() {

        // Runs the Awake setup again before the rest of Start.
        Awake();

        sceneManager = SceneManager.Instance();
        combos = Combos.Instance();

        man = gameObject.GetComponent<NavMeshAgent>();
        _character = (CharacterController)(GetComponent(typeof(CharacterController)));

        // An enemy already on the ground starts with its nav agent stopped until a RUN state
        // resumes it.
        if (_character.isGrounded) {
            man.Stop(true);
        }

        _player = PlayerLogicManager.Instance();//可能空指针异常
        playerTransorm = _player.ThisTransform;

        SetTimerEvent(0.3f);//出生状态持续时间

        //获取Enemy身上的所有Render
        Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();

        // Reading Renderer.material gives that renderer its own material instance, so flashes and
        // texture swaps on _onHurtMaterial affect only this enemy.
        foreach (Renderer ren in renders) {
            if (ren.transform.CompareTag("OnHurt")) {
                _onHurtMaterial = ren.material;              
            }
        }
        soundEffect = GetComponent<SoundEffect>();

        // Per-type setup: choose the blood bar, optionally scale up, spawn a birth effect that is
        // parented at the enemy's origin and destroyed after 3 seconds, and pick a variant texture
        // by the clone's name and _myOtherType.
        switch (_myType) {
            case EnemyStatic.EnemyType.NORMAL:
                bloodBarId = 0;
                if (enemyBirthEffect != null) {
                    GameObject effects = Instantiate(enemyBirthEffect,ThisTransform.position,enemyBirthEffect.transform.rotation) as GameObject;
                    effects.transform.parent = ThisTransform;
                    effects.transform.localPosition = Vector3.zero;
                    Destroy(effects, 3);
                }

                    if (ThisTransform.name == "huangyuanliulangzhe(Clone)" && _myOtherType == EnemyStatic.EnemyOtherType.TWO) {
                        _onHurtMaterial.mainTexture = Resources.Load("bossbingjiachong") as Texture;// for test
                    } else if (ThisTransform.name == "huangyuanliulangzhe(Clone)" && _myOtherType == EnemyStatic.EnemyOtherType.THREE) {
                        _onHurtMaterial.mainTexture = Resources.Load("bossbingjiachong") as Texture;// for test
                    }else if (ThisTransform.name == "baozoushou(Clone)" && _myOtherType == EnemyStatic.EnemyOtherType.TWO) {
                        _onHurtMaterial.mainTexture = Resources.Load("fenggoubaozoushou") as Texture;// for test
                    }else if(ThisTransform.name == "duyeshou(Clone)" && _myOtherType == EnemyStatic.EnemyOtherType.THREE) {
                        _onHurtMaterial.mainTexture = Resources.Load("tuhuoduyeshou") as Texture;// for test
                    }

                    break;

            case EnemyStatic.EnemyType.JUNIOR:
                bloodBarId = 1;
                // Elite enemies grow by 1.3; ReturnToPool undoes this with 0.76923, about 1/1.3.
                ThisTransform.localScale *= 1.3f;
                if (enemyBirthEffect != null) {
                    GameObject effects1 = Instantiate(enemyBirthEffect, ThisTransform.position + new Vector3(0,-20,0),Quaternion.identity) as GameObject;
                    effects1.transform.parent = ThisTransform;
                    effects1.transform.localPosition = Vector3.zero;
                    Destroy(effects1, 3);
                }
                if (ThisTransform.name == "baozoushou(Clone)") {
                    _onHurtMaterial.mainTexture = Resources.Load("jingyingbaozoushou") as Texture;
                } else if (ThisTransform.name == "bingdongshouhujushou(Clone)") {
                    _onHurtMaterial.mainTexture = Resources.Load("jingyingbingdongshouhujushou") as Texture;
                }
                break;

            case EnemyStatic.EnemyType.BOSS:
                bloodBarId = 2;
                // Unlike the other types, BOSS spawns its birth effect without a null check on
                // bossBirthEffect.
                GameObject effects2 = Instantiate(bossBirthEffect, ThisTransform.position, Quaternion.identity) as GameObject;
                effects2.transform.parent = ThisTransform;
                effects2.transform.localPosition = Vector3.zero;
                Destroy(effects2, 3);
                _enemyState = EnemyStatic.EState.BIRTH;
                // Bosses double in size; ReturnToPool halves them back.
                ThisTransform.localScale *= 2;

                if (ThisTransform.name == "bingjiachong(Clone)") {
                    _onHurtMaterial.mainTexture = Resources.Load("bossbingjiachong") as Texture;
                }else if(ThisTransform.name == "bingyichong(Clone)") {
                    _onHurtMaterial.mainTexture = Resources.Load("bossbingyichong") as Texture;
                    ThisTransform.FindChild("bingyichong").localPosition = new Vector3(0, -1.2f, 0);
                    ThisTransform.FindChild("bloodBarPos").localPosition = new Vector3(0, 2.0f, 0);
                }else if(ThisTransform.name == "duyeshou(Clone)" && _myOtherType == EnemyStatic.EnemyOtherType.THREE) {
                    _onHurtMaterial.mainTexture = Resources.Load("tuhuoduyeshou") as Texture;// for test
                }else if (ThisTransform.name == "huangyuanliulangzhe(Clone)" && _myOtherType == EnemyStatic.EnemyOtherType.TWO)
                {
                    _onHurtMaterial.mainTexture = Resources.Load("bossbingjiachong") as Texture;// for test
                }

                // Points the camera pivot's follow target at the boss so the camera tracks it
                // during its entrance.
                GameObject cameraPivot = GameObject.Find("CameraPivot");
                cameraPivot.GetComponent<FollowTransform>().targetTransform = transform;

                // Forces the "birth" clip to play from its start if it exists, through the BIRTH
                // case of ChangeState.
                ChangeState(EnemyStatic.EState.BIRTH, "birth");

                break;

            default:

                break;
        }

        // The bar prefab comes from BloodBarManager by bloodBarId and is attached under the
        // "bloodBarPos" child; nothing is created if either is missing.
        _bloodBarPrefab = BloodBarManager.Instance.GetBloodBar(bloodBarId);
        if (_bloodBarPrefab != null) {
            Transform bloodBarPos = ThisTransform.FindChild("bloodBarPos");
            if (bloodBarPos != null) {
                bar = Instantiate(_bloodBarPrefab) as GameObject;
                bar.transform.parent = bloodBarPos;
                // Normal and elite bars use 0.4 by 0.5, bosses a smaller 0.18 scale, since the
                // boss itself is scaled by 2.
                if (bloodBarId == 0) {
                    bar.transform.localScale = new Vector3(0.4f, 0.5f, 1);
                } else if (bloodBarId == 1) {
                    bar.transform.localScale = new Vector3(0.4f, 0.5f, 1);
                } else {
                    bar.transform.localScale = new Vector3(0.18f, 0.18f, 1);
                }
                
                bloodBar = bar.GetComponent<EZBloodBar>();
                bloodBar.Anchor = bloodBarPos;
                // 1 is a full bar; HandleDamage later passes the health fraction.
                bloodBar.setValue(1);
            }
        }

        // Spawns a direction arrow linking this enemy and the player's transform; OnDied and
        // OnDestroy dismiss it.
        if (ArrowManager.Instance.arrowUp != null) {
            GameObject ar = Instantiate(ArrowManager.Instance.arrowUp) as GameObject;
            arrow = ar.GetComponent<Arrow>();
            arrow.Self = transform;
            arrow.Player = playerTransorm;
        }

        // Each weapon gets this enemy as Owner and copies the damage field, so hits from it are
        // traced back here.
        if (_myWeaponType == EnemyStatic.WeaponType.SINGLE) {

            _modelRightHandInstance = GetNode("blade");
            WeaponBase weapon = _modelRightHandInstance.GetComponent<WeaponBase>();
            weapon.Owner = gameObject.GetComponent<EnemyController>();
            _weapon = weapon;
            _weapon.Damage = damage;

        } else if (_myWeaponType == EnemyStatic.WeaponType.DOUBLE) {

            _modelRightHandInstance = GetNode("blade");
            WeaponBase weapon = _modelRightHandInstance.GetComponent<WeaponBase>();
            weapon.Owner = gameObject.GetComponent<EnemyController>();
            _weapon = weapon;
            _weapon.Damage = damage;

            _modelLeftHandInstance = GetNode("bladeleft");
            WeaponBase weaponLeft = _modelLeftHandInstance.GetComponent<WeaponBase>();
            weaponLeft.Owner = gameObject.GetComponent<EnemyController>();
            _weaponLeft = weaponLeft;
            _weaponLeft.Damage = damage;

        }

    }

    /// <summary>
    /// Shared death bookkeeping for pooling: counts a kill only when health reached 0, lowers the
    /// live enemy count, resets the scene's numbers when it reaches 0, and dismisses the bar and
    /// arrow.
    /// </summary>
    private void OnDied() {
        if (_hitPoint <= 0f)
            SceneManager.EnemyKillCount ++;

        sceneManager._curentEnemyCount --;
        if (sceneManager._curentEnemyCount == 0) {
            sceneManager.resetNumbers();
        }

        if(bloodBar != null) {
            bloodBar.Dismiss();
        }

        if(arrow != null) {
            arrow.Dismiss();
        }
    }

    private void OnDestroy() {
        _player = null;
        if (!gameObject.activeSelf) {
            return;//已回池的怪, OnDied 已经计过数
        }

        // An active enemy destroyed directly gets the same bookkeeping OnDied would do; an enemy
        // destroyed while still alive lowers the live count without counting a kill.
        if (_hitPoint <= 0f)
            SceneManager.EnemyKillCount ++;
        sceneManager._curentEnemyCount --;
        if (sceneManager._curentEnemyCount == 0) {
            sceneManager.resetNumbers();
        }

        if (bloodBar != null) {
            bloodBar.Dismiss();
        }

        if (arrow != null) {
            arrow.Dismiss();
        }

    }

    /// <summary>
    /// Every case except BIRTH stops or resumes the nav agent; force=true restarts a clip already
    /// playing, force=false leaves it running.
    /// </summary>
    public void ChangeState(EnemyStatic.EState state,  string action) {
        if (!this._canChangeState) {
            return;
        }
        switch (state) {

            case EnemyStatic.EState.BIRTH:
                SetAni(action,true);
                break;

            // Death awards exp, may drop coins, and then locks the state machine through
            // _canChangeState before playing the die clip.
            case EnemyStatic.EState.DIE:
                man.Stop(true);

                if (exp != 0) {
                    PlayerLogicManager.Instance().UsePropertyExp(exp);
                }

                if (_dropPrefab != null) {
                    // Random.value lies between 0 and 1, so a CoinPosi of 0.3 drops coins on about
                    // 3 kills in 10, 0 never drops and anything above 1 drops every time.
                    if (UnityEngine.Random.value < CoinPosi) {
                        GameObject debris =
                            Instantiate(_dropPrefab, ThisTransform.position + new Vector3(0,1,0),
                                ThisTransform.rotation) as GameObject;
                        debris.GetComponent<AutoDrop>().tt.CoinNum = CoinNum;
                    }
                }

                this._canChangeState = false;
                StopAttackCollision();
                SetAni(action,false);
                break;

            case EnemyStatic.EState.SKILL:
                man.Stop(true);
                // The skill only starts against a living, hurtable player; otherwise the agent
                // stays stopped but _enemyState still becomes SKILL.
                if ((_player.HitPoint > 0) && (_player._canHurt)) {
                    SetTimerEvent(1.2f);
                    // The zero check avoids normalizing a zero vector when the player stands
                    // exactly on the enemy's position.
                    if ((_player.transform.position - ThisTransform.position) != Vector3.zero) {
                        ThisTransform.forward = (_player.transform.position - ThisTransform.position).normalized;
                    }
					SetAni(action, true);
                    _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                }
                break;

            case EnemyStatic.EState.HURT:
                man.Stop(true);
                SetAni(action, true);
                StopAttackCollision();
                break;

            case EnemyStatic.EState.KNOCK_BACK:
                man.Stop(true);
                SetAni(action, true);
                StopAttackCollision();
                ThisTransform.forward = (_player.transform.position - ThisTransform.position).normalized;
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                break;

            case EnemyStatic.EState.IDLE:
                man.Stop(true);

                // The pause before acting again depends on the state being left: 0.1 s after HURT,
                // 1.1 s after ATTACK (1.6 s for a boss), and no new timer from any other state.
                if (_enemyState == EnemyStatic.EState.HURT) {
                    SetTimerEvent(0.1f);
                } else if (_enemyState == EnemyStatic.EState.ATTACK){
					if (_myType == EnemyStatic.EnemyType.BOSS) {
						SetTimerEvent (1.6f);
					} else {
						SetTimerEvent (1.1f);
					}
				}
						
                SetAni(action,false);
                StopAttackCollision();

                break;

            case EnemyStatic.EState.RUN:
                man.Resume();
                StopAttackCollision();
                SetAni(action,false);
                break;

            case EnemyStatic.EState.ATTACK:
                man.Stop(true);

                // Same guard as SKILL: the enemy faces the player and restarts the attack clip
                // only if the player is alive and can be hurt.
                if ((_player.HitPoint > 0) && (_player._canHurt)) {
                    ThisTransform.forward = (_player.transform.position - ThisTransform.position).normalized;
                    SetAni(action, true);
                }
                break;

            case EnemyStatic.EState.THROW_BACK:
                man.Stop(true);
                SetAni(action, false);
                StopAttackCollision();
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                break;

            default:
                break;
        }
        _enemyState = state;
    }

    /// <summary>
    /// Only swords owned by the player do damage; those tagged "SkillBullt" or "Bullt" always hit,
    /// while a melee sword hits only while its owner IsInAttacking, so a blade brushing the enemy
    /// between swings does nothing.
    /// </summary>
    public void OnHurt(Attacker attacker, Attacker.HurtType hurttype, Collision collision) {
        if (attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD) {
            Sword sword = attacker as Sword;

            if ((sword.Owner != null) && (sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER)) {

                if (sword.CompareTag("SkillBullt")) {                 
                    HandleDamage(attacker, hurttype, collision);
                    return;
                }else if (sword.CompareTag("Bullt")) {
                    HandleDamage(attacker, hurttype, collision);
                    return;
                }

                PlayerLogicManager player = sword.Owner as PlayerLogicManager;

                if (player.IsInAttacking) {
                    HandleDamage(attacker, hurttype, collision);
                } else {
                    return;
                }
            } else {
                return;
            }
        } else {
            return;
        }
    }

    /// <summary>
    /// Area-damage entry point: skips the player's attacking check and the tag checks, uses the
    /// sword's own hurt type, and passes no collision to HandleDamage.
    /// </summary>
    public void OnHurtRegion(Attacker attacker) {
        if (attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD) {
            Sword sword = attacker as Sword;

            if ((sword.Owner != null) && (sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER)) {
                HandleDamage(attacker, sword._hurtType, null);
            }
        }
    }
    public void HandleDamage(Attacker attacker, Attacker.HurtType hurttype, Collision collision) {
        // Hits on an enemy already at 0 health are ignored, so a corpse cannot be damaged again or
        // re-triggered into hurt states.
        if (HitPoint > 0) {

            if (attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD) {

                Sword sword = attacker as Sword;

                if ((sword.Owner != null) && (sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER)) {

                    PlayerLogicManager player = sword.Owner as PlayerLogicManager;

                    // Effect types below SWORD_SKILL1_ATTACK count as normal hits and the rest as
                    // skill hits; this depends on the order of the EffectType enum.
                    if (attacker._effectType < Attacker.EffectType.SWORD_SKILL1_ATTACK) {
                         player.HitEnemy(false);
                    } else {
                        player.HitEnemy(true);
                    }

                    combos.ChangeCombos();//检查是否需要更新Combos

                    float inDamage;
                    // A shield takes precedence over the player's attack buff: a sword with Damage
                    // 10 deals 3 to a shielded enemy, 20 when buffed and unshielded, otherwise 10.
                    if (this.hasHUDUN == true) {
                        inDamage = sword.Damage * 0.3f;
                    } else if (player._hasAttackBuff == true) {
                        inDamage = sword.Damage * 2f;
                    } else {
                        inDamage = sword.Damage;
                    }

                    HitPoint -= inDamage;
                    // The floating damage number is the damage truncated to an int, so 3.9 shows
                    // as 3 while the full 3.9 comes off HitPoint.
                    BloodDropManager.Instance.SetBDPos((int)inDamage, transform.position);

                    // The lowercase "bull" check matches both bullet tags; "Bullt" bullets have
                    // their parent deactivated, "morenbullet" bullets have their parent destroyed.
                    if (sword.gameObject.tag.ToLower().IndexOf("bull") != -1) {
                        if (sword.CompareTag("Bullt")) {
                            sword.transform.parent.gameObject.SetActive(false);
                        }
                        if (sword.CompareTag("morenbullet")) {
                            Destroy(sword.transform.parent.gameObject);
                        }

                    // The shield breaks on its fifth counted hit; this counter sits inside the
                    // bullet check, so only bullet-tagged hits advance it.
                    if (this.hasHUDUN == true) {
                        this.hitHUDUN++;
                        if (this.hitHUDUN >= 5) {
                            this.hasHUDUN = false;
                            this.hitHUDUN = 0;
                            }
                        }
                    }

                    //以下代码对状态会有影响
                    SetFlash(_hurtColor, 0.2f);
                    if (bloodBar != null) {
                        // Updated after the clamped HitPoint is stored, so the fraction lies
                        // between 0 and 1.
                        bloodBar.changeValue(_hitPoint / _hitPointMax);
                    }
                    // HURT and KNOCKBACK stagger only NORMAL enemies; POBATI knocks back any enemy
                    // type unless it is in SKILL.
                    switch (hurttype) {
                        case Attacker.HurtType.HURT:
                            if (_myType == EnemyStatic.EnemyType.NORMAL) {
                                ChangeState(EnemyStatic.EState.HURT, ACTION_HURT);
                            }
                            break;
                        case Attacker.HurtType.KNOCKBACK:
                            if (_myType == EnemyStatic.EnemyType.NORMAL) {
                                _knockbackXISHU = attacker._backXISHU;
                                ChangeState(EnemyStatic.EState.KNOCK_BACK, ACTION_KNOCK);
                            }
                            break;

                        case Attacker.HurtType.POBATI:
                            if (_enemyState != EnemyStatic.EState.SKILL) {
                                _knockbackXISHU = attacker._backXISHU;
                                ChangeState(EnemyStatic.EState.KNOCK_BACK, ACTION_KNOCK);
                            }
                            break;

                        default:
                            break;
                    }
                    // Played last, after the state change, at the enemy's own position rather than
                    // the contact point.
                    PlayHitEffect(attacker._effectType, collision);
                }
            } else {
                return;
            }
        }
    }

    /// <summary>
    /// Each effect type keeps one instance: the first hit creates it one unit up along the enemy's
    /// up axis, faces it forward and parents it so it follows; later hits reactivate it. HideIt
    /// turns it off after 0.4 s. LONG_SKILL4 and any type not listed show nothing.
    /// </summary>
    public void PlayHitEffect(Attacker.EffectType effectType, Collision collision) {
        switch (effectType) {

            case Attacker.EffectType.LaserCastBULLET_ATTACK:
                if (LaserCastBulletHit != null) {
                    if (_LaserCastBulletHit) {
                        _LaserCastBulletHit.SetActive(true);
                        StartCoroutine(HideIt(_LaserCastBulletHit, 0.4f));
                    } else {
                        _LaserCastBulletHit =
                            Instantiate(LaserCastBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
                        _LaserCastBulletHit.transform.forward = ThisTransform.forward;
                        _LaserCastBulletHit.transform.parent = ThisTransform;
                        StartCoroutine(HideIt(_LaserCastBulletHit, 0.4f));
                    }
                }

                break;

            case Attacker.EffectType.FireRayBULLET_ATTACK:
                if (FireRayBulletHit != null) {
                    if (_FireRayBulletHit) {
                        _FireRayBulletHit.SetActive(true);
                        StartCoroutine(HideIt(_FireRayBulletHit, 0.4f));
                    } else {
                        _FireRayBulletHit =
                            Instantiate(FireRayBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
                        _FireRayBulletHit.transform.forward = ThisTransform.forward;
                        _FireRayBulletHit.transform.parent = ThisTransform;
                        StartCoroutine(HideIt(_FireRayBulletHit, 0.4f));
                    }
                }

                break;


            case Attacker.EffectType.SWORD_ATTACK:

                if (_swordHit != null) {
                    if (swordHit) {
                        swordHit.SetActive(true);
                        StartCoroutine(HideIt(swordHit, 0.4f));
                    } else {
                        swordHit =
                            Instantiate(_swordHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
                        swordHit.transform.forward = ThisTransform.forward;
                        swordHit.transform.parent = ThisTransform;
                        effects.Add(swordHit);
                        StartCoroutine(HideIt(swordHit, 0.4f));
                    }
                }
                break;

            case Attacker.EffectType.LONG_ATTACK:

                if (_longHit != null) {
                    if (longHit) {
                        longHit.SetActive(true);
                        StartCoroutine(HideIt(longHit, 0.4f));
                    } else {
                        longHit =
                            Instantiate(_longHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
                        longHit.transform.forward = ThisTransform.forward;
                        longHit.transform.parent = ThisTransform;
                        StartCoroutine(HideIt(longHit, 0.4f));
                    }
                }

                break;

            case Attacker.EffectType.LONG_SKILL4_ATTACK:

                break;

            case Attacker.EffectType.DOUBLE_ATTACK:
                if (_doubleHit != null) {
                    if (doubleHit) {
                        doubleHit.SetActive(true);
                        StartCoroutine(HideIt(doubleHit, 0.4f));
                    } else {
                        doubleHit =
                            Instantiate(_doubleHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
                        doubleHit.transform.forward = ThisTransform.forward;
                        doubleHit.transform.parent = ThisTransform;
                        StartCoroutine(HideIt(doubleHit, 0.4f));
                    }
                }
                break;


            default:

                break;
        }
    }

    public void SetAni(string action, bool force) {
        if (action == ACTION_RUN)                                //暂时的解决方法
            _animationTarget[ACTION_RUN].speed = 1.5f;

        if (force) {
            // A null clip for this name means the enemy has no such animation, so both branches
            // skip playback silently.
            if (_animationTarget[action]) {
                if (!_animationTarget.IsPlaying(action)) {
                    _animationTarget.Play(action);
                } else {
                    _animationTarget.Stop(action);
                    _animationTarget[action].time = 0.0F;
                    _animationTarget.Play(action);
                }
            }
        } else {
            if (_animationTarget[action]) {
                if (!_animationTarget.IsPlaying(action)) {
                    _animationTarget.Play(action);
                }
            }
        }

        // The sound uses the action name as its key; a non-boss "bingjiachong(Clone)" plays no die
        // sound.
        if (soundEffect) {
            if (this.name == "bingjiachong(Clone)" && _myType != EnemyStatic.EnemyType.BOSS) {
                if (action == ACTION_DIE) {
                    return;
                }
            }
            soundEffect.PlaySound(action);
        }
    }

    public bool AniIsPlaying(string action) {
        return _animationTarget.IsPlaying(action);
    }

    /// <summary>
    /// On striking the player, clears the attacking flag and disarms both weapons, so one swing
    /// damages the player once even if colliders keep touching.
    /// </summary>
    public void HitTaget(IObjectEW iobj) {
        if (iobj.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER) {
            this._isInAttacking = false;
            if (_modelRightHandInstance) {
                _weapon.WeaponLayer = EnemyStatic.NONE_ATTACK_LAYER;
            }
            if (_modelLeftHandInstance) {
                _weaponLeft.WeaponLayer = EnemyStatic.NONE_ATTACK_LAYER;
            }
        }
    }

    public void StopAttackCollision() {
        StopAttack(null);
    }

    /// <summary>
    /// A flash already running blocks a new one; otherwise the colour on _onHurtMaterial is set to
    /// flashColor, and the previous colour is kept in _flashColor so it can be put back after
    /// _flashTime.
    /// </summary>
    public void SetFlash(Color flashColor, float flashTime) {
        if (this._flashTime > 0) {
            return;
        }
        this._flashColor = flashColor;
        this._flashTime = flashTime;

        Color tempColor = this._onHurtMaterial.GetColor("_Color");
        this._onHurtMaterial.SetColor("_Color", this._flashColor);
        this._flashColor = tempColor;
    }

    /// <summary>
    /// Runs OnDied, undoes the Start scale (0.5 after 2 for bosses, 0.76923 after 1.3 for elites),
    /// clears the death lock and state, then deactivates the enemy and hands it to the scene
    /// manager; being inactive is what makes OnDestroy skip counting again.
    /// </summary>
    public void ReturnToPool() {
        OnDied();
        if (_myType == EnemyStatic.EnemyType.BOSS) {
            transform.localScale *= 0.5f;
        }else if (_myType == EnemyStatic.EnemyType.JUNIOR) {
            transform.localScale *= 0.76923f;
        }
        transform.parent = sceneManager.SceneManagerTransform;//同时改变了enemy的坐标,瞬移
        transform.localPosition = Vector3.zero;
        this._canChangeState = true;
        this._enemyState = EnemyStatic.EState.IDLE;
        transform.gameObject.SetActive(false);
        sceneManager.AddEnemyInAllEnemys(this);
    }

    /// <summary>
    /// Coroutine that turns the effect off after Hidetime seconds; it does not destroy it, so
    /// PlayHitEffect can reactivate it.
    /// </summary>
    IEnumerator HideIt(GameObject target, float Hidetime) {
        yield return new WaitForSeconds(Hidetime);
        target.SetActive(false);
    }

}
