// Replacement for the localisation plugin (static class Language, enum LanguageCode): texts come from the
// TextAsset Resources/Languages/<CODE>.txt, one "KEY=text" a line ("\n" in a text is a line break);
// the chosen language is kept in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode
{
    EN
}

public static class Language
{
    private const string PrefKey = "language_code";
    private static readonly Dictionary<LanguageCode, string> sources = new Dictionary<LanguageCode, string>();
    private static readonly Dictionary<LanguageCode, Dictionary<string, string>> texts = new Dictionary<LanguageCode, Dictionary<string, string>>();

    public static LanguageCode CurrentLanguage()
    {
        string saved = PlayerPrefs.GetString(PrefKey, "");
        foreach (LanguageCode code in System.Enum.GetValues(typeof(LanguageCode)))
            if (code.ToString() == saved) return code;
        return LanguageCode.EN;
    }

    public static bool SwitchLanguage(LanguageCode code)
    {
        PlayerPrefs.SetString(PrefKey, code.ToString());
        PlayerPrefs.Save();
        return true;
    }

    // A key missing from the current language falls back to English, then to the key itself.
    public static string Get(string key)
    {
        string text;
        if (key == null) return key;
        if (Table(CurrentLanguage()).TryGetValue(key, out text)) return text;
        if (Table(LanguageCode.EN).TryGetValue(key, out text)) return text;
        return key;
    }

    // Reads the file again whenever its text differs from the one parsed before (another language,
    // another resources folder).
    private static Dictionary<string, string> Table(LanguageCode code)
    {
        TextAsset asset = Resources.Load("Languages/" + code, typeof(TextAsset)) as TextAsset;
        string source = asset != null ? asset.text : "";
        Dictionary<string, string> table;
        string parsed;
        if (sources.TryGetValue(code, out parsed) && parsed == source && texts.TryGetValue(code, out table)) return table;
        table = new Dictionary<string, string>();
        foreach (string line in source.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq <= 0 || line.StartsWith("#")) continue;
            table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
        sources[code] = source;
        texts[code] = table;
        return table;
    }
}
