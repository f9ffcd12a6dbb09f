// Stand-in for the JSONObject helper library (a small JSON tree for Unity): parses and writes JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// One JSON value. An OBJECT keeps its member names beside list, in the same order; an ARRAY keeps
/// its items in list. Text that does not parse gives a NULL value.
/// </summary>
public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    public Type type = Type.NULL;
    public ArrayList list;
    public string str;
    public bool b;

    private List<string> m_Keys;
    private double m_dNumber;

    public float n
    {
        get { return (float)m_dNumber; }
    }

    public JSONObject()
    {
        type = Type.OBJECT;
        list = new ArrayList();
        m_Keys = new List<string>();
    }

    public JSONObject(string strJSON) : this(strJSON, true)
    {
    }

    /// <summary>
    /// With bStrict, text left over after the first value makes the whole value NULL; without it,
    /// the rest is ignored.
    /// </summary>
    public JSONObject(string strJSON, bool bStrict)
    {
        if (string.IsNullOrEmpty(strJSON))
        {
            return;
        }

        JSONObject rValue;
        try
        {
            // Without bStrict the reader stops after the first value and the rest is not read.
            Utf8JsonReader rReader = new Utf8JsonReader(Encoding.UTF8.GetBytes(strJSON));
            using (JsonDocument rDocument = JsonDocument.ParseValue(ref rReader))
            {
                if (bStrict && rReader.Read())
                {
                    return;
                }
                rValue = From(rDocument.RootElement);
            }
        }
        catch (JsonException)
        {
            return;
        }

        type = rValue.type;
        list = rValue.list;
        m_Keys = rValue.m_Keys;
        str = rValue.str;
        b = rValue.b;
        m_dNumber = rValue.m_dNumber;
    }

    private static JSONObject Make(Type eType)
    {
        JSONObject rValue = new JSONObject();
        rValue.type = eType;
        if (eType != Type.OBJECT && eType != Type.ARRAY)
        {
            rValue.list = null;
            rValue.m_Keys = null;
        }
        return rValue;
    }

    /// <summary>
    /// The value of the named member, or null when this is not an object or has no such member.
    /// </summary>
    public JSONObject GetField(string strName)
    {
        if (type != Type.OBJECT || m_Keys == null)
        {
            return null;
        }

        int nIndex = m_Keys.IndexOf(strName);
        return nIndex < 0 ? null : (JSONObject)list[nIndex];
    }

    public void AddField(string strName, string strValue)
    {
        JSONObject rValue = Make(Type.STRING);
        rValue.str = strValue;
        AddField(strName, rValue);
    }

    public void AddField(string strName, bool bValue)
    {
        JSONObject rValue = Make(Type.BOOL);
        rValue.b = bValue;
        AddField(strName, rValue);
    }

    /// <summary>
    /// Appends a member; a NULL value turns into an empty object first, as a fresh JSONObject() is.
    /// </summary>
    public void AddField(string strName, JSONObject rValue)
    {
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            list = new ArrayList();
            m_Keys = new List<string>();
        }
        m_Keys.Add(strName);
        list.Add(rValue);
    }

    public override string ToString()
    {
        StringBuilder rBuilder = new StringBuilder();
        Write(rBuilder);
        return rBuilder.ToString();
    }

    private void Write(StringBuilder rBuilder)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(rBuilder, str);
                break;
            case Type.NUMBER:
                rBuilder.Append(m_dNumber.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.BOOL:
                rBuilder.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
                rBuilder.Append('{');
                for (int i = 0; i < list.Count; ++i)
                {
                    if (i > 0)
                    {
                        rBuilder.Append(',');
                    }
                    WriteString(rBuilder, m_Keys[i]);
                    rBuilder.Append(':');
                    WriteValue(rBuilder, list[i] as JSONObject);
                }
                rBuilder.Append('}');
                break;
            case Type.ARRAY:
                rBuilder.Append('[');
                for (int i = 0; i < list.Count; ++i)
                {
                    if (i > 0)
                    {
                        rBuilder.Append(',');
                    }
                    WriteValue(rBuilder, list[i] as JSONObject);
                }
                rBuilder.Append(']');
                break;
            default:
                rBuilder.Append("null");
                break;
        }
    }

    private static void WriteValue(StringBuilder rBuilder, JSONObject rValue)
    {
        if (rValue == null)
        {
            rBuilder.Append("null");
        }
        else
        {
            rValue.Write(rBuilder);
        }
    }

    private static void WriteString(StringBuilder rBuilder, string strValue)
    {
        rBuilder.Append(strValue == null ? "null" : JsonSerializer.Serialize(strValue, ms_WriteOptions));
    }

    private static readonly JsonSerializerOptions ms_WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>
    /// The tree of one parsed value.
    /// </summary>
    private static JSONObject From(JsonElement rElement)
    {
        JSONObject rValue;
        switch (rElement.ValueKind)
        {
            case JsonValueKind.Object:
                rValue = Make(Type.OBJECT);
                foreach (JsonProperty rMember in rElement.EnumerateObject())
                {
                    rValue.AddField(rMember.Name, From(rMember.Value));
                }
                return rValue;
            case JsonValueKind.Array:
                rValue = Make(Type.ARRAY);
                foreach (JsonElement rItem in rElement.EnumerateArray())
                {
                    rValue.list.Add(From(rItem));
                }
                return rValue;
            case JsonValueKind.String:
                rValue = Make(Type.STRING);
                rValue.str = rElement.GetString();
                return rValue;
            case JsonValueKind.Number:
                rValue = Make(Type.NUMBER);
                rValue.m_dNumber = rElement.GetDouble();
                return rValue;
            case JsonValueKind.True:
            case JsonValueKind.False:
                rValue = Make(Type.BOOL);
                rValue.b = rElement.GetBoolean();
                return rValue;
            default:
                return Make(Type.NULL);
        }
    }
}
