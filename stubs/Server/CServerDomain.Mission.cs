// Stand-in for the game's servers: the web daemon's answers for missions and their goals (acquire, discard, progress, clearing with gems, the reward).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerDomain
    {
        protected bool ExecuteMission(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_MISSION_ACQUIRE:
                    {
                        CServerMission rMission = new CServerMission();
                        rMission.pkMission = m_rWorld.NextKey();
                        rMission.pkAvatar = CServerJson.U(rOperand, "pkAvatar");
                        rMission.idxMission = CServerJson.U(rOperand, "idxMission");
                        foreach (uint idxGoal in m_rTables.MissionGoals(rMission.idxMission))
                        {
                            CServerGoal rGoal = new CServerGoal();
                            rGoal.idxGoal = idxGoal;
                            rMission.ltGoal.Add(rGoal);
                        }
                        rAccount.mapMission[rMission.pkMission] = rMission;
                        eReply = OPCODE_TYPE.DTOC_MISSION_ACQUIRE;
                        rReply = CServerJson.Mission(rMission);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_MISSION_DISCARD:
                    {
                        uint pkMission = CServerJson.U(rOperand, "pkMission");
                        rAccount.mapMission.Remove(pkMission);
                        eReply = OPCODE_TYPE.DTOC_MISSION_DISCARD;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkMission", pkMission);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_MISSION_GOAL:
                    {
                        CServerMission rMission = null;
                        if (!rAccount.mapMission.TryGetValue(CServerJson.U(rOperand, "pkMission"), out rMission)) { return Message(SYSTEM_MESSAGE_TYPE.MISSION_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        uint idxGoal = CServerJson.U(rOperand, "idxGoal");
                        CServerGoal rGoal = rMission.ltGoal.Find(g => g.idxGoal == idxGoal);
                        if (rGoal == null) { rGoal = new CServerGoal(); rGoal.idxGoal = idxGoal; rMission.ltGoal.Add(rGoal); }
                        rGoal.nStep = CServerJson.I(rOperand, "nStep");
                        rGoal.bComplete = rGoal.nStep >= m_rTables.GoalNumber(idxGoal);
                        eReply = OPCODE_TYPE.DTOC_MISSION_GOAL;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkMission", rMission.pkMission);
                        rReply.AddField("idxGoal", rGoal.idxGoal);
                        rReply.AddField("nStep", rGoal.nStep);
                        rReply.AddField("bComplete", rGoal.bComplete);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_MISSION_ACCELERATE:
                    {
                        // Cleared with gems: the mission table's price, then every goal is done.
                        CServerMission rMission = null;
                        if (!rAccount.mapMission.TryGetValue(CServerJson.U(rOperand, "pkMission"), out rMission)) { return Message(SYSTEM_MESSAGE_TYPE.MISSION_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        CMissionDataTable rTable = m_rTables.Lookup<CMissionDataTable>(TABLE_TYPE.MISSION_DATA);
                        CMissionData rData = null;
                        int nGem = rTable != null && rTable.LookupData(rMission.idxMission, ref rData) ? rData.Gem : 0;
                        if (!Pay(rAccount, CServerTables.MONEY_GEM, nGem, ref eReply, ref rReply)) { return true; }
                        foreach (CServerGoal rGoal in rMission.ltGoal) { rGoal.bComplete = true; }
                        eReply = OPCODE_TYPE.DTOC_MISSION_ACCELERATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkMission", rMission.pkMission);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_MISSION_RESULT:
                case OPCODE_TYPE.CTOD_MISSION_REWARD:
                    {
                        uint pkMission = CServerJson.U(rOperand, "pkMission");
                        CServerMission rMission = null;
                        rAccount.mapMission.TryGetValue(pkMission, out rMission);
                        rAccount.mapMission.Remove(pkMission);
                        rReply = CServerJson.Object();
                        rReply.AddField("pkMission", pkMission);
                        rReply.AddField("aMission", CServerJson.Array());
                        if (eOpcode == OPCODE_TYPE.CTOD_MISSION_RESULT) { eReply = OPCODE_TYPE.DTOC_MISSION_RESULT; return true; }

                        // The reward the mission reward table lists (the client's reward view shows the same).
                        CMissionRewardTable rTable = m_rTables.Lookup<CMissionRewardTable>(TABLE_TYPE.MISSION_REWARD);
                        CMissionReward rReward = null;
                        if (rMission == null || rTable == null || !rTable.LookupData(rMission.idxMission, ref rReward)) { rReward = new CMissionReward(); }
                        rAccount.nGold += rReward.Gold;
                        rAccount.nGem += rReward.Gem;
                        rAccount.nEp = System.Math.Min(rAccount.nEpMaximum, rAccount.nEp + rReward.Ep);
                        bool bGrow = GainLandXp(rAccount, rReward.Xp);
                        JsonDocument aItem = CServerJson.Array();
                        foreach (CItemBundle rBundle in rReward.ItemList)
                        {
                            aItem.AddField(CServerJson.Item(GainItem(rAccount, rBundle.ItemIndex, rBundle.Level, rBundle.Number)));
                        }
                        eReply = OPCODE_TYPE.DTOC_MISSION_REWARD;
                        rReply.AddField("nLevel", rAccount.nLevel);
                        rReply.AddField("Xp", CServerJson.Limit(rAccount.nXpMaximum, rAccount.nXp));
                        rReply.AddField("Ep", CServerJson.Limit(rAccount.nEpMaximum, rAccount.nEp));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        rReply.AddField("nXp", rReward.Xp);
                        rReply.AddField("bResult", bGrow);
                        rReply.AddField("aItem", aItem);
                        return true;
                    }
            }
            return false;
        }
    }
}
