/*
 * Shows or hides all of the player's display objects at once by setting each playerObjs entry
 * active or inactive.
 */
using UnityEngine;

public class ShowPlayerManage : MonoBehaviour {

    public ChangeWeapon[] Weapons;
    public ChangeWeapon CurrentModel;
    public GameObject[] playerObjs;

	public void SetPlayerVisible(bool is_visible) {
         for (int i = 0; i < playerObjs.Length; i++)
         {
            playerObjs[i].SetActive(is_visible);
         }
    }

}
