/*
*冰冻兽护具兽
*/
using UnityEngine;

/// <summary>
/// Same state-machine structure as the other enemy. This one adds a shield whose instance is
/// tracked here and kept in step with the inherited hasHUDUN flag.
/// </summary>
public class BingdongshouhujushouAction : EnemyController
{
	//enemy 的动作
	private const string ACTION_ATTACK = "attack";
	private const string ACTION_SKILL1_01 = "skill1_01";//砸地1
	private const string ACTION_SKILL1_02 = "skill1_02";//砸地2
	private const string ACTION_SKILL1_03 = "skill1_03";//砸地3
	private const string ACTION_SKILL2_01 = "skill2_01";//三连技
	private const string ACTION_SKILL3_01 = "skill3_01";//使用护盾
	private const string ACTION_SKILL3_02 = "skill3_02";//护盾中
	private const string ACTION_LAUGH = "laugh";

	/// <summary>
	/// Live shield instance, or null. Once destroyed, Unity's object comparison makes it test as
	/// false, so !bingdongshouhujushouHUDUN means no shield.
	/// </summary>
	private GameObject bingdongshouhujushouHUDUN;//冰冻兽的护盾在场景中的实例
	
	public GameObject _bingdongshouhujushouHUDUN;//冰冻兽的护盾
	public GameObject bingdongshouhujushouZADI;//砸地之后产生的地面震动形成的火焰特效
	public GameObject sanlianjizadi;//三连技地面特效
	public Transform penxue;
	public GameObject penXue1;
	public GameObject penXue2;
	
	/// <summary>
	/// Cooldowns in seconds; a skill is ready when its counter is below zero. _laughTime also gates
	/// the shield skill.
	/// </summary>
	private float _skill1Counter = 6f;
	private float _skill2Counter = 11f;
	private float _laughTime = 8f;

