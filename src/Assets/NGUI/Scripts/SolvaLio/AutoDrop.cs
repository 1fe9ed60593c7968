using UnityEngine;

public class AutoDrop : MonoBehaviour
{
	public DropObject tt;
	
	private Transform thisTransform;
	private CharacterController controller;
	private Vector3 speed = Vector3.zero;

	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
		
		controller = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Falls at a constant gravity speed with no acceleration, and stops once the controller
		// reports grounded.
		speed.y = Physics.gravity.y;
		if(!controller.isGrounded)
		{
			controller.Move(speed * Time.deltaTime);
		}
	}
}
