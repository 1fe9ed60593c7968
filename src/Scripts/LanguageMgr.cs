/*
 * A singleton set in Awake that maps language codes to display names, holding only English here.
 * It shows the current language's name in defaultText, or "Default" when that code is not in the
 * map.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageMgr : MonoBehaviour {

    public SpriteText defaultText;

    private Dictionary<LanguageCode, string> _lang = new Dictionary<LanguageCode, string>();
    
    private static LanguageMgr _instance;
    public static LanguageMgr Instance
    {
       get 
       {
           return _instance;
       }
    }

    void Awake()
    {
        _instance = this;

        _lang.Add(LanguageCode.EN, "English");

        LanguageCode curLang = Language.CurrentLanguage();

        if (_lang.ContainsKey(curLang))
        {
            defaultText.Text = _lang[curLang];
        }
        else
        { 
            defaultText.Text = "Default"; 
        }
    }

    public Dictionary<LanguageCode, string> GetLangDictonary() 
    {
        return _lang;
    }
}
