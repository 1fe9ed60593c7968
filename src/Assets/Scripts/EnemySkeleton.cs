/*
 * Drives a melee enemy each frame as a state machine over EnemyStatic.EState. It checks for death
 * and runs down _timeCounter, then acts on the current state, going back to IDLE when that state's
 * animation stops. IDLE picks chase or attack by flat distance to the player. Knock-back, skill
 * and throw-back turn each frame's growth of the _offset child's local z into motion.
 */
using UnityEngine;
using UnionAssets.FLE;

/// <summary>
/// 骷髅.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(Renderer))]
public class EnemySkeleton : EnemyController {
	private const string ACTION_ATTACK 		= "attack";
	private const string ACTION_SKILL 		= "skill";
	
	void Update()
	{
		if (_hitPoint <= 0 && _enemyState != EnemyStatic.EState.DIE) {
			_player._target = null;
			ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
		}
		// IDLE does nothing until _timeCounter is used up and _isCounterDown is true.
		if (_timeCounter > 0) {
			_timeCounter -= Time.deltaTime;
		} else {
			_isCounterDown = true;
		}
		switch (_enemyState) {
		case EnemyStatic.EState.IDLE:
			if (_isCounterDown) {
				Vector3 v0 = playerTransorm.position - ThisTransform.position;
				// Height is dropped so the range checks use horizontal distance only.
				v0.y = 0;
				if (v0.magnitude <= _idleDistance) {
					// Beyond _attackDistance with a living player it runs; within _attackDistance,
					// or when the player's HitPoint is 0 or less, it attacks.
					if (v0.magnitude > _attackDistance && _player.HitPoint>0) {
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
			if (v1.magnitude <= _attackDistance) {
				ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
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
			// Moves back by how much |_offset.localPosition.z| grew since last frame, divided by
			// _knockbackXISHU; a shrinking offset clamps to no motion. E.g. z going 0.2 to 0.5
			// with _knockbackXISHU 2 moves 0.15 units.
			float tempdistance = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
			if (tempdistance<0) {
				tempdistance = 0;
			}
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
			// Same offset growth as knock-back, but applied forward and unscaled.
			float tempdistance1 = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
			if (tempdistance1<0) {
				tempdistance1 = 0;
			}
			_enemymovement *= tempdistance1;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			_character.Move(_enemymovement);
			if (!AniIsPlaying(ACTION_SKILL)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.ATTACK:
			if (!AniIsPlaying(ACTION_ATTACK)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		case EnemyStatic.EState.DIE:
			// The object moves to the NONE_COLLIDE_WITH_PLAYER layer while dying and is destroyed
			// once the die animation stops.
			gameObject.layer = EnemyStatic.NONE_COLLIDE_WITH_PLAYER;
			if (!AniIsPlaying(ACTION_DIE)) {
				Destroy(gameObject);
			}
			break;
		case EnemyStatic.EState.THROW_BACK:
			_enemymovement = -ThisTransform.forward;
			_enemymovement.y = 0;
			_enemymovement.Normalize();
			float tempdistance2 = Mathf.Abs(_offset.localPosition.z) - _offsetDistance;
			if (tempdistance2<0) {
				tempdistance2 = 0;
			}
			_enemymovement *= tempdistance2/_throwbackXISHU;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			//用self移动，移动更稳定些，否则会穿墙而出
			ThisTransform.position += _enemymovement;
			
			if (!AniIsPlaying(ACTION_THROW_BACK)) {
				ChangeState(EnemyStatic.EState.IDLE, ACTION_IDLE);
			}
			break;
		}
		if (_flashTime > 0) {
			_flashTime -= Time.deltaTime;
			if (_flashTime <= 0) {
				_onHurtMaterial.SetColor("_Color", _flashColor);
			}
		}
	}
}
