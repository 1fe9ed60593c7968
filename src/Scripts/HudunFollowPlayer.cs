/*
 * Keeps this object on the player by copying PlayerLogicManager's transform position every frame
 * in Update.
 */
using UnityEngine;

public class HudunFollowPlayer : MonoBehaviour {

    private PlayerLogicManager player;

    void Start() 
    {
        player = PlayerLogicManager.Instance();
    }

	// Update is called once per frame
	void Update () {
        transform.position = player.ThisTransform.position;
	}

    void OnDestroy() 
    {
        player = null;
    }
}
