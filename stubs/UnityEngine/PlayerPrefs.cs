// Stand-in for UnityEngine (Unity 4): PlayerPrefs, kept in memory and written through to
// playerprefs.txt in Application.persistentDataPath on each change (one "type<TAB>key<TAB>value" a line).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath { get { return Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        /// <summary>
        /// This does nothing because each SetInt or SetString already writes the whole file. Unity
        /// writes its prefs only here or when the application quits.
        /// </summary>
        public static void Save() { }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (FilePath != null)
                File.WriteAllLines(FilePath, values.Select(kv => (kv.Value is int ? "i" : "s") + "\t" + Esc(kv.Key) + "\t" + Esc(kv.Value.ToString())));
        }
        internal static void Clear() { values.Clear(); }
        internal static void Reload()
        {
            values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3) values[Unesc(p[1])] = p[0] == "i" ? (object)int.Parse(p[2]) : Unesc(p[2]);
            }
        }
        static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"); }
        static string Unesc(string s)
        {
            var b = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c; }
                b.Append(c);
            }
            return b.ToString();
        }
    }
}
