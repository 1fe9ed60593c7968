using UnityEngine;

public class AutoHide : MonoBehaviour
{
		public float delayTime;
		float timer;
		// Use this for initialization
		void Start ()
		{
				// Start runs once, so the reset in Update is what rearms later activations.
				timer = delayTime;
		}
	
		// Update is called once per frame
		void Update ()
		{
				timer -= Time.deltaTime;
				if (timer < 0) {
						// Resets the timer, position and scale before hiding, so a reactivated
						// object starts fresh.
						timer = delayTime;
						transform.localPosition = Vector3.zero;
						transform.localScale = Vector3.one;
						gameObject.SetActive (false);
				}
		}
}
