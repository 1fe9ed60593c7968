using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
	public Animation animationTarget;
	public float speed = 1.0f;
	
	// Update is called once per frame
	void Update () {
		// Applied every frame, so changing speed takes effect at once. Only the default clip's
		// state is changed.
		animationTarget[animationTarget.clip.name].speed = speed;
	}
}
