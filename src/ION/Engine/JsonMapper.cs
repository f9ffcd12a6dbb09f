/*
 * Parses the text with JsonDocument.Parse and wraps the tree in JsonData, throwing FormatException
 * where Parse would return null.
 */
using System;

namespace ION.Engine
{
    /// <summary>
    /// Reads JSON text into JsonData.
    /// </summary>
    public static class JsonMapper
    {
        public static JsonData ToObject(string strText)
        {
            JsonDocument rDocument = JsonDocument.Parse(strText);
            if (rDocument == null)
            {
                throw new FormatException("JsonMapper::ToObject - the text is not JSON");
            }
            return new JsonData(rDocument);
        }
    }
}
