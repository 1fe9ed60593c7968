/*
 * Fills the scroll list with one cloned item per entry in LanguageMgr's dictionary. Tapping an
 * item switches the language, updates the label, refreshes the panel and hides this list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageList : MonoBehaviour {

    public UIScrollList languageList;

    public GameObject languageItem;

    public SpriteText langText;

    public GameObject panelList;

    void Start() 
    {
        GameObject listitem = null;
        UIListButton listbtn = null;
        Dictionary<LanguageCode, string> stringDictionary = LanguageMgr.Instance.GetLangDictonary();
        foreach (KeyValuePair<LanguageCode, string> value in stringDictionary)
        {
            listitem = Instantiate(languageItem) as GameObject;
            SpriteText txt = listitem.transform.GetComponentInChildren<SpriteText>();
            txt.Text = value.Value;
            // The language code is stored in itextId so HandleClickEvent can read it back from the
            // tapped item.
            txt.itextId = (int)value.Key;
            listitem.GetComponent<UIListButton>().AddInputDelegate(this.HandleClickEvent);
            languageList.AddItem(listitem);
        }
    }

    private void HandleClickEvent(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            LanguageCode stype = (LanguageCode)ptr.targetObj.gameObject.GetComponentInChildren<SpriteText>().itextId;
            Language.SwitchLanguage(stype);
            langText.Text = LanguageMgr.Instance.GetLangDictonary()[stype];
            // Turning the panel off and on fires OnEnable on its children, so components such as
            // TextHandler reapply their translations.
            panelList.SetActive(false);
            panelList.SetActive(true);
            gameObject.SetActive(false);
        }
    }

}
