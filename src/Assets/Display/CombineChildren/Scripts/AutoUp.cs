/*
 * Moves its object up by speed units per second and deactivates it once TimeStart has counted past
 * lifeTime seconds.
 */
using UnityEngine;

public class AutoUp : MonoBehaviour
{
		public float TimeStart;
		public float lifeTime = 1f;
		public float speed = 60f;

		void Update ()
		{
				TimeStart += Time.deltaTime;
				transform.Translate (0, speed * Time.deltaTime, 0);
				if (TimeStart >= lifeTime) {
						gameObject.SetActive (false);
				}
		}
}
