/*
*爆走兽;
**/
using UnityEngine;

/// <summary>
/// Drives this enemy frame by frame. Update applies gravity, counts down the cooldowns, then
/// switches on _enemyState. The state picks a skill from cooldowns, health fraction and distance,
/// and chains animation phases through ChangeState and AniIsPlaying.
/// </summary>
public class BaozoushouAction : EnemyController
{
	//enemy 的动作
	private const string ACTION_ATTACK = "attack";
	/// <summary>
	/// These names are passed to ChangeState and AniIsPlaying as animation names, and _enemyAction
	/// is compared against them to decide the next phase.
	/// </summary>
	private const string ACTION_SKILL1_01 = "skill1_01";
	private const string ACTION_SKILL2_01 = "skill2_01";
	private const string ACTION_SKILL3_01 = "skill3_01";
	private const string ACTION_SKILL4_01 = "skill4_01";//剑速弹1-4段第一段
	/// <summary>
	/// Phases 02 to 04 are reached only by the chaining in the SKILL state. Phases 01, 02 and 03
	/// each spawn one jiansudan_bullt when they finish, so a full chain fires three.
	/// </summary>
	private const string ACTION_SKILL4_02 = "skill4_02";
	private const string ACTION_SKILL4_03 = "skill4_03";
	private const string ACTION_SKILL4_04 = "skill4_04";
	private const string ACTION_LAUGH = "laugh";
	
	public GameObject baozoushousanlianzhan;//爆走兽三连斩特效
	public Transform jiansudan;//剑速弹发射位置
	public Transform guangzhu;
	public GameObject jiansudan_bullt;//剑速弹粒子特效
	public GameObject guangzhu_bullt;//光柱体
	
	/// <summary>
	/// Skill cooldowns in seconds, counted down in Update. A skill is ready once its counter is
	/// below zero. The same starting values are written back on death.
	/// </summary>
	private float _skill1Counter = 12f;
	private float _skill2Counter = 3f;
	private float _skill3Counter = 16f;
	private float _skill4Counter = 10f;
	private float _laughTime = 8f;

