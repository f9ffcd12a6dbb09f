using System;
using System.Text;
using ION.Rule;

namespace ION.Engine
{
    /// <summary>
    /// An outgoing web document: a request to the web daemon, posted as three form fields.
    /// Label: {"idxMagic":magic index,"idSession":session id} (not keyed, so the daemon can read
    /// which license the rest uses). Header: {"nVersion":version,"strUser":user,"eOpcode":opcode}.
    /// Body: the operand, the JSON text the message's Encode made. Each field is the UTF-8 text
    /// XORed with the license code's UTF-8 bytes, in Base64.
    /// </summary>
    public class CDocumentWriter : CInstruction
    {
        private string m_strPayload = string.Empty;

        public CDocumentWriter()
        {
        }

        /// <summary>
        /// The operand text.
        /// </summary>
        public string Payload
        {
            get { return m_strPayload; }
        }

        /// <summary>
        /// Bytes of the operand text.
        /// </summary>
        public int Size
        {
            get { return Encoding.UTF8.GetByteCount(m_strPayload); }
        }

        public void SetPayload(OPCODE_TYPE eOpcode, string strPayload)
        {
            Opcode = eOpcode;
            m_strPayload = strPayload == null ? string.Empty : strPayload;
        }

        public string EncryptLabel(ushort idxMagic, string strSession)
        {
            JsonDocument rLabel = new JsonDocument();
            rLabel.AddField("idxMagic", (uint)idxMagic);
            rLabel.AddField("idSession", strSession == null ? string.Empty : strSession);
            return Encrypt(rLabel.ToString(), null);
        }

        public string EncryptHeader(int nVersion, string strUser, string strLicense)
        {
            JsonDocument rHeader = new JsonDocument();
            rHeader.AddField("nVersion", nVersion);
            rHeader.AddField("strUser", strUser == null ? string.Empty : strUser);
            rHeader.AddField("eOpcode", (uint)Opcode);
            return Encrypt(rHeader.ToString(), strLicense);
        }

        public string EncryptBody(string strLicense)
        {
            return Encrypt(m_strPayload, strLicense);
        }

        /// <summary>
        /// The text as it goes over the wire; CDocumentReader.DecryptPayload reverses it.
        /// </summary>
        public static string Encrypt(string strText, string strLicense)
        {
            byte[] aBytes = Encoding.UTF8.GetBytes(strText);
            ApplyLicense(aBytes, 0, aBytes.Length, strLicense);
            return Convert.ToBase64String(aBytes);
        }
    }
}
