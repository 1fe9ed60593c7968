/*
 * Shows a random localized tip from tipstext on start; tipstext must not be empty.
 */
using UnityEngine;

public class TipRandom : MonoBehaviour {

    public string[] tipstext;

    // Use this for initialization
    void Start() {
        GetComponent<SpriteText>().Text = Language.Get(tipstext[Random.Range(0, tipstext.Length)]);
    }
}
