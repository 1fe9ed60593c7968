using UnityEngine;

public class WeaponBase : Attacker
{
	public int WeaponLayer {
		set {
			gameObject.layer = value;
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		HitPlayer (collision.gameObject);
	}

	void OnTriggerEnter (Collider other)
	{
		HitPlayer (other.gameObject);
	}

	// an enemy's weapon in its attack window, or an enemy's skill Sword, hurts the player it touches
	void HitPlayer (GameObject other)
	{
		EnemyController owner = Owner as EnemyController;
		PlayerLogicManager player = other.GetComponent<PlayerLogicManager> ();
		if (owner != null && player != null && CanCollisionWith (player.ObjectType)
			&& (this is Sword || gameObject.layer == EnemyStatic.ATTACK_LAYER)) {
			player.RegDamage ((int)Damage, owner);
			owner.HitTaget (player);
		}
	}
}
