/*
 * Runs a boss as a per-frame state machine: it applies a gravity step, handles death, counts down
 * a shared timer and six cooldowns, then acts by state. IDLE and RUN take the first ready action
 * from a priority order. That order depends on remaining health (below half, below a fifth) and
 * flat distance to the player. The actions spawn effect prefabs or summon duyeshou through
 * CallDuYeShou. SKILL ends on whichever animation _enemyAction names. DIE slows time and moves the
 * camera for a BOSS before ReturnToPool.
 */
using UnityEngine;
using UnionAssets.FLE;

public class HuangyuanjushouAction : EnemyController {

	private const string ACTION_ATTACK 		= "attack";
	private const string ACTION_SKILL1_01 		= "skill1_01";



	public GameObject duyeshou;
	public GameObject zhuizongqiu;
	public GameObject paoxiao;
	public GameObject zadi;
	public GameObject sanlianzhan;
	public GameObject xuqishou;
	public  Transform xuqipos;
	public  Transform paoxiaoPos;
	private bool hasduyeshou=false;
	private const string ACTION_SKILL2_01 		= "hitground";
	private const string ACTION_SKILL3_01 		= "bark";
	private const string ACTION_SKILL4_01 		= "laugh";//释放毒蜘蛛
	private const string ACTION_SKILL5_01 		= "zhuizongqiu";
	private const string ACTION_LAUGH 		= "laugh";

	/// <summary>
	/// Counts duyeshou summoned by CallDuYeShou; the under-half branch summons only at 0, the
	/// under-a-fifth branch up to 4.
	/// </summary>
	private int duyeshouCount;
	private GameObject _paoxiao;
	private GameObject _zhuizongqiu;

	/// <summary>
	/// Cooldowns in seconds; a skill is ready once its counter drops below zero, so these starting
	/// values also delay first use, e.g. hitground about 12 s after spawn.
	/// </summary>
	private float _skill1Counter=16;	
	private float _skill2Counter=12;	
	private float _skill3Counter=11;	
	private float _skill4Counter=10;	
	private float _skill5Counter=19;

