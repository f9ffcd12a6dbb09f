using System;
using System.Collections.Generic;

namespace ION.Engine
{
    /// <summary>
    /// A JSON value read by JsonMapper, over the JsonDocument it was parsed into. The table trees
    /// (Table/ConfigTree, Table/LanguageTree, ...) are one object of table names and file names,
    /// read through ObjectList in the order the file lists them.
    /// </summary>
    public class JsonData
    {
        private JsonDocument m_rDocument;
        private List<KeyValuePair<string, JsonData>> m_lstObject = null;

        public JsonData(JsonDocument rDocument)
        {
            m_rDocument = rDocument;
        }

        /// <summary>
        /// The members of an object, in file order; empty for any other value.
        /// </summary>
        public IList<KeyValuePair<string, JsonData>> ObjectList
        {
            get
            {
                if (m_lstObject == null)
                {
                    m_lstObject = new List<KeyValuePair<string, JsonData>>();
                    if (m_rDocument.type == JsonDocument.Type.OBJECT)
                    {
                        for (int i = 0; i < m_rDocument.list.Count; ++i)
                        {
                            m_lstObject.Add(new KeyValuePair<string, JsonData>(m_rDocument.keys[i], new JsonData(m_rDocument.list[i])));
                        }
                    }
                }
                return m_lstObject;
            }
        }

        public static explicit operator string(JsonData rData)
        {
            if (rData.m_rDocument.type != JsonDocument.Type.STRING)
            {
                throw new InvalidCastException("JsonData is not a string");
            }
            return rData.m_rDocument.str;
        }
    }
}