	// Update is called once per frame
	void Update ()
	{
		if(!_character.isGrounded)
		{
			_enemymovement = Vector3.zero;
			_enemymovement.y -= 9.8f*Time.deltaTime;
			_character.Move(_enemymovement);
		}
		if(_hitPoint<=0 && _enemyState != EnemyStatic.EState.DIE)
		{
			_player._target = null;
			_skill1Counter = 6f;
			_skill2Counter = 11f;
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
		if(_skill1Counter>0)
		{
			_skill1Counter-= Time.deltaTime;
		}
		if(_skill2Counter>0)
		{
			_skill2Counter-= Time.deltaTime;
		}
		if(_laughTime>0)
		{
			_laughTime-= Time.deltaTime;
		}
		
		// If the flag says no shield but one exists, it is destroyed. Destroy completes at frame
		// end, so the second check sees the instance still alive and clears the flag a frame
		// later.
		if(!hasHUDUN && bingdongshouhujushouHUDUN)
		{
			Destroy(bingdongshouhujushouHUDUN);
		}
		// Covers the shield's 30 second timed Destroy: once the instance is gone, hasHUDUN is
		// cleared.
		if(!bingdongshouhujushouHUDUN)
		{
			hasHUDUN = false;
		}
		switch(_enemyState)
		{
		case EnemyStatic.EState.BIRTH:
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
				distanceVec.y = 0f;
				if(distanceVec.magnitude<=_idleDistance && _player.HitPoint > 0f)
				{
					//处理技能
					if(_myType==EnemyStatic.EnemyType.BOSS)
					{
						// Boss priority: shield (below 30% health, no shield, in skill range,
						// laugh timer expired), then skill1 below 30%, then skill2 at any health,
						// then laugh. Example: max 1000 and hp 250 with no shield, so the shield
						// comes first.
						if(_laughTime < 0f && _hitPoint < 0.3f*_hitPointMax && !bingdongshouhujushouHUDUN && distanceVec.magnitude <= _skillDistance)
						{
							//上盾牌
							_enemyAction = ACTION_SKILL3_01;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							_laughTime = 8f;
							return;
						}
						else if(_skill1Counter < 0f && distanceVec.magnitude <= _skillDistance && _hitPoint < 0.3f*_hitPointMax)
						{
							_enemyAction = ACTION_SKILL1_01;
							// The weapon hits for twice the base damage during this skill.
							_weapon.Damage = 2*damage;//武器的伤害
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							_skill1Counter = 6f;
							return;
						}
						else if(_skill2Counter < 0f && distanceVec.magnitude <= _skillDistance)
						{
							_enemyAction = ACTION_SKILL2_01;
							_weapon.Damage = 2*damage;//武器的伤害
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							
							GameObject sanlianji = Instantiate(sanlianjizadi,
								ThisTransform.position,
								ThisTransform.rotation) as GameObject;
							Destroy(sanlianji,6f);
							// Below 30% health the skill2 cooldown shortens from 11 to 7 seconds.
							if(_hitPoint < 0.3f*_hitPointMax)
							{
								_skill2Counter = 7f;
							}
							else
							{
								_skill2Counter = 11f;
							}
							return;
						}
						else if(_laughTime < 0f)
						{
							_enemyAction = ACTION_LAUGH;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							// Laugh resets _laughTime to 7, while the shield branch uses 8.
							_laughTime = 7f;
							return;
						}
					}
					//操作逻辑
					if(distanceVec.magnitude > _attackDistance && _player.HitPoint > 0f)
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
		case EnemyStatic.EState.RUN:
			man.SetDestination(playerTransorm.position);
			Vector3 distance = playerTransorm.position-ThisTransform.position;
			distance.y = 0;
			// In RUN, boss skills are not gated by _idleDistance, and the shield branch has no
			// distance check at all.
			if(_myType==EnemyStatic.EnemyType.BOSS)
			{
				if(_laughTime < 0f && _hitPoint < 0.3f*_hitPointMax && !bingdongshouhujushouHUDUN && _player.HitPoint > 0f)
				{
					//上盾牌
					_enemyAction = ACTION_SKILL3_01;
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					_laughTime = 8f;
					return;
				}
				else if(_skill1Counter < 0f && distance.magnitude <= _skillDistance && _hitPoint < 0.3f*_hitPointMax && _player.HitPoint > 0f)
				{
					_enemyAction = ACTION_SKILL1_01;
					_weapon.Damage = 2*damage;//武器的伤害
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					_skill1Counter = 6f;
					return;
				}
				else if(_skill2Counter < 0f && distance.magnitude <= _skillDistance && _player.HitPoint > 0f)
				{
					_enemyAction = ACTION_SKILL2_01;
					_weapon.Damage = 2*damage;//武器的伤害
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					
					GameObject sanlianji = Instantiate(sanlianjizadi,
						ThisTransform.position,
						ThisTransform.rotation) as GameObject;
					Destroy(sanlianji,6f);
					if(_hitPoint < 0.3f*_hitPointMax)
					{
						_skill2Counter = 7f;
					}
					else
					{
						_skill2Counter = 11f;
					}
					return;
				}
				else if(_laughTime < 0f)
				{
					_enemyAction = ACTION_LAUGH;
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					_laughTime = 7f;
					return;
				}
			}
			//操作逻辑
			if(distance.magnitude <= _attackDistance && _player.HitPoint > 0f)
			{
				ChangeState(EnemyStatic.EState.ATTACK,ACTION_ATTACK);
			}
			break;
		case EnemyStatic.EState.HURT:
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
				// Skill1 chains 01 to 02 to 03, spawning the fire effect as 03 starts. If the
				// player is dead, the chain ends in IDLE.
				if(_enemyAction==ACTION_SKILL1_01 && _player.HitPoint>0f)
				{
					ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL1_02);
					_enemyAction = ACTION_SKILL1_02;
				}
				else if(_enemyAction==ACTION_SKILL1_02 && _player.HitPoint>0f)
				{
					ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL1_03);
					GameObject fire = Instantiate(bingdongshouhujushouZADI,
						ThisTransform.position,
						ThisTransform.rotation) as GameObject;
					Destroy(fire,6f);
					_enemyAction = ACTION_SKILL1_03;
				}
				else if(_enemyAction==ACTION_SKILL3_01 && _player.HitPoint>0f && !bingdongshouhujushouHUDUN)
				{
					ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL3_02);
					bingdongshouhujushouHUDUN = Instantiate(_bingdongshouhujushouHUDUN,
						ThisTransform.position,
						ThisTransform.rotation) as GameObject;
					//设置护盾被击中状态0
					hasHUDUN = true;
					hitHUDUN = 0;
					
					//护盾的父类为boss
					bingdongshouhujushouHUDUN.transform.parent = ThisTransform;
					//护盾触发备注信息
					ControlManager.Instance().WhenGate3BossShield();
					Destroy(bingdongshouhujushouHUDUN,30f);
					_enemyAction = ACTION_SKILL3_02;
				}
				else
				{
					ChangeState(EnemyStatic.EState.IDLE,"idle");
				}
			}
			break;
		case EnemyStatic.EState.ATTACK:
			if(!AniIsPlaying(ACTION_ATTACK))
			{
				ChangeState(EnemyStatic.EState.IDLE,"idle");
			}
			break;
		case EnemyStatic.EState.DIE:
			if(gameObject.layer!=EnemyStatic.NONE_COLLIDE_WITH_PLAYER)
			{
				gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
				if(_myType==EnemyStatic.EnemyType.BOSS)
				{
					Time.timeScale = 0.3f;
					GameObject cameraPivot = GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform = ThisTransform;
				}
				// Death effects run once: penXue1 is parented to penxue, and penXue2 is placed at
				// the boss without rotation. Both are removed after 3 seconds.
				GameObject penXue_Clone = Instantiate(penXue1,
					penxue.position,
					penxue.rotation) as GameObject;
				penXue_Clone.transform.parent = penxue;
				Destroy(penXue_Clone,3f);
				GameObject penXue_Clone_2 = Instantiate(penXue2,
					ThisTransform.position,
					Quaternion.identity) as GameObject;
				Destroy(penXue_Clone_2,3f);
			}
			if(!AniIsPlaying(ACTION_DIE))
			{
				if(_myType==EnemyStatic.EnemyType.BOSS)
				{
					Time.timeScale = 1f;
					GameObject cameraPivot = GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform = _player.ThisTransform;
				}
				// Once the death animation ends, the enemy is handed to ReturnToPool; for a boss,
				// time and camera are restored first.
				ReturnToPool();
			}
			break;
		}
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
