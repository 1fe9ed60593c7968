// Replacement for the JSONObject plugin: a small JSON tree (objects, int numbers, strings) with the
// members ShopData and TxtToJsonObject call. Object fields keep their order, because the table save
// format is positional (one cell per field, in header order).
using System.Collections.Generic;
using System.Text;

public class JSONObject
{
    private enum Kind { Object, Number, String }

    private readonly Kind kind;
    public string str;
    public int n;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();

    public JSONObject() { kind = Kind.Object; }

    public JSONObject(int number) { kind = Kind.Number; n = number; }

    private JSONObject(string text) { kind = Kind.String; str = text; }

    public JSONObject this[int index] { get { return list[index]; } }

    public void AddField(string name, string value) { AddField(name, new JSONObject(value)); }

    public void AddField(string name, int value) { AddField(name, new JSONObject(value)); }

    public void AddField(string name, JSONObject value)
    {
        keys.Add(name);
        list.Add(value);
    }

    // Replaces the value in place when the key exists, so the field order stays the header order.
    public void SetField(string name, JSONObject value)
    {
        int i = keys.IndexOf(name);
        if (i < 0) AddField(name, value);
        else list[i] = value;
    }

    public JSONObject GetField(string name)
    {
        int i = keys.IndexOf(name);
        return i < 0 ? null : list[i];
    }

    // The bare cell text for a number or a string; JSON text for an object.
    public override string ToString()
    {
        if (kind == Kind.Number) return n.ToString();
        if (kind == Kind.String) return str ?? "";
        StringBuilder sb = new StringBuilder();
        WriteJson(sb);
        return sb.ToString();
    }

    private void WriteJson(StringBuilder sb)
    {
        if (kind == Kind.Number) { sb.Append(n); return; }
        if (kind == Kind.String) { Quote(sb, str ?? ""); return; }
        sb.Append('{');
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0) sb.Append(',');
            Quote(sb, keys[i]);
            sb.Append(':');
            list[i].WriteJson(sb);
        }
        sb.Append('}');
    }

    private static void Quote(StringBuilder sb, string s)
    {
        sb.Append(System.Text.Json.JsonSerializer.Serialize(s));
    }
}
