// Stand-in for the game's servers: builds the parts the replies share (money, limits, items, missions) as the project's JsonDocument.
using System;
using System.Collections.Generic;

using ION.Engine;

namespace Server
{
    public static class CServerJson
    {
        public static JsonDocument Object()
        {
            return new JsonDocument();
        }

        public static JsonDocument Array()
        {
            return new JsonDocument(JsonDocument.Type.ARRAY);
        }

        /// <summary>
        /// Seconds from now until dtTarget, never below zero: the replies carry countdowns, which
        /// the client turns back into times.
        /// </summary>
        public static int Countdown(DateTime dtTarget)
        {
            double dSecond = (dtTarget - DateTime.Now).TotalSeconds;
            return dSecond > 0 ? (int)System.Math.Ceiling(dSecond) : 0;
        }

        public static JsonDocument Money(CServerAccount rAccount)
        {
            JsonDocument rMoney = Object();
            rMoney.AddField("nGem", rAccount.nGem);
            rMoney.AddField("nGold", rAccount.nGold);
            return rMoney;
        }

        public static JsonDocument Limit(int nMaximum, int nCurrent)
        {
            JsonDocument rLimit = Object();
            rLimit.AddField("nMaximum", nMaximum);
            rLimit.AddField("nCurrent", nCurrent);
            return rLimit;
        }

        public static JsonDocument Sockets(uint[] aSocket)
        {
            JsonDocument rSocket = Array();
            for (int i = 0; i < 5; ++i)
            {
                rSocket.AddField(aSocket != null && i < aSocket.Length ? aSocket[i] : 0u);
            }
            return rSocket;
        }

        public static JsonDocument Item(CServerItem rItem)
        {
            JsonDocument rDocument = Object();
            rDocument.AddField("pkItem", rItem.pkItem);
            rDocument.AddField("idxItem", rItem.idxItem);
            rDocument.AddField("eCauseType", rItem.eCauseType);
            rDocument.AddField("nLevel", rItem.nLevel);
            rDocument.AddField("nNumber", rItem.nNumber);
            rDocument.AddField("aSocket", Sockets(rItem.aSocket));
            return rDocument;
        }

        public static JsonDocument Items(IEnumerable<CServerItem> ltItem)
        {
            JsonDocument rArray = Array();
            foreach (CServerItem rItem in ltItem) { rArray.AddField(Item(rItem)); }
            return rArray;
        }

        /// <summary>
        /// The short item form (key and number) some work replies list for spent materials.
        /// </summary>
        public static JsonDocument ItemForm(uint pkItem, int nNumber)
        {
            JsonDocument rDocument = Object();
            rDocument.AddField("pkItem", pkItem);
            rDocument.AddField("nNumber", nNumber);
            return rDocument;
        }

        public static JsonDocument Skill(CServerSkill rSkill)
        {
            JsonDocument rDocument = Object();
            rDocument.AddField("pkSkill", rSkill.pkSkill);
            rDocument.AddField("idxSkill", rSkill.idxSkill);
            rDocument.AddField("nLevel", rSkill.nLevel);
            return rDocument;
        }

        public static JsonDocument Skills(IEnumerable<CServerSkill> ltSkill)
        {
            JsonDocument rArray = Array();
            foreach (CServerSkill rSkill in ltSkill) { rArray.AddField(Skill(rSkill)); }
            return rArray;
        }

        public static JsonDocument Mission(CServerMission rMission)
        {
            JsonDocument rDocument = Object();
            rDocument.AddField("pkMission", rMission.pkMission);
            rDocument.AddField("pkAvatar", rMission.pkAvatar);
            rDocument.AddField("idxMission", rMission.idxMission);
            rDocument.AddField("aGoal", Goals(rMission.ltGoal));
            return rDocument;
        }

        public static JsonDocument Missions(IEnumerable<CServerMission> ltMission)
        {
            JsonDocument rArray = Array();
            foreach (CServerMission rMission in ltMission) { rArray.AddField(Mission(rMission)); }
            return rArray;
        }

        public static JsonDocument Goals(IEnumerable<CServerGoal> ltGoal)
        {
            JsonDocument rArray = Array();
            foreach (CServerGoal rGoal in ltGoal)
            {
                JsonDocument rDocument = Object();
                rDocument.AddField("idxGoal", rGoal.idxGoal);
                rDocument.AddField("nStep", rGoal.nStep);
                rDocument.AddField("bComplete", rGoal.bComplete);
                rArray.AddField(rDocument);
            }
            return rArray;
        }

        public static JsonDocument Address(string strHost, int nPort)
        {
            JsonDocument rAddress = Object();
            rAddress.AddField("strHost", strHost);
            rAddress.AddField("nPort", nPort);
            return rAddress;
        }

        public static uint U(JsonDocument rDocument, string strName)
        {
            return rDocument != null && rDocument.HasField(strName) ? (uint)rDocument.GetField(strName).n : 0u;
        }

        public static int I(JsonDocument rDocument, string strName)
        {
            return rDocument != null && rDocument.HasField(strName) ? (int)rDocument.GetField(strName).n : 0;
        }

        public static float F(JsonDocument rDocument, string strName)
        {
            return rDocument != null && rDocument.HasField(strName) ? (float)rDocument.GetField(strName).n : 0f;
        }

        public static bool B(JsonDocument rDocument, string strName)
        {
            return rDocument != null && rDocument.HasField(strName) ? rDocument.GetField(strName).b : false;
        }

        public static string S(JsonDocument rDocument, string strName)
        {
            if (rDocument == null || !rDocument.HasField(strName)) { return string.Empty; }
            string strValue = rDocument.GetField(strName).str;
            return strValue ?? string.Empty;
        }

        /// <summary>
        /// The numbers of an array field (aSocket, aMaterialItem, ...).
        /// </summary>
        public static List<uint> UList(JsonDocument rDocument, string strName)
        {
            List<uint> ltValue = new List<uint>();
            if (rDocument == null || !rDocument.HasField(strName)) { return ltValue; }
            JsonDocument rArray = rDocument.GetField(strName);
            if (rArray.list == null) { return ltValue; }
            foreach (JsonDocument rEntry in rArray.list) { ltValue.Add((uint)rEntry.n); }
            return ltValue;
        }
    }
}
