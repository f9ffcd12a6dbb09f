/*
 * Collects, once at construction, the items from a content sequence whose SlotType equals the
 * requested equip type, keeping their input order. Every element must be a CClientItem, because
 * the foreach casts each one and throws on any other type.
 */
using System.Collections.Generic;

namespace ION.Simulation
{
    /// <summary>
    /// 클라이언트 아이템이 미리 장착된 슬롯을 가진 반복자
    /// </summary>
    public class CClientSlotIterator
    {
        private List<CClientItem> m_ltSlot = new List<CClientItem>();

        public CClientSlotIterator(IEnumerable<CSimulationObject> ltContent,
                                    ION.Rule.EQUIP_TYPE eSlotType)
        {
            foreach(CClientItem rObject in ltContent)
            {
                if(eSlotType != rObject.SlotType)
                    continue;

                m_ltSlot.Add(rObject);
            }
        }

        public List<CClientItem> SlotList { get { return m_ltSlot; } }

        public int Size { get { return m_ltSlot.Count; } }
    }
}
