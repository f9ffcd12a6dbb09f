/*
 * Runs a wing extraction screen where the number of slot icons in TargetItemIcons sets how many
 * materials are needed. Material toggles in the list update m_TargetItems. ResetTargetItem then
 * redraws the slots from that list and enables both pay buttons once the slots are full. Each pay
 * button checks a per-instance sent flag, fullness and funds, then confirms through a dialog whose
 * named callback sends the request and sets that flag. Refresh clears the flag again.
 */
using System.Collections.Generic;
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Wing_Extract : MyUIUnit_MultiViewBase
{
    public WingUI_ExtractListPart itemListPart;
    public UILabel textGem;
    public UILabel textGold;
    public UILabel textDescription;
    public UIButtonDisableColor BtnDisableMgr_Gem;
    public UIButtonDisableColor BtnDisableMgr_Gold;

    /// <summary>
    /// Slot icons for the chosen materials; their count is both the required material count and the
    /// cap on selection.
    /// </summary>
    public ItemUnit_Simulation[] TargetItemIcons = new ItemUnit_Simulation[0];
    private CMoneyProxy m_ExtractPrice = new CMoneyProxy();
    private List<CClientItem> m_TargetItems = new List<CClientItem>();
    /// <summary>
    /// Set after a request is sent; it blocks both pay buttons until Refresh resets it.
    /// </summary>
    private bool m_bSendedToServer;

    public override void Init()
    {
        base.Init();

        Refresh();
    }

    /// <summary>
    /// Clears the selection, reprices both costs, and reloads the material list.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        Clear();

        uint idx_work_extarct = 0;

        CExtractWork table_data = null;
        if (UITableHelper.instance.ExtractWorkTable.LookupData(EXTRACT_TYPE.EXTRACT_COMMON, idx_work_extarct, ref table_data) == false)
        {
            CDebugRule.Error();
            return;
        }

        m_ExtractPrice.Gold = table_data.ExpensePrice.Gold;
        textGold.text = UIHelper.GetString_PriceGold(m_ExtractPrice.Gold);

        
        // Takes the highest selected StepIndex as the premium row; Clear has just emptied the
        // list, so the index stays 0 here.
        foreach (CClientItem item in m_TargetItems)
        {
            if (idx_work_extarct < item.StepIndex)
            {
                idx_work_extarct = item.StepIndex;
            }
        }

        if (UITableHelper.instance.ExtractWorkTable.LookupData(EXTRACT_TYPE.EXTRACT_PREMIUM, idx_work_extarct, ref table_data) == false)
        {
            CDebugRule.Error();
            return;
        }

        m_ExtractPrice.Gem = table_data.ExpensePrice.Gem;
        textGem.text = UIHelper.GetString_PriceGem(m_ExtractPrice.Gem);
        
        SetDescription();

        itemListPart.ShowMaterialWing(m_TargetItems);

        // Reached only when both lookups succeed; a failed lookup leaves the sent flag as it was.
        m_bSendedToServer = false;
    }

    private void OnClick_OpenListPart()
    {
        itemListPart.ShowMaterialWing(m_TargetItems);
        itemListPart.Open();
    }

    /// <summary>
    /// Unchecking a filled slot tells the list to reset that item's icon, and the item is found in
    /// the land inventory by ID. An empty slot has no ItemID and is ignored.
    /// </summary>
    private void OnSelect_TargetItem(bool isSelect)
    {
        if (isSelect == false)
        {
            UICheckbox uiCB = UICheckbox.current;
            ItemUnit_Simulation rItemUnit = uiCB.GetComponent<ItemUnit_Simulation>();

            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            CClientItem rItem = null;

            if (rItemUnit.ItemID == null)
            {
                return;
            }

            if (rLand.ItemInventory.LookupContent<CClientItem>(rItemUnit.ItemID, out rItem) == false)
            {
                CDebugRule.Error();
                return;
            }

            itemListPart.ResetIcon(rItem);
        }
    }

    private void Clear()
    {
        m_TargetItems.Clear();
        ResetTargetItem();

        SetDescription();
    }

    private void ResetTargetItem()
    {
        // The slots must cover the selection, since the fill loop indexes TargetItemIcons by
        // selection position.
        CDebugRule.Assert(string.Empty, TargetItemIcons.Length >= m_TargetItems.Count);
        // Every slot is emptied and hidden first, so a removed item does not linger in a later
        // slot.
        foreach(ItemUnit_Simulation item in TargetItemIcons)
        {
            item.SetItem(null);
            NGUITools.SetActive(item.gameObject, false);
        }

        for (int i = 0; i < m_TargetItems.Count; ++i)
        {
            ItemUnit_Simulation rItemUnit = TargetItemIcons[i];
            NGUITools.SetActive(rItemUnit.gameObject, true);
            rItemUnit.SetItem(m_TargetItems[i]);

            UICheckbox rUICB = rItemUnit.GetComponent<UICheckbox>();
            rUICB.isChecked = true;
        }

        bool bCanExtract = CanExtract();
        BtnDisableMgr_Gem.SetEnable(bCanExtract);
        BtnDisableMgr_Gold.SetEnable(bCanExtract);
    }

    private void OnSelct_MaterialItem(bool isSelected)
    {
        UICheckbox uiCB = UICheckbox.current;
        ItemUnit_Simulation rItemUnit = uiCB.GetComponent<ItemUnit_Simulation>();
        
        

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientItem rItem = null;

        // The item is resolved from the inventory by the icon's ItemID; a failed lookup stops
        // without changing the selection.
        if (rLand.ItemInventory.LookupContent<CClientItem>(rItemUnit.ItemID, out rItem) == false)
        {
            CDebugRule.Error();
            return;
        }

        if (isSelected == true)
        {
            if (m_TargetItems.Contains(rItem) == false)
            {
                m_TargetItems.Add(rItem);

                // Once the selection fills every slot, further icon clicks in the list are turned
                // off.
                if (m_TargetItems.Count == TargetItemIcons.Length)
                {
                    itemListPart.SetEnableIconClick(false);
                }
            }
        }
        else
        {
            m_TargetItems.Remove(rItem);
        }

        // Redraws the slots and button state after every change.
        ResetTargetItem();
        SetDescription();
    }
    private void OnClick_CloseWingItemList()
    {
        itemListPart.Close();
    }
    private void OnClick_ExtractByGem()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_ExtractByGem()");

        if (m_bSendedToServer == true)
            return;

        if (CanExtract() == false)
            return;

        if (TargetItemIcons.Length > m_TargetItems.Count)
            return;

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.Money.IsEnoughGem(m_ExtractPrice.Gem) == false)
        {
            MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.ExtractWing);
            return;
        }

        List<uint> MaterialIDs = new List<uint>();
        foreach(CClientItem item in m_TargetItems)
        {
            MaterialIDs.Add(item.Self.Object);
        }

        // The string names CallBack_SendExtract_Premium on this gameObject, so renaming one
        // requires renaming the other.
        MessageBoxMgr.MB_OkCancel_Price(UIHelper.UI_STR(206000017), base.gameObject, "CallBack_SendExtract_Premium", null, m_ExtractPrice.Gem, true);
    }
    private void OnClick_ExtractByGold()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_ExtractByGold()");

        // The gem path checks this flag before asking too.
        if (m_bSendedToServer == true)
            return;

        if (CanExtract() == false)
            return;

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.Money.IsEnoughGold(m_ExtractPrice.Gold) == false)
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.ExtractWing);
            return;
        }

        MessageBoxMgr.MB_OkCancel_Price(UIHelper.UI_STR(206000016), base.gameObject, "CallBack_SendExtract_Common", null, m_ExtractPrice.Gold, false);
    }

    /// <summary>
    /// Collects IDs from the selection at confirmation time, sends the premium request, and sets
    /// the sent flag.
    /// </summary>
    private void CallBack_SendExtract_Premium()
    {
        List<uint> MaterialIDs = new List<uint>();
        foreach (CClientItem item in m_TargetItems)
        {
            MaterialIDs.Add(item.Self.Object);
        }
        CClientSimulationComponent.Instance.SendWorkExtract(EXTRACT_TYPE.EXTRACT_PREMIUM, MaterialIDs);
        m_bSendedToServer = true;
    }
    private void CallBack_SendExtract_Common()
    {
        List<uint> MaterialIDs = new List<uint>();
        foreach (CClientItem item in m_TargetItems)
        {
            MaterialIDs.Add(item.Self.Object);
        }
        CClientSimulationComponent.Instance.SendWorkExtract(EXTRACT_TYPE.EXTRACT_COMMON, MaterialIDs);
        m_bSendedToServer = true;
    }

    private void SetDescription()
    {
        // Shows chosen over required, e.g. 2 of 4 slots.
        textDescription.text = UIHelper.UI_STR(206000012, (uint)m_TargetItems.Count, (uint)TargetItemIcons.Length);
    }

    /// <summary>
    /// The selection counts as full when it reaches the slot count, e.g. 4 slots need 4 items; with
    /// no slots, this is always true.
    /// </summary>
    private bool CanExtract()
    {
        return TargetItemIcons.Length <= m_TargetItems.Count;
    }
}
