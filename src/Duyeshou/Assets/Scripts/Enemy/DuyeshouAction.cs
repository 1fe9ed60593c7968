// 毒爷首
using UnityEngine;

/// <summary>
/// Runs one enemy as a per-frame state machine over the inherited _enemyState. _myType (BOSS,
/// JUNIOR, GENERAL) and _myOtherType (ONE, TWO, THREE) together decide which skills it may pick.
/// Five skill timers and a laugh timer count down every frame, and a skill can only be chosen once
/// its timer has dropped below zero.
/// </summary>
public class DuyeshouAction : EnemyController {
	// 毒爷首的攻击动作
	private const string ACTION_SKILL1_01 = "skill1_01";
	/// <summary>
	/// Skills 1, 4 and 5 come in two parts. The _01 clip plays first, and its effect is spawned
	/// only when that clip ends. SKILL is then re-entered with the _02 clip.
	/// </summary>
	private const string ACTION_SKILL1_02 = "skill1_02";
	private const string ACTION_SKILL2_01 = "skill2_01";
	private const string ACTION_SKILL3_01 = "skill3_01";
	private const string ACTION_SKILL4_01 = "skill4_01";
	private const string ACTION_SKILL4_02 = "skill4_02";
	private const string ACTION_SKILL5_01 = "skill5_01";
	private const string ACTION_SKILL5_02 = "skill5_02";
	private const string ACTION_LAUGH = "laugh";

	// 毒爷首大招的预制体
	public GameObject duye;
	// 火球预制体
	public GameObject huoqiu;
	// 毒爷首技能恢复预制体
	public GameObject huixue;
	// 毒爷恢复的目标
	public GameObject huixueTarget;
	// 我的毒雾球_散
	public GameObject duyeqiu_san;
	// 我的火焰喷射
	public GameObject huoyanpenquan;
	// 毒爷手的蛋發子弹
	public GameObject danfazidan;
	// 毒爷手火球技能触发位置
	public Transform penshePos;
	// 毒爷的技能回血施法位置
	public Transform huixueshifa;

	// 死亡喷血的特效
	public GameObject siwangpenxue;
	/// <summary>
	/// Spawn point and parent for the death effect, which is destroyed 8 s after it appears.
	/// </summary>
	public Transform penxuepos;

	// 大boss的对象
	private GameObject booss = null;
	// 火球瞬发技能
	private GameObject huoqiua = null;

	// 毒爷机器人的大招技能计时
	private float _skill1Counter = 6.0f;
	// 毒爷被召唤出血量回复计时
	private float _skill2Counter = 16.0f;
	// 毒爷手火球对象出现的技能计时
	private float _skill3Counter = 6.0f;
	// 毒爷手_毒雾球技能计时器
	private float _skill4Counter = 10.0f;
	// 技能5计时器
	private float _skill5Counter = 6.0f;
	
	/// <summary>
	/// The starting values of these timers are the first delays. Each skill resets its timer to a
	/// cooldown that can differ from the start value: skill4 starts at 10 but resets to 6, and
	/// skill1 resets to 6, 10 or 12 depending on the variant. Only the BOSS branches check the
	/// laugh timer, which goes back to 7 after each laugh.
	/// </summary>
	private float _laughTime = 7.0f;

