// Stand-in for the game's servers: opens the client's request documents and seals the replies, with the project's CDocumentReader/CDocumentWriter.
using System;

using ION.Engine;
using ION.Rule;

namespace Server
{
    /// <summary>
    /// The client seals each request with the license of its magic index (CCryptoDataTable) and
    /// opens each reply with the license of index 13 (CClientWebManager.ExecuteDocument). The
    /// server does the reverse with the same engine classes: a request's Body opens like a reply
    /// does (CDocumentReader.DecryptPayload, SetPayload), and a reply is sealed like a request's
    /// Body (CDocumentWriter.SetPayload, EncryptBody), carrying the header the client reads
    /// (idxMagic, idSession, tsPing, tsExpire).
    /// </summary>
    public class CServerEnvelope
    {
        private const ushort REPLY_MAGIC = 13;

        private CServerTables m_rTables;

        public CServerEnvelope(CServerTables rTables)
        {
            m_rTables = rTables;
        }

        public bool OpenRequest(string strLabel, string strHeader, string strBody, ref OPCODE_TYPE eOpcode, ref JsonDocument rOperand, ref ushort idxMagic, ref string idSession)
        {
            if (string.IsNullOrEmpty(strLabel) || string.IsNullOrEmpty(strBody)) { return false; }

            // The label names the magic index the request was sealed with, and the session.
            CDocumentReader rLabel = new CDocumentReader();
            string strPlain = string.Empty;
            if (!rLabel.DecryptLabel(strLabel, ref idxMagic, ref idSession)) { return false; }

            CDocumentReader rReader = new CDocumentReader();
            if (!rReader.DecryptPayload(strBody, m_rTables.License(idxMagic), ref strPlain)) { return false; }
            if (!rReader.SetPayload(strPlain)) { return false; }

            eOpcode = rReader.Opcode;
            rOperand = rReader.Operand;
            return true;
        }

        public string SealReply(OPCODE_TYPE eReply, JsonDocument rReply, ushort idxMagic, string idSession)
        {
            JsonDocument rHeader = CServerJson.Object();
            rHeader.AddField("idxMagic", (int)idxMagic);
            rHeader.AddField("idSession", idSession);
            rHeader.AddField("tsPing", DateTime.Now.Ticks);
            rHeader.AddField("tsExpire", 3600);

            CDocumentWriter rWriter = new CDocumentWriter();
            rWriter.SetPayload(eReply, rReply.ToString());
            rWriter.SetHeader(rHeader);
            return rWriter.EncryptBody(m_rTables.License(REPLY_MAGIC));
        }
    }
}