	private float _laughTime=7;
	// Update is called once per frame
	void Update () {
		// While airborne the boss moves down 9.8 × deltaTime each frame, a constant step, since
		// _enemymovement is rebuilt from zero.
		if (!_character.isGrounded) {
			_enemymovement = Vector3.zero;
			_enemymovement.y += -9.8f*Time.deltaTime;
			_character.Move(_enemymovement);
		}
		if (_hitPoint <= 0 && _enemyState != EnemyStatic.EState.DIE) {
			_player._target = null;
			hasduyeshou = false;
			duyeshouCount = 0;
			// Cooldowns are put back to their field starting values before DIE is entered.
			_skill1Counter=16;	
			_skill2Counter=12;	
			_skill3Counter=11;	
			_skill4Counter=10;	
			_skill5Counter=19;	
			
			_laughTime=7;
			ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
		}
		if (_timeCounter > 0) {
			_timeCounter -= Time.deltaTime;
		} else {
			_isCounterDown = true;
		}
		// Counters stop decreasing at or below zero, so they sit just under zero until a skill
		// resets them.
		if (_skill1Counter>0) {
			_skill1Counter -=Time.deltaTime;
		}
		if (_skill2Counter>0) {
			_skill2Counter -=Time.deltaTime;
		}
		if (_skill3Counter>0) {
			_skill3Counter -=Time.deltaTime;
		}
		if (_skill4Counter>0) {
			_skill4Counter -=Time.deltaTime;
		}
		if (_skill5Counter>0) {
			_skill5Counter -=Time.deltaTime;
		}
		if (_laughTime>0) {
			_laughTime -=Time.deltaTime;
		}
		switch (_enemyState) {
		case EnemyStatic.EState.BIRTH: 
			if (!AniIsPlaying(ACTION_BIRTH)) {
				// When the birth animation ends, the CameraPivot's FollowTransform is pointed at
				// the player.
				GameObject obj = GameObject.Find("CameraPivot");
				obj.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.IDLE:
			if (_isCounterDown) {
				Vector3 v0 = playerTransorm.position - ThisTransform.position;
				v0.y = 0;
				if (v0.magnitude <= _idleDistance && _player.HitPoint>0) {
					
					// Below half health: summon duyeshou if none yet, else bark within
					// _skillDistance, else zhuizongqiu on a 15 s cooldown, each returning at once.
					// At half or more only the else branch applies: zhuizongqiu on a 30 s
					// cooldown.
					if (_hitPoint<_hitPointMax*0.5f) {
					
						if (_skill4Counter<0 && duyeshouCount==0) {
							CallDuYeShou();
							return;
						}
	
						
						
						if (_skill3Counter<0 && v0.magnitude <= _skillDistance) {
							_enemyAction = ACTION_SKILL3_01;
							_skill3Counter=10;
							//技能
							ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
							//实现呯的技能
							GameObject paoxiaoClone = _paoxiao =(GameObject)Instantiate(paoxiao,paoxiaoPos.position,paoxiaoPos.rotation);
							//找到子物体 Sword
							Sword[] swords = paoxiaoClone.GetComponentsInChildren<Sword>();
							// The bark clone's Sword children deal 300 as this enemy's hits; the
							// clone follows paoxiaoPos and is kept in _paoxiao so DIE can hide it.
							for (int i=0;i<swords.Length;i++) {
								swords[i]._attackerOwner = this;
								swords[i].Damage = 300;
							}
							paoxiaoClone.transform.parent = paoxiaoPos;
							Destroy(paoxiaoClone,5.0f);
							
							return;

						}
						
						if (_skill5Counter<0 ) {
							_enemyAction = ACTION_SKILL5_01;
							_skill5Counter=15;
							//技能
							ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
							// Spawned 2 up and 2 along world z from the boss, unparented, and kept
							// so DIE can hide it.
							_zhuizongqiu =(GameObject)Instantiate(zhuizongqiu,ThisTransform.position +new Vector3(0,2,2) ,Quaternion.identity);
							return;
						}




					}else
					if (_skill5Counter<0 ) {
						_enemyAction = ACTION_SKILL5_01;
						_skill5Counter=30;
						//技能
						ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
						_zhuizongqiu =(GameObject)Instantiate(zhuizongqiu,ThisTransform.position +new Vector3(0,2,2) ,Quaternion.identity);
						return;
					}
					
					// Below a fifth of health, up to 4 duyeshou come 5 s apart, as the 5 here
					// replaces the 30 CallDuYeShou sets. There is no return, so a later branch
					// this frame can still change state and action.
					if (_hitPoint<_hitPointMax*0.2f&& duyeshouCount<4 && _skill4Counter<0) {
						CallDuYeShou();
						_skill4Counter=5;
					}
					if (_skill2Counter<0 && v0.magnitude <= _skillDistance) {
						_enemyAction = ACTION_SKILL2_01;
						_skill2Counter=12;
						//技能
						ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
						//实现台阶的技能
						GameObject zadiClone =(GameObject) Instantiate(zadi,ThisTransform.position,ThisTransform.rotation);
						// hitground leaves zadi at the boss for 4.5 s and xuqishou following
						// xuqipos for 2.5 s.
						Destroy(zadiClone,4.5f);
						GameObject xuqishouClone = (GameObject)Instantiate(xuqishou,xuqipos.position,Quaternion.identity);
						xuqishouClone.transform.parent = xuqipos;
						Destroy(xuqishouClone,2.5f);						
						return;
						
					}
					
					if (_skill1Counter<0 && v0.magnitude <= _skillDistance) {

						_enemyAction = ACTION_SKILL1_01;
						_skill1Counter = 16;//t特效时长+动作时长-1 技能冷却时间
						// Parented with zeroed local position and rotation, so the effect tracks
						// the boss for its 7 s life.
						GameObject sanlianzhanClone =(GameObject)Instantiate(sanlianzhan,Vector3.zero,Quaternion.identity);
						sanlianzhanClone.transform.parent = ThisTransform;
						sanlianzhanClone.transform.localPosition = Vector3.zero;
						sanlianzhanClone.transform.localRotation = Quaternion.identity;
						Destroy(sanlianzhanClone,7);
						ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
						return;
					}
					
					// With nothing else ready, laugh plays every 7 s as a SKILL.
					if (_laughTime<0) {
						_enemyAction = ACTION_LAUGH;
						_laughTime = 7;//冷却时间
						ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
						return;
					}
					
					if (v0.magnitude > _attackDistance) {
						ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
					} else {
						//攻击
						ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
					}
				}
			}
			break;
		case EnemyStatic.EState.RUN:
			man.SetDestination(playerTransorm.position);
			Vector3 v1 = playerTransorm.position - ThisTransform.position;
			v1.y = 0;
			// RUN checks the same priorities with v1 but never restarts RUN; it leaves only by a
			// skill or by coming within _attackDistance. Outside _idleDistance, or with the
			// player's HitPoint at 0 or less, it keeps chasing.
			if (v1.magnitude <= _idleDistance && _player.HitPoint>0) {
				if (_hitPoint<_hitPointMax*0.5f) {
					if (_skill4Counter<0 && duyeshouCount==0) {
						CallDuYeShou();
						return;
					}
					
					if (_skill3Counter<0 && v1.magnitude <= _skillDistance) {
						_enemyAction = ACTION_SKILL3_01;
						_skill3Counter=10;
						//技能
						ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
						//实现呯的技能
						GameObject paoxiaoClone = _paoxiao =(GameObject)Instantiate(paoxiao,paoxiaoPos.position,paoxiaoPos.rotation);
						//找到子物体 Sword
						Sword[] swords = paoxiaoClone.GetComponentsInChildren<Sword>();
						for (int i=0;i<swords.Length;i++) {
							swords[i]._attackerOwner = this;
							swords[i].Damage = 300; //根据动作进行确定敌人的伤害
						}
						paoxiaoClone.transform.parent = paoxiaoPos;
						Destroy(paoxiaoClone,5.0f);
						
						return;
						
					}
					
					if (_skill5Counter<0 ) {
						_enemyAction = ACTION_SKILL5_01;
						_skill5Counter=15;
						//技能
						ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
						_zhuizongqiu =(GameObject)Instantiate(zhuizongqiu,ThisTransform.position +new Vector3(0,2,2) ,Quaternion.identity);
						return;
					}
					
				}else
				if (_skill5Counter<0 ) {
					_enemyAction = ACTION_SKILL5_01;
					_skill5Counter=30;
					//技能
					ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
					_zhuizongqiu =(GameObject)Instantiate(zhuizongqiu,ThisTransform.position +new Vector3(0,2,2) ,Quaternion.identity);
					return;
				}
				
				if (_hitPoint<_hitPointMax*0.2f&& duyeshouCount<4 && _skill4Counter<0) {
					CallDuYeShou();
					_skill4Counter=5;
				}
				if (_skill2Counter<0 && v1.magnitude <= _skillDistance) {
					_enemyAction = ACTION_SKILL2_01;
					_skill2Counter=12;
					//技能
					ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
					//实现台阶的技能
					GameObject zadiClone =(GameObject) Instantiate(zadi,ThisTransform.position,ThisTransform.rotation);
					Destroy(zadiClone,4.5f);
					GameObject xuqishouClone = (GameObject)Instantiate(xuqishou,xuqipos.position,Quaternion.identity);
					xuqishouClone.transform.parent = xuqipos;
					Destroy(xuqishouClone,2.5f);						
					return;
					
				}
				
				if (_skill1Counter<0 && v1.magnitude <= _skillDistance) {
					_enemyAction = ACTION_SKILL1_01;
					_skill1Counter = 16;//t特效时长+动作时长-1 技能冷却时间
					GameObject sanlianzhanClone =(GameObject)Instantiate(sanlianzhan,Vector3.zero,Quaternion.identity);
					sanlianzhanClone.transform.parent = ThisTransform;
					sanlianzhanClone.transform.localPosition = Vector3.zero;
					sanlianzhanClone.transform.localRotation = Quaternion.identity;
					Destroy(sanlianzhanClone,7);
					ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
					return;
				}
				
				if (_laughTime<0) {
					_enemyAction = ACTION_LAUGH;
					_laughTime = 7;//冷却时间
					ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
					return;
				}

				if (v1.magnitude <= _attackDistance) {
					ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
				}

			}
			break;
		case EnemyStatic.EState.HURT:
			if (!AniIsPlaying(ACTION_HURT)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.KNOCK_BACK:
			_enemymovement = -ThisTransform.forward;
			_enemymovement.y = 0;
			_enemymovement.Normalize();
			float tempdistance = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
			if (tempdistance<0) {
				tempdistance = 0;
			}
			// Backward motion is the growth of |_offset.localPosition.z| since last frame over
			// _knockbackXISHU, never negative; e.g. z from 0.4 to 1.0 with _knockbackXISHU 3 moves
			// 0.2.
			_enemymovement *= tempdistance/_knockbackXISHU;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			_character.Move(_enemymovement);
			if (!AniIsPlaying(ACTION_KNOCK)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.SKILL:
			
			_enemymovement = ThisTransform.forward;
			_enemymovement.y = 0;
			_enemymovement.Normalize();
			float tempdistance1 = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
			if (tempdistance1<0) {
				tempdistance1 = 0;
			}
			_enemymovement *= tempdistance1;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			_character.Move(_enemymovement);
			// Waits on _enemyAction, since SKILL may play skill1_01, hitground, bark, laugh or
			// zhuizongqiu.
			if (!AniIsPlaying(_enemyAction)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.ATTACK:
			if (!AniIsPlaying(ACTION_ATTACK)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.DIE:
			// The layer acts as a run-once flag. The first DIE frame hides _paoxiao and
			// _zhuizongqiu if still present and changes layer. For a BOSS it also slows time to
			// 0.3 and aims the camera at this enemy.
			if (gameObject.layer != EnemyStatic.NONE_COLLIDE_WITH_PLAYER) {
				if (_paoxiao) _paoxiao.SetActive(false);
				if (_zhuizongqiu) _zhuizongqiu.SetActive(false);
				gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
				if (_myType==EnemyStatic.EnemyType.BOSS) {
					Time.timeScale =0.3f;
					GameObject obj = GameObject.Find("CameraPivot");
					obj.GetComponent<FollowTransform>().targetTransform = ThisTransform;
				}
			}

			if (!AniIsPlaying(ACTION_DIE)) {
				// After the die animation, a BOSS restores time scale 1 and the camera on the
				// player before ReturnToPool.
				if (_myType==EnemyStatic.EnemyType.BOSS) {
					Time.timeScale =1f;
				
					GameObject obj = GameObject.Find("CameraPivot");
					obj.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
				}
				ReturnToPool();
			}
			break;
		}
		// When _flashTime runs out, the material's _Color is set back to _flashColor.
		if (_flashTime > 0) {
			_flashTime -= Time.deltaTime;
			if (_flashTime <= 0) {
				_onHurtMaterial.SetColor("_Color", _flashColor);
			}
		} 
	}
	/// <summary>
	/// Plays laugh as a SKILL and spawns duyeshou 2 ahead and 1 up at double scale. It makes it a
	/// NORMAL enemy with 100000 hit points, 1000 idle range and 115 damage. It then counts it in
	/// the scene and in duyeshouCount, with a 30 s cooldown.
	/// </summary>
	private void CallDuYeShou(){
		_enemyAction = ACTION_SKILL4_01;
		_skill4Counter =30;
		ChangeState(EnemyStatic.EState.SKILL, _enemyAction);
		GameObject _enemyobj = (GameObject)Instantiate(duyeshou,ThisTransform.position +2*ThisTransform.forward +ThisTransform.up,Quaternion.identity);
		_enemyobj.transform.localScale = new Vector3(2,2,2);
		EnemyController character = _enemyobj.GetComponent<EnemyController>();
		character._myType = EnemyStatic.EnemyType.NORMAL;
		character._myOtherType = EnemyStatic.EnemyOtherType.TWO;
		character._idleDistance = 1000;
		character._hitPoint =character._hitPointMax = 100000;
		character.damage = 115;
		sceneManager._curentEnemyCount++;
		duyeshouCount++;
	}
}
