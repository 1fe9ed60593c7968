// Replacement for the MiniJSON class that ShareSDK brings: jsonEncode writes JSON text for
// dictionaries (keys sorted), lists, strings, numbers, booleans and null.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public static class MiniJSON
{
    public static string jsonEncode(object value)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, value);
        return sb.ToString();
    }

    private static void Write(StringBuilder sb, object value)
    {
        if (value == null) sb.Append("null");
        else if (value is string || value is char) WriteString(sb, value.ToString());
        else if (value is bool) sb.Append((bool)value ? "true" : "false");
        else if (value is Enum) WriteString(sb, value.ToString());
        else if (value is IDictionary)
        {
            // Keys in ordinal order, so that the text of a Hashtable is the same at every run.
            DictionaryEntry[] entries = new DictionaryEntry[((IDictionary)value).Count];
            ((IDictionary)value).CopyTo(entries, 0);
            Array.Sort(entries, (a, b) => string.CompareOrdinal(a.Key.ToString(), b.Key.ToString()));
            sb.Append('{');
            for (int i = 0; i < entries.Length; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, entries[i].Key.ToString());
                sb.Append(':');
                Write(sb, entries[i].Value);
            }
            sb.Append('}');
        }
        else if (value is IList)
        {
            sb.Append('[');
            bool first = true;
            foreach (object o in (IList)value)
            {
                if (!first) sb.Append(',');
                first = false;
                Write(sb, o);
            }
            sb.Append(']');
        }
        else if (value is IFormattable) sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
        else WriteString(sb, value.ToString());
    }

    private static void WriteString(StringBuilder sb, string s)
    {
        sb.Append(System.Text.Json.JsonSerializer.Serialize(s));
    }
}
