/*
 * Holds the data of one hit: its owner, hurt type, effect type and damage. AttackRegionSys sets
 * the hurt type and passes the attacker to each enemy struck. The object type it reports is always
 * OBJ_WEAPON_SWORD, whatever its effect type.
 */
using UnityEngine;

public class Attacker : IObjectEW
{	
	public IObjectEW _attackerOwner;
	
	/// <summary>
	/// Defaults to HURT; FireCapsuleDamage overwrites it before each area hit.
	/// </summary>
	public HurtType _hurtType = HurtType.HURT;
	
	public EffectType _effectType;
	
	public Transform skillTransform = null;
	
	public float _damage = 1.0f;
	
	public float _backXISHU = 1.0f;
					
	public IObjectEW Owner {
		get {
			return _attackerOwner;
		}
		set {
			this._attackerOwner = value;
		}
	}
		
		public float Damage {
				get {
						return _damage;
				}
				set {
						this._damage = value;
				}
		}

	public override OBJECT_TYPE_EW ObjectType {
		get {
			return OBJECT_TYPE_EW.OBJ_WEAPON_SWORD;
		}
	}
	
	/// <summary>
	/// Values count up from 0, so KNOCKBACK is 1, POBATI is 2 and NONE is 3.
	/// </summary>
	public enum HurtType
	{
		HURT = 0,
		KNOCKBACK,
		POBATI,
		NONE
	}
	
	public enum EffectType
	{
		SWORD_ATTACK = 0,
		LONG_ATTACK,
		DOUBLE_ATTACK,
		
		LaserCastBULLET_ATTACK,
		FireRayBULLET_ATTACK,
		ThunderBoltBULLET_ATTACK,
		
		PunisherBULLET_ATTACK,
		OutsiderBULLET_ATTACK,
		IceSoulBULLET_ATTACK,
		
		DeathPenaltyBULLET_ATTACK,
		CouquerorBULLET_ATTACK,
		PeacemakerBULLET_ATTACK,
		MaxRayBULLET_ATTACK,
		
		SWORD_SKILL1_ATTACK,
		SWORD_SKILL2_ATTACK,
		SWORD_SKILL4_ATTACK,
		SWORD_SKILL5_ATTACK,
		
		LONG_SKILL1_ATTACK,
		LONG_SKILL2_ATTACK,
		LONG_SKILL4_ATTACK,
		LONG_SKILL5_ATTACK,
		
		DOUBLE_SKILL1_ATTACK,
		DOUBLE_SKILL2_ATTACK,
		DOUBLE_SKILL4_ATTACK,
		DOUBLE_SKILL5_ATTACK
		
	}
	
	void OnCollisionEnter (Collision collision)
	{

	}

	void OnCollisionStay (Collision collision)
	{
	}

	void OnCollisionExit (Collision collision)
	{
	}

}