	/// <summary>
	/// Each frame runs in this order: gravity, the death check, timer countdowns, the state switch,
	/// then fading the hit flash.
	/// </summary>
	void Update () {
		// 判断游戏对象是否悬空
		if (_character.isGrounded == false) {
			// CharacterController.Move takes a displacement, not a velocity. At 0.016 s per frame
			// this drops the enemy about 0.157 units, and because nothing accumulates, the fall
			// speed stays constant.
			_enemymovement = Vector3.zero;
			_enemymovement.y -= 9.8f * Time.deltaTime;
			_character.Move(_enemymovement);
		}

		// 进入死亡状态
		if (_hitPoint <= 0.0f && _enemyState != EnemyStatic.EState.DIE) {
			// 设置目标位null
			_player._target = null;
			// 恢复计时器
			_skill1Counter = 6.0f;
			// All timers go back to their starting values before DIE. The state test above lets
			// this run only once, on the frame hit points first reach zero.
			_skill2Counter = 16.0f;
			_skill3Counter = 6.0f;
			_skill4Counter = 10.0f;
			_skill5Counter = 6.0f;
			_laughTime = 7.0f;
			ChangeState( EnemyStatic.EState.DIE, ACTION_DIE );
		}

		// 计时器是否倒数
		if (_timeCounter > 0.0f) {
			_timeCounter -= Time.deltaTime;
		} else {
			// Once the base-class _timeCounter runs out, this flag latches true and IDLE starts
			// making decisions. Nothing here sets it back to false.
			_isCounterDown = true;
		}

		// 技能1累计
		if (_skill1Counter > 0.0f) {
			// Each timer stops decreasing as soon as it is no longer positive, so it settles just
			// below zero. That satisfies the "< 0.0f" readiness checks below.
			_skill1Counter -= Time.deltaTime;
		}

		// skill2_回复HP累计
		if (_skill2Counter > 0.0f) {
			_skill2Counter -= Time.deltaTime;
		}

		// skill3_火球计时器
		if (_skill3Counter > 0.0f) {
			_skill3Counter -= Time.deltaTime;
		}

		// skill4_恶毒气计时器
		if (_skill4Counter > 0.0f) {
			_skill4Counter -= Time.deltaTime;
		}

		// skill5_火焰喷射计时器
		if (_skill5Counter > 0.0f) {
			_skill5Counter -= Time.deltaTime;
		}

		if (_laughTime > 0.0f) {
			_laughTime -= Time.deltaTime;
		}

		// 毒爷首的状态
		switch (_enemyState) {
		case EnemyStatic.EState.BIRTH:
			// BIRTH waits for the "birth" clip to finish, then points the camera follow script at
			// the player. If no object named CameraPivot exists, Find returns null and the next
			// line throws.
			if (AniIsPlaying ("birth") == false) {
				// 设置摄像机的跟随脚本中的对象
				GameObject cameraPivot = GameObject.Find ("CameraPivot");
				cameraPivot.GetComponent<FollowTransform> ().targetTransform = _player.ThisTransform;
				// 进入站立状态
				ChangeState( EnemyStatic.EState.IDLE, ACTION_IDLE );
			}
			break;
		case EnemyStatic.EState.IDLE:
			// 计时器倒数计时
			if (_isCounterDown) {
				Vector3 dis = playerTransorm.position - ThisTransform.position;
				// Height is ignored. With the player at (3,5,4) and the enemy at the origin, the
				// distance is 5, not about 7.07.
				dis.y = 0.0f;
				// 面对的主角
				if(dis.magnitude <= _idleDistance && _player.HitPoint > 0.0f){
					if(_myType == EnemyStatic.EnemyType.BOSS){
						if(_myOtherType == EnemyStatic.EnemyOtherType.ONE){
							// 技能1_冲击
							if (_skill1Counter < 0.0f && dis.magnitude <= _skillDistance && _hitPoint < _hitPointMax / 2.0f) {
								// 释放技能
								_enemyAction = ACTION_SKILL1_01;
								_skill1Counter = 6.0f;
								ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
								return;
							}
							
							// 技能4_毒雾球
							if (_skill4Counter < 0.0f && dis.magnitude <= _skillDistance) {
								// 释放技能
								_enemyAction = ACTION_SKILL4_01;
								_skill4Counter = 6.0f;
								ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
								return;
							}
						}else if(_myOtherType == EnemyStatic.EnemyOtherType.THREE){
							// 技能5_火焰喷射
							if (_skill5Counter < 0.0f && dis.magnitude <= _skillDistance) {
								// 释放技能
								_enemyAction = ACTION_SKILL5_01;
								_skill5Counter = 6.0f;
								ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
								return;
							}
							
							// 技能3
							if (_skill3Counter < 0.0f && dis.magnitude <= 3.0f) {
								// 释放技能
								_enemyAction = ACTION_SKILL3_01;
								_skill3Counter = 6.0f;
								ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
								// 火球对象出现
								huoqiua = Instantiate(huoqiu, penshePos.position, penshePos.rotation) as GameObject;
								Sword[] swords = huoqiua.GetComponentsInChildren<Sword>();
								for(int i = 0; i < swords.Length; i++){
									swords[i]._attackerOwner = this;
								}
								huoqiua.transform.parent = penshePos;
								Destroy(huoqiua, 3.0f);
								return;
							}
						}
						
						// 在周围闲着没有干什么的时候 仰天大笑
						if(_laughTime < 0.0f){
							_enemyAction = ACTION_LAUGH;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							_laughTime = 7.0f;
							return;
						}
						
					}else if(_myType == EnemyStatic.EnemyType.JUNIOR){
						// 产生大招技能
						if (_myOtherType == EnemyStatic.EnemyOtherType.ONE && _skill1Counter < 0.0f && dis.magnitude <= _skillDistance) {
							// 释放技能
							_enemyAction = ACTION_SKILL1_01;
							_skill1Counter = 6.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							return;
						}
						
					}else if(_myType == EnemyStatic.EnemyType.GENERAL){
						// GENERAL ONE uses a longer skill1 cooldown of 10 s, compared with 6 s for
						// BOSS and JUNIOR.
						if(_myOtherType == EnemyStatic.EnemyOtherType.ONE){
							// 产生大招技能
							if (_skill1Counter < 0.0f && dis.magnitude <= _skillDistance) {
								// 释放技能
								_enemyAction = ACTION_SKILL1_01;
								_skill1Counter = 10.0f;
								ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
								return;
							}
						}else if(_myOtherType == EnemyStatic.EnemyOtherType.THREE){
							// 产生大招技能
							if (_skill3Counter < 0.0f && dis.magnitude <= 3.0f) {
								// 释放技能
								_enemyAction = ACTION_SKILL3_01;
								_skill3Counter = 6.0f;
								ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
								// 火球对象出现
								huoqiua = Instantiate(huoqiu, penshePos.position, penshePos.rotation) as GameObject;
								Sword[] swords = huoqiua.GetComponentsInChildren<Sword>();
								for(int i = 0; i < swords.Length; i++){
									swords[i]._attackerOwner = this;
								}
								huoqiua.transform.parent = penshePos;
								Destroy(huoqiua, 3.0f);
								return;
							}
						}
					}
					
					// 产生技能2
					if (_skill2Counter < 0.0f && _myOtherType == EnemyStatic.EnemyOtherType.TWO) {
						// 释放技能
						_enemyAction = ACTION_SKILL2_01;
						_skill2Counter = 16.0f;
						ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
						
						// 技能召唤出一个 回复血量的道具 给大boss回血
						GameObject huixuea = Instantiate(huixue, huixueshifa.position, Quaternion.identity) as GameObject;
						huixuea.transform.parent = huixueshifa;
						Destroy(huixuea, 3.0f);
						
						// 查找大boss
						booss = GameObject.Find("huangyuanjushou(Clone)");
						// The lookup is by a fixed object name. If the object is found, a target
						// effect is spawned on it for 2 s, 16000 is added to its hit points
						// through the HitPoint property, and this enemy turns to face it. If no
						// object has that name, only the local effect plays. A found object with
						// no EnemyController would throw on the addition.
						if(booss){
							// 再为大boss生成一个技能的目标对象
							GameObject huixuetargt = Instantiate(huixueTarget, booss.transform.position, booss.transform.rotation) as GameObject;
							Destroy(huixuetargt, 2.0f);
							EnemyController bossController = booss.GetComponent<EnemyController>();
							bossController.HitPoint += 16000.0f;
							ThisTransform.forward = (booss.transform.position - ThisTransform.position).normalized;
						}
						
						return;
					}
					
					
					// 产生大招技能
					if (_skill1Counter < 0.0f && dis.magnitude <= _skillDistance && _myOtherType == EnemyStatic.EnemyOtherType.TWO) {
						// 释放技能
						_enemyAction = ACTION_SKILL1_01;
						_skill1Counter = 12.0f;
						ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
						return;
					}
					
					
					// 跑
					if (dis.magnitude > 1.4f) {
						ChangeState( EnemyStatic.EState.RUN, ACTION_RUN );
                    }
				}
			}
			break;
			
		case EnemyStatic.EState.RUN:
			// 自动寻路
			man.SetDestination (playerTransorm.position);
			Vector3 distance = playerTransorm.position - ThisTransform.position;
			distance.y = 0.0f;
			
			// RUN repeats IDLE's skill choices with the same cooldowns and priorities, but without
			// waiting on _isCounterDown. If the player moves beyond _idleDistance, the enemy keeps
			// running without choosing anything.
			if(distance.magnitude <= _idleDistance && _player.HitPoint > 0.0f){
				if(_myType == EnemyStatic.EnemyType.BOSS){
					if(_myOtherType == EnemyStatic.EnemyOtherType.ONE){
						// 技能1_冲击
						if (_skill1Counter < 0.0f && distance.magnitude <= _skillDistance && _hitPoint < _hitPointMax / 2.0f) {
							// 释放技能
							_enemyAction = ACTION_SKILL1_01;
							_skill1Counter = 6.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							return;
						}
						
						// 技能4_毒雾球
						if (_skill4Counter < 0.0f && distance.magnitude <= _skillDistance) {
							// 释放技能
							_enemyAction = ACTION_SKILL4_01;
							_skill4Counter = 6.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							return;
						}
					}else if(_myOtherType == EnemyStatic.EnemyOtherType.THREE){
						// 技能5_火焰喷射
						if (_skill5Counter < 0.0f && distance.magnitude <= _skillDistance) {
							// 释放技能
							_enemyAction = ACTION_SKILL5_01;
							_skill5Counter = 6.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							return;
						}
						
						// 技能3
						if (_skill3Counter < 0.0f && distance.magnitude <= 3.0f) {
							// 释放技能
							_enemyAction = ACTION_SKILL3_01;
							_skill3Counter = 6.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							// 火球对象出现
							huoqiua = Instantiate(huoqiu, penshePos.position, penshePos.rotation) as GameObject;
							Sword[] swords = huoqiua.GetComponentsInChildren<Sword>();
							for(int i = 0; i < swords.Length; i++){
								swords[i]._attackerOwner = this;
							}
							huoqiua.transform.parent = penshePos;
							Destroy(huoqiua, 3.0f);
							return;
						}
					}
					
					// 在周围闲着没有干什么的时候 仰天大笑
					if(_laughTime < 0.0f){
						_enemyAction = ACTION_LAUGH;
						ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
						_laughTime = 7.0f;
						return;
					}
					
				}else if(_myType == EnemyStatic.EnemyType.JUNIOR){
					// 产生大招技能
					if (_myOtherType == EnemyStatic.EnemyOtherType.ONE && _skill1Counter < 0.0f && distance.magnitude <= _skillDistance) {
						// 释放技能
						_enemyAction = ACTION_SKILL1_01;
						_skill1Counter = 6.0f;
						ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
						return;
					}
				}else if(_myType == EnemyStatic.EnemyType.GENERAL){
					if(_myOtherType == EnemyStatic.EnemyOtherType.ONE){
						// 产生大招技能
						if (_skill1Counter < 0.0f && distance.magnitude <= _skillDistance) {
							// 释放技能
							_enemyAction = ACTION_SKILL1_01;
							_skill1Counter = 10.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							return;
						}
					}else if(_myOtherType == EnemyStatic.EnemyOtherType.THREE){
						// 产生大招技能
						if (_skill3Counter < 0.0f && distance.magnitude <= 3.0f) {
							// 释放技能
							_enemyAction = ACTION_SKILL3_01;
							_skill3Counter = 6.0f;
							ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
							// 火球对象出现
							huoqiua = Instantiate(huoqiu, penshePos.position, penshePos.rotation) as GameObject;
							Sword[] swords = huoqiua.GetComponentsInChildren<Sword>();
							for(int i = 0; i < swords.Length; i++){
								swords[i]._attackerOwner = this;
							}
							huoqiua.transform.parent = penshePos;
							Destroy(huoqiua, 3.0f);
							return;
						}
					}
				}
				
				// 产生技能2
				if (_skill2Counter < 0.0f && _myOtherType == EnemyStatic.EnemyOtherType.TWO) {
					// 释放技能
					_enemyAction = ACTION_SKILL2_01;
					_skill2Counter = 16.0f;
					ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
					
					// 技能召唤出一个 回复血量的道具 给大boss回血
					GameObject yanwu = Instantiate(huixue, huixueshifa.position, Quaternion.identity) as GameObject;
					yanwu.transform.parent = huixueshifa;
					Destroy(yanwu, 3.0f);
					
					// 查找大boss
					booss = GameObject.Find("huangyuanjushou(Clone)");
					if(booss){
						// 再为大boss生成一个技能的目标对象
						GameObject huixuetargt = Instantiate(huixueTarget, booss.transform.position, booss.transform.rotation) as GameObject;
						Destroy(huixuetargt, 2.0f);
						EnemyController bossController = booss.GetComponent<EnemyController>();
						// This is the same 16000 addition as in IDLE, written out in full.
						bossController.HitPoint = bossController.HitPoint + 16000.0f;
						ThisTransform.forward = (booss.transform.position - ThisTransform.position).normalized;
					}
					
					return;
				}
				
				
				// 产生大招技能
				if (_skill1Counter < 0.0f && distance.magnitude <= _skillDistance && _myOtherType == EnemyStatic.EnemyOtherType.TWO) {
					// 释放技能
					_enemyAction = ACTION_SKILL1_01;
					_skill1Counter = 12.0f;
					ChangeState( EnemyStatic.EState.SKILL, _enemyAction);
					return;
				}
				
				
				// 站立待机状态
				if (distance.magnitude < 1.4f) {
					ChangeState( EnemyStatic.EState.IDLE, ACTION_IDLE );
                }
			}
			
			break;
			
		case EnemyStatic.EState.HURT:
			// HURT lasts only as long as the hurt clip, then returns to IDLE.
			if (AniIsPlaying (ACTION_HURT) == false) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
			
		case EnemyStatic.EState.KNOCK_BACK:
			_enemymovement = -ThisTransform.forward;
			_enemymovement.y = 0.0f;
			_enemymovement.Normalize();
			// The push back is how much |_offset.localPosition.z| grew since the last frame,
			// divided by _knockbackXISHU. For example, 0.5 now and 0.3 before with a divisor of 2
			// gives 0.1 units. Shrinking is clamped to 0 so the enemy never moves forward.
			float distanceKnock = Mathf.Abs( _offset.localPosition.z ) - _offsetDistance;
			if (distanceKnock < 0.0f) {
				distanceKnock = 0.0f;
			}
			_enemymovement *= distanceKnock / _knockbackXISHU;
			// Storing the current depth means the next frame measures only the new growth, not the
			// total.
			_offsetDistance = Mathf.Abs( _offset.localPosition.z );
			_character.Move (_enemymovement);
			
			// 防止火球的残留显示出来
			if(huoqiua != null){
				// The fireball is hidden rather than destroyed; its 3 s Destroy still runs.
				huoqiua.SetActive(false);
			}
			
			if (AniIsPlaying (ACTION_KNOCK) == false) {
				// 回到 站立待机的状态
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
			
		case EnemyStatic.EState.SKILL:
			_enemymovement = ThisTransform.forward;
			_enemymovement.y = 0.0f;
			_enemymovement.Normalize();
			// The same growth measurement as knock back drives forward movement during skills, but
			// without the divisor.
			float skillbackOff = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
			if (skillbackOff < 0.0f) {
				skillbackOff = 0.0f;
			}
			_enemymovement *= skillbackOff;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			_character.Move ( _enemymovement );
			
			// 判断技能释放的是怎么样的状态
			if(AniIsPlaying(_enemyAction) == false){
				// 进行动作的判断 显示动画表现出 _技能的施展
				if(_enemyAction == ACTION_SKILL1_01){
					// 在技能中实例话出一个扫过动画的物体
					if(_myType == EnemyStatic.EnemyType.BOSS || _myOtherType == EnemyStatic.EnemyOtherType.TWO){
						GameObject duya = Instantiate(duye, penshePos.position, penshePos.rotation) as GameObject;
					}else if(_myType == EnemyStatic.EnemyType.GENERAL || _myType == EnemyStatic.EnemyType.JUNIOR){
						GameObject diweizi  = Instantiate(danfazidan, penshePos.position, ThisTransform.rotation) as GameObject;
						Sword swordzidan = diweizi.GetComponentInChildren<Sword>();
						swordzidan._attackerOwner = this;
						swordzidan._damage = 100.0f;
						Destroy(diweizi, 5.0f);
					}
					
					
					// 直接切换状态 就会中断技能的表现 必须执行完他这个动作 在进行切换
					ChangeState( EnemyStatic.EState.SKILL, ACTION_SKILL1_02);
					_enemyAction = ACTION_SKILL1_02;
				}else if(_enemyAction == ACTION_SKILL4_01){
					// 再实例话出一个 随着动画移动的脚本 & 是组动画
					GameObject jiedun = Instantiate(duyeqiu_san, huixueshifa.position, ThisTransform.rotation) as GameObject;
					// Every Sword in the spawned group gets this enemy as owner and 300 damage.
					// The group is destroyed after 5 s.
					Sword[] swords = jiedun.GetComponentsInChildren<Sword>();
					for(int i = 0; i < swords.Length; i++){
						swords[i]._attackerOwner = this;
						swords[i]._damage = 300.0f;
					}
					Destroy(jiedun, 5.0f);
					
					ChangeState( EnemyStatic.EState.SKILL, ACTION_SKILL4_02);
					_enemyAction = ACTION_SKILL4_02;
				}else if(_enemyAction == ACTION_SKILL5_01){
					// 表现出喷射的状态
					GameObject jiedun = Instantiate(huoyanpenquan, ThisTransform.position + 2.0f * ThisTransform.forward, ThisTransform.rotation) as GameObject;
					jiedun.GetComponent<duyeshouhuoyanpenquan>().aw = this;
					Sword[] swords = jiedun.GetComponentsInChildren<Sword>();
					for(int i = 0; i < swords.Length; i++){
						swords[i]._attackerOwner = this;
					}
					Destroy(jiedun, 5.0f);
					
					ChangeState( EnemyStatic.EState.SKILL, ACTION_SKILL5_02);
					_enemyAction = ACTION_SKILL5_02;
				}else{
					// 回到 站立待机的状态
					ChangeState( EnemyStatic.EState.IDLE, ACTION_IDLE);
				}
			}
			
			break;
			
		case EnemyStatic.EState.DIE:
			// The layer check makes this block run once: the first DIE frame moves the enemy to
			// the non-colliding layer, so later frames skip it.
			if(gameObject.layer != EnemyStatic.NONE_COLLIDE_WITH_PLAYER){
				gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
				GameObject penxue = Instantiate(siwangpenxue, penxuepos.position, penxuepos.rotation) as GameObject;
				penxue.transform.parent = penxuepos;
				Destroy(penxue, 8.0f);
				
				// 防止火球的残留显示出来
				if(huoqiua != null){
					huoqiua.SetActive(false);
				}
				
				// BOSS deaths slow time to 0.3 and move the camera onto the dying enemy. Both are
				// undone only when the die clip ends.
				if(_myType == EnemyStatic.EnemyType.BOSS){
					// 进入慢动作
					Time.timeScale = 0.3f;
					// 切换摄像机的跟随对象为 自己
					GameObject cameraPivot = GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform = this.ThisTransform;
				}
			}
			// 死亡动作
			if (AniIsPlaying (ACTION_DIE) == false) {
				if(_myType == EnemyStatic.EnemyType.BOSS){
					// 恢复正常速度
					Time.timeScale = 1.0f;
					// 切换摄像机的跟随对象为 主角
					GameObject cameraPivot = GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform = this._player.ThisTransform;
				}
				
				// Called only after the die clip has finished playing.
				ReturnToPool();
			} 
			break;
		}
		
		// 降低敌人打击表现出来的特效效果
		if (_flashTime > 0.0f) {
			_flashTime -= Time.deltaTime;
			// The flash timer counts down, and when it first reaches zero or below, the hurt
			// material's _Color is set to _flashColor. Later frames skip this because the timer is
			// no longer positive.
			if(_flashTime <= 0.0f){
				_onHurtMaterial.SetColor("_Color", _flashColor);
			}
		}
	}
}
