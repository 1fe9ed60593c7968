using UnityEngine;

public class HudunFollowPlayer : MonoBehaviour {

    private PlayerLogicManager plmm;

    void Start() 
    {
        plmm = PlayerLogicManager.Instance();
    }

	// Update is called once per frame
	void Update () {
        transform.position = plmm.ThisTransform.position;
	}

    void OnDestroy() 
    {
        plmm = null;
    }
}
