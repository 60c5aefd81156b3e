// Stand-in for JSONObject ("JSON for Unity", global namespace): a small JSON tree parsed and
// written with Newtonsoft.Json. An object keeps its field names in keys and its values in list.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<string> keys = new List<string>();
    public string str;
    public long i;
    List<JSONObject> list = new List<JSONObject>();
    float n;
    bool b, useInt;

    public JSONObject() { }

    public JSONObject(Type t) { type = t; }

    public JSONObject(string text) : this(text, -2, false, false) { }

    public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict)
    {
        if (string.IsNullOrEmpty(text)) return;
        JToken token;
        try { token = JToken.Parse(text); }
        catch (JsonReaderException) { return; }
        Read(token);
    }

    JSONObject(JToken token) { Read(token); }

    void Read(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                type = Type.OBJECT;
                foreach (var p in ((JObject)token).Properties()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
            case JTokenType.Array:
                type = Type.ARRAY;
                foreach (var e in token) list.Add(new JSONObject(e));
                break;
            case JTokenType.Integer:
                type = Type.NUMBER;
                useInt = true;
                i = token.Value<long>();
                n = i;
                break;
            case JTokenType.Float:
                type = Type.NUMBER;
                n = token.Value<float>();
                i = (long)n;
                break;
            case JTokenType.Boolean:
                type = Type.BOOL;
                b = token.Value<bool>();
                break;
            case JTokenType.Null:
            case JTokenType.Undefined:
                break;
            default:
                type = Type.STRING;
                str = token.ToString();
                break;
        }
    }

    public float f => n;

    public int Count => list.Count;

    public JSONObject this[int index] => list[index];

    public bool HasField(string name) => type == Type.OBJECT && keys.Contains(name);

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int k = keys.IndexOf(name);
        return k < 0 ? null : list[k];
    }

    public void AddField(string name, JSONObject value)
    {
        if (type == Type.NULL) type = Type.OBJECT;
        keys.Add(name);
        list.Add(value);
    }

    public void AddField(string name, string value) => AddField(name, new JSONObject { type = Type.STRING, str = value });
    public void AddField(string name, float value) => AddField(name, new JSONObject { type = Type.NUMBER, n = value, i = (long)value });
    public void AddField(string name, int value) => AddField(name, (long)value);
    public void AddField(string name, long value) => AddField(name, new JSONObject { type = Type.NUMBER, i = value, n = value, useInt = true });

    public void Add(JSONObject value)
    {
        if (type == Type.NULL) type = Type.ARRAY;
        list.Add(value);
    }

    public void Clear()
    {
        list.Clear();
        keys.Clear();
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    sb.Append(JsonConvert.ToString(keys[k])).Append(':');
                    list[k].Write(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    list[k].Write(sb);
                }
                sb.Append(']');
                break;
            case Type.STRING: sb.Append(JsonConvert.ToString(str)); break;
            case Type.NUMBER: sb.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            default: sb.Append("null"); break;
        }
    }
}
