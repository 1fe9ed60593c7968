/*
 * Applies area damage around a point to a pool of targets.
 */
using UnityEngine;

public class AttackRegionSys : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{		
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		public static void FireCapsuleDamage (float radius, Vector3 target, Attacker attacker, Attacker.HurtType hurttype, GameObject[] targetPool)
		{
				attacker._hurtType = hurttype;
				// Hits count only when the distance on the horizontal plane is strictly inside the
				// radius; comparing squares avoids a square root. Each non-null target must carry
				// an EnemyController.
				float r2 = radius * radius;
				foreach (GameObject o in targetPool) {
						if (o != null) {
								Vector3 diff1 = o.transform.position - target;
								diff1.y = 0f;
								float dist2 = diff1.sqrMagnitude;
								EnemyController ec = o.gameObject.GetComponent<EnemyController> ();
								if (attacker.CanCollisionWith (ec.ObjectType)) {
										if (r2 > dist2 && ec.HitPoint > 0) {
												ec.OnHurtRegion (attacker);
										}
								}
						}
				}
		}
}
