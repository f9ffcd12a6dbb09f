using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
    /// <summary>
    /// The items the land keeps (not worn by an avatar), keyed by item identity.
    /// </summary>
    public class CClientItemInventory : CClientSimulationInventory
    {
        public CClientItemInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            CDebugRule.Assert(rObjectIdentity.Object == 10u);
        }

        public CItemIterator Iterator()
        {
            return new CItemIterator(IterateContent());
        }

        public CItemIterator Iterator(UNIT_ROLE_TYPE eRoleType, bool bLimit)
        {
            return new CItemIterator(IterateContent(), eRoleType, bLimit);
        }

        /// <summary>
        /// True when the kept items of the bundle's index add up to at least its number.
        /// </summary>
        public bool IsEnoughItem(CItemBundle rItemBundle)
        {
            int nNumber = 0;
            foreach (CClientItem pItem in IterateContent())
            {
                if (pItem.ItemIndex == rItemBundle.ItemIndex)
                {
                    nNumber += pItem.Number;
                }
            }
            return nNumber >= rItemBundle.Number;
        }

        /// <summary>
        /// True when the kept item is equipment that an avatar of the kind, grade and level may
        /// wear: its series names the kind, its grade is not above the avatar's and its level limit
        /// is reached.
        /// </summary>
        public bool IsRightItem(CSimulationIdentity rItemIdentity, uint idxKind, GRADE_TYPE eGradeType, int nLevel)
        {
            CClientItem pItem = null;
            if (!LookupContent<CClientItem>(rItemIdentity, ref pItem))
            {
                return false;
            }

            if (pItem.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT)
            {
                return false;
            }

            if (eGradeType < pItem.GradeType || nLevel < pItem.LimitLevel)
            {
                return false;
            }

            CSeriesDataTable pSeriesTable = null;
            if (!CClientShareComponent.Instance.LookupTable<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA, ref pSeriesTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesData pSeriesData = null;
            if (!pSeriesTable.LookupData(pItem.SeriesIndex, ref pSeriesData))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            return pSeriesData.KindList.Contains(idxKind);
        }

        /// <summary>
        /// Puts a copy of the item (taken off an avatar) into the land's keeping; the inventory
        /// holds its own object under the same identity.
        /// </summary>
        public bool KeepItem(CClientItem rItem)
        {
            CSimulationIdentity rItemIdentity = rItem.Self;
            CDebugRule.Assert(null != rItemIdentity);

            CItemStream rStream = new CItemStream();
            rStream.idxItem = rItem.ItemIndex;
            rStream.eCauseType = rItem.CauseType;
            rStream.uLevel = rItem.Level;
            rStream.ltSocket = rItem.SocketList;
            rStream.nNumber = rItem.Number;
            rStream.bIdentify = rItem.IsIdentify;

            CClientItem rKeepItem = SimulationComponent.ObjectFactory.CreateObject(rItemIdentity) as CClientItem;
            CDebugRule.Assert(null != rKeepItem);
            if (!rKeepItem.Load(rStream))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return AddContent(rKeepItem);
        }

        /// <summary>
        /// Takes the item out of the land's keeping.
        /// </summary>
        public bool PullItem(CSimulationIdentity rItemIdentity)
        {
            return PullItem(rItemIdentity, true);
        }

        /// <summary>
        /// Takes the item out of the land's keeping; with bNotify false the item's view is not told
        /// that the item is gone (the caller puts something in its place).
        /// </summary>
        public bool PullItem(CSimulationIdentity rItemIdentity, bool bNotify)
        {
            if (!bNotify)
            {
                CClientItem pItem = null;
                if (!LookupContent<CClientItem>(rItemIdentity, ref pItem))
                {
                    return CDebugRule.ErrorReturn(false);
                }
                pItem.OnDestroySimulObject = null;
            }

            return DeleteContent(rItemIdentity);
        }
    }
}
