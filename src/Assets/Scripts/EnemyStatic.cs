using UnityEngine;

public class EnemyStatic  {
	public const int				MAX_MASS 						= 1000;
	public const int				MAX_STRENGTH 					= 10000;
	/// <summary>
	/// Unity layer numbers assigned to gameObject.layer; they must stay within 0–31.
	/// </summary>
	public const int 				ATTACK_LAYER 					= 11;
	public const int 				ENEMY_LAYER 					= 9;
	public const int 				NONE_ATTACK_LAYER 				= 12;
	public const int 				NONE_COLLIDE_WITH_PLAYER 		= 13;
	
	/// <summary>
	/// 敌人状态,只要用于敌人.
	/// </summary>
	public enum EState {
		IDLE=0,  //标准待命
		BIRTH=1, //出生
		FIRST=2, //第一次遇到
		RUN=3,   //跑
		HURT=4,  //受伤
		KNOCK_BACK=5,//击退
		THROW_BACK=6,//被玩家投掷出去的
		DIE=7,//死亡
		ATTACK = 8,//攻击
		
		SKILL =9,//技能
	}
	public enum AttackType {
		CLOSE_FIGHT=0,
		LONG_FIGHT=1,
	}
	//门的状态
	public enum DoorState {
		NORMAL=0,
		OPEN=1,
		CLOSED =2
	}
	
	//敌人的类型
	public enum EnemyType {
		NORMAL=0,
		JUNIOR=1,
		BOSS=2,
		/// <summary>
		/// SENIOR and GENERAL share 0 with NORMAL, so they compare equal to NORMAL and ToString may
		/// print any of the three.
		/// </summary>
		SENIOR=0, //NORMAL, as Huangyuanliulangzhe names it
		GENERAL=0, //NORMAL, as Duyeshou names it
	}
		
	//武器的类型
	public enum WeaponType {
		NONE=0, //空
		SINGLE=1,
		DOUBLE=2,
	}
	
	public enum SkillType {
		NONE=0,
		CLOSE_SKILL=1,
		LONG_SKILL=2,
		
	}
	
	public enum EnemyOtherType{
		ZERO,
		ONE,
		TWO,
		THREE
	}
}
