// Stand-in for the game's servers: the web daemon's arena ranking (the accounts by combat points, and an account's place).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace Server
{
    public partial class CServerDomain
    {
        /// <summary>
        /// CTOD_AVATAR_ARENA: the first nRank accounts by combat points, highest first, each with
        /// its place (DTOC_AVATAR_ARENA reads the operand as the list of rows); CTOD_AVATAR_RANK:
        /// the account's own place.
        /// </summary>
        protected bool ExecuteArena(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            if (eOpcode != OPCODE_TYPE.CTOD_AVATAR_ARENA && eOpcode != OPCODE_TYPE.CTOD_AVATAR_RANK) { return false; }

            List<CServerAccount> ltAccount = new List<CServerAccount>(m_rWorld.Accounts);
            ltAccount.Sort((a, b) => b.nCp != a.nCp ? b.nCp.CompareTo(a.nCp) : a.pkAccount.CompareTo(b.pkAccount));
            if (eOpcode == OPCODE_TYPE.CTOD_AVATAR_RANK)
            {
                // The account's own place in the same order (DTOC_AVATAR_RANK).
                eReply = OPCODE_TYPE.DTOC_AVATAR_RANK;
                rReply = CServerJson.Object();
                rReply.AddField("nRank", ltAccount.IndexOf(rAccount) + 1);
                return true;
            }
            int nRank = System.Math.Max(0, CServerJson.I(rOperand, "nRank"));

            eReply = OPCODE_TYPE.DTOC_AVATAR_ARENA;
            rReply = CServerJson.Array();
            for (int i = 0; i < ltAccount.Count && i < nRank; ++i)
            {
                JsonDocument rRow = CServerJson.Object();
                rRow.AddField("pkAccount", ltAccount[i].pkAccount);
                rRow.AddField("szUser", ltAccount[i].strUser);
                rRow.AddField("szNickname", ltAccount[i].strNickname);
                rRow.AddField("szImageLink", string.Empty);
                rRow.AddField("szCountry", "KR");
                rRow.AddField("nLevel", ltAccount[i].nLevel);
                rRow.AddField("nCp", ltAccount[i].nCp);
                rRow.AddField("nRank", i + 1);
                rReply.AddField(rRow);
            }
            return true;
        }
    }
}
