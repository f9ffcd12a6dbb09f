/*
 * A client-side item entity. Load fills it from an item stream, then looks up the item's static
 * data row and, for equipment, its equipment row in shared tables. The many Calc methods add each
 * socket entry's contribution to the item's own base value, and PriceEnchant prices the next
 * enchant level. Read the table-backed properties only after a successful Load and before Save,
 * because Save clears both cached rows. Enchant and Upgrade change the level, sockets or index in
 * place without reloading those rows.
 */
namespace ION.Simulation
{
    using ION.Math;
    using ION.Rule;
    using ION.Share;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A simulation entity of item type, carrying stream-loaded state (index, level, sockets,
    /// count, drop point and direction) plus cached table rows used by the read-only properties.
    /// </summary>
    public class CClientItem : CSimulationEntity
    {
        /// <summary>
        /// Socket entries for the item; GetSocketNumber treats a zero entry as an empty slot, but
        /// the Calc methods pass every entry, zero included, to the socket factors.
        /// </summary>
        private List<uint> m_ltSocket;
        private CClientSocketInventory m_rSocketInventory;
        private uint m_idxItem;
        private CAUSE_TYPE m_eCauseType;
        private int m_nNumber;
        private bool m_bIdentify;
        private CPoint3d m_pt3dSource;
        private float m_fDirection;
        /// <summary>
        /// Starts at 1 and is replaced by the stream's level in Load; enchant pricing looks up the
        /// row for this value plus one.
        /// </summary>
        private int m_uLevel = 1;
        /// <summary>
        /// Cached item data row, filled by Load and set to null by Save; SortType, DropFigureIndex,
        /// GetEffectIndex and IsLimit read through it.
        /// </summary>
        private CItemData m_rItemData;
        /// <summary>
        /// Cached equipment row, filled by Load only when the sort type is equipment; it stays null
        /// for other items, so equipment-only properties need an equipment item.
        /// </summary>
        private CEquipmentItem m_rEquipmentItem;

        public CClientItem(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
        {
            // Only identities of item type may back this entity; the check fires at construction,
            // before any stream is loaded.
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.ITEM);
        }

        public int CalcKAP()
        {
            // Attack-style stats KAP, KDP and KMP pass the level to the item factor, while the
            // other integer stats use only the index. Example: base 100 with sockets {5, 0} gives
            // 100 + CalcKAP(5) + CalcKAP(0).
            int num = CItemFactor.CalcKAP(this.ItemIndex, this.Level);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKAP(num2);
            }
            return num;
        }

        public int CalcKAR()
        {
            // Each integer Calc method from here on follows the same pattern: the item factor's
            // base value for the current index, plus the socket factor of every entry in
            // SocketList.
            int num = CItemFactor.CalcKAR(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKAR(num2);
            }
            return num;
        }

        public int CalcKB()
        {
            int num = CItemFactor.CalcKB(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKB(num2);
            }
            return num;
        }

        public int CalcKCC()
        {
            int num = CItemFactor.CalcKCC(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKCC(num2);
            }
            return num;
        }

        public int CalcKCD()
        {
            int num = CItemFactor.CalcKCD(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKCD(num2);
            }
            return num;
        }

        public int CalcKCR()
        {
            int num = CItemFactor.CalcKCR(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKCR(num2);
            }
            return num;
        }

        public int CalcKDP()
        {
            int num = CItemFactor.CalcKDP(this.ItemIndex, this.Level);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKDP(num2);
            }
            return num;
        }

        public int CalcKER()
        {
            int num = CItemFactor.CalcKER(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKER(num2);
            }
            return num;
        }

        public int CalcKFR()
        {
            int num = CItemFactor.CalcKFR(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKFR(num2);
            }
            return num;
        }

        public int CalcKH()
        {
            int num = CItemFactor.CalcKH(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKH(num2);
            }
            return num;
        }

        public int CalcKIR()
        {
            int num = CItemFactor.CalcKIR(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKIR(num2);
            }
            return num;
        }

