/*
 * Homes toward a point one unit above the player's direction at speed 3 until within one unit,
 * then deals 200 damage at most once a second; it self-destructs after 8 s.
 */
using UnityEngine;

public class Heisezhuizongqiu : MonoBehaviour {
private PlayerLogicManager hplm;
private float attackTime=1;
	// Use this for initialization
	void Start () {
		hplm =PlayerLogicManager.Instance();
		Destroy(gameObject,8);
	}
	void OnDestroy(){
		hplm=null;
	}
	
	// Update is called once per frame
	void Update () {
		attackTime -=Time.deltaTime;
		Vector3 tempforward= hplm.ThisTransform.position - transform.position;
		if (tempforward.sqrMagnitude>1) {
			tempforward.y ++;
			tempforward.Normalize();
			transform.Translate(tempforward*Time.deltaTime*3);
		}
		else if(attackTime<0){
			hplm.RegDamage(200,null);
			attackTime=1;
		}
	}
}
