/*
 * Plays the character's clips on a legacy Animation component according to game logic. Callers
 * pass a logic state and an action to SetAni, which turns the pair into one clip name and plays
 * it. They then poll AniIsPlaying with the same pair to learn whether that clip is still running.
 * Start applies per-clip playback speeds from the inspector list animationSpeeds to every state,
 * and ResetAnimationSpeed applies them again on demand. A hurt flash tints one tagged renderer's
 * material: SetFlash swaps in the flash color and saves the old one, and Update counts down and
 * writes the old color back. Start must run before SetFlash, shooting or death calls, because it
 * fills the material and PlayerLogicManager references those paths use.
 */
using UnityEngine;

/// <summary>
/// Expects a PlayerLogicManager on the same GameObject, which Start fetches with GetComponent. The
/// Animation it drives is assigned separately through animationTarget and so may sit on another
/// object.
/// </summary>
public class AnimationController : MonoBehaviour
{
    /// <summary>
    /// Legacy Animation component whose clips are looked up by name throughout. Start enumerates
    /// its states, so it must be assigned in the inspector before the object starts.
    /// </summary>
    public Animation animationTarget = null;

    /// <summary>
    /// Inspector entry pairing a clip with the playback speed it should run at. The Serializable
    /// attribute lets Unity show and save these entries as an editable array.
    /// </summary>
    [System.Serializable]
    public class AnimationSpeed
    {
        public AnimationClip clip;
        /// <summary>
        /// Multiplier on normal playback: 1 is normal, 2 plays twice as fast and 0.5 plays at half
        /// speed.
        /// </summary>
        public float speed;
    }

    /// <summary>
    /// Searched by clip reference in GetSpeed. Clips not listed play at speed 1, and if two entries
    /// name the same clip only the first one counts.
    /// </summary>
    public AnimationSpeed[] animationSpeeds = null;

    private CharacterController character = null;
    private float speedDown = 0;
    private float speedUp = 0;
    private float speedMinTime = 0;
    private float speedMin = 0.6f;
    private bool changeSpeedFlag = false;
    private bool speedDownFlag = false;
    private float curSpeed = 1;
    private string lastAttackName = string.Empty;

    /// <summary>
    /// Read by the shooting cases of SetAni and AniIsPlaying to choose between short-gun and
    /// long-gun clips, and by the death states to call StopAttack.
    /// </summary>
    private PlayerLogicManager playerLogicManager;

    /// <summary>
    /// Seconds left in the current hurt flash. Any value at or below zero means no flash is
    /// pending, and -1 is the idle start value.
    /// </summary>
    private float _flashTime = -1f;
    /// <summary>
    /// Holds the flash color only briefly inside SetFlash. After that call it holds the material's
    /// previous color, which Update writes back when the timer runs out.
    /// </summary>
    private Color _flashColor;
    /// <summary>
    /// Material whose _Color property is tinted during a flash. Start sets it from the last
    /// renderer tagged OnHurt under this object.
    /// </summary>
    private Material _onHurtMaterial;

    void Start()
    {
        character = GetComponent<CharacterController>();
        playerLogicManager = GetComponent<PlayerLogicManager>();

        // Searches this object and all its children, the root included. If several renderers carry
        // the OnHurt tag, the last one in the returned order wins. If none do, the field stays
        // null and SetFlash has no material to tint.
        Renderer[] matArry = this.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer mat in matArry)
        {
            if (mat.transform.tag == "OnHurt")
            {
                // Renderer.material gives this renderer its own material instance. Later color
                // changes therefore tint only this character, not every object that shares the
                // material asset.
                _onHurtMaterial = mat.material;
            }
        }

