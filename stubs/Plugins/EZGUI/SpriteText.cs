// Replacement for the EZ GUI plugin: SpriteText, a text label. This program has no screen, so setting
// Text prints "label <path>: <text>" when the text changes; that line is the label as the player sees it.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public string textId;   // localisation key of the text
    public int itextId;     // a LanguageCode kept on a language list label

    public string Text
    {
        get { return text; }
        set
        {
            if (value == text) return;
            text = value;
            EngineHost.Print("label " + EngineHost.PathOf(gameObject) + ": " + value);
        }
    }
}
