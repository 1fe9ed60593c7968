/*
 * Once waittime (default 1.7 s) runs out, deals 80 damage to the player if within 4 horizontal
 * units, then pushes waittime far ahead.
 */
using UnityEngine;

public class Bingdongshouhujushouzadi : MonoBehaviour {
	public float waittime=1.7f;
	
		// Update is called once per frame
		void Update () {
	waittime-=Time.deltaTime;
	if(waittime<0)
	{
	Vector3 direction = PlayerLogicManager.Instance().ThisTransform.position - transform.position;
	direction.y = 0;
          if (direction.magnitude < 4)
            {
                PlayerLogicManager.Instance().RegDamage(80, null);
			}
		waittime=100000;
	}
		}
}
