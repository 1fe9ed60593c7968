/*
 * Checks that localised labels take their text from the language tables. It also checks that the
 * language picker lists, switches and re-applies texts, and that the loading tip, the random tip
 * and the HP count-up change their labels over frames. Localised wires one label to a TextHandler
 * with a single key, and the tests read back the English text for that key. Frame counts stand for
 * times at 30 frames a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Texts in the player's language and the labels that count or tick.
public class LanguageTests
{
    public LanguageTests() { Fresh.Engine(); }

    /// <summary>
    /// Both components go on one object, and the handler's single slot points at the given key. The
    /// returned label is the one the handler writes into.
    /// </summary>
    static SpriteText Localised(GameObject go, string key)
    {
        SpriteText label = go.AddComponent<SpriteText>();
        TextHandler th = go.AddComponent<TextHandler>();
        th.spriteText = new[] { label };
        th.textIndex = new[] { key };
        return label;
    }

    [Fact]
    public void TextHandlerShowsItsKeyTextAtStartAndEachTimeItIsEnabled()
    {
        SpriteText label = null;
        EngineHost.Build(() => label = Localised(new GameObject("BtnBuy"), "BTN_BUY"));
        EngineHost.Step(1);
        Assert.Equal("Buy", label.text);
        // Clearing the text and then turning the object off and on checks that enabling again, and
        // not only Start, writes the key's text back.
        label.Text = "";
        label.gameObject.SetActive(false);
        label.gameObject.SetActive(true);
        Assert.Equal("Buy", label.text);
    }

    [Fact]
    public void LanguagePickerListsTheLanguagesAndATapSwitchesShowsAndReappliesTexts()
    {
        LanguageList picker = null;
        SpriteText buy = null;
        EngineHost.Build(() =>
        {
            GameObject mgr = new GameObject("LanguageMgr");
            mgr.AddComponent<LanguageMgr>().defaultText = EngineHost.Child(mgr, "defaultText").AddComponent<SpriteText>();
            // The item prefab has a list button and a Text child. The assertion below expects one
            // copy of it in the scroll list for each language.
            GameObject item = EngineHost.Prefab("LanguageItem");
            item.AddComponent<UIListButton>();
            EngineHost.Child(item, "Text").AddComponent<SpriteText>();
            GameObject panels = new GameObject("PanelList");
            buy = Localised(EngineHost.Child(panels, "BtnBuy"), "BTN_BUY");
            picker = new GameObject("LanguageList").AddComponent<LanguageList>();
            picker.languageItem = item;
            picker.languageList = EngineHost.Child(picker.gameObject, "List").AddComponent<UIScrollList>();
            picker.langText = new GameObject("LangText").AddComponent<SpriteText>();
            picker.panelList = panels;
        });
        EngineHost.Step(1);
        Transform list = picker.languageList.transform;
        // Each row's label must show the dictionary values in dictionary order, so the row count
        // equals the number of languages.
        Assert.Equal(LanguageMgr.Instance.GetLangDictonary().Values,
            Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponentInChildren<SpriteText>().text));
        buy.Text = "";
        // Tapping the first row must show the language's name, hide the picker, and write the key
        // text back into the cleared Buy label under panelList.
        list.GetChild(0).GetComponent<UIListButton>().Tap();
        Assert.Equal("EN", PlayerPrefs.GetString("language_code"));   // the choice the Language plugin keeps
        Assert.Equal("English", picker.langText.text);
        Assert.Equal("Buy", buy.text);
        Assert.False(picker.gameObject.activeSelf);
    }

    [Fact]
    public void LoadingTipAddsADotEveryTwoSecondsAndGoesAwayAfterThree()
    {
        SpriteText label = null;
        EngineHost.Build(() =>
        {
            label = new GameObject("LoadingTip").AddComponent<SpriteText>();
            label.text = "Loading";
            label.gameObject.AddComponent<LoadingTip>().loadingText = label;
        });
        // At 30 frames a second, 55 frames is under two seconds, so no dot shows yet. At 65 frames
        // two seconds have passed and the first dot is added.
        EngineHost.Step(55);
        Assert.Equal("Loading", label.text);
        EngineHost.Step(10);
        Assert.Equal("Loading .", label.text);
        // By 185 frames three dots show. The tip still exists at 235 frames and is destroyed by
        // 245, which the == null checks detect through Unity's null test for destroyed objects.
        EngineHost.Step(120);
        Assert.Equal("Loading . . .", label.text);
        EngineHost.Step(50);
        Assert.False(label == null);
        EngineHost.Step(10);
        Assert.True(label == null);
    }

    [Fact]
    public void TipRandomShowsOneOfItsTexts()
    {
        TipRandom tip = null;
        EngineHost.Build(() =>
        {
            tip = new GameObject("TipRandom").AddComponent<TipRandom>();
            tip.gameObject.AddComponent<SpriteText>();
            tip.tipstext = new[] { "BTN_BUY", "BTN_USE" };
        });
        EngineHost.Step(1);
        // The tip picks one of its keys at random, so the test only checks that the text is one of
        // the two.
        Assert.Contains(tip.GetComponent<SpriteText>().text, new[] { "Buy", "Use" });
    }

    [Fact]
    public void AutoHpCountsTheBarUpToItsNewValue()
    {
        SpriteText bar = null;
        AutoHp hp = null;
        EngineHost.Build(() =>
        {
            bar = new GameObject("HpBar").AddComponent<SpriteText>();
            bar.text = "HP:1200";
            hp = new GameObject("AddHp").AddComponent<AutoHp>();
            hp.gameObject.AddComponent<SpriteText>();
            hp.Bar = bar;
            hp.Max = 3;
        });
        // After one frame the AutoHp label shows Max as "+3". The bar's number then rises by one
        // per change from 1200 to 1203, each change logged as a label line, and the AutoHp object
        // is destroyed once it is done.
        EngineHost.Step(1);
        Assert.Equal("+3", hp.GetComponent<SpriteText>().text);
        EngineHost.Step(30);
        Assert.Equal(new[] { "label HpBar: HP:1201", "label HpBar: HP:1202", "label HpBar: HP:1203" },
            EngineHost.Logged.Where(l => l.StartsWith("label HpBar")));
        Assert.True(hp == null);
    }
}
