/*
 * Trigger zone that, when something leaves it, turns the FollowTransform on the "CameraPivot"
 * object to this zone's _angle.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public float _angle =0;
	FollowTransform follow;
	// Use this for initialization
	void Start () {
		GameObject followObj = GameObject.Find ("CameraPivot");
		if (followObj!=null)
		{
			follow = followObj.GetComponent<FollowTransform>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnTriggerEnter (Collider other) {
    	
    }
	
	public void OnTriggerStay (Collider other) {
    }
	
	public void OnTriggerExit (Collider other) {
			
		follow.changeToAngle(_angle);
    }
}
