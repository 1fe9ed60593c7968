/*
 * Appends " ." to the text every 2 seconds, three times at about 2, 4 and 6 s, then destroys its
 * object at about 8 s.
 */
using UnityEngine;

public class LoadingTip : MonoBehaviour {

    public SpriteText loadingText;

    //记录点的个数
    private int count = 0;

    private float spaceTime = 2f;

    void Update() 
    {
        spaceTime -= Time.deltaTime;
        if (spaceTime < 0f)
        {
            if (count < 3)
            {
                string s = loadingText.text;
                s += " .";
                loadingText.Text = s;
                count++;
                spaceTime = 2f;
            }
            else 
            {
                Destroy(gameObject);
            }
        }
    }
}
