/*
 * Handles the title screen. GoPlay does nothing until the WordsTap prompt is visible, then sends a
 * first-open player into the fight through GameGlobal and everyone else to the shop; Start only
 * records the level time.
 */
using UnityEngine;

public class HeadLeader : MonoBehaviour {

    public UIButton Leader1;

    public UIButton Leader2;

    public UIButton Leader3;

    public UIButton Leader4;

    public SpriteText Words1;

    public SpriteText Words2;

    public SpriteText Words3;

    public SpriteText Words4;

    public SpriteText WordsTap;

    private float startTime;

    private float nowTime;

	// Use this for initialization
	void Start () {
        startTime = Time.timeSinceLevelLoad;
	}

    public void GoPlay() 
    {
        if (WordsTap != null && WordsTap.gameObject.activeSelf)
        {
            if (GameGlobal.IsFirstOpen())
            {
                GameGlobal.GoFight();
            }
            else 
            {
                GameGlobal.ReturnShop();
            }
        }
    }

	// Update is called once per frame
	void Update () {
	}
}
