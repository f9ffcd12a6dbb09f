/*
 * Holds one JSON value as a tree and converts it to and from compact text. The node's type decides
 * which fields count: in an object keys[i] names list[i], an array uses list alone, and a scalar
 * uses str, n or b. Requests are built with the Create helpers and AddField, which turns a blank
 * node into an object or an array according to whether its first value has a name, and are then
 * written by ToString through the recursive Write. Parse runs a recursive descent over the text
 * with a shared index and rejects anything that is not a single complete value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ION.Engine
{
    /// <summary>
    /// A JSON value of the web documents: an object (keys and list side by side), an array (list),
    /// a string (str), a number (n) or a bool (b). Messages build their operands with AddField and
    /// ToString, and read replies with GetField and the indexers.
    /// </summary>
    public class JsonDocument
    {
        public enum Type
        {
            NULL,
            STRING,
            NUMBER,
            OBJECT,
            ARRAY,
            BOOL,
        }

        /// <summary>
        /// Write and the accessors read only the fields that match this type.
        /// </summary>
        public Type type = Type.NULL;
        /// <summary>
        /// Created only for containers; scalars keep it null, which is why Count gives 0 for them.
        /// </summary>
        public List<JsonDocument> list = null;
        /// <summary>
        /// In objects it runs parallel to list. Arrays keep it empty, so GetField on an array finds
        /// nothing.
        /// </summary>
        public List<string> keys = null;
        public string str = null;
        public double n = 0;
        public bool b = false;

        /// <summary>
        /// Set for a number that is whole, so it is written back without loss (ticks, keys).
        /// </summary>
        private long m_lInteger = 0;
        /// <summary>
        /// True only for values made through CreateNumber(long), directly or from a whole double;
        /// Write then prints m_lInteger instead of n.
        /// </summary>
        private bool m_bInteger = false;

        /// <summary>
        /// A blank document is an empty object, but AddField still turns it into an array if the
        /// first value it receives has no name.
        /// </summary>
        public JsonDocument()
            : this(Type.OBJECT)
        {
        }

        public JsonDocument(Type eType)
        {
            type = eType;
            // Scalar nodes leave both lists null.
            if (eType == Type.OBJECT || eType == Type.ARRAY)
            {
                list = new List<JsonDocument>();
                keys = new List<string>();
            }
        }

        #region Values
        public static JsonDocument CreateString(string strValue)
        {
            // A null string becomes a JSON null, so it is written as null and not as an empty
            // string.
            if (strValue == null)
            {
                return new JsonDocument(Type.NULL);
            }
            JsonDocument rValue = new JsonDocument(Type.STRING);
            rValue.str = strValue;
            return rValue;
        }

        public static JsonDocument CreateNumber(long lValue)
        {
            JsonDocument rValue = new JsonDocument(Type.NUMBER);
            // n is filled in as well, so code reading n sees the same value; Write prefers
            // m_lInteger.
            rValue.n = lValue;
            rValue.m_lInteger = lValue;
            rValue.m_bInteger = true;
            return rValue;
        }

        public static JsonDocument CreateNumber(double dValue)
        {
            // Whole values inside plus or minus 9e15 are stored as integers, so 3.0 is written as
            // 3. The bound lies under 2^53, where every integer is exact in a double, so the cast
            // to long loses nothing. By contrast, 2.5 fails the Floor test, keeps only n and is
            // written in round-trip form as 2.5.
            if (dValue == System.Math.Floor(dValue) && System.Math.Abs(dValue) < 9.0e15)
            {
                return CreateNumber((long)dValue);
            }
            JsonDocument rValue = new JsonDocument(Type.NUMBER);
            rValue.n = dValue;
            return rValue;
        }

        public static JsonDocument CreateBool(bool bValue)
        {
            JsonDocument rValue = new JsonDocument(Type.BOOL);
            rValue.b = bValue;
            return rValue;
        }
        #endregion

        #region Access
        /// <summary>
        /// The field of that name, or null when the object has none.
        /// </summary>
        public JsonDocument GetField(string strName)
        {
            if (keys == null)
            {
                return null;
            }

            // IndexOf returns the first match, so when a key appears twice (Parse keeps both) the
            // earlier value wins.
            int nIndex = keys.IndexOf(strName);
            return nIndex < 0 ? null : list[nIndex];
        }

        public bool HasField(string strName)
        {
            return keys != null && keys.Contains(strName);
        }

        public JsonDocument this[string strName]
        {
            get { return GetField(strName); }
        }

        public JsonDocument this[int nIndex]
        {
            // Indexes list directly, so on an object it returns the value of the nth field in the
            // order the fields were added.
            get { return list[nIndex]; }
        }

        public int Count
        {
            get { return list == null ? 0 : list.Count; }
        }
        #endregion

        #region Building
        public void AddField(string strName, JsonDocument rValue)
        {
            // A value without a name makes an empty document a list (the senders build their
            // item lists from a plain new JsonDocument()).
            if (type == Type.NULL || (strName == null && type == Type.OBJECT && (list == null || list.Count == 0)))
            {
                // A NULL node given a named value becomes an object; given an unnamed value, it
                // becomes an array.
                type = strName == null ? Type.ARRAY : Type.OBJECT;
            }
            // An unnamed first value makes a blank document an array (CTOD_WORK_GIFT builds its
            // material list in a document made with new JsonDocument()).
            if (strName == null && type == Type.OBJECT && (list == null || list.Count == 0))
            {
                type = Type.ARRAY;
            }
            // Covers a node that started as NULL, which has no lists yet.
            if (list == null)
            {
                list = new List<JsonDocument>();
                keys = new List<string>();
            }

            // A null value is stored as a JSON null node, so Write never meets a null entry.
            if (rValue == null)
            {
                rValue = new JsonDocument(Type.NULL);
            }

            // A new document that is given values without names is a list (the requests build
            // their key lists so: new JsonDocument(), then AddField(value) for each).
            if (strName == null && type == Type.OBJECT && list.Count == 0)
            {
                type = Type.ARRAY;
            }

            // Arrays ignore any name: AddField("a", 1) on an array appends 1 alone and leaves keys
            // empty.
            if (type == Type.ARRAY)
            {
                list.Add(rValue);
                return;
            }

            // The key and the value are added together, so keys[i] stays matched to list[i].
            keys.Add(strName);
            list.Add(rValue);
        }

        public void AddField(string strName, string strValue) { AddField(strName, CreateString(strValue)); }
        public void AddField(string strName, bool bValue) { AddField(strName, CreateBool(bValue)); }
        /// <summary>
        /// The int, uint and long forms widen to long and go through CreateNumber(long), so they
        /// are always written as whole numbers.
        /// </summary>
        public void AddField(string strName, int nValue) { AddField(strName, CreateNumber((long)nValue)); }
        public void AddField(string strName, uint uValue) { AddField(strName, CreateNumber((long)uValue)); }
        public void AddField(string strName, long lValue) { AddField(strName, CreateNumber(lValue)); }
        public void AddField(string strName, ulong uValue) { AddField(strName, CreateNumber((long)uValue)); }
        /// <summary>
        /// The float is widened to double first, so a whole float such as 4f is stored and written
        /// as the integer 4.
        /// </summary>
        public void AddField(string strName, float fValue) { AddField(strName, CreateNumber((double)fValue)); }
        public void AddField(string strName, double dValue) { AddField(strName, CreateNumber(dValue)); }

        /// <summary>
        /// An enum goes out as its number.
        /// </summary>
        public void AddField(string strName, Enum eValue) { AddField(strName, CreateNumber(Convert.ToInt64(eValue))); }

        /// <summary>
        /// The forms without a name append to an array.
        /// </summary>
        public void AddField(JsonDocument rValue) { AddField(null, rValue); }
        public void AddField(string strValue) { AddField(null, CreateString(strValue)); }
        public void AddField(bool bValue) { AddField(null, CreateBool(bValue)); }
        public void AddField(int nValue) { AddField(null, CreateNumber((long)nValue)); }
        public void AddField(uint uValue) { AddField(null, CreateNumber((long)uValue)); }
        public void AddField(long lValue) { AddField(null, CreateNumber(lValue)); }
        public void AddField(ulong uValue) { AddField(null, CreateNumber((long)uValue)); }
        public void AddField(float fValue) { AddField(null, CreateNumber((double)fValue)); }
        public void AddField(double dValue) { AddField(null, CreateNumber(dValue)); }
        #endregion

        #region Text
        public override string ToString()
        {
            StringBuilder rBuilder = new StringBuilder();
            Write(rBuilder);
            return rBuilder.ToString();
        }

        /// <summary>
        /// Recurses into every child in list order and adds no spaces or line breaks. For example,
        /// an object with a = 1 and b = [true] is written as {"a":1,"b":[true]}.
        /// </summary>
        private void Write(StringBuilder rBuilder)
        {
            switch (type)
            {
                case Type.STRING:
                    WriteString(rBuilder, str);
                    break;
                case Type.NUMBER:
                    if (m_bInteger)
                    {
                        // The invariant culture keeps the output free of locale-specific signs or
                        // group separators, whatever the device's settings.
                        rBuilder.Append(m_lInteger.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // The R format gives digits that parse back to the same double, and the
                        // invariant culture puts a dot as the decimal separator.
                        rBuilder.Append(n.ToString("R", CultureInfo.InvariantCulture));
                    }
                    break;
                case Type.BOOL:
                    // Written by hand because bool.ToString gives True and False, which are not
                    // valid JSON.
                    rBuilder.Append(b ? "true" : "false");
                    break;
                case Type.OBJECT:
                    rBuilder.Append('{');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            rBuilder.Append(',');
                        }
                        // Relies on keys and list having the same length, which AddField and Parse
                        // both keep.
                        WriteString(rBuilder, keys[i]);
                        rBuilder.Append(':');
                        list[i].Write(rBuilder);
                    }
                    rBuilder.Append('}');
                    break;
                case Type.ARRAY:
                    rBuilder.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            rBuilder.Append(',');
                        }
                        list[i].Write(rBuilder);
                    }
                    rBuilder.Append(']');
                    break;
                default:
                    // NULL, and any other type not handled above, is written as null.
                    rBuilder.Append("null");
                    break;
            }
        }

        private static void WriteString(StringBuilder rBuilder, string strValue)
        {
            rBuilder.Append('"');
            // Only the quote, the backslash and control characters are escaped; every character
            // from space upward, non-ASCII included, is copied as it is.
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

        /// <summary>
        /// Reads JSON text; null when the text is not one whole JSON value.
        /// </summary>
        public static JsonDocument Parse(string strText)
        {
            // A null text gives null, the same result as malformed text, instead of throwing.
            if (strText == null)
            {
                return null;
            }

            int nIndex = 0;
            JsonDocument rValue = ParseValue(strText, ref nIndex);
            // Trailing whitespace is allowed, but anything else after the value (as in {} x)
            // leaves nIndex short of the end, and the result is null.
            SkipSpace(strText, ref nIndex);
            if (rValue == null || nIndex != strText.Length)
            {
                return null;
            }
            return rValue;
        }

        private static void SkipSpace(string strText, ref int nIndex)
        {
            while (nIndex < strText.Length && char.IsWhiteSpace(strText[nIndex]))
            {
                nIndex++;
            }
        }

        /// <summary>
        /// Reads one value starting at nIndex and leaves nIndex just past it. A null result means
        /// malformed text, and every caller passes that null straight up.
        /// </summary>
        private static JsonDocument ParseValue(string strText, ref int nIndex)
        {
            SkipSpace(strText, ref nIndex);
            if (nIndex >= strText.Length)
            {
                return null;
            }

            char c = strText[nIndex];
            if (c == '{')
            {
                JsonDocument rObject = new JsonDocument(Type.OBJECT);
                nIndex++;
                // An empty object needs its own check, because the loop below requires a key
                // first.
                SkipSpace(strText, ref nIndex);
                if (nIndex < strText.Length && strText[nIndex] == '}')
                {
                    nIndex++;
                    return rObject;
                }
                while (true)
                {
                    SkipSpace(strText, ref nIndex);
                    // Keys must be quoted strings; an unquoted key makes ParseString return null.
                    string strKey = ParseString(strText, ref nIndex);
                    if (strKey == null)
                    {
                        return null;
                    }
                    SkipSpace(strText, ref nIndex);
                    if (nIndex >= strText.Length || strText[nIndex] != ':')
                    {
                        return null;
                    }
                    nIndex++;
                    JsonDocument rField = ParseValue(strText, ref nIndex);
                    if (rField == null)
                    {
                        return null;
                    }
                    // Fields are appended in text order, and a repeated key is kept as a second
                    // entry.
                    rObject.keys.Add(strKey);
                    rObject.list.Add(rField);
                    SkipSpace(strText, ref nIndex);
                    if (nIndex >= strText.Length)
                    {
                        return null;
                    }
                    // After a comma the loop expects another key, so a trailing comma, as in
                    // {"a":1,}, fails when ParseString meets the closing brace.
                    if (strText[nIndex] == ',')
                    {
                        nIndex++;
                        continue;
                    }
                    if (strText[nIndex] == '}')
                    {
                        nIndex++;
                        return rObject;
                    }
                    return null;
                }
            }

            if (c == '[')
            {
                JsonDocument rArray = new JsonDocument(Type.ARRAY);
                nIndex++;
                SkipSpace(strText, ref nIndex);
                if (nIndex < strText.Length && strText[nIndex] == ']')
                {
                    nIndex++;
                    return rArray;
                }
                while (true)
                {
                    // Each item is parsed by the same recursive call, so nested arrays and objects
                    // are read the same way as top-level ones.
                    JsonDocument rItem = ParseValue(strText, ref nIndex);
                    if (rItem == null)
                    {
                        return null;
                    }
                    rArray.list.Add(rItem);
                    SkipSpace(strText, ref nIndex);
                    if (nIndex >= strText.Length)
                    {
                        return null;
                    }
                    // A trailing comma fails here as well: the next ParseValue meets ], which is
                    // not a literal, and an empty number run cannot be parsed.
                    if (strText[nIndex] == ',')
                    {
                        nIndex++;
                        continue;
                    }
                    if (strText[nIndex] == ']')
                    {
                        nIndex++;
                        return rArray;
                    }
                    return null;
                }
            }

            if (c == '"')
            {
                string strValue = ParseString(strText, ref nIndex);
                return strValue == null ? null : CreateString(strValue);
            }

            // Only the lowercase spellings count as literals; True or NULL fall through to the
            // number scan and fail there.
            if (string.CompareOrdinal(strText, nIndex, "true", 0, 4) == 0)
            {
                nIndex += 4;
                return CreateBool(true);
            }
            if (string.CompareOrdinal(strText, nIndex, "false", 0, 5) == 0)
            {
                nIndex += 5;
                return CreateBool(false);
            }
            if (string.CompareOrdinal(strText, nIndex, "null", 0, 4) == 0)
            {
                nIndex += 4;
                return new JsonDocument(Type.NULL);
            }

            // The number is taken as the longest run of sign, digit, dot and exponent characters,
            // and only then checked, so a run such as 1-2 is read in full and rejected by both
            // TryParse calls.
            int nStart = nIndex;
            while (nIndex < strText.Length && "+-0123456789.eE".IndexOf(strText[nIndex]) >= 0)
            {
                nIndex++;
            }
            string strNumber = strText.Substring(nStart, nIndex - nStart);
            long lValue;
            // Whole numbers within long range keep the integer form, so 12 is written back as 12,
            // while 1.5e3 fails here and is read below as the double 1500.
            if (long.TryParse(strNumber, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out lValue))
            {
                return CreateNumber(lValue);
            }
            double dValue;
            if (double.TryParse(strNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
            {
                // Built directly rather than through CreateNumber(double), so a parsed 2.0 keeps
                // only the double form; R still writes it as 2.
                JsonDocument rNumber = new JsonDocument(Type.NUMBER);
                rNumber.n = dValue;
                return rNumber;
            }
            return null;
        }

        /// <summary>
        /// Expects nIndex on the opening quote and leaves it just after the closing one. Returns
        /// null when the text ends before the string closes.
        /// </summary>
        private static string ParseString(string strText, ref int nIndex)
        {
            if (nIndex >= strText.Length || strText[nIndex] != '"')
            {
                return null;
            }
            nIndex++;

            StringBuilder rBuilder = new StringBuilder();
            while (nIndex < strText.Length)
            {
                char c = strText[nIndex++];
                if (c == '"')
                {
                    return rBuilder.ToString();
                }
                if (c != '\\')
                {
                    rBuilder.Append(c);
                    continue;
                }
                if (nIndex >= strText.Length)
                {
                    return null;
                }
                // Escapes other than n, r, t, b, f and u produce the escaped character itself,
                // which covers \", \\ and \/.
                char e = strText[nIndex++];
                switch (e)
                {
                    case 'n': rBuilder.Append('\n'); break;
                    case 'r': rBuilder.Append('\r'); break;
                    case 't': rBuilder.Append('\t'); break;
                    case 'b': rBuilder.Append('\b'); break;
                    case 'f': rBuilder.Append('\f'); break;
                    case 'u':
                        if (nIndex + 4 > strText.Length)
                        {
                            return null;
                        }
                        rBuilder.Append((char)Convert.ToInt32(strText.Substring(nIndex, 4), 16));
                        nIndex += 4;
                        break;
                    default: rBuilder.Append(e); break;
                }
            }
            return null;
        }
        #endregion
    }
}