        public int CalcKMP()
        {
            int num = CItemFactor.CalcKMP(this.ItemIndex, this.Level);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKMP(num2);
            }
            return num;
        }

        public int CalcKMR()
        {
            int num = CItemFactor.CalcKMR(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKMR(num2);
            }
            return num;
        }

        public int CalcKPF()
        {
            int num = CItemFactor.CalcKPF(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKPF(num2);
            }
            return num;
        }

        public int CalcKPR()
        {
            int num = CItemFactor.CalcKPR(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKPR(num2);
            }
            return num;
        }

        public int CalcKSD()
        {
            int num = CItemFactor.CalcKSD(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKSD(num2);
            }
            return num;
        }

        public float CalcAPM()
        {
            // The float multipliers are summed, not multiplied. Example: item 1.2 and two sockets
            // at 0.1 each give 1.4.
            float num = CItemFactor.CalcAPM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcAPM(num2);
            }
            return num;
        }

        public float CalcARM()
        {
            float num = CItemFactor.CalcARM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcARM(num2);
            }
            return num;
        }

        public float CalcASM()
        {
            float num = CItemFactor.CalcASM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcASM(num2);
            }
            return num;
        }

        public float CalcBM()
        {
            float num = CItemFactor.CalcBM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcBM(num2);
            }
            return num;
        }

        public float CalcCRM()
        {
            float num = CItemFactor.CalcCRM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcCRM(num2);
            }
            return num;
        }

        public float CalcDPM()
        {
            float num = CItemFactor.CalcDPM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcDPM(num2);
            }
            return num;
        }

        public float CalcERM()
        {
            float num = CItemFactor.CalcERM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcERM(num2);
            }
            return num;
        }

        public float CalcFRM()
        {
            float num = CItemFactor.CalcFRM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcFRM(num2);
            }
            return num;
        }

        public float CalcHM()
        {
            float num = CItemFactor.CalcHM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcHM(num2);
            }
            return num;
        }

        public float CalcIRM()
        {
            float num = CItemFactor.CalcIRM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcIRM(num2);
            }
            return num;
        }

        /// <summary>
        /// KAS, KDS and KOS return floats and follow the same summing pattern as the multipliers.
        /// </summary>
        public float CalcKAS()
        {
            float num = CItemFactor.CalcKAS(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKAS(num2);
            }
            return num;
        }

        public float CalcKDS()
        {
            float num = CItemFactor.CalcKDS(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKDS(num2);
            }
            return num;
        }

        public float CalcKOS()
        {
            float num = CItemFactor.CalcKOS(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcKOS(num2);
            }
            return num;
        }

        public float CalcMPM()
        {
            float num = CItemFactor.CalcMPM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcMPM(num2);
            }
            return num;
        }

        public float CalcMRM()
        {
            float num = CItemFactor.CalcMRM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcMRM(num2);
            }
            return num;
        }

        public float CalcOSM()
        {
            float num = CItemFactor.CalcOSM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcOSM(num2);
            }
            return num;
        }

        public float CalcSDM()
        {
            float num = CItemFactor.CalcSDM(this.ItemIndex);
            foreach (uint num2 in this.SocketList)
            {
                num += CSocketFactor.CalcSDM(num2);
            }
            return num;
        }

        /// <summary>
        /// Fills rMoneyBundle with the gold and gem cost of moving to the next level and returns
        /// true. If any table or row lookup fails it returns false and leaves the bundle as it was.
        /// </summary>
        public bool PriceEnchant(ref CMoneyBundle rMoneyBundle)
        {
            CEnchantWorkTable table = null;
            if (!ShareComponent.LookupTable<CEnchantWorkTable>(TABLE_TYPE.ENCHANT_WORK, ref table))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            CEnchantWork data = null;
            // The enchant work row is keyed by the target level, so an item at level 3 is priced
            // from row 4; no row for the target level makes the lookup fail.
            if (!table.LookupData(this.Level + 1, ref data))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            CEquipmentItemTable table2 = null;
            if (!ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref table2))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            CEquipmentItem item2 = null;
            // The equipment row is looked up here instead of using the cached m_rEquipmentItem, so
            // pricing does not rely on the cache that Save clears.
            if (!table2.LookupData(this.ItemIndex, ref item2))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            // Cost scales with filled sockets plus one. Example: gold 200, revision 3 and two
            // filled sockets give 200 * 3 * 3 = 1800.
            rMoneyBundle.Gold = (data.EnchantPrice.Gold * item2.EnchantRevision) * (1 + this.GetSocketNumber());
            // Gem cost is divided by 3 before the socket multiplier is applied. Example: gem 9,
            // revision 2 and two filled sockets give (18 / 3) * 3 = 18.
            rMoneyBundle.Gem = ((data.EnchantPrice.Gem * item2.EnchantRevision) / 3) * (1 + this.GetSocketNumber());
            return true;
        }

        /// <summary>
        /// Restores state from a stream, then resolves the table rows that the properties depend
        /// on. Returns false on the first failure, leaving the fields assigned so far in place.
        /// </summary>
        public override bool Load(ISimulationStream rStream)
        {
            // The base entity loads first; when it fails, none of this item's fields are touched.
            if (!base.Load(rStream))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            // Only an item stream carries these fields; the assert guards the cast before its
            // members are read.
            CItemStream stream = rStream as CItemStream;
            CDebugRule.Assert(stream != null);
            this.ItemIndex = stream.idxItem;
            this.Level = (int) stream.uLevel;
            this.CauseType = stream.eCauseType;
            // The list from the stream is assigned directly, not copied entry by entry, and
            // Enchant later clears and refills whatever list is held here.
            this.SocketList = stream.ltSocket;
            this.Number = stream.nNumber;
            this.IsIdentify = stream.bIdentify;
            this.SourcePoint = stream.pt3dSource;
            this.Direction = stream.fDirection;
            CItemDataTable table = null;
            if (!ShareComponent.LookupTable<CItemDataTable>(TABLE_TYPE.ITEM_DATA, ref table))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            // m_rItemData is filled by reference. It must be resolved before the switch below,
            // because SortType reads it.
            if (!table.LookupData(this.ItemIndex, ref this.m_rItemData))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            // Only equipment and material items need a second table; any other sort type returns
            // true after the item data lookup.
            switch (this.SortType)
            {
                case ITEM_SORT_TYPE.IST_EQUIPMENT:
                {
                    CEquipmentItemTable table2 = null;
                    if (!ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref table2))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    if (!table2.LookupData(this.ItemIndex, ref this.m_rEquipmentItem))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    break;
                }
                case ITEM_SORT_TYPE.IST_MATERIAL:
                {
                    CMaterialItemTable table3 = null;
                    if (!ShareComponent.LookupTable<CMaterialItemTable>(TABLE_TYPE.MATERIAL_ITEM, ref table3))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    CMaterialItem item = null;
                    // For materials the row is only checked to exist, and the looked-up item is
                    // not kept.
                    if (!table3.LookupData(this.ItemIndex, ref item))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the level and the socket contents in place. SocketList must already be set, as
        /// Load does; the cached table rows are not touched.
        /// </summary>
        public void Enchant(int uLevel, List<uint> ltSocket)
        {
            this.Level = uLevel;
            // Clearing and re-adding keeps the same list object, so anything already holding
            // SocketList sees the new entries.
            this.SocketList.Clear();
            this.SocketList.AddRange(ltSocket);
        }

        /// <summary>
        /// Counts filled sockets, skipping zero entries. Example: {5, 0, 7} gives 2. PriceEnchant
        /// and RankType both build on this count.
        /// </summary>
        public int GetSocketNumber()
        {
            int num = 0;
            foreach (uint num2 in this.m_ltSocket)
            {
                if (num2 != 0)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Drops both cached rows before saving the socket inventory and the base entity;
        /// afterwards the properties backed by those rows cannot be read until Load runs again.
        /// SocketInventory must have been assigned.
        /// </summary>
        public override void Save()
        {
            this.m_rItemData = null;
            this.m_rEquipmentItem = null;
            this.SocketInventory.Save();
            base.Save();
        }

        /// <summary>
        /// Changes only the index. The cached rows still describe the previous item until Load runs
        /// again, although the Calc methods and PriceEnchant use the new index at once.
        /// </summary>
        public void Upgrade(uint idxItem)
        {
            this.ItemIndex = idxItem;
        }

        /// <summary>
        /// The text form is just the item index, with no level or socket details.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", this.m_idxItem);
        }

        public CAUSE_TYPE CauseType
        {
            get
            {
                return this.m_eCauseType;
            }
            protected set
            {
                this.m_eCauseType = value;
            }
        }

        public float Direction
        {
            get
            {
                return this.m_fDirection;
            }
            protected set
            {
                this.m_fDirection = value;
            }
        }

        /// <summary>
        /// DropFigureIndex, GetEffectIndex, IsLimit and SortType read the item data row, so they
        /// need a prior successful Load.
        /// </summary>
        public uint DropFigureIndex
        {
            get
            {
                return this.m_rItemData.DropFigureIndex;
            }
        }

        /// <summary>
        /// SlotType and the other equipment row properties read m_rEquipmentItem, which Load fills
        /// only for equipment items.
        /// </summary>
        public EQUIP_TYPE SlotType
        {
            get
            {
                return this.m_rEquipmentItem.SlotType;
            }
        }

        public uint FigureIndex
        {
            get
            {
                return this.m_rEquipmentItem.FigureIndex;
            }
        }

        public APPLY_TYPE ApplyType
        {
            get
            {
                return this.m_rEquipmentItem.ApplyType;
            }
        }

        public uint GetEffectIndex
        {
            get
            {
                return this.m_rItemData.GetEffectIndex;
            }
        }

        public GRADE_TYPE GradeType
        {
            get
            {
                return this.m_rEquipmentItem.GradeType;
            }
        }

        public bool IsIdentify
        {
            get
            {
                return this.m_bIdentify;
            }
            protected set
            {
                this.m_bIdentify = value;
            }
        }

        public bool IsLimit
        {
            get
            {
                return this.m_rItemData.IsLimit;
            }
        }

        /// <summary>
        /// Unlike the other stored fields, the level has a public setter, and Enchant also writes
        /// it.
        /// </summary>
        public int Level
        {
            get
            {
                return this.m_uLevel;
            }
            set
            {
                this.m_uLevel = value;
            }
        }

        public int LimitLevel
        {
            get
            {
                return this.m_rEquipmentItem.LimitLevel;
            }
        }

        public int Number
        {
            get
            {
                return this.m_nNumber;
            }
            set
            {
                this.m_nNumber = value;
            }
        }

        public uint SeriesIndex
        {
            get
            {
                return this.m_rEquipmentItem.SeriesIndex;
            }
        }

        /// <summary>
        /// Every table lookup in this class goes through this shared client component instance.
        /// </summary>
        protected CClientShareComponent ShareComponent
        {
            get
            {
                return CClientShareComponent.Instance;
            }
        }

        public List<uint> SocketList
        {
            get
            {
                return this.m_ltSocket;
            }
            protected set
            {
                this.m_ltSocket = value;
            }
        }

        public CClientSocketInventory SocketInventory
        {
            get
            {
                return this.m_rSocketInventory;
            }
            // Assigning an inventory also sets its owner to this entity, so the inventory points
            // back to the item holding it.
            set
            {
                this.m_rSocketInventory = value;
                this.m_rSocketInventory.Owner = base.Self;
            }
        }

        public CPoint3d SourcePoint
        {
            get
            {
                return this.m_pt3dSource;
            }
            protected set
            {
                this.m_pt3dSource = value;
            }
        }

        public ITEM_SORT_TYPE SortType
        {
            get
            {
                return this.m_rItemData.SortType;
            }
        }

        /// <summary>
        /// The rank follows from filled sockets plus one, cast to the enum. Example: no filled
        /// sockets gives value 1, and two gives 3.
        /// </summary>
        public ITEM_RANK_TYPE RankType
        {
            get
            {
                return (ITEM_RANK_TYPE) (this.GetSocketNumber() + 1);
            }
        }

        public uint StepIndex
        {
            get
            {
                return this.m_rEquipmentItem.StepIndex;
            }
        }

        public uint UnionIndex
        {
            get
            {
                return this.m_rEquipmentItem.UnionIndex;
            }
        }

        /// <summary>
        /// This index keys every factor calculation and table lookup in the class; setting it does
        /// not refresh the cached rows.
        /// </summary>
        public uint ItemIndex
        {
            get
            {
                return this.m_idxItem;
            }
            set
            {
                this.m_idxItem = value;
            }
        }
    }
}