	// Update is called once per frame
	void Update ()
	{
		// Gravity is a fixed downward step of 9.8*deltaTime each airborne frame and does not
		// accelerate; at 60 fps that is about 0.16 units per frame.
		if(!_character.isGrounded)
		{
			_enemymovement = Vector3.zero;
			_enemymovement.y -= 9.8f*Time.deltaTime;
			_character.Move(_enemymovement);
		}
		// The state check makes this run only once. It clears the player's target and restores the
		// starting cooldowns. The switch below then already runs the DIE case in this same frame.
		if(_hitPoint<=0 && _enemyState != EnemyStatic.EState.DIE)
		{
			_player._target = null;
			_skill1Counter = 12f;
			_skill2Counter = 3f;
			_skill3Counter = 16f;
			_skill4Counter = 10f;
			_laughTime = 8f;
			ChangeState(EnemyStatic.EState.DIE,ACTION_DIE);
		}
		//Timer
		if(_timeCounter>0)
		{
			_timeCounter-= Time.deltaTime;
		}
		else
		{
			_isCounterDown = true;
		}
		// Counters stop decreasing once at or below zero, so they settle slightly negative (e.g.
		// 0.01 - 0.016 = -0.006), which is what the strict "< 0f" checks need.
		if(_skill1Counter>0)
		{
			_skill1Counter-= Time.deltaTime;
		}
		if(_skill2Counter>0)
		{
			_skill2Counter-= Time.deltaTime;
		}
		if(_skill3Counter>0)
		{
			_skill3Counter-= Time.deltaTime;
		}
		if(_skill4Counter>0)
		{
			_skill4Counter-= Time.deltaTime;
		}
		if(_laughTime>0)
		{
			_laughTime-= Time.deltaTime;
		}
		switch(_enemyState)
		{
		case EnemyStatic.EState.BIRTH:
			// guangzhu_bullt is kept active for every frame of BIRTH. It is switched off again in
			// DIE.
			guangzhu_bullt.SetActive(true);
			// When the birth animation ends, the camera pivot found by name is pointed back at the
			// player, then the enemy goes idle.
			if(!AniIsPlaying("birth"))
			{
				GameObject cameraPivot = GameObject.Find("CameraPivot");
				cameraPivot.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
				ChangeState(EnemyStatic.EState.IDLE,"idle");
			}
			break;
		case EnemyStatic.EState.IDLE:
			//发送计时状态
			if(_isCounterDown)
			{
				//距离 
				Vector3 distanceVec = playerTransorm.position - ThisTransform.position;
				// Zeroing y measures only horizontal distance, so a height difference does not
				// keep the enemy out of range.
				distanceVec.y = 0f;
				// Out of _idleDistance, or with the player dead, the enemy simply stays in IDLE.
				if(distanceVec.magnitude<=_idleDistance && _player.HitPoint > 0f)
				{
					//处理技能
					if(_myType==EnemyStatic.EnemyType.BOSS)
					{
						// Type ONE priority: skill4, then skill3, both only below half health,
						// then skill1 inside _skillDistance. The first match starts and returns,
						// which skips the rest of Update for that frame, including the flash
						// timer. Example: max 1000 and hp 400, so skill4 fires if ready, otherwise
						// skill3.
						if(_myOtherType==EnemyStatic.EnemyOtherType.ONE)
						{
							//Boss血量1/2以下
							if(_skill4Counter < 0f && _hitPoint<_hitPointMax/2f)
							{
								_enemyAction = ACTION_SKILL4_01;
								_skill4Counter = 10f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								return;
							}
							else if(_skill3Counter < 0f && _hitPoint<_hitPointMax/2f)
							{
								_enemyAction = ACTION_SKILL3_01;
								_skill3Counter = 16f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								// The clone is parented to guangzhu so it follows that point, and
								// it is removed after 8 seconds.
								GameObject guangzhu_bullt_Clone = Instantiate(guangzhu_bullt,
									guangzhu.position,
									guangzhu.rotation) as GameObject;
								// GetComponentInChildren lets the Sword sit on a child of the
								// clone. It is given this enemy as owner and its damage value.
								Sword swordScript = guangzhu_bullt_Clone.GetComponentInChildren<Sword>();
								swordScript._attackerOwner = this;
								swordScript._damage = damage;
								guangzhu_bullt_Clone.transform.parent = guangzhu;
								Destroy(guangzhu_bullt_Clone,8f);
								return;
							}
							else if(_skill1Counter < 0f && distanceVec.magnitude<=_skillDistance)
							{
								_enemyAction = ACTION_SKILL1_01;
								_skill1Counter = 10f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								GameObject baozoushousanlianzhan_clone = Instantiate(baozoushousanlianzhan,
									ThisTransform.position,
									ThisTransform.rotation) as GameObject;
								// Parenting to ThisTransform makes the effect move with the enemy
								// until it is destroyed after 8 seconds.
								baozoushousanlianzhan_clone.transform.parent = ThisTransform;
								Destroy(baozoushousanlianzhan_clone,8f);
								return;
							}
						}
						else if(_myOtherType==EnemyStatic.EnemyOtherType.TWO)
						{
							//Boss血量1/2以下
							if(_skill3Counter < 0f && _hitPoint<_hitPointMax/2f)
							{
								_enemyAction = ACTION_SKILL3_01;
								_skill3Counter = 16f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								GameObject guangzhu_bullt_Clone = Instantiate(guangzhu_bullt,
									guangzhu.position,
									guangzhu.rotation) as GameObject;
								Sword swordScript = guangzhu_bullt_Clone.GetComponentInChildren<Sword>();
								swordScript._attackerOwner = this;
								swordScript._damage = damage;
								guangzhu_bullt_Clone.transform.parent = guangzhu;
								Destroy(guangzhu_bullt_Clone,8f);
								return;
							}
							else if(_skill4Counter < 0f && _hitPoint<_hitPointMax*0.8f)
							{
								_enemyAction = ACTION_SKILL4_01;
								_skill4Counter = 10f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								return;
							}
							else if(_skill1Counter < 0f && _hitPoint<_hitPointMax*0.8f)
							{
								_enemyAction = ACTION_SKILL1_01;
								_skill1Counter = 12f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								GameObject baozoushousanlianzhan_clone = Instantiate(baozoushousanlianzhan,
									ThisTransform.position,
									ThisTransform.rotation) as GameObject;
								baozoushousanlianzhan_clone.transform.parent = ThisTransform;
								Destroy(baozoushousanlianzhan_clone,8f);
								return;
							}
							else if(_skill2Counter < 0f && distanceVec.magnitude<=_skillDistance)
							{
								_enemyAction = ACTION_SKILL2_01;
								_skill2Counter = 3f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								return;
							}
						}
						// Laugh is the boss fallback when no skill started. It has no health or
						// distance condition.
						if(_laughTime < 0f)
						{
							_enemyAction = ACTION_LAUGH;
							_laughTime = 8f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}
					}
					else if(_myType==EnemyStatic.EnemyType.JUNIOR)
					{
						//Junior技能
						if(_myOtherType==EnemyStatic.EnemyOtherType.ONE)
						{
							// A JUNIOR of type ONE only has skill4, on a 16 second cooldown. Type
							// TWO has no skills.
							if(_skill4Counter < 0f)
							{
								_enemyAction = ACTION_SKILL4_01;
								_skill4Counter = 16f;
								ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
								return;
							}
						}
						else if(_myOtherType==EnemyStatic.EnemyOtherType.TWO)
						{
						}
					}
					//操作逻辑
					if(distanceVec.magnitude>_attackDistance)
					{
						ChangeState(EnemyStatic.EState.RUN,ACTION_RUN);
					}
					else
					{
						ChangeState(EnemyStatic.EState.ATTACK,ACTION_ATTACK);
					}
				}
			}
			break;
		// In RUN, _isCounterDown is not checked and the skill choice is re-run every frame.
		case EnemyStatic.EState.RUN:
			//目的地
			man.SetDestination(playerTransorm.position);
			Vector3 distance = playerTransorm.position-ThisTransform.position;
			distance.y = 0;
			
			if(distance.magnitude <= _idleDistance && _player.HitPoint > 0f)
			{
				//处理技能
				if(_myType==EnemyStatic.EnemyType.BOSS)
				{
					if(_myOtherType==EnemyStatic.EnemyOtherType.ONE)
					{
						//Boss技能
						//Boss血量1/2以下
						if(_skill4Counter < 0f && _hitPoint<_hitPointMax/2f)
						{
							_enemyAction = ACTION_SKILL4_01;
							_skill4Counter = 10f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}
						else if(_skill3Counter < 0f && _hitPoint<_hitPointMax/2f)
						{
							_enemyAction = ACTION_SKILL3_01;
							_skill3Counter = 16f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							GameObject guangzhu_bullt_Clone = Instantiate(guangzhu_bullt,
								guangzhu.position,
								guangzhu.rotation) as GameObject;
							Sword swordScript = guangzhu_bullt_Clone.GetComponentInChildren<Sword>();
							swordScript._attackerOwner = this;
							swordScript._damage = damage;
							guangzhu_bullt_Clone.transform.parent = guangzhu;
							Destroy(guangzhu_bullt_Clone,8f);
							return;
						}
						else if(_skill1Counter < 0f && distance.magnitude<=_skillDistance)
						{
							_enemyAction = ACTION_SKILL1_01;
							_skill1Counter = 10f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							GameObject baozoushousanlianzhan_clone = Instantiate(baozoushousanlianzhan,
								ThisTransform.position,
								ThisTransform.rotation) as GameObject;
							baozoushousanlianzhan_clone.transform.parent = ThisTransform;
							Destroy(baozoushousanlianzhan_clone,8f);
							return;
						}
					}
					else if(_myOtherType==EnemyStatic.EnemyOtherType.TWO)
					{
						//Boss技能
						//Boss血量1/2以下
						if(_skill3Counter < 0f && _hitPoint<_hitPointMax/2f)
						{
							_enemyAction = ACTION_SKILL3_01;
							_skill3Counter = 16f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							GameObject guangzhu_bullt_Clone = Instantiate(guangzhu_bullt,
								guangzhu.position,
								guangzhu.rotation) as GameObject;
							Sword swordScript = guangzhu_bullt_Clone.GetComponentInChildren<Sword>();
							swordScript._attackerOwner = this;
							swordScript._damage = damage;
							guangzhu_bullt_Clone.transform.parent = guangzhu;
							Destroy(guangzhu_bullt_Clone,8f);
							return;
						}
						else if(_skill4Counter < 0f && _hitPoint<_hitPointMax*0.8f)
						{
							_enemyAction = ACTION_SKILL4_01;
							_skill4Counter = 10f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}
						else if(_skill1Counter < 0f && _hitPoint<_hitPointMax*0.8f)
						{
							_enemyAction = ACTION_SKILL1_01;
							_skill1Counter = 12f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							GameObject baozoushousanlianzhan_clone = Instantiate(baozoushousanlianzhan,
								ThisTransform.position,
								ThisTransform.rotation) as GameObject;
							baozoushousanlianzhan_clone.transform.parent = ThisTransform;
							Destroy(baozoushousanlianzhan_clone,8f);
							return;
						}
						else if(_skill2Counter < 0f && distance.magnitude<=_skillDistance)
						{
							_enemyAction = ACTION_SKILL2_01;
							_skill2Counter = 3f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}
					}
					if(_laughTime < 0f)
					{
						_enemyAction = ACTION_LAUGH;
						_laughTime = 8f;
						ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
						return;
					}
				}
				else if(_myType==EnemyStatic.EnemyType.JUNIOR)
				{
					//Junior技能
					if(_myOtherType==EnemyStatic.EnemyOtherType.ONE)
					{
						if(_skill4Counter < 0f)
						{
							_enemyAction = ACTION_SKILL4_01;
							_skill4Counter = 16f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}
					}
					else if(_myOtherType==EnemyStatic.EnemyOtherType.TWO)
					{
					}
				}
				//操作逻辑
				if(distance.magnitude < _attackDistance)
				{
					ChangeState(EnemyStatic.EState.ATTACK,ACTION_ATTACK);//Attack
				}
			}
			break;
		case EnemyStatic.EState.HURT:
			// HURT lasts exactly as long as its animation, then returns to IDLE.
			if(!AniIsPlaying(ACTION_HURT))
			{
				ChangeState(EnemyStatic.EState.IDLE,"idle");
			}
			break;
		case EnemyStatic.EState.KNOCK_BACK:
			//计算移动量
			_enemymovement = -ThisTransform.forward;
			_enemymovement.y = 0;
			_enemymovement.Normalize();
			float dec = Mathf.Abs(_offset.localPosition.z)-_offsetDistance;
			if(dec<0)
			{
				dec = 0;
			}
			_enemymovement *= dec/_knockbackXISHU;
			// Storing the current offset makes the next frame use only its own change.
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			//移动
			_character.Move(_enemymovement);
			if(!AniIsPlaying(ACTION_KNOCK))
			{
				ChangeState(EnemyStatic.EState.IDLE,"idle");
			}
			break;
		case EnemyStatic.EState.SKILL:
			//计算移动量
			_enemymovement = ThisTransform.forward;
			_enemymovement.y= 0;
			_enemymovement.Normalize();
			float speed = Mathf.Abs(_offset.localPosition.z)-_offsetDistance;
			if(speed<0)
			{
				speed = 0;
			}
			_enemymovement *= speed;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			//移动
			_character.Move(_enemymovement);
			//动画
			if(!AniIsPlaying(_enemyAction))
			{
				if(_enemyAction==ACTION_SKILL4_01)
				{
					GameObject jiansudan_bullt_clone = Instantiate(jiansudan_bullt,
						jiansudan.position,
						jiansudan.rotation) as GameObject;
					Sword swordScript = jiansudan_bullt_clone.GetComponentInChildren<Sword>();
					swordScript._attackerOwner = this;
					Destroy(jiansudan_bullt_clone,9f);
					ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL4_02);
					// _enemyAction must be updated with the new phase, or the next frame would
					// test the old animation name and repeat it.
					_enemyAction = ACTION_SKILL4_02;
				}
				else if(_enemyAction==ACTION_SKILL4_02)
				{
					GameObject jiansudan_bullt_clone = Instantiate(jiansudan_bullt,
						jiansudan.position,
						jiansudan.rotation) as GameObject;
					Sword swordScript = jiansudan_bullt_clone.GetComponentInChildren<Sword>();
					swordScript._attackerOwner = this;
					Destroy(jiansudan_bullt_clone,9f);
					ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL4_03);
					_enemyAction = ACTION_SKILL4_03;
				}
				else if(_enemyAction==ACTION_SKILL4_03)
				{
					GameObject jiansudan_bullt_clone = Instantiate(jiansudan_bullt,
						jiansudan.position,
						jiansudan.rotation) as GameObject;
					Sword swordScript = jiansudan_bullt_clone.GetComponentInChildren<Sword>();
					swordScript._attackerOwner = this;
					Destroy(jiansudan_bullt_clone,9f);
					ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL4_04);
					_enemyAction = ACTION_SKILL4_04;
				}
				else
				{
					ChangeState(EnemyStatic.EState.IDLE,"idle");
				}
			}
			break; 
		case EnemyStatic.EState.ATTACK:
			// ATTACK ends when its animation ends, and the enemy returns to IDLE for a new
			// decision.
			if(!AniIsPlaying(ACTION_ATTACK))
			{
				ChangeState(EnemyStatic.EState.IDLE,"idle");
			}
			break;
		case EnemyStatic.EState.DIE:
			// The layer check makes this setup run only on the first DIE frame. For a boss it
			// slows global time to 0.3 and points the camera at the enemy.
			if(gameObject.layer!=EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
			{
				gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
				guangzhu_bullt.SetActive(false);
				if(_myType==EnemyStatic.EnemyType.BOSS)
				{
					Time.timeScale = 0.3f;
					GameObject cameraPivot = GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform = ThisTransform;
				}
			}
			// After the death animation, a boss restores timeScale to 1 and the camera to the
			// player before ReturnToPool. Leaving this out would keep the whole game slowed.
			if(!AniIsPlaying(ACTION_DIE))
			{
				if(_myType==EnemyStatic.EnemyType.BOSS)
				{
					Time.timeScale = 1f;
					GameObject cameraPivot = GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
				}
				ReturnToPool();
			}
			break;
		}
		// The hurt flash counts down and writes _flashColor back to the material when it crosses
		// zero.
		if(_flashTime>0)
		{
			_flashTime-=Time.deltaTime;
			if(_flashTime<=0)
			{
				_onHurtMaterial.SetColor("_Color",_flashColor);
			}
		}
	}
}
