/*
 * Singleton that holds the arrowUp object; the last component to wake becomes the instance.
 */
using UnityEngine;

public class ArrowManager : MonoBehaviour {
	public GameObject arrowUp;
	private static ArrowManager _instance;
	
	public static ArrowManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	

}
