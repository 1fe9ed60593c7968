/*
 * Singleton list of bar objects; the last Awake sets the instance, and GetBloodBar returns null
 * for a missing array or an out-of-range index.
 */
using UnityEngine;


public class BloodBarManager : MonoBehaviour {

    public GameObject[] bars;
	
	private static BloodBarManager _instance;
	
	public static BloodBarManager Instance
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
	
	public GameObject GetBloodBar(int index)
	{
		if(bars == null)
		{
			return null;
		}

		if(index < 0 || index > bars.Length-1)
		{
			return null;
		}

		return bars[index];
	}
}
