/*
 * Each frame keeps this effect 2 units in front of the caster aw and facing the same way.
 */
using UnityEngine;

public class duyeshouhuoyanpenquan : MonoBehaviour {
	public DuyeshouAction aw;

	// 喷射跟随施法者
	void Update () {
		if(aw != null){
			transform.position = aw.ThisTransform.position + 2.0f * aw.ThisTransform.forward;
			transform.rotation = aw.ThisTransform.rotation;
		}
	}
}
