/*
 * Drives the player character. Awake reads base stats and equipped skills from shop data and
 * builds the on-screen combat buttons. Start applies the crystal bonuses and arms the swords.
 * Button presses only start a state. Update then advances the state machine of stance-specific
 * states and actions whenever the current animation stops playing, chaining combo hits, skill
 * recoveries, shooting and idle/run. Other objects call the public methods to deal damage, grant
 * energy or experience and toggle sword hits. The static Instance returns the most recently
 * awakened player.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLogicManager : IObjectEW, IAnimationEventReceiver
{
    // 玩家逻辑状态; 每组按 单手剑, 长刀(_L), 双手(_D) 排列, StanceState 靠这个顺序换算
    public enum LState
    {
        /// <summary>
        /// Each stance group sits at swordState+0/+1/+2, so StanceState just adds Stance(); for
        /// example STATE_ATTACK plus 1 gives STATE_ATTACK_L. The shoot states and STATE_XUANYUN
        /// have no stance variants and are used directly.
        /// </summary>
        STATE_IDLE, STATE_IDLE_L, STATE_IDLE_D,
        STATE_RUN, STATE_RUN_L, STATE_RUN_D,
        STATE_ATTACK, STATE_ATTACK_L, STATE_ATTACK_D,
        STATE_ATTACK_BACK, STATE_ATTACK_L_BACK, STATE_ATTACK_D_BACK,
        STATE_ATTACK_SKILL, STATE_ATTACK_L_SKILL, STATE_ATTACK_D_SKILL,
        STATE_DIE, STATE_DIE_L, STATE_DIE_D,
        STATE_REVIVE, STATE_REVIVE_L, STATE_REVIVE_D,
        STATE_SHOOT, STATE_SHOOT_BACK,
        STATE_XUANYUN
    }

    // 状态中的动作; 连击 ACTION_ATTACK_0..5 必须连续
    public enum LAction
    {
        /// <summary>
        /// The next hit is computed as _action + 1 up to LastAttack(). A long-blade combo stops
        /// after ATTACK_4 (five hits); other stances stop after ATTACK_5 (six hits).
        /// </summary>
        ACTION_ATTACK_0, ACTION_ATTACK_1, ACTION_ATTACK_2, ACTION_ATTACK_3, ACTION_ATTACK_4, ACTION_ATTACK_5,
        ACTION_SHOOT_PREPARE, ACTION_SHOOT_START, ACTION_SHOOT_BACK,
        ACTION_MOVESHOOT_LEFTMOVESHOOT, ACTION_MOVESHOOT_RIGHTMOVESHOOT, ACTION_MOVESHOOT_FORWARDSHOOT, ACTION_MOVESHOOT_BACKMOVESHOOT,
        ACTION_SKILL_1, ACTION_SKILL_1M, ACTION_SKILL_1_1N, ACTION_SKILL_1_1N1, ACTION_SKILL_1_1N2, ACTION_SKILL_1_1N3,
        ACTION_SKILL_1_1B, ACTION_SKILL_1_2P, ACTION_SKILL_1_2M, ACTION_SKILL_1_2N, ACTION_SKILL_1_2B,
        ACTION_SKILL_2, ACTION_SKILL_2_NEXT, ACTION_SKILL_2_NEXT_NEXT, ACTION_SKILL_2_OVER,
        ACTION_SKILL_3,
        ACTION_SKILL_4, ACTION_SKILL_42, ACTION_SKILL_43, ACTION_SKILL_4_BACK,
        ACTION_SKILL_5, ACTION_SKILL_5_N, ACTION_SKILL_5_S, ACTION_SKILL_5_B,
        ACTION_XUANYUN
    }

    // 技能 1, 2, 4, 5 (3 号位是枪) 的出招和收招
    private static readonly LAction[] SKILL_ACTIONS = { LAction.ACTION_SKILL_1, LAction.ACTION_SKILL_2, LAction.ACTION_SKILL_4, LAction.ACTION_SKILL_5 };
    /// <summary>
    /// Parallel to SKILL_ACTIONS: when SKILL_ACTIONS[i] finishes playing, Update switches to
    /// SKILL_BACKS[i]. The array length also fixes the number of skill slots at four.
    /// </summary>
    private static readonly LAction[] SKILL_BACKS = { LAction.ACTION_SKILL_1_1B, LAction.ACTION_SKILL_2_OVER, LAction.ACTION_SKILL_4_BACK, LAction.ACTION_SKILL_5_B };

    private const float SKILL_RADIUS = 5f;       // 技能范围伤害半径
    private const float TARGET_RANGE = 10f;      // 自动瞄准距离
    /// <summary>
    /// Each shoot press resets _shootTime to this value, and UpdateShoot ends the burst when it
    /// runs out. Pressing again keeps firing longer.
    /// </summary>
    private const float SHOOT_HOLD = 1f;         // 点一下枪键连射的时间
    private const float HIT_ENERGY = 1f;         // 普攻/子弹命中回复的能量
    private const float CRYSTAL_SP_COST = 0.8f;  // 水晶6: 技能消耗
    private const float CRYSTAL_DAMAGE = 1.2f;   // 水晶7: 伤害
    private const float CRYSTAL_HEALTH = 1.2f;   // 水晶8: 生命上限
    /// <summary>
    /// Scaled by the current maximum; for example a 120 maximum regains 1.2 HP per second.
    /// </summary>
    private const float CRYSTAL_HP_RECOVER = 0.01f;  // 水晶9: 每秒回复生命上限的比例
    private const float CRYSTAL_SP_RECOVER = 1f;     // 水晶10: 每秒回复的能量

    /// <summary>
    /// Set in Awake. Cleared in OnDestroy only if it still points at the object being destroyed.
    /// </summary>
    private static PlayerLogicManager _instance;

    public static PlayerLogicManager Instance()
    {
        return _instance;
    }

    /// <summary>
    /// Stance() checks HANDLONG first, then HANDDOUBLE. If both are set the long stance wins; if
    /// neither is set the single-hand stance (0) is used.
    /// </summary>
    public bool HANDSWORD;
    public bool HANDLONG;
    public bool HANDDOUBLE;
    public bool GUNISSHORT;
    public bool GUNISLONG;

    public bool hasLowerSPcrystal;
    public bool hasIncreaseDamagecrystal;
    public bool hasIncreaseHealthcrystal;
    public bool hasRecoveryHealthcrystal;
    public bool hasRecoveryEnergycrystal;

    /// <summary>
    /// A value of 0 or less counts as dead in Update, RegDamage and OnPadInput. Writing the field
    /// directly skips the clamp done by HitPoint.
    /// </summary>
    public float _hitPoint;
    public bool _hasAttackBuff;
    /// <summary>
    /// Counted down in Update only while _hasAttackBuff is true; the buff flag clears once this
    /// reaches 0.
    /// </summary>
    public float increaseBuffTime;
    /// <summary>
    /// When false, RegDamage ignores all hits. _canShoot false blocks Shoot and ends a running
    /// burst inside UpdateShoot.
    /// </summary>
    public bool _canHurt = true;
    public bool _canShoot = true;
    /// <summary>
    /// Kept between FaceTarget calls and replaced only when it is null or dead.
    /// </summary>
    public EnemyController _target;

    public GameObject moveJoyLeft;
    public MoveJoystick moveJoystick;
    public float moveSpeed = 6f;

    public GameObject bulletPrefab;
    public GameObject attackPad;     // rightPad11
    public GameObject shootPad;      // skillpad31
    /// <summary>
    /// Pad i is bound to skill slot i and receives button id i+1.
    /// </summary>
    public GameObject[] skillPads;   // skillpad11, skillpad21, skillpad41, skillpad51

    private float _hitPointMax;
    private float _energyPoint;
    private float _energyPointMax;
    private float _damage;
    private float _gunDamage;
    private float _shootInterval;
    private int _exp;
    private bool _isInAttacking;

    private AnimationController _ani;
    private CharacterController _character;
    private Sword[] _swords;
    private Sword _skillSword;
    private SkillData[] _skills;
    private SkillCD[] _skillCDs;
    private float[] _skillCdTime;
    private GunCD _gunCD;
    private List<GameObject> _bullets = new List<GameObject>();

    private LState _state;
    private LAction _action;
    /// <summary>
    /// Set by pressing attack during a combo hit. It is consumed when that hit's animation ends, so
    /// one press queues at most one extra hit.
    /// </summary>
    private bool _nextAttack;
    private float _shootTime;
    /// <summary>
    /// Seconds until the next bullet while shooting.
    /// </summary>
    private float _fireTimer;
    /// <summary>
    /// Makes sure GameGlobal.ReturnGate runs once after the death animation, not every frame.
    /// </summary>
    private bool _returnGate;

    public override OBJECT_TYPE_EW ObjectType
    {
        get { return OBJECT_TYPE_EW.OBJ_PLAYER; }
    }

    public float HitPoint
    {
        get { return _hitPoint; }
        // Clamped to [0, max], so RegDamage with more damage than the remaining HP stops at 0.
        set { _hitPoint = Mathf.Clamp(value, 0, _hitPointMax); }
    }

    public float HitPointMax
    {
        get { return _hitPointMax; }
    }

    public float EnergyPoint
    {
        get { return _energyPoint; }
        set { _energyPoint = Mathf.Clamp(value, 0, _energyPointMax); }
    }

    public float EnergyPointMax
    {
        get { return _energyPointMax; }
    }

    public float PlayerDamage
    {
        get { return _damage; }
    }

    public bool IsInAttacking
    {
        get { return _isInAttacking; }
    }

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
        _ani = GetComponent<AnimationController>();
        _character = GetComponent<CharacterController>();
        _swords = GetComponentsInChildren<Sword>();

        // 技能范围伤害用的攻击体
        GameObject skill = new GameObject("skillSword");
        skill.transform.parent = ThisTransform;
        // This separate sword is used only for skill area damage. Its damage and effect type are
        // rewritten on every UseSkill call.
        _skillSword = skill.AddComponent<Sword>();
        _skillSword.Owner = this;

        if (moveJoyLeft == null)
        {
            moveJoyLeft = new GameObject("moveJoyLeft");
            moveJoyLeft.transform.parent = ThisTransform;
        }
        moveJoystick = moveJoyLeft.GetComponent<MoveJoystick>();
        if (moveJoystick == null)
        {
            moveJoystick = moveJoyLeft.AddComponent<MoveJoystick>();
        }

        PlayerData pd = ShopData.Instance.GetPlayerInfo();
        _hitPointMax = _hitPoint = pd.HP;
        _energyPointMax = _energyPoint = pd.SP;
        _damage = pd.Damage;
        _exp = pd.EXP;
        _gunDamage = ShopData.Instance.GetGunBaseDamage();
        // Example: a shoot speed of 4 gives 0.25 s between bullets. Speeds below 1 are treated as
        // 1, capping the interval at 1 s and avoiding a divide by zero.
        _shootInterval = 1f / Mathf.Max(1, ShopData.Instance.GetGunShootSpeed());

        // 手上武器的技能(第一段), 依次放进技能键 1, 2, 4, 5
        _skills = new SkillData[SKILL_ACTIONS.Length];
        // Only first-part (PartID 1) skills are taken, in list order, up to four. Slots left null
        // are ignored by UseSkill.
        int n = 0;
        foreach (SkillData sd in ShopData.Instance.GetSkillListInHand())
        {
            if (sd.PartID == 1 && n < _skills.Length)
            {
                _skills[n++] = sd;
            }
        }
        _skillCdTime = new float[_skills.Length];
        _skillCDs = new SkillCD[_skills.Length];

        // 战斗按键放在场景里普攻按钮(pugong)旁边
        GameObject pugong = GameObject.Find("pugong");
        // If the scene has no "pugong" object, the pads are created with no parent.
        Transform padParent = pugong != null ? pugong.transform.parent : null;
        // Button ids as read by OnPadInput: 0 is attack, -1 is shoot, and skill slot i gets i+1.
        CreatePad(attackPad, padParent, 0);
        GameObject pad = CreatePad(shootPad, padParent, -1);
        if (pad != null)
        {
            _gunCD = pad.GetComponentInChildren<GunCD>();
        }
        // Bounded by both the pad array and the slot count. A slot without a pad keeps a null
        // SkillCD, which UseSkill checks before use.
        for (int i = 0; skillPads != null && i < skillPads.Length && i < _skills.Length; i++)
        {
            pad = CreatePad(skillPads[i], padParent, i + 1);
            if (pad != null)
            {
                _skillCDs[i] = pad.GetComponentInChildren<SkillCD>();
            }
        }
    }

    // SceneManager 在生成后才设置武器和水晶
    void Start()
    {
        if (hasIncreaseHealthcrystal)
        {
            // Raises the maximum and refills current HP; for example 100 becomes 120.
            _hitPointMax = _hitPoint = _hitPointMax * CRYSTAL_HEALTH;
        }
        if (hasIncreaseDamagecrystal)
        {
            _damage *= CRYSTAL_DAMAGE;
            _gunDamage *= CRYSTAL_DAMAGE;
        }
        foreach (Sword sword in _swords)
        {
            sword.Owner = this;
            sword.Damage = _damage;
            // The effect type is offset by the stance, matching the stance-ordered effect values.
            sword._effectType = Attacker.EffectType.SWORD_ATTACK + Stance();
        }
        // Puts the swords on the non-attack layer so they cannot hit until a StartAttack animation
        // event arrives.
        StopAttack();
        SetState(StanceState(LState.STATE_IDLE), LAction.ACTION_ATTACK_0);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        if (_hasAttackBuff)
        {
            increaseBuffTime -= Time.deltaTime;
            if (increaseBuffTime <= 0)
            {
                _hasAttackBuff = false;
            }
        }
        // Cooldowns keep decreasing below zero. UseSkill only checks for values above zero.
        for (int i = 0; i < _skillCdTime.Length; i++)
        {
            _skillCdTime[i] -= Time.deltaTime;
        }

        // Sampled once, before any state change this frame, and shared by every branch below.
        bool playing = _ani.AniIsPlaying(_state, _action);
        // Once dead, the early return stops regeneration, movement and all state changes.
        if (_hitPoint <= 0)
        {
            // 死亡动作播完回到关卡界面
            if (!playing && !_returnGate)
            {
                _returnGate = true;
                GameGlobal.ReturnGate();
            }
            return;
        }
        if (hasRecoveryHealthcrystal)
        {
            HitPoint += _hitPointMax * CRYSTAL_HP_RECOVER * Time.deltaTime;
        }
        if (hasRecoveryEnergycrystal)
        {
            EnergyPoint += CRYSTAL_SP_RECOVER * Time.deltaTime;
        }

        // When a hit ends, either chain the queued next hit or enter ATTACK_BACK with the same
        // action. Attack reads that action to continue the combo during recovery.
        if (_state == StanceState(LState.STATE_ATTACK))
        {
            if (!playing)
            {
                if (_nextAttack && _action < LastAttack())
                {
                    FaceTarget();
                    SetState(_state, _action + 1);
                }
                else
                {
                    StopAttack();
                    SetState(StanceState(LState.STATE_ATTACK_BACK), _action);
                }
                _nextAttack = false;
            }
            return;
        }
        // Non-skill actions give -1. Recovery actions from SKILL_BACKS therefore fall through to
        // movement, which can interrupt them.
        int skill = System.Array.IndexOf(SKILL_ACTIONS, _action);
        if (_state == StanceState(LState.STATE_ATTACK_SKILL) && skill >= 0)
        {
            if (!playing)
            {
                SetState(_state, SKILL_BACKS[skill]);
            }
            return;
        }
        if (_state == LState.STATE_SHOOT)
        {
            UpdateShoot(playing);
            return;
        }

        // 摇杆移动; 收招动作可以被移动打断
        Vector3 dir = MoveDirection();
        if (dir != Vector3.zero)
        {
            ThisTransform.forward = dir;
            _character.Move(dir * moveSpeed * Time.deltaTime);
            if (_state != StanceState(LState.STATE_RUN))
            {
                SetState(StanceState(LState.STATE_RUN), LAction.ACTION_ATTACK_0);
            }
        }
        else if (_state != StanceState(LState.STATE_IDLE) && (!playing || _state == StanceState(LState.STATE_RUN)))
        {
            SetState(StanceState(LState.STATE_IDLE), LAction.ACTION_ATTACK_0);
        }
    }

    void UpdateShoot(bool playing)
    {
        _shootTime -= Time.deltaTime;
        // The prepare animation plays out first. _shootTime keeps counting down meanwhile but
        // cannot end the burst until the start action begins.
        if (_action == LAction.ACTION_SHOOT_PREPARE)
        {
            if (!playing)
            {
                SetState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_START);
            }
            return;
        }
        // The burst ends when hold time runs out, shooting is disabled, or the gun cooldown
        // reports it cannot shoot.
        if (_shootTime <= 0 || !_canShoot || (_gunCD != null && !_gunCD.IsCanShoot))
        {
            StopShoot();
            SetState(LState.STATE_SHOOT_BACK, LAction.ACTION_SHOOT_BACK);
            return;
        }
        if (_gunCD != null)
        {
            _gunCD.IsShooting = true;
        }

        // 边走边射: 不转身, 按相对朝向选动作
        LAction action = LAction.ACTION_SHOOT_START;
        Vector3 dir = MoveDirection();
        if (dir != Vector3.zero)
        {
            _character.Move(dir * moveSpeed * 0.5f * Time.deltaTime);
            // The stick direction is projected on the body's axes. For example, a direction equal
            // to ThisTransform.right gives x=1, z=0 and picks the right-move shot.
            float x = Vector3.Dot(dir, ThisTransform.right);
            float z = Vector3.Dot(dir, ThisTransform.forward);
            if (Mathf.Abs(x) > Mathf.Abs(z))
            {
                action = x > 0 ? LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT : LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
            }
            else
            {
                action = z > 0 ? LAction.ACTION_MOVESHOOT_FORWARDSHOOT : LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
            }
        }
        // The state is reset only when the action changes or the looping animation has ended, so a
        // running clip is not restarted every frame.
        if (action != _action || !playing)
        {
            SetState(LState.STATE_SHOOT, action);
        }

        // Shoot sets the timer to 0, so the first bullet leaves on the first frame after prepare,
        // then one every _shootInterval. At most one bullet fires per frame.
        _fireTimer -= Time.deltaTime;
        if (_fireTimer <= 0)
        {
            Fire();
            _fireTimer = _shootInterval;
        }
    }

    /// <summary>
    /// Every state change goes through here, keeping the animation in step with _state and _action.
    /// </summary>
    void SetState(LState state, LAction action)
    {
        _state = state;
        _action = action;
        _ani.SetAni(state, action);
    }

    // 0 单手剑, 1 长刀, 2 双手
    int Stance()
    {
        return HANDLONG ? 1 : (HANDDOUBLE ? 2 : 0);
    }

    LState StanceState(LState swordState)
    {
        return swordState + Stance();
    }

    LAction LastAttack()
    {
        return HANDLONG ? LAction.ACTION_ATTACK_4 : LAction.ACTION_ATTACK_5;
    }

    /// <summary>
    /// True during a combo hit or a skill's main action. It blocks shooting, skills and fresh
    /// attacks. Attack handles the ATTACK state before checking this.
    /// </summary>
    bool InAction()
    {
        return _state == StanceState(LState.STATE_ATTACK)
            || (_state == StanceState(LState.STATE_ATTACK_SKILL) && System.Array.IndexOf(SKILL_ACTIONS, _action) >= 0);
    }

    // 摇杆方向换算到相机朝向; 摇杆在中心时为零
    Vector3 MoveDirection()
    {
        Vector3 dir = new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y);
        // Dead zone: a squared length of 0.01 means stick deflection under 0.1 counts as no input.
        if (dir.sqrMagnitude < 0.01f)
        {
            return Vector3.zero;
        }
        if (Camera.main != null)
        {
            // Rotates by the camera yaw so pushing the stick up moves away from the camera.
            dir = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0) * dir;
        }
        return dir.normalized;
    }

    // 没有目标时选最近的活着的敌人, 然后面向它
    void FaceTarget()
    {
        if (_target == null || _target.HitPoint <= 0)
        {
            _target = null;
            // Starting at the squared range means only enemies closer than 10 units qualify; an
            // enemy 8 units away gives d=64, which is below 100.
            float best = TARGET_RANGE * TARGET_RANGE;
            foreach (GameObject o in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                EnemyController ec = o.GetComponent<EnemyController>();
                float d = (o.transform.position - ThisTransform.position).sqrMagnitude;
                if (ec.HitPoint > 0 && d < best)
                {
                    best = d;
                    _target = ec;
                }
            }
        }
        if (_target != null)
        {
            Vector3 dir = _target.transform.position - ThisTransform.position;
            dir.y = 0;
            // If the target is directly above or at the same spot, the current facing is kept.
            if (dir != Vector3.zero)
            {
                ThisTransform.forward = dir.normalized;
            }
        }
    }

    GameObject CreatePad(GameObject prefab, Transform parent, int id)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject pad = Instantiate(prefab) as GameObject;
        pad.transform.parent = parent;
        // Keeps the prefab's local position under the new parent.
        pad.transform.localPosition = prefab.transform.localPosition;
        UIButton button = pad.GetComponent<UIButton>();
        // The id stored here is read back in OnPadInput to pick the action.
        button.data = id;
        button.AddInputDelegate(OnPadInput);
        return pad;
    }

    // 0 普攻, -1 射击, n 技能键 n
    void OnPadInput(ref POINTER_INFO ptr)
    {
        // Only press events count. They are ignored while the component is disabled or the player
        // is dead.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS || !enabled || _hitPoint <= 0)
        {
            return;
        }
        int id = (int)ptr.targetObj.data;
        if (id == 0)
        {
            Attack();
        }
        else if (id < 0)
        {
            Shoot();
        }
        else
        {
            UseSkill(id - 1);
        }
    }

    void Attack()
    {
        if (_state == StanceState(LState.STATE_ATTACK))
        {
            // A press during a hit only queues the next hit; Update plays it when the current one
            // ends.
            _nextAttack = true;
            return;
        }
        if (InAction())
        {
            return;
        }
        StopShoot();
        // 收招中再按接下一招
        LAction action = LAction.ACTION_ATTACK_0;
        // Pressing while the ATTACK_BACK animation still plays continues with the next hit. After
        // it ends, or after the last hit, the combo restarts at ATTACK_0.
        if (_state == StanceState(LState.STATE_ATTACK_BACK) && _ani.AniIsPlaying(_state, _action) && _action < LastAttack())
        {
            action = _action + 1;
        }
        FaceTarget();
        SetState(StanceState(LState.STATE_ATTACK), action);
    }

    void Shoot()
    {
        if (!_canShoot || InAction() || (_gunCD != null && !_gunCD.IsCanShoot))
        {
            return;
        }
        // A press while already shooting only refreshes the hold time.
        _shootTime = SHOOT_HOLD;
        if (_state != LState.STATE_SHOOT)
        {
            FaceTarget();
            _fireTimer = 0;
            SetState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_PREPARE);
        }
    }

    void StopShoot()
    {
        if (_state == LState.STATE_SHOOT && _gunCD != null)
        {
            _gunCD.IsShooting = false;
        }
        _shootTime = 0;
    }

    void Fire()
    {
        if (bulletPrefab == null)
        {
            return;
        }
        FaceTarget();
        // Drops bullets that have been destroyed, then reuses an inactive one before creating a
        // new one.
        _bullets.RemoveAll(b => b == null);
        GameObject bullet = _bullets.Find(b => !b.activeSelf);
        if (bullet == null)
        {
            bullet = Instantiate(bulletPrefab) as GameObject;
            _bullets.Add(bullet);
        }
        bullet.SetActive(true);
        bullet.transform.position = ThisTransform.position + Vector3.up;
        bullet.transform.rotation = ThisTransform.rotation;
        // Resets the pooled bullet's spawnTime from the prefab value.
        bullet.GetComponent<Bullt>().spawnTime = bulletPrefab.GetComponent<Bullt>().spawnTime;
        WeaponBase weapon = bullet.GetComponentInChildren<WeaponBase>();
        weapon.Owner = this;
        weapon.Damage = _gunDamage;
    }

    // 技能: 消耗能量, 进入冷却, 对周围敌人造成范围伤害
    void UseSkill(int index)
    {
        // index is the button id minus 1. Out-of-range or empty slots give null and are ignored.
        SkillData sd = index < _skills.Length ? _skills[index] : null;
        if (sd == null || _skillCdTime[index] > 0 || InAction())
        {
            return;
        }
        // Example: a cost of 10 with the SP crystal becomes 8. The skill needs at least that much
        // energy.
        float cost = hasLowerSPcrystal ? sd.SkillCost * CRYSTAL_SP_COST : sd.SkillCost;
        if (_energyPoint < cost)
        {
            return;
        }
        EnergyPoint -= cost;
        _skillCdTime[index] = sd.CD;
        if (_skillCDs[index] != null)
        {
            _skillCDs[index].SetSkillCDTime(sd.CD);
        }
        StopShoot();
        StopAttack();
        FaceTarget();
        SetState(StanceState(LState.STATE_ATTACK_SKILL), SKILL_ACTIONS[index]);

        // Example: _damage 50, SkillDamage 1.5 and SkillDamageAdd 10 give 85.
        _skillSword.Damage = _damage * sd.SkillDamage + sd.SkillDamageAdd;
        // Four effect values per stance, offset by slot; for example long stance (1) with slot 2
        // adds 6.
        _skillSword._effectType = Attacker.EffectType.SWORD_SKILL1_ATTACK + Stance() * 4 + index;
        // Area damage is applied at once on the press, not through animation events.
        AttackRegionSys.FireCapsuleDamage(SKILL_RADIUS, ThisTransform.position, _skillSword, Attacker.HurtType.KNOCKBACK, GameObject.FindGameObjectsWithTag("Enemy"));
    }

    // 命中敌人: 普攻和子弹回复能量
    public void HitEnemy(bool isSkill)
    {
        if (!isSkill)
        {
            // Skill hits give no energy back, so skills cannot refill their own cost.
            EnergyPoint += HIT_ENERGY;
        }
    }

    public void RegDamage(int damage, IObjectEW source)
    {
        if (!_canHurt || _hitPoint <= 0)
        {
            return;
        }
        // Applied through the clamped setter; the death check below reads the clamped value.
        HitPoint -= damage;
        _ani.SetFlash(Color.red, 0.2f);
        if (_hitPoint <= 0)
        {
            StopShoot();
            StopAttack();
            GameGlobal.isPlayerDied = true;
            SetState(StanceState(LState.STATE_DIE), LAction.ACTION_ATTACK_0);
        }
    }

    // 击杀经验, 够了就升级, 存档
    public void UsePropertyExp(int exp)
    {
        int level = ShopData.Instance.GetLevel();
        _exp += exp;
        // The loop can apply several level-ups at once. Example: at level 3 needing 100, then 120,
        // 250 exp becomes 150 at level 4, then 30 at level 5. It stops when the next level has no
        // key.
        while (ShopData.TJO.PlayerUpgradeDictionary.ContainsKey((level + 1).ToString()) && _exp >= ShopData.Instance.GetUpgradeExp(level))
        {
            _exp -= ShopData.Instance.GetUpgradeExp(level);
            level++;
            ShopData.Instance.SetLevel(level);
        }
        ShopData.Instance.SetExp(_exp);
        // Level and leftover exp are saved on every call.
        ShopData.Instance.SyncBag();
    }

    public void ResumeJoy()
    {
        moveJoyLeft.SetActive(true);
        // Recenters the stick so MoveDirection returns zero until it is touched again.
        moveJoystick.Position = Vector2.zero;
    }

    public void RestEngery()
    {
        EnergyPoint = _energyPointMax;
    }

    public void StopAttack()
    {
        StopAttack(null);
    }

    /* 动画事件 (AnimationEventSetting 转发) */

    public void StartAttack(string param)
    {
        // Called by animation events. Moving the swords to the attack layer lets them hit until
        // StopAttack resets it.
        _isInAttacking = true;
        foreach (Sword sword in _swords)
        {
            sword.WeaponLayer = EnemyStatic.ATTACK_LAYER;
        }
    }

    public void StopAttack(string param)
    {
        _isInAttacking = false;
        foreach (Sword sword in _swords)
        {
            sword.WeaponLayer = EnemyStatic.NONE_ATTACK_LAYER;
        }
    }

    /// <summary>
    /// Receives an animation event but takes no action.
    /// </summary>
    public void CanAttack(string param)
    {
    }

    public void StartSkill(string param)
    {
    }

    public void StartPlaySFX(string param)
    {
    }
}
