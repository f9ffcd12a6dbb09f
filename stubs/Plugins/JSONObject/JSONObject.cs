// Stand-in for the JSONObject helper library (a small JSON tree for Unity): parses and writes JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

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

        int nPos = 0;
        JSONObject rValue = Parse(strJSON, ref nPos);
        if (rValue == null)
        {
            return;
        }

        SkipSpace(strJSON, ref nPos);
        if (bStrict && nPos < strJSON.Length)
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
        if (strValue == null)
        {
            rBuilder.Append("null");
            return;
        }

        rBuilder.Append('"');
        foreach (char c in strValue)
        {
            switch (c)
            {
                case '"': rBuilder.Append("\\\""); break;
                case '\\': rBuilder.Append("\\\\"); break;
                case '\n': rBuilder.Append("\\n"); break;
                case '\r': rBuilder.Append("\\r"); break;
                case '\t': rBuilder.Append("\\t"); break;
                case '\b': rBuilder.Append("\\b"); break;
                case '\f': rBuilder.Append("\\f"); break;
                default:
                    if (c < ' ')
                    {
                        rBuilder.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        rBuilder.Append(c);
                    }
                    break;
            }
        }
        rBuilder.Append('"');
    }

    private static void SkipSpace(string strText, ref int nPos)
    {
        while (nPos < strText.Length && char.IsWhiteSpace(strText[nPos]))
        {
            ++nPos;
        }
    }

    /// <summary>
    /// Reads one value at nPos and moves past it; null when the text there is not JSON.
    /// </summary>
    private static JSONObject Parse(string strText, ref int nPos)
    {
        SkipSpace(strText, ref nPos);
        if (nPos >= strText.Length)
        {
            return null;
        }

        char c = strText[nPos];
        if (c == '{')
        {
            ++nPos;
            JSONObject rObject = Make(Type.OBJECT);
            SkipSpace(strText, ref nPos);
            if (nPos < strText.Length && strText[nPos] == '}')
            {
                ++nPos;
                return rObject;
            }
            while (true)
            {
                SkipSpace(strText, ref nPos);
                string strName = ReadString(strText, ref nPos);
                if (strName == null)
                {
                    return null;
                }
                SkipSpace(strText, ref nPos);
                if (nPos >= strText.Length || strText[nPos] != ':')
                {
                    return null;
                }
                ++nPos;
                JSONObject rValue = Parse(strText, ref nPos);
                if (rValue == null)
                {
                    return null;
                }
                rObject.m_Keys.Add(strName);
                rObject.list.Add(rValue);
                SkipSpace(strText, ref nPos);
                if (nPos >= strText.Length)
                {
                    return null;
                }
                if (strText[nPos] == ',')
                {
                    ++nPos;
                    continue;
                }
                if (strText[nPos] == '}')
                {
                    ++nPos;
                    return rObject;
                }
                return null;
            }
        }

        if (c == '[')
        {
            ++nPos;
            JSONObject rArray = Make(Type.ARRAY);
            SkipSpace(strText, ref nPos);
            if (nPos < strText.Length && strText[nPos] == ']')
            {
                ++nPos;
                return rArray;
            }
            while (true)
            {
                JSONObject rValue = Parse(strText, ref nPos);
                if (rValue == null)
                {
                    return null;
                }
                rArray.list.Add(rValue);
                SkipSpace(strText, ref nPos);
                if (nPos >= strText.Length)
                {
                    return null;
                }
                if (strText[nPos] == ',')
                {
                    ++nPos;
                    continue;
                }
                if (strText[nPos] == ']')
                {
                    ++nPos;
                    return rArray;
                }
                return null;
            }
        }

        if (c == '"')
        {
            string strValue = ReadString(strText, ref nPos);
            if (strValue == null)
            {
                return null;
            }
            JSONObject rString = Make(Type.STRING);
            rString.str = strValue;
            return rString;
        }

        if (Word(strText, ref nPos, "true"))
        {
            JSONObject rBool = Make(Type.BOOL);
            rBool.b = true;
            return rBool;
        }
        if (Word(strText, ref nPos, "false"))
        {
            return Make(Type.BOOL);
        }
        if (Word(strText, ref nPos, "null"))
        {
            return Make(Type.NULL);
        }

        int nStart = nPos;
        while (nPos < strText.Length && ("+-.eE".IndexOf(strText[nPos]) >= 0 || char.IsDigit(strText[nPos])))
        {
            ++nPos;
        }
        double dNumber;
        if (nPos > nStart && double.TryParse(strText.Substring(nStart, nPos - nStart), NumberStyles.Float, CultureInfo.InvariantCulture, out dNumber))
        {
            JSONObject rNumber = Make(Type.NUMBER);
            rNumber.m_dNumber = dNumber;
            return rNumber;
        }
        return null;
    }

    private static bool Word(string strText, ref int nPos, string strWord)
    {
        if (string.CompareOrdinal(strText, nPos, strWord, 0, strWord.Length) == 0)
        {
            nPos += strWord.Length;
            return true;
        }
        return false;
    }

    private static string ReadString(string strText, ref int nPos)
    {
        if (nPos >= strText.Length || strText[nPos] != '"')
        {
            return null;
        }
        ++nPos;

        StringBuilder rBuilder = new StringBuilder();
        while (nPos < strText.Length)
        {
            char c = strText[nPos++];
            if (c == '"')
            {
                return rBuilder.ToString();
            }
            if (c != '\\')
            {
                rBuilder.Append(c);
                continue;
            }
            if (nPos >= strText.Length)
            {
                return null;
            }
            char e = strText[nPos++];
            switch (e)
            {
                case 'n': rBuilder.Append('\n'); break;
                case 'r': rBuilder.Append('\r'); break;
                case 't': rBuilder.Append('\t'); break;
                case 'b': rBuilder.Append('\b'); break;
                case 'f': rBuilder.Append('\f'); break;
                case 'u':
                    int nCode;
                    if (nPos + 4 > strText.Length || !int.TryParse(strText.Substring(nPos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nCode))
                    {
                        return null;
                    }
                    rBuilder.Append((char)nCode);
                    nPos += 4;
                    break;
                default: rBuilder.Append(e); break;
            }
        }
        return null;
    }
}
