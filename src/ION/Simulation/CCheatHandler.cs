/*
 * Applies cheat instructions to the client's simulated land. Each handler decodes the instruction
 * operand into its matching DTOC structure, then edits land, avatar or item state. Avatars and
 * items are located by a CSimulationIdentity built from the operand key and the shard key in
 * ClientOption. A failed lookup or load returns through CDebugRule.ErrorReturn, and changes made
 * earlier in the same call stay applied.
 */
using System;
using System.Collections.Generic;
using ION.Share;
using ION.Rule;
using ION.Engine;
using SHARD_KEY = System.UInt16;
using SEAT = System.Int32;

namespace ION.Simulation {
    public class CCheatHandler : CDomainHandler {
        public CCheatHandler() : base() {
        }

        // Method : Land
        public bool OnCheatLand(CDocumentReader rInstruction) {
            DTOC_CHEAT_LAND sCheat = new DTOC_CHEAT_LAND(rInstruction.Operand);

            CClientLand SimulLand = SimulationComponent.Land;
            CDebugRule.Assert(null != SimulLand);

            SimulLand.Level = sCheat.nLevel;
            SimulLand.Xp.SetPoint(sCheat.sXp);

            return true;
        }

        public bool OnCheatMoney(CDocumentReader rInstruction) {
            DTOC_CHEAT_MONEY sCheat = new DTOC_CHEAT_MONEY(rInstruction.Operand);

            CClientLand SimulLand = SimulationComponent.Land;
            CDebugRule.Assert(null != SimulLand);

            SimulLand.Money.SetMoney(sCheat.sMoney);

            return true;
        }

        // Method : Avatar
        public bool OnCheatAvatar(CDocumentReader rInstruction) {
            DTOC_CHEAT_AVATAR sCheat = new DTOC_CHEAT_AVATAR(rInstruction.Operand);

            SHARD_KEY wShardKey = ClientOption.ShardKey;

            CClientLand SimulLand = SimulationComponent.Land;
            CDebugRule.Assert(null != SimulLand);

            CSimulationIdentity AvatarId = new CSimulationIdentity(SOB_TYPE.SOT_AVATAR, sCheat.pkAvatar, wShardKey);
            CDebugRule.Assert(null != AvatarId);

            CClientAvatar SimulAvatar = null;
            // If the avatar is not in the land's avatar inventory, nothing is changed and the
            // handler fails.
            if (false == SimulLand.AvatarInventory.LookupContent(AvatarId, ref SimulAvatar)) {
                return CDebugRule.ErrorReturn(false);
            }

            SimulAvatar.Level = sCheat.nLevel;
            SimulAvatar.Xp.SetPoint(sCheat.sXp);

            // Level and experience are already written at this point, so a failure in BoundAvatar
            // leaves them changed; only the current HP and MP values of the operand are passed on.
            if (false == BoundAvatar(SimulAvatar, sCheat.sHp.uCurrent, sCheat.sMp.uCurrent)) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public bool OnCheatClass(CDocumentReader rInstruction) {
            DTOC_CHEAT_CLASS sCheat = new DTOC_CHEAT_CLASS(rInstruction.Operand);

            SHARD_KEY wShardKey = ClientOption.ShardKey;

            CClientLand SimulLand = SimulationComponent.Land;
            CDebugRule.Assert(null != SimulLand);

            CSimulationIdentity AvatarId = new CSimulationIdentity(SOB_TYPE.SOT_AVATAR, sCheat.pkAvatar, wShardKey);
            CDebugRule.Assert(null != AvatarId);

            // The class is not changed locally: the seat comes from LookupSeat on the avatar
            // inventory, and the avatar identity, the operand's kind index and that seat are
            // handed to SendAvatarChange.
            SEAT nSeat = 0;
            if (false == SimulLand.AvatarInventory.LookupSeat(ref nSeat)) {
                return CDebugRule.ErrorReturn(false);
            }

            if (false == SimulationComponent.SendAvatarChange(AvatarId, sCheat.idxKind, nSeat)) {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        // Method : Item
        public bool OnCheatItem(CDocumentReader rInstruction) {
            DTOC_CHEAT_ITEM sCheat = new DTOC_CHEAT_ITEM(rInstruction.Operand);

            LIST_ITEM_DATA[] aItem = sCheat.aItem;

            SHARD_KEY wShardKey = ClientOption.ShardKey;
            CClientLand SimulLand = SimulationComponent.Land;

            CClientItem SimulStream = null;
            // Each listed item is either updated in place or created; for example, an operand with
            // one existing material item at nNumber 10 and one unknown key sets the first item's
            // count to 10, then creates, loads and adds the second.
            for (int i = 0; i < aItem.Length; ++i) {
                CSimulationIdentity ItemId = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, aItem[i].pkItem, wShardKey);
                CDebugRule.Assert(null != ItemId);

                if (true == SimulLand.ItemInventory.LookupContent(ItemId, ref SimulStream)) {
                    // Only material and utility items take a new count; any other sort type stops
                    // the loop with an error, leaving items earlier in the list already applied.
                    switch (SimulStream.SortType) {
                        case ITEM_SORT_TYPE.IST_MATERIAL:
                        case ITEM_SORT_TYPE.IST_UTILITY:
                            SimulStream.Number = aItem[i].nNumber;
                            break;
                        default:
                            return CDebugRule.ErrorReturn(SimulStream.SortType.ToString(), false);
                    }
                } else {
                    // The stream copies the kind index, cause, level, a new list of the socket
                    // values and the count from the operand, so the new item can be loaded from
                    // it.
                    CItemStream sStream = new CItemStream();
                    CDebugRule.Assert(null != sStream);

                    sStream.idxItem = aItem[i].idxItem;
                    sStream.eCauseType = aItem[i].eCauseType;
                    sStream.uLevel = aItem[i].nLevel;
                    sStream.ltSocket = new List<uint>(aItem[i].aSocket);
                    sStream.nNumber = aItem[i].nNumber;

                    SimulStream = SimulationComponent.ObjectFactory.CreateObject(ItemId) as CClientItem;
                    CDebugRule.Assert(null != SimulStream);

                    if (false == SimulStream.Load(sStream)) {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // The item is loaded before it is added, so a load failure leaves the
                    // inventory untouched.
                    if (false == SimulLand.ItemInventory.AddContent(SimulStream)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                }
            }

            return true;
        }

        // Method : Socket
        public bool OnCheatSocket(CDocumentReader rInstruction) {
            DTOC_CHEAT_SOCKET sCheat = new DTOC_CHEAT_SOCKET(rInstruction.Operand);

            SHARD_KEY wShardKey = ClientOption.ShardKey;
            CSimulationIdentity ItemId = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, sCheat.pkItem, wShardKey);
            CDebugRule.Assert(null != ItemId);

            CClientItem SimulItem = null;
            if (false == FindItem(ItemId, ref SimulItem)) {
                return CDebugRule.ErrorReturn(false);
            }

            // An item whose current socket list holds more than five entries is rejected
            // unchanged; otherwise the list is cleared and refilled with the operand's sockets,
            // whatever their count.
            if (SimulItem.SocketList.Count > 5) {
                return CDebugRule.ErrorReturn(false);
            }
            SimulItem.SocketList.Clear();

            SimulItem.SocketList.AddRange(sCheat.aSocket);
            return true;
        }
    }
}
