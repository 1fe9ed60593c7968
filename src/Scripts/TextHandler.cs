/*
 * Replaces each SpriteText with the translation of the key at the same index, on Start and again
 * on every enable so that language switches show up. Empty keys are skipped, and spriteText needs
 * at least as many entries as textIndex. SetOneTextIndex changes only key 0, which is applied at
 * the next enable.
 */
using UnityEngine;

public class TextHandler : MonoBehaviour {

    public SpriteText[] spriteText;

    public string[] textIndex;

	// Use this for initialization
	void Start () {

        if (textIndex.Length > 0)
        {
            for (int i = 0; i < textIndex.Length; i++)
            {
                if (textIndex[i] != string.Empty)
                { 
                    //apply translation
                    spriteText[i].Text = Language.Get(textIndex[i]);
                }
            }
        }
	}

    void OnEnable()
    { 
        //apply translation
        if (textIndex.Length > 0)
        {
            for (int i = 0; i < textIndex.Length; i++)
            {
                if (textIndex[i] != string.Empty)
                {
                    //apply translation
                    spriteText[i].Text = Language.Get(textIndex[i]);
                }
            }
        }
    }

    public void SetOneTextIndex(string index)
    { 
        //just use one text
        textIndex[0] = index;
    }
}
