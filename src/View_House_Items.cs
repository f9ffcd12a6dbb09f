/*
 * An inventory view that lists the items of one kind as checkbox units in a grid and shows a
 * description line and a popup for the selected item. It starts rebuild, unseal and sell actions.
 * Start builds the popup and wires its callbacks. Refresh and RefreshInventory only set a flag
 * that Update turns into one rebuild, while a finished grid lerp switches the kind and rebuilds at
 * once. Selecting a unit sets TargetItem, which drives the description and the popup. The use and
 * sell flows run through message boxes that call back into this object by method name.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class View_House_Items : MyUIUnit_MultiViewBase
{
    /// <summary>
    /// Static, so the last chosen tab index is shared by all instances and kept between openings;
    /// Show focuses the selector grid on it.
    /// </summary>
    static int m_nLastSelectedIndex = 4;

    ITEM_UI_KIND m_currentTabType = ITEM_UI_KIND.Ville;

    public GameObject PrefabItemIcon;
    public UIGrid Grid_Item;
    ArrayList m_ItemUnits = new ArrayList();

    public UIDragObject DragObjectScriptSample;

    public LabelMoverMgr descriptionMgr;

    public UIGrid Grid_SelectPart;

    public GameObject prefabItemPopup;
    public GameObject posItemPopup;

    ItemPopupDescriptionMgr_Inventory m_ItemPopupMgr;

    CSimulationIdentity m_idItem;
    public CSimulationIdentity TargetItem
    {
        get { return m_idItem; }
        set 
        {
            // The description is rewritten on every assignment, even when the id is unchanged.
            if (false == CSimulationIdentity.IsSame(m_idItem, value))
            {
                m_idItem = value;
            }
            SetItemDescription(m_idItem);
        }
    }

    protected override void Start()
    {
        if (m_bStarted)
        {
            return;
        }

        base.Start();

        if (!DragObjectScriptSample)
        {
            DragObjectScriptSample = GetComponentInChildren<UIDragObject>();
        }
        CDebugRule.Assert(string.Empty, DragObjectScriptSample);

        // The popup must exist before Clear runs, because Clear closes it.
        GameObject itemPopupObj = NGUITools.AddChild(posItemPopup, prefabItemPopup);
        m_ItemPopupMgr = itemPopupObj.GetComponentInChildren<ItemPopupDescriptionMgr_Inventory>();
        m_ItemPopupMgr.onEquip = OnPopupBtnClick_Equip;
        m_ItemPopupMgr.onUse = OnPopupBtnClick_Use;
        m_ItemPopupMgr.onSell = OnPopupBtnClick_Sell;
                
        m_ItemPopupMgr.Close();

        Clear();

        // 아래 object는 Select_
        UICamera.genericEventHandler = gameObject;
    }

    public override void Show()
    {
        base.Show();

        // 0번 Tab부터 동작하게, 0 ~ N
        Grid_SelectPart.SetFocusIndex(m_nLastSelectedIndex);        
    }

    public override void Init()
    {
        base.Init();

        Refresh();
    }

    public override void Refresh()
    {
        if (m_bStarted == false)
        {
            Start();
        }
        base.Refresh();

        // Several refresh requests in one frame are coalesced into a single rebuild in Update.
        m_bRefresh = true;
    }

    public override void RefreshInventory()
    {
        if (m_bStarted == false)
        {
            Start();
        }
        base.RefreshInventory();

        m_bRefresh = true;
    }

    bool m_bRefresh;
    protected override void Update()
    {
        if (m_bRefresh)
        {
            m_bRefresh = false;
            Refresh_impl(false);
        }
    }

    // 인벤토리 아이템 정보 정리.
    void Refresh_impl(bool bChangeTab)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "Inventory Refresh()");

        Clear();

        if (NGUI_Main.IsTest == false)
        {
            CClientLand land = CClientSimulationComponent.Instance.Land;

            CItemIterator iter = land.ItemInventory.Iterator();

            // Walks the item list from last to first, so units are added in reverse list order;
            // items of other kinds are skipped.
            for (int i = iter.ItemList.Count - 1; i >= 0; i--)
            {
                CClientItem rItem = iter.ItemList[i];

                if (IsSuitableItem(m_currentTabType, rItem) == false)
                {
                    continue;
                }

                GameObject itemUnit = NGUITools.AddChild_FarAway(Grid_Item.gameObject, PrefabItemIcon);

                UICheckbox check = itemUnit.GetComponent<UICheckbox>();
                // The units share the grid as their radio root, so only one is checked at a time;
                // activeMessage goes to OnSelect_Item and clickMessage goes to OnDoubleCheck_Item
                // on this object.
                check.radioButtonRoot = Grid_Item.transform;
                check.eventReceiver = gameObject;
                check.activeMessage = "OnSelect_Item";
                check.clickMessage = "OnDoubleCheck_Item";

                Inventory_ItemUnit sc = itemUnit.GetComponent<Inventory_ItemUnit>();
                sc.ItemID = rItem.Self;
                m_ItemUnits.Add(sc);

                UIDragObject dragObjectScript = itemUnit.AddComponent<UIDragObject>();
                dragObjectScript.Copy(DragObjectScriptSample);
            }

            // A tab switch gets a full reposition plus a repositionNow request, while a refresh of
            // the same tab uses RepositionKeepSelf.
            if (bChangeTab)
            {
                Grid_Item.Reposition();
                Grid_Item.repositionNow = true;
            }
            else
            {
                Grid_Item.RepositionKeepSelf();
            }
        }
    }

    void OnClick_SellItem()
    {
        CClientLand land = CClientSimulationComponent.Instance.Land;

        CClientItem rItem = null;

        if (TargetItem == null || !land.ItemInventory.LookupContent(TargetItem, out rItem))
        {
            return;
        }

        // Stackable items open a count gauge from 1 to the stack size that reports back to
        // Recall_CountGaugeBox; other items go straight to a confirmation for one.
        if (UITableHelper.instance.IsNumberItem(rItem.ItemIndex))
        {
            int nEndIndex = rItem.Number;
            MessageBoxMgr.MB_CountGaugeBox(gameObject, "Recall_CountGaugeBox", rItem, 1, nEndIndex, MONEY_TYPE.MONEY_GOLD);
        }
        else
        {
            OpenOKCancelBox(rItem, 1);
        }
    }

    void DoItemGacha(CClientItem rItem)
    {
        // The flag is set only after a send succeeds, and while it stays true no further unseal is
        // sent.
        if (UISavedValue.IsSended_ItemUnseal == false && CClientSimulationComponent.Instance.SendItemUnseal(rItem.Self)) // Server
        {
            UISavedValue.IsSended_ItemUnseal = true;
        }
    }

    void Recall_CountGaugeBox(View_MB_CountGauge.OutputData outputData)
    {
        if (outputData.nCurrentCount > 0)
        {
            CClientItem rItem = (CClientItem)outputData.UserData;

            // A count of 0, or a count larger than the stack now holds, opens nothing; with a
            // stack of 5 and 3 chosen, the box asks to sell 3.
            if (rItem != null && rItem.Number >= outputData.nCurrentCount)
            {
                OpenOKCancelBox(rItem, outputData.nCurrentCount);
            }
        }
    }

    void OpenOKCancelBox(CClientItem rItem, int nNumber)
    {
        SellItemCallbackData callbackData;
        callbackData = new SellItemCallbackData();
        callbackData.rItem = rItem;
        callbackData.nNumber = nNumber;

        CItemBundle ib = UIHelper.CreateItemBundle(rItem);
        // The bundle carries the chosen count so that the confirmation name reflects the quantity;
        // on OK the box calls DoSellItem with callbackData.
        ib.Number = nNumber;
        string itemName = UITableHelper.instance.GetItemName(ib);

        string strConfirmMsg = UIHelper.STR((uint)VarMessage.NEW_MSG_CONFIRM_SELL_ITEM_1, itemName);
        MessageBoxMgr.MB_OkCancel(strConfirmMsg, gameObject, "DoSellItem", callbackData);
    }

    void DoSellItem(SellItemCallbackData data)
    {
        CClientItem rItem = data.rItem;
        int nNumber = data.nNumber;

        CClientSimulationComponent.Instance.SendShopSell(rItem.Self, rItem.Level, nNumber);
    }

    void OnClick_Use()
    {
        if ( TargetItem == null )
        {
            return;
        }

        CClientItem rItem = null;
        CClientLand land = CClientSimulationComponent.Instance.Land;

        if (!land.ItemInventory.LookupContent(TargetItem, out rItem))
        {
            return;
        }

        if (rItem.SortType == ITEM_SORT_TYPE.IST_UNIT)
        {
            // A unit item can be placed again only when the land allows building that unit;
            // otherwise an error box is shown.
            if (!land.IsBuildUnit(rItem.ItemIndex, false))
            {
                MessageBoxMgr.MB_Error((uint)VarMessage.NEW_MSG_CANNOT_RECALL_1);
                return;
            }

            GUIController_TownPage.This.OnClick_RebuildByItem(rItem, rItem.ItemIndex);
        }
        else if (rItem.SortType == ITEM_SORT_TYPE.IST_GACHA)
        {
            string itemName = UITableHelper.instance.GetItemName(rItem);
            string strConfirmMsg = UIHelper.STR((uint)VarMessage.NEW_MSG_CONFIRM_GACHA_OPEN_1, itemName);

            MessageBoxMgr.MB_OkCancel(strConfirmMsg, gameObject, "DoItemGacha", rItem);
        }
        else
        {
            // Items that are neither units nor gacha boxes fall through to the sell flow.
            OnClick_SellItem();
        }
    }

    void OnSelect_Item(bool bChecked)
    {
        // Runs only when a unit becomes checked; unchecking leaves the target and the popup alone.
        if (bChecked)
        {
            UICheckbox uncheck = UICheckbox.current;
            Inventory_ItemUnit invenUnit = uncheck.GetComponent<Inventory_ItemUnit>();

            TargetItem = invenUnit.ItemID;
            CDebugRule.Log(LOG_TYPE.DEBUG, "View_Inventory_General::OnSelect_Item()");

            CClientItem rItem = null;
            if (CClientSimulationComponent.Instance.Land.ItemInventory.LookupContent(TargetItem, out rItem))
            {
                m_ItemPopupMgr.SetItem(null, rItem);
                m_ItemPopupMgr.Open(uncheck.transform);
            }
        }
    }

    void OnDoubleCheck_Item(GameObject go)
    {
        UICheckbox sc = go.GetComponent<UICheckbox>();

        // A second click resets the checkbox and closes an open popup.
        sc.ForceReset();

        if (m_ItemPopupMgr.IsOpened)
        {
            m_ItemPopupMgr.Close();
        }
    }

    void SetItemDescription(CSimulationIdentity idItem)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "SetItemDescription() ");

        if (NGUI_Main.IsTest == true || idItem == null)
        {
            descriptionMgr.Clear();
            return;
        }

        CClientLand land = CClientSimulationComponent.Instance.Land;

        // 아이템
        CClientItem rItem = null;
        if (land.ItemInventory.LookupContent(idItem, out rItem))
        {
            string strItemDescription = UITableHelper.instance.GetItemDescription_Long(rItem);
            // Line breaks become ", " so the description fits on one line: "A\nB" becomes "A, B".
            // A failed lookup leaves the previous text.
            strItemDescription = strItemDescription.Replace("\n", ", ");
            descriptionMgr.SetText(strItemDescription);
        }
    }

    bool IsSuitableItem(ITEM_UI_KIND tab, CClientItem rItem)
    {
        ITEM_UI_KIND itemKind = GetItemKind(rItem);

        return itemKind == tab;
    }

    public static ITEM_UI_KIND GetItemKind(CClientItem rItem)
    {
        switch (rItem.SortType)
        {
            case ITEM_SORT_TYPE.IST_MATERIAL:
                {
                    CMaterialItem material = null;
                    if (!UITableHelper.instance.MaterialItemTable.LookupData(rItem.ItemIndex, ref material))
                    {
                        // An unknown material logs an error and returns None, which matches no
                        // tab, since OnGridLerpFinish asserts that a tab is never None.
                        CDebugRule.Error();
                        return ITEM_UI_KIND.None;
                    }
                    switch (material.MaterialType)
                    {
                        case MATERIAL_TYPE.MATERIAL_ACCESSARY_ADD:
                        case MATERIAL_TYPE.MATERIAL_ACCESSARY_SWITCH:
                            {
                                return ITEM_UI_KIND.Special;
                            }
                        default:
                            return ITEM_UI_KIND.Crop;
                    }
                }

            case ITEM_SORT_TYPE.IST_UTILITY:
                {
                    return ITEM_UI_KIND.Potion;
                }

            case ITEM_SORT_TYPE.IST_UNIT:
                {
                    return ITEM_UI_KIND.Ville;
                }

            case ITEM_SORT_TYPE.IST_EQUIPMENT:
                {
                    // Accessory equipment is listed under Wing, and every other slot type under
                    // Equipment.
                    if (rItem.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
                    {
                        return ITEM_UI_KIND.Wing;
                    }
                    else
                    {
                        return ITEM_UI_KIND.Equipment;
                    }
                }

            case ITEM_SORT_TYPE.IST_GACHA:
                {
                    return ITEM_UI_KIND.Special;
                }

            default:
                {
                    return ITEM_UI_KIND.Special;
                }
        }
    }

    void OnGridLerpFinish(int focusIndex)
    {
        m_nLastSelectedIndex = focusIndex;

        // The grid focus index is cast straight to ITEM_UI_KIND, so the selector order must follow
        // the enum values.
        ITEM_UI_KIND tabIndex = (ITEM_UI_KIND)focusIndex;
        CDebugRule.Assert(string.Empty, tabIndex != ITEM_UI_KIND.None);

        // Focusing the tab already shown does not rebuild.
        if (m_currentTabType != tabIndex)
        {
            m_currentTabType = tabIndex;
            Refresh_impl(true);
        }
    }

    void Clear()
    {
        foreach (Inventory_ItemUnit iterItemUnit in m_ItemUnits)
        {
            // DestroyImmediate removes the old units at once, so they are gone before the rebuild
            // adds new ones and repositions the grid in the same call.
            DestroyImmediate(iterItemUnit.gameObject);
        }
        m_ItemUnits.Clear();
        descriptionMgr.Clear();
        m_ItemPopupMgr.Close();
    }

    int GetItemOrderNumber(CClientItem rItem)
    {
        for (int i = 0, cnt = m_ItemUnits.Count; i < cnt; ++i)
        {
            Inventory_ItemUnit itemUnit = m_ItemUnits[i] as Inventory_ItemUnit;
            if (itemUnit.ItemID.IsSame(rItem.Self))
            {
                return i;
            }
        }

        // Falls back to 0 when no unit holds the item.
        return 0;
    }

    void OnPopupBtnClick_Equip(CClientItem rItem)
    {
        // Opens the hero UI without using the passed item.
        UIOpenHelper.OpenHeroUI(true);
    }
    /// <summary>
    /// Use and sell act on TargetItem rather than on the item the popup passes.
    /// </summary>
    void OnPopupBtnClick_Use(CClientItem rItem)
    {
        OnClick_Use();
    }
    void OnPopupBtnClick_Sell(CClientItem rItem)
    {
        OnClick_SellItem();
    }

    public void OnSelect(bool isSelcted)
    {
        // Start makes this object UICamera's generic event handler, which NGUI sends copies of all
        // UI events, so this sees every press; a press outside the popup closes it, and a press
        // inside keeps it open.
        if (UICamera.currentTouch != null && m_ItemPopupMgr.IsOpened)
        {
            if(!m_ItemPopupMgr.IsHaveGameObject(UICamera.currentTouch.pressed))
                m_ItemPopupMgr.Close();
        }
    }
}
