/*
 * Client-side union entity holding a list of item indices. Load reads the union index from a
 * CUnionStream and appends the item list of the matching ITEM_SET entry. UniteItem removes indices
 * from the list, and SeparateItem puts them back. IsAbility is true only while the list is empty.
 * Every Calc method returns zero until then, and after that passes the union index to the matching
 * CUnionFactor calculation.
 */
using System;
using System.Collections.Generic;

using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
    public class CClientUnion : CSimulationEntity
    {
        public CClientUnion(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.UNION);
        }

        private uint m_idxUnion;
        public uint UnionIndex
        {
            get { return m_idxUnion; }
            protected set { m_idxUnion = value; }
        }   

        /// <summary>
        /// Starts empty and is filled by Load. ItemList exposes the live list, so outside changes
        /// also affect IsAbility.
        /// </summary>
        private List<uint> m_ltItem = new List<uint>();
        public List<uint> ItemList { get { return m_ltItem; } }     

        #region Union Status
        /// <summary>
        /// Every Calc method below follows this gate. For example, after Load gives the list [5,
        /// 7], CalcKAP returns 0. Calling UniteItem(5) and then UniteItem(7) empties the list, and
        /// from then on CalcKAP returns CUnionFactor.CalcKAP(UnionIndex).
        /// </summary>
        public int CalcKAP()
        {
            if(!IsAbility)
                return 0;

            return CUnionFactor.CalcKAP(UnionIndex);
        }

        public int CalcKMP()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKMP(UnionIndex);
        }

        public int CalcKDP()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKDP(UnionIndex);
        }

        public int CalcKH()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKH(UnionIndex);
        }

        public int CalcKAR()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKAR(UnionIndex);
        }

        public int CalcKER()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKER(UnionIndex);
        }

        public int CalcKCR()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKCR(UnionIndex);
        }

        public int CalcKIR()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKIR(UnionIndex);
        }

        public int CalcKFR()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKFR(UnionIndex);
        }

        public int CalcKMR()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKMR(UnionIndex);
        }

        public int CalcKB()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKB(UnionIndex);
        }

        public int CalcKSD()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKSD(UnionIndex);
        }

        /// <summary>
        /// The float-valued calculations return 0.0f through the same empty-list gate.
        /// </summary>
        public float CalcKOS()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcKOS(UnionIndex);
        }

        public float CalcKDS()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcKDS(UnionIndex);
        }

        public float CalcKAS()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcKAS(UnionIndex);
        }

        public int CalcKPR()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKPR(UnionIndex);
        }

        public int CalcKPF()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKPF(UnionIndex);
        }

        public int CalcKCC()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKCC(UnionIndex);
        }

        public int CalcKCD()
        {
            if (!IsAbility)
                return 0;

            return CUnionFactor.CalcKCD(UnionIndex);
        }

        /// <summary>
        /// The remaining calculations all return float and gate the same way.
        /// </summary>
        public float CalcAPM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcAPM(UnionIndex);
        }

        public float CalcMPM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcMPM(UnionIndex);
        }

        public float CalcDPM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcDPM(UnionIndex);
        }

        public float CalcHM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcHM(UnionIndex);
        }

        public float CalcARM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcARM(UnionIndex);
        }

        public float CalcERM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcERM(UnionIndex);
        }

        public float CalcCRM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcCRM(UnionIndex);
        }

        public float CalcIRM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcIRM(UnionIndex);
        }

        public float CalcFRM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcFRM(UnionIndex);
        }

        public float CalcMRM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcMRM(UnionIndex);
        }

        public float CalcBM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcBM(UnionIndex);
        }

        public float CalcSDM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcSDM(UnionIndex);
        }

        public float CalcOSM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcOSM(UnionIndex);
        }

        public float CalcASM()
        {
            if (!IsAbility)
                return 0.0f;

            return CUnionFactor.CalcASM(UnionIndex);
        }
        #endregion

        /// <summary>
        /// True exactly when the list has no entries. An empty ITEM_SET entry would make it true
        /// right after Load.
        /// </summary>
        public bool IsAbility
        {
            get { return m_ltItem.Count > 0 ? false : true; }
        }

        /// <summary>
        /// Each access returns the shared client share component, which is used here only for the
        /// item set lookup.
        /// </summary>
        protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }

        public override bool Load(ISimulationStream rStream)
        {
            #region Base Process
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion

            #region Stream Process
            CUnionStream rUnionStream = rStream as CUnionStream;
            CDebugRule.Assert(rUnionStream != null);

            // UnionIndex must be set before the item set lookup, which is keyed by it.
            UnionIndex = rUnionStream.idxUnion;
            #endregion

            #region Item List Process
            CItemSetTable rItemSetTable = null;
            if (!ShareComponent.LookupTable<CItemSetTable>(TABLE_TYPE.ITEM_SET, ref rItemSetTable))
                return CDebugRule.ErrorReturn<bool>(false);

            CItemSet rItemSet = null;
            if (!rItemSetTable.LookupData(UnionIndex, ref rItemSet))
                return CDebugRule.ErrorReturn<bool>(false);

            // AddRange appends to whatever the list already holds. It does not replace the
            // contents.
            m_ltItem.AddRange(rItemSet.ItemList);
            #endregion

            return true;
        }

        public override void Save()
        {
            base.Save();
        }

        /// <summary>
        /// Fails with an error return when the index is not in the list. List.Remove takes out only
        /// the first occurrence, so an index present twice needs two calls.
        /// </summary>
        public bool UniteItem(uint idxItem)
        {
            if (!m_ltItem.Contains(idxItem))
                return CDebugRule.ErrorReturn<bool>(false);

            m_ltItem.Remove(idxItem);
            return true;
        }

        /// <summary>
        /// Refuses an index already present, so this path never adds a duplicate. Adding any index
        /// back makes IsAbility false again, which zeroes every Calc result.
        /// </summary>
        public bool SeparateItem(uint idxItem)
        {
            if (m_ltItem.Contains(idxItem))
                return CDebugRule.ErrorReturn<bool>(false);

            m_ltItem.Add(idxItem);
            return true;
        }
    }
}
