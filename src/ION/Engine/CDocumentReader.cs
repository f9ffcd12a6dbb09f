using System;
using System.Text;
using ION.Rule;

namespace ION.Engine
{
    /// <summary>
    /// An incoming web document. The reply body is the text
    /// {"Header":{"eOpcode":opcode,"idxMagic":next magic index,"idSession":session id,
    /// "tsPing":server time in DateTime ticks,"tsExpire":seconds the session stays valid},
    /// "Operand":{the message's fields}}, XORed with a license code and in Base64 like the request
    /// fields (see CDocumentWriter).
    /// </summary>
    public class CDocumentReader : CInstruction
    {
        private JsonDocument m_rHeader = null;
        private JsonDocument m_rOperand = null;

        public CDocumentReader()
        {
        }

        public JsonDocument Header
        {
            get { return m_rHeader; }
        }

        public JsonDocument Operand
        {
            get { return m_rOperand; }
        }

        /// <summary>
        /// On success strText is the plain text; on failure it is the reason.
        /// </summary>
        public bool DecryptPayload(string strPayload, string strLicense, ref string strText)
        {
            byte[] aBytes = null;
            try
            {
                aBytes = Convert.FromBase64String(strPayload == null ? string.Empty : strPayload.Trim());
            }
            catch (FormatException rException)
            {
                strText = rException.Message;
                return false;
            }

            ApplyLicense(aBytes, 0, aBytes.Length, strLicense);
            strText = Encoding.UTF8.GetString(aBytes);
            return true;
        }

        /// <summary>
        /// Reads the plain reply text. False when it is no JSON object with a Header object.
        /// </summary>
        public bool SetPayload(string strText)
        {
            JsonDocument rDocument = JsonDocument.Parse(strText);
            if (rDocument == null || rDocument.type != JsonDocument.Type.OBJECT)
            {
                return false;
            }

            JsonDocument rHeader = rDocument.GetField("Header");
            if (rHeader == null || rHeader.type != JsonDocument.Type.OBJECT)
            {
                return false;
            }

            m_rHeader = rHeader;
            m_rOperand = rDocument.GetField("Operand");
            if (m_rOperand == null)
            {
                m_rOperand = new JsonDocument();
            }

            JsonDocument rOpcode = rHeader.GetField("eOpcode");
            Opcode = rOpcode == null ? OPCODE_TYPE.UNKNOWN : (OPCODE_TYPE)(ushort)rOpcode.n;
            return true;
        }
    }
}
