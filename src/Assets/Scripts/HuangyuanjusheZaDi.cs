/*
 * After waittime seconds, deals damage once if the player is within damageRange horizontally; the
 * timer is then set to 100000 so it does not fire again soon.
 */
using UnityEngine;

public class HuangyuanjusheZaDi : MonoBehaviour {
	private float timer ;
	public float waittime=1.7f;
	public int damage = 500;
	public float damageRange=5;
	// Use this for initialization
	void Start () {
		timer = waittime;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if (timer<0) {
			Vector3 temp=PlayerLogicManager.Instance().ThisTransform.position - transform.position;
			temp.y=0;
			if (temp.magnitude<damageRange) {
				PlayerLogicManager.Instance().RegDamage(damage,null);
			}
			timer = 100000;
		}
	}
}
