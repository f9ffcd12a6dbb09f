/*
 * Stores socket objects and reports on them: a rank derived from how many entries the inventory
 * holds, a list of socket indexes padded to five slots, and a count of sockets whose index is
 * nonzero.
 */
using System;
using System.Collections.Generic;
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// 소켓 저장소
    /// </summary>
    public class CClientSocketInventory : CClientSimulationInventory
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CClientSocketInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent)
            : base(rObjectIdentity, rSimulationComponent)
        {
            // The identity's object type must be SOT_SOCKET_INVENTORY.
            CDebugRule.Assert(rObjectIdentity.Object == (uint)SIMULATION_OBJECT_TYPE.SOT_SOCKET_INVENTORY);
        }

        /// <summary>
        /// 속성값을 검사한다.
        /// </summary>
        public ITEM_RANK_TYPE RankType
        {
            get 
            {
                // The rank is the content count plus one, cast to ITEM_RANK_TYPE. For example, two
                // stored sockets give enum value 3.
                return (ITEM_RANK_TYPE)(this.SizeContent() + 1);
            }
        }

        /// <summary>
        /// 소켓 값 얻기
        /// </summary>
        public void GetSocketOption(ref List<uint> rSocketList)
        {
            foreach (CClientSocket kSocket in this.IterateContent())
            {
                rSocketList.Add(kSocket.SocketIndex);
            }

            // Pads with zeros up to five entries, counting whatever the list already held. Three
            // sockets added to an empty list give [a, b, c, 0, 0]. With more than five sockets,
            // all are kept and nothing is trimmed.
            for (int i = rSocketList.Count; i < 5; ++i)
            {
                rSocketList.Add(0);
            }
        }

        /// <summary>
        /// 소켓 수량 얻기
        /// </summary>
        public int GetSocketNumber()
        {
            int iResult = 0;

            foreach (CClientSocket kSocket in this.IterateContent())
            {
                // A zero SocketIndex marks an empty slot, the same value the padding above uses,
                // and is not counted.
                if (kSocket.SocketIndex == 0)
                {
                    continue;
                }

                iResult += 1;
            }

            return iResult;
        }
    }
}
