// Stand-in for the game's servers: opens the client's request documents and seals the replies, with the project's CDocumentReader/CDocumentWriter.
using System;

using ION.Engine;
using ION.Rule;

namespace Server
{
    /// <summary>
    /// A request is the form CClientWebManager.NavigateDocument posts: Label (not keyed) names the
    /// magic index and the session, Header and Body are keyed with the license of that index. A
    /// reply is {"Header":{...},"Operand":{...}} keyed with the license of index 13, which
    /// CClientWebManager.ExecuteDocument opens.
    /// </summary>
    public class CServerEnvelope
    {
        public const ushort REPLY_MAGIC = 13;
        public const int EXPIRE_SECOND = 3600;

        private Func<ushort, string> m_fnLicense;

        /// <summary>
        /// fnLicense gives the license code of a magic index, as the client's crypto table does.
        /// </summary>
        public CServerEnvelope(Func<ushort, string> fnLicense)
        {
            m_fnLicense = fnLicense;
        }

        public bool OpenRequest(string strLabel, string strHeader, string strBody, ref OPCODE_TYPE eOpcode, ref JsonDocument rOperand, ref ushort idxMagic, ref string idSession)
        {
            if (string.IsNullOrEmpty(strLabel) || string.IsNullOrEmpty(strHeader) || strBody == null) { return false; }

            CDocumentReader rReader = new CDocumentReader();
            JsonDocument rLabel = Open(rReader, strLabel, string.Empty);
            if (rLabel == null || !rLabel.HasField("idxMagic")) { return false; }
            idxMagic = (ushort)rLabel.GetField("idxMagic").n;
            idSession = rLabel.HasField("idSession") ? rLabel.GetField("idSession").str : null;

            string strLicense = m_fnLicense(idxMagic);
            JsonDocument rHeader = Open(rReader, strHeader, strLicense);
            if (rHeader == null || !rHeader.HasField("eOpcode")) { return false; }
            eOpcode = (OPCODE_TYPE)(ushort)rHeader.GetField("eOpcode").n;

            rOperand = Open(rReader, strBody, strLicense);
            return rOperand != null;
        }

        private static JsonDocument Open(CDocumentReader rReader, string strField, string strLicense)
        {
            string strText = string.Empty;
            if (!rReader.DecryptPayload(strField, strLicense, ref strText)) { return null; }
            return JsonDocument.Parse(strText);
        }

        /// <summary>
        /// idxMagic is the index the client is to use next; tsPing is the server time in ticks.
        /// </summary>
        public string SealReply(OPCODE_TYPE eReply, JsonDocument rReply, ushort idxMagic, string idSession)
        {
            JsonDocument rHeader = new JsonDocument();
            rHeader.AddField("eOpcode", (uint)eReply);
            rHeader.AddField("idxMagic", (uint)idxMagic);
            rHeader.AddField("idSession", idSession);
            rHeader.AddField("tsPing", DateTime.Now.Ticks);
            rHeader.AddField("tsExpire", EXPIRE_SECOND);

            JsonDocument rDocument = new JsonDocument();
            rDocument.AddField("Header", rHeader);
            rDocument.AddField("Operand", rReply ?? new JsonDocument());

            CDocumentWriter rWriter = new CDocumentWriter();
            rWriter.SetPayload(eReply, rDocument.ToString());
            return rWriter.EncryptBody(m_fnLicense(REPLY_MAGIC));
        }
    }
}