        // 设置动画播放速度
        foreach (AnimationState state in animationTarget)
        {
            // Enumerating a legacy Animation yields each of its AnimationState objects, so every
            // clip starts at its configured speed. For example, a clip listed with speed 1.5 plays
            // one and a half times as fast from its first frame.
            state.speed = GetSpeed(state.clip);
        }
    }

    /// <summary>
    /// Searches animationSpeeds in order and compares clip references, not names. Example: with
    /// entries {attack1, 1.3} and {run, 0.8}, the run clip gets 0.8 and the idle clip falls through
    /// to 1. Because references are compared, a differently named state holding the same clip gets
    /// the same speed.
    /// </summary>
    public float GetSpeed(AnimationClip clip)
    {
        if (animationSpeeds != null)
        {
            foreach (AnimationSpeed s in animationSpeeds)
            {
                if (s.clip == clip)
                {
                    return s.speed;
                }
            }
        }
        // Default when the array is null, empty or has no entry for this clip: normal playback
        // speed.
        return 1;
    }

    /// <summary>
    /// Puts one named state back to its configured speed after other code has changed it. The
    /// Animation indexer returns null when no state has that name, and the check turns such names
    /// into a no-op instead of an error.
    /// </summary>
    public void ResetAnimationSpeed(string name)
    {
        // The state's own clip is passed to GetSpeed, so the speed follows whatever clip the named
        // state holds.
        var state = this.animationTarget[name];
        if (state != null)
        {
            state.speed = GetSpeed(state.clip);
        }
    }

    /// <summary>
    /// Applies ResetAnimationSpeed to exactly the ten names below: five attack clips and their
    /// matching _back clips. Any other attack clip keeps whatever speed it currently has.
    /// </summary>
    public void ResetAttackAnimationSpeed()
    {
        ResetAnimationSpeed("attack1");
        ResetAnimationSpeed("attack2");
        ResetAnimationSpeed("attack3");
        ResetAnimationSpeed("attack4");
        ResetAnimationSpeed("attack5");

        ResetAnimationSpeed("attack_1_back");
        ResetAnimationSpeed("attack_2_back");
        ResetAnimationSpeed("attack_3_back");
        ResetAnimationSpeed("attack_4_back");
        ResetAnimationSpeed("attack_5_back");
    }

    /// <summary>
    /// Runs the flash countdown. While _flashTime is at or below zero nothing happens, so an idle
    /// controller costs one comparison per frame.
    /// </summary>
    void Update()
    {
        if (_flashTime > 0)
        {
            // Example: after SetFlash(red, 0.2) at 50 frames per second, each frame subtracts
            // 0.02, so the restore happens on about the tenth frame.
            _flashTime -= Time.deltaTime;
            // The timer crosses zero on exactly one frame, because on later frames the outer check
            // fails, so the saved color is written back once.
            if (_flashTime <= 0)
            {
                // At this point _flashColor holds the color read from the material before the
                // flash, as swapped in by SetFlash.
                _onHurtMaterial.SetColor("_Color", _flashColor);
            }
        }
    }

    // 设置播放动画
    public void SetAni(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        // Turns a state and action into one clip name and starts it. Play with its default mode
        // stops other clips on the same layer, so each call replaces what was showing. A state or
        // action without a matching case leaves the current clip untouched. Each name here has a
        // twin in AniIsPlaying, and both must be changed together, or polling will check a clip
        // that SetAni never started.
        switch (state)
        {
            // The xuanyun clip is chosen by the state alone and the action is ignored.
            // AniIsPlaying reports this clip only for ACTION_XUANYUN.
            case PlayerLogicManager.LState.STATE_XUANYUN:
                {
                    animationTarget.Play("xuanyun");
                }
                break;
            // Each listed action maps to one sword_ clip or to the zhaohuan pair. An action absent
            // from this list, such as ACTION_SKILL_1_1N or ACTION_SKILL_2_NEXT, plays nothing in
            // this state.
            case PlayerLogicManager.LState.STATE_ATTACK_SKILL:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N1:
                            animationTarget.Play("sword_windattack11");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N2:
                            animationTarget.Play("sword_windattack12");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N3:
                            animationTarget.Play("sword_windattack13");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1B:
                            animationTarget.Play("sword_windover1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2P:
                            animationTarget.Play("sword_windcharge2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1M:
                            animationTarget.Play("sword_windcharge1S");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2M:
                            animationTarget.Play("sword_windcharge2S");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2N:
                            animationTarget.Play("sword_windattack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2B:
                            animationTarget.Play("sword_windover2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1:
                            animationTarget.Play("sword_windcharge1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2:
                            animationTarget.Play("zhaohuan");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_OVER:
                            animationTarget.Play("zhaohuan_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_4:
                            animationTarget.Play("sword_devil_attack1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_42:
                            animationTarget.Play("sword_devil_attack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_4_BACK:
                            animationTarget.Play("sword_devil_attackover");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_43:
                            animationTarget.Play("sword_devil_attack3");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5:
                            animationTarget.Play("sword_finalattack1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_N:
                            animationTarget.Play("sword_finalattack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_S:
                            animationTarget.Play("sword_finalattackS");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_B:
                            animationTarget.Play("sword_finalattackover");
                            break;
                    }
                }
                break;
            // Uses the same action names as the sword skills but maps them to twohands_ and
            // missile_ clips. Only eight actions are handled, so ACTION_SKILL_42, ACTION_SKILL_43
            // or ACTION_SKILL_5_N leave the current clip playing.
            case PlayerLogicManager.LState.STATE_ATTACK_D_SKILL:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1B:
                            animationTarget.Play("twohands_shield_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1:
                            animationTarget.Play("twohands_shield");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2:
                            animationTarget.Play("twohands_throw");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_OVER:
                            animationTarget.Play("twohands_throw_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_4:
                            animationTarget.Play("twohands_elecball");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_4_BACK:
                            animationTarget.Play("twohands_elecball_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5:
                            animationTarget.Play("missile_attack");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_B:
                            animationTarget.Play("missile_attack_back");
                            break;
                    }
                }
                break;
            // Longblade skills. This is the only skill state that handles ACTION_SKILL_1_1N and
            // the dash actions ACTION_SKILL_2_NEXT and ACTION_SKILL_2_NEXT_NEXT.
            case PlayerLogicManager.LState.STATE_ATTACK_L_SKILL:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N:
                            animationTarget.Play("longblade_charge_attack1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1B:
                            animationTarget.Play("longblade_charge_attack1over");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2P:
                            animationTarget.Play("longblade_charge_prepare2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1M:
                            animationTarget.Play("longblade_charge_prepare1s");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2M:
                            animationTarget.Play("longblade_charge_prepare2s");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2N:
                            animationTarget.Play("longblade_charge_attack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2B:
                            animationTarget.Play("longblade_charge_attack2over");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_1:
                            animationTarget.Play("longblade_charge_prepare1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2:
                            animationTarget.Play("longblade_dash1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_NEXT:
                            animationTarget.Play("longblade_dash2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_NEXT_NEXT:
                            animationTarget.Play("longblade_dash3");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_OVER:
                            animationTarget.Play("longblade_dash_back");
                            break;
                        // ACTION_SKILL_3 is matched but starts no clip, so the previous animation
                        // keeps running.
                        case PlayerLogicManager.LAction.ACTION_SKILL_3:
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_4:
                            animationTarget.Play("longblade_chargepower");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_4_BACK:
                            animationTarget.Play("longblade_chargepower_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5:
                            animationTarget.Play("longblade_blast1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_N:
                            animationTarget.Play("longblade_blast2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_S:
                            animationTarget.Play("longblade_blastS");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_B:
                            animationTarget.Play("longblade_blast_back");
                            break;
                    }
                }
                break;
            // Gun clips depend on PlayerLogicManager flags. GUNISSHORT is tested first, so if both
            // flags are true the short-gun clip wins, and if neither is true nothing plays.
            case PlayerLogicManager.LState.STATE_SHOOT:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SHOOT_PREPARE:
                            // Preparing and starting a shot use Play, so those clips cut in at
                            // once. Only the four moving-shot actions below blend.
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.Play("shoot_prepare");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.Play("long_gun_prepare");
                            break;
                        case PlayerLogicManager.LAction.ACTION_SHOOT_START:
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.Play("shoot_start");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.Play("long_gun_shoot");
                            break;
                        // Moving-shot clips use CrossFade instead of Play. Switching direction
                        // therefore blends from the current clip over the default fade time
                        // instead of cutting.
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.CrossFade("leftwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.CrossFade("long_gun_walkshootleft");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.CrossFade("rightwardwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.CrossFade("long_gun_walkshootright");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_FORWARDSHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.CrossFade("forwardwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.CrossFade("long_gun_walkshootforward");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_BACKMOVESHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.CrossFade("backwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.CrossFade("long_gun_walkshootback");
                            break;
                    }
                }
                break;
            // Revive, idle, run and death each come in three variants: the plain state, an _L
            // state using longblade_ clips and a _D state using twohands_ clips.
            case PlayerLogicManager.LState.STATE_REVIVE:
                {
                    // AniIsPlaying has no revive case, so polling any revive state returns false
                    // even while its clip runs.
                    animationTarget.Play("revive");
                }
                break;
            case PlayerLogicManager.LState.STATE_REVIVE_L:
                {
                    animationTarget.Play("longblade_revive");
                }
                break;
            case PlayerLogicManager.LState.STATE_REVIVE_D:
                {
                    animationTarget.Play("twohands_revive");
                }
                break;
            case PlayerLogicManager.LState.STATE_IDLE:
                {
                    animationTarget.Play("idle");
                }
                break;
            case PlayerLogicManager.LState.STATE_IDLE_L:
                {
                    animationTarget.Play("longblade_idle");
                }
                break;
            case PlayerLogicManager.LState.STATE_IDLE_D:
                {
                    animationTarget.Play("twohands_idle");
                }
                break;
            // Run variants mirror idle: STATE_RUN plays run, STATE_RUN_D plays twohands_run and
            // STATE_RUN_L plays longblade_run, each chosen by the state alone.
            case PlayerLogicManager.LState.STATE_RUN:
                {
                    animationTarget.Play("run");
                }
                break;
            case PlayerLogicManager.LState.STATE_RUN_D:
                {
                    animationTarget.Play("twohands_run");
                }
                break;
            case PlayerLogicManager.LState.STATE_RUN_L:
                {
                    animationTarget.Play("longblade_run");
                }
                break;
            // In the plain combo, ACTION_ATTACK_0 to ACTION_ATTACK_5 select attack1 to attack6, so
            // the clip number is the action index plus one.
            case PlayerLogicManager.LState.STATE_ATTACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            animationTarget.Play("attack1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            animationTarget.Play("attack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            animationTarget.Play("attack3");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            animationTarget.Play("attack4");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            animationTarget.Play("attack5");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_5:
                            animationTarget.Play("attack6");
                            break;
                        // The default also catches actions outside the attack range, so
                        // STATE_ATTACK always starts some clip, attack1 in that case.
                        default:
                            animationTarget.Play("attack1");
                            break;
                    }

                }
                break;
            // The longblade combo has five steps. ACTION_ATTACK_5 is not listed, so it lands in
            // the default and plays longblade_attack1.
            case PlayerLogicManager.LState.STATE_ATTACK_L:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            animationTarget.Play("longblade_attack1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            animationTarget.Play("longblade_attack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            animationTarget.Play("longblade_attack3");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            animationTarget.Play("longblade_attack4");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            animationTarget.Play("longblade_attack5");
                            break;
                        default:
                            animationTarget.Play("longblade_attack1");
                            break;
                    }
                }
                break;
            // The twohands combo has six steps like the plain combo and falls back to its first
            // clip in the same way.
            case PlayerLogicManager.LState.STATE_ATTACK_D:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            animationTarget.Play("twohands_attack1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            animationTarget.Play("twohands_attack2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            animationTarget.Play("twohands_attack3");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            animationTarget.Play("twohands_attack4");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            animationTarget.Play("twohands_attack5");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_5:
                            animationTarget.Play("twohands_attack6");
                            break;
                        default:
                            animationTarget.Play("twohands_attack1");
                            break;
                    }
                }
                break;
            // In all three death states, StopAttack is called on the logic manager before the die
            // clip starts. The action is ignored.
            case PlayerLogicManager.LState.STATE_DIE:
                {
                    playerLogicManager.StopAttack();
                    animationTarget.Play("die");
                }
                break;
            case PlayerLogicManager.LState.STATE_DIE_L:
                {
                    playerLogicManager.StopAttack();
                    animationTarget.Play("longblade_die");
                }
                break;
            case PlayerLogicManager.LState.STATE_DIE_D:
                {
                    playerLogicManager.StopAttack();
                    animationTarget.Play("twohands_die");
                }
                break;
            // Recovery clips after a combo step use the same action index as the attack. For
            // example, ACTION_ATTACK_2 plays attack3 in STATE_ATTACK and attack_3_back here.
            case PlayerLogicManager.LState.STATE_ATTACK_BACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            animationTarget.Play("attack_1_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            animationTarget.Play("attack_2_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            animationTarget.Play("attack_3_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            animationTarget.Play("attack_4_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            animationTarget.Play("attack_5_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_5:
                            animationTarget.Play("attack_6_back");
                            break;
                        default:
                            animationTarget.Play("attack_1_back");
                            break;
                    }
                }
                break;
            // There are five twohands recovery clips, and their names put the number last
            // (twohands_attack_back3), unlike the plain and longblade ones. ACTION_ATTACK_5 falls
            // to the default here.
            case PlayerLogicManager.LState.STATE_ATTACK_D_BACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            animationTarget.Play("twohands_attack_back1");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            animationTarget.Play("twohands_attack_back2");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            animationTarget.Play("twohands_attack_back3");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            animationTarget.Play("twohands_attack_back4");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            animationTarget.Play("twohands_attack_back5");
                            break;
                        default:
                            animationTarget.Play("twohands_attack_back1");
                            break;
                    }
                }
                break;
            // Longblade recovery also stops at five steps, matching the five-step longblade combo
            // above, with the first clip as default.
            case PlayerLogicManager.LState.STATE_ATTACK_L_BACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            animationTarget.Play("longblade_attack_1_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            animationTarget.Play("longblade_attack_2_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            animationTarget.Play("longblade_attack_3_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            animationTarget.Play("longblade_attack_4_back");
                            break;
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            animationTarget.Play("longblade_attack_5_back");
                            break;
                        default:
                            animationTarget.Play("longblade_attack_1_back");
                            break;
                    }
                }
                break;
            // Only ACTION_SHOOT_BACK is handled here. With any other action, or with neither gun
            // flag set, no clip changes.
            case PlayerLogicManager.LState.STATE_SHOOT_BACK:
                {
                    switch (action)
                    {
                        // 射击最后结束
                        case PlayerLogicManager.LAction.ACTION_SHOOT_BACK:
                            if (playerLogicManager.GUNISSHORT)
                                animationTarget.Play("shoot_over");
                            else if (playerLogicManager.GUNISLONG)
                                animationTarget.Play("long_gun_over");
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Disabling the component stops Unity calling Update, so a flash already in progress is not
    /// restored and its color stays on the material. SetAni, AniIsPlaying and SetFlash can still be
    /// called directly.
    /// </summary>
    public void OnEndGame()
    {
        this.enabled = false;
    }

    /// <summary>
    /// Reports whether the clip SetAni would start for this pair is playing now, by passing the
    /// same name to Animation.IsPlaying. Idle and run states always report true, so a caller
    /// waiting for them to finish never gets false. Cases that break out of the switch, including
    /// every revive state and each unhandled action, end at the final false.
    /// </summary>
    public bool AniIsPlaying(PlayerLogicManager.LState state, PlayerLogicManager.LAction action)
    {
        switch (state)
        {
            // Unlike SetAni, this state is checked only for ACTION_XUANYUN. Other actions break
            // out and yield false even while xuanyun is playing.
            case PlayerLogicManager.LState.STATE_XUANYUN:
                {
                    if (action == PlayerLogicManager.LAction.ACTION_XUANYUN)
                        return animationTarget.IsPlaying("xuanyun");
                }
                break;
            // Each skill lookup returns straight from its case. An unlisted action breaks out, and
            // the method ends with false.
            case PlayerLogicManager.LState.STATE_ATTACK_SKILL:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SKILL_1:
                            return animationTarget.IsPlaying("sword_windcharge1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N1:
                            return animationTarget.IsPlaying("sword_windattack11");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N2:
                            return animationTarget.IsPlaying("sword_windattack12");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N3:
                            return animationTarget.IsPlaying("sword_windattack13");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1B:
                            return animationTarget.IsPlaying("sword_windover1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2P:
                            return animationTarget.IsPlaying("sword_windcharge2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1M:
                            return animationTarget.IsPlaying("sword_windcharge1S");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2M:
                            return animationTarget.IsPlaying("sword_windcharge2S");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2N:
                            return animationTarget.IsPlaying("sword_windattack2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2B:
                            return animationTarget.IsPlaying("sword_windover2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2:
                            return animationTarget.IsPlaying("zhaohuan");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_OVER:
                            return animationTarget.IsPlaying("zhaohuan_back");
                        case PlayerLogicManager.LAction.ACTION_SKILL_4:
                            return animationTarget.IsPlaying("sword_devil_attack1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_42:
                            return animationTarget.IsPlaying("sword_devil_attack2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_43:
                            return animationTarget.IsPlaying("sword_devil_attack3");
                        case PlayerLogicManager.LAction.ACTION_SKILL_4_BACK:
                            return animationTarget.IsPlaying("sword_devil_attackover");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5:
                            return animationTarget.IsPlaying("sword_finalattack1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_N:
                            return animationTarget.IsPlaying("sword_finalattack2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_S:
                            return animationTarget.IsPlaying("sword_finalattackS");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_B:
                            return animationTarget.IsPlaying("sword_finalattackover");
                    }
                }
                break;
            // Lists the same eight actions as the twohands skill state in SetAni, so unlisted
            // skill actions give false.
            case PlayerLogicManager.LState.STATE_ATTACK_D_SKILL:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SKILL_1:
                            return animationTarget.IsPlaying("twohands_shield");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1B:
                            return animationTarget.IsPlaying("twohands_shield_back");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2:
                            return animationTarget.IsPlaying("twohands_throw");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_OVER:
                            return animationTarget.IsPlaying("twohands_throw_back");
                        case PlayerLogicManager.LAction.ACTION_SKILL_4:
                            return animationTarget.IsPlaying("twohands_elecball");
                        case PlayerLogicManager.LAction.ACTION_SKILL_4_BACK:
                            return animationTarget.IsPlaying("twohands_elecball_back");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5:
                            return animationTarget.IsPlaying("missile_attack");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_B:
                            return animationTarget.IsPlaying("missile_attack_back");
                    }
                }
                break;
            // The longblade skill list matches SetAni except ACTION_SKILL_3, which starts no clip
            // there and has no case here, so it gives false.
            case PlayerLogicManager.LState.STATE_ATTACK_L_SKILL:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SKILL_1:
                            return animationTarget.IsPlaying("longblade_charge_prepare1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1N:
                            return animationTarget.IsPlaying("longblade_charge_attack1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_1B:
                            return animationTarget.IsPlaying("longblade_charge_attack1over");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2P:
                            return animationTarget.IsPlaying("longblade_charge_prepare2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1M:
                            return animationTarget.IsPlaying("longblade_charge_prepare1s");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2M:
                            return animationTarget.IsPlaying("longblade_charge_prepare2s");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2N:
                            return animationTarget.IsPlaying("longblade_charge_attack2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_1_2B:
                            return animationTarget.IsPlaying("longblade_charge_attack2over");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2:
                            return animationTarget.IsPlaying("longblade_dash1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_NEXT:
                            return animationTarget.IsPlaying("longblade_dash2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_NEXT_NEXT:
                            return animationTarget.IsPlaying("longblade_dash3");
                        case PlayerLogicManager.LAction.ACTION_SKILL_2_OVER:
                            return animationTarget.IsPlaying("longblade_dash_back");
                        case PlayerLogicManager.LAction.ACTION_SKILL_4:
                            return animationTarget.IsPlaying("longblade_chargepower");
                        case PlayerLogicManager.LAction.ACTION_SKILL_4_BACK:
                            return animationTarget.IsPlaying("longblade_chargepower_back");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5:
                            return animationTarget.IsPlaying("longblade_blast1");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_N:
                            return animationTarget.IsPlaying("longblade_blast2");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_S:
                            return animationTarget.IsPlaying("longblade_blastS");
                        case PlayerLogicManager.LAction.ACTION_SKILL_5_B:
                            return animationTarget.IsPlaying("longblade_blast_back");
                    }
                }
                break;
            // Death states ignore the action, as in SetAni. Renaming a death clip means editing
            // both methods.
            case PlayerLogicManager.LState.STATE_DIE:
                return animationTarget.IsPlaying("die");
            case PlayerLogicManager.LState.STATE_DIE_D:
                return animationTarget.IsPlaying("twohands_die");
            case PlayerLogicManager.LState.STATE_DIE_L:
                return animationTarget.IsPlaying("longblade_die");
            // Idle and run states are reported as playing without asking the Animation, so these
            // six states never return false.
            case PlayerLogicManager.LState.STATE_IDLE:
                return true;
            case PlayerLogicManager.LState.STATE_RUN:
                return true;
            case PlayerLogicManager.LState.STATE_IDLE_D:
                return true;
            case PlayerLogicManager.LState.STATE_RUN_D:
                return true;
            case PlayerLogicManager.LState.STATE_IDLE_L:
                return true;
            case PlayerLogicManager.LState.STATE_RUN_L:
                return true;
            // Attack lookups use the same default as SetAni, so an unknown action checks attack1,
            // the clip SetAni would have started.
            case PlayerLogicManager.LState.STATE_ATTACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            return animationTarget.IsPlaying("attack1");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            return animationTarget.IsPlaying("attack2");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            return animationTarget.IsPlaying("attack3");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            return animationTarget.IsPlaying("attack4");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            return animationTarget.IsPlaying("attack5");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_5:
                            return animationTarget.IsPlaying("attack6");
                        default:
                            return animationTarget.IsPlaying("attack1");
                    }
                }
            case PlayerLogicManager.LState.STATE_ATTACK_D:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            return animationTarget.IsPlaying("twohands_attack1");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            return animationTarget.IsPlaying("twohands_attack2");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            return animationTarget.IsPlaying("twohands_attack3");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            return animationTarget.IsPlaying("twohands_attack4");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            return animationTarget.IsPlaying("twohands_attack5");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_5:
                            return animationTarget.IsPlaying("twohands_attack6");
                        default:
                            return animationTarget.IsPlaying("twohands_attack1");
                    }
                }
            case PlayerLogicManager.LState.STATE_ATTACK_L:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            return animationTarget.IsPlaying("longblade_attack1");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            return animationTarget.IsPlaying("longblade_attack2");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            return animationTarget.IsPlaying("longblade_attack3");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            return animationTarget.IsPlaying("longblade_attack4");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            return animationTarget.IsPlaying("longblade_attack5");
                        default:
                            return animationTarget.IsPlaying("longblade_attack1");
                    }
                }
            // Mirrors the gun checks in SetAni: the short-gun flag first, then the long-gun flag.
            // With neither set, the case breaks and false is returned.
            case PlayerLogicManager.LState.STATE_SHOOT:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_SHOOT_PREPARE:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("shoot_prepare");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_prepare");
                            // Reached only when neither gun flag is set. The break leads to the
                            // final return false.
                            break;
                        case PlayerLogicManager.LAction.ACTION_SHOOT_START:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("shoot_start");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_shoot");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("leftwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_walkshootleft");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("rightwardwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_walkshootright");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_FORWARDSHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("forwardwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_walkshootforward");
                            break;
                        case PlayerLogicManager.LAction.ACTION_MOVESHOOT_BACKMOVESHOOT:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("backwalk_shoot");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_walkshootback");
                            break;
                    }
                }
                break;
            case PlayerLogicManager.LState.STATE_ATTACK_BACK:
                {
                    switch (action)
                    {
                        // Back clips are checked with the same action index as in SetAni. For
                        // example, ACTION_ATTACK_4 checks attack_5_back.
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            return animationTarget.IsPlaying("attack_1_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            return animationTarget.IsPlaying("attack_2_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            return animationTarget.IsPlaying("attack_3_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            return animationTarget.IsPlaying("attack_4_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            return animationTarget.IsPlaying("attack_5_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_5:
                            return animationTarget.IsPlaying("attack_6_back");
                        default:
                            return animationTarget.IsPlaying("attack_1_back");
                    }
                }
            // Five twohands recovery steps with the number at the end of the name. ACTION_ATTACK_5
            // falls to the default and checks twohands_attack_back1.
            case PlayerLogicManager.LState.STATE_ATTACK_D_BACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            return animationTarget.IsPlaying("twohands_attack_back1");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            return animationTarget.IsPlaying("twohands_attack_back2");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            return animationTarget.IsPlaying("twohands_attack_back3");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            return animationTarget.IsPlaying("twohands_attack_back4");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            return animationTarget.IsPlaying("twohands_attack_back5");
                        default:
                            return animationTarget.IsPlaying("twohands_attack_back1");
                    }
                }
            case PlayerLogicManager.LState.STATE_ATTACK_L_BACK:
                {
                    switch (action)
                    {
                        case PlayerLogicManager.LAction.ACTION_ATTACK_0:
                            return animationTarget.IsPlaying("longblade_attack_1_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_1:
                            return animationTarget.IsPlaying("longblade_attack_2_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_2:
                            return animationTarget.IsPlaying("longblade_attack_3_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_3:
                            return animationTarget.IsPlaying("longblade_attack_4_back");
                        case PlayerLogicManager.LAction.ACTION_ATTACK_4:
                            return animationTarget.IsPlaying("longblade_attack_5_back");
                        default:
                            return animationTarget.IsPlaying("longblade_attack_1_back");
                    }
                }
            // Only ACTION_SHOOT_BACK is recognised here. Anything else breaks out to the final
            // false.
            case PlayerLogicManager.LState.STATE_SHOOT_BACK:
                {
                    switch (action)
                    {
                        // 射击最后结束
                        case PlayerLogicManager.LAction.ACTION_SHOOT_BACK:
                            if (playerLogicManager.GUNISSHORT)
                                return animationTarget.IsPlaying("shoot_over");
                            else if (playerLogicManager.GUNISLONG)
                                return animationTarget.IsPlaying("long_gun_over");
                            break;
                    }
                }
                break;
        }
        // Reached by every break above: unhandled states such as the revive states, unhandled
        // actions, and gun cases with no gun flag set.
        return false;
    }

    /// <summary>
    /// Starts a hurt flash: tints the OnHurt material with flashColor for flashTime seconds, after
    /// which Update restores the previous color. Calls made while a flash is still running are
    /// ignored, which keeps the saved color from being overwritten by the flash color itself. Start
    /// must have found a renderer tagged OnHurt before this is called.
    /// </summary>
    public void SetFlash(Color flashColor, float flashTime)
    {
        // Example: SetFlash(red, 0.3), then SetFlash(white, 0.3) a tenth of a second later. The
        // second call returns here, so the material stays red and the saved color is still the
        // original.
        if (_flashTime > 0)
        {
            return;
        }
        _flashColor = flashColor;
        // A flashTime of zero or less never passes the positive check in Update, so the flash
        // color stays on the material with no restore.
        _flashTime = flashTime;

        // The old color must be read before the SetColor call below. Reading it afterwards would
        // save the flash color, and the restore would change nothing.
        Color oldColor = _onHurtMaterial.GetColor("_Color");
        _onHurtMaterial.SetColor("_Color", _flashColor);

        // From here on _flashColor means the color to restore, not the flash color. Update depends
        // on this swap.
        _flashColor = oldColor;
    }
}
