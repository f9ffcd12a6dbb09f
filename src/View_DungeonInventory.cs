/*
 * Lists the land's item inventory as a radio group of checkbox slots, shows a description of the
 * selected item, and lets the player sell that item after an OK/Cancel confirmation. The selection
 * is held in TargetItemID, and setting it to a different id refreshes the description panel.
 * RefreshInventory rebuilds every slot and re-checks the slot whose item still matches the
 * selection, or clears the selection if that item is gone. m_bSendSell blocks further sell
 * requests from the moment one is sent until the next RefreshInventory.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Simulation;

public class View_DungeonInventory : View_PrefabBase
{
    public GameObject PrefabItem;
    public UIDragObject SampleDragObject;
    public UIGrid Grid_Item;
    public ItemDescriptionMgr itemDescription;
    public GameObject objectInventoryCount;
    public UILabel Text_InventoryCount;

    ArrayList m_ItemSlots = new ArrayList();
    /// <summary>
    /// Identity of the selected item; null means no selection and a hidden description panel.
    /// </summary>
    CSimulationIdentity m_TargetItemID = null;
    bool m_bEnable = false;
    /// <summary>
    /// Set once a sell request is sent and reset by RefreshInventory, so only one sale can be sent
    /// per inventory refresh.
    /// </summary>
    bool m_bSendSell = false;

    #region [ property ] -------------------------------------------------
    public CSimulationIdentity TargetItemID
    {
        get
        {
            return m_TargetItemID;
        }
        set
        {
            // An id that IsSame reports as equal to the current one changes nothing, so
            // re-selecting the same item does not redraw the panel.
            if (CSimulationIdentity.IsSame(TargetItemID, value) == false)
            {
                m_TargetItemID = value;
                CheckDescriptionView();

                if (m_TargetItemID != null)
                {
                    SetTargetItemDescription();
                }
            }
        }
    }
    #endregion

    #region [ * Frame Process * ] ----------------------------------------
    public override void Show()
    {
        base.Show();

        RefreshInventory();

        CheckDescriptionView();

        NGUITools.SetActive(objectInventoryCount, false);
    }
    void OnEnable()
    {
        // OnEnable only raises a flag, and the next Update re-syncs the description panel with the
        // current selection.
        m_bEnable = true;
    }
    protected override void Update()
    {
        base.Update();

        if (m_bEnable == true)
        {
            CheckDescriptionView();

            m_bEnable = false;
        }
    }
    /// <summary>
    /// The free-slot counter is hidden in Show and only appears here, once the open movement has
    /// run.
    /// </summary>
    void OnMove_Open()
    {
        NGUITools.SetActive(objectInventoryCount, true);
        SetText_InventoryCount();
    }
    #endregion

    void CheckDescriptionView()
    {
        NGUITools.SetActive(itemDescription.gameObject, m_TargetItemID != null);
        // The panel is cleared before it is refilled, so a failed lookup leaves it empty instead
        // of showing an earlier item.
        itemDescription.Clear();
        if (m_TargetItemID != null)
            SetTargetItemDescription();
    }

    void SetText_InventoryCount()
    {
        int nEmptyCount = 0;
        // IsEnoughInventory fills nEmptyCount; with 3 and a maximum of 40 the label reads "3/40",
        // and when the check fails the first number is wrapped in NGUI colour markup.
        if (UIHelper.IsEnoughInventory(0, ref nEmptyCount))
        {
            Text_InventoryCount.text = string.Format("{0}/{1}", nEmptyCount, NGUI_Main.Instance.InventoryMaxCount);
        }
        else
        {
            Text_InventoryCount.text = string.Format("[E56565]{0}[-]/{1}", nEmptyCount, NGUI_Main.Instance.InventoryMaxCount);
        }
    }

    #region ---- Inventory
    public override void RefreshInventory()
    {
        base.RefreshInventory();

        // A fresh inventory list allows selling again.
        m_bSendSell = false;

        // In test mode the existing grid is left untouched.
        if (NGUI_Main.IsTest == false)
        {
            ClearItems();

            CClientLand rLand = CClientSimulationComponent.Instance.Land;

            CItemIterator iter = rLand.ItemInventory.Iterator();

            bool isFindTargetItemID = false;
            // Iterates from the end of the list, so the last item is added to the grid first.
            for (int i = iter.ItemList.Count - 1; i >= 0; i--)
            {
                CClientItem rItem = iter.ItemList[i];

                GameObject go = NGUITools.AddChild_FarAway(Grid_Item.gameObject, PrefabItem);
                m_ItemSlots.Add(go);

                UICheckbox cb = go.GetComponent<UICheckbox>();
                cb.eventReceiver = this.gameObject;
                // Using the grid as radioButtonRoot makes all the slots one radio group;
                // ForceReset starts each slot unchecked.
                cb.radioButtonRoot = Grid_Item.transform;
                cb.ForceReset();

                UIDragObject du = go.AddComponent<UIDragObject>();
                du.Copy(SampleDragObject);

                Unit_IconItem_WithName ii = go.GetComponent<Unit_IconItem_WithName>();

                // A count is shown for stacks above 1 and for item types that IsNumberItem
                // accepts; a single item of any other type passes 0.
                if( rItem.Number > 1 )
                {
                    ii.SetItem(rItem.ItemIndex, (int)rItem.Number);
                }
                else if(UITableHelper.instance.IsNumberItem( rItem.ItemIndex) )
                {
                    ii.SetItem(rItem.ItemIndex, (int)rItem.Number);
                }
                else
                {
                    ii.SetItem(rItem.ItemIndex, 0);
                }
                // The item identity is stored on the icon so that OnSelect_InventoryItem can read
                // it back.
                ii.UserData = rItem.Self;

                if (rItem.Self.IsSame(TargetItemID) == true)
                {
                    isFindTargetItemID = true;
                    cb.isChecked = true;
                }
            }

            // The selected item is no longer in the inventory, so the selection is cleared through
            // the property.
            if (isFindTargetItemID == false)
            {
                TargetItemID = null;
            }

            // PopupList에서 아이템 선택시 다시 정렬되어 아이템 정보가 변경됨
            Grid_Item.RepositionKeepSelf();
            CheckDescriptionView();

            SetText_InventoryCount();
        }
    }

    void OnSelect_InventoryItem(bool bChecked)
    {
        // Only check events change the selection; an uncheck leaves TargetItemID unchanged.
        if (bChecked == true)
        {
            UICheckbox cb = UICheckbox.current;
            Unit_IconItem_WithName ii = cb.GetComponent<Unit_IconItem_WithName>();

            // fatal error
            CDebugRule.Assert(string.Empty, ii != null);

            TargetItemID = ii.UserData as CSimulationIdentity;
        }
    }
    void SetTargetItemDescription()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientItem rItem = null;

        // 인벤토리 리스트 패킷을 받지 않은 상태에서 상점 npc를 선택하고 ㅇ 상점 닫기 버튼을 누를때
        // TargetItemID 값이 null이 되는 이슈가 발생했었습니다. - 1501
        if (rLand.ItemInventory.LookupContent<CClientItem>(TargetItemID, out rItem) == true)
        {
            itemDescription.SetItem(null, rItem);
        }
    }
    void ClearItems()
    {
        foreach (GameObject it in m_ItemSlots)
            DestroyImmediate(it);
        m_ItemSlots.Clear();
    }
    #endregion

    #region ---- Response Button
    void OnClick_Cancel()
    {
        // Unchecks only the first checked slot, then clears the field directly without going
        // through the property setter.
        foreach (GameObject it in m_ItemSlots)
        {
            UICheckbox cb = it.GetComponent<UICheckbox>();
            if (cb.isChecked == true)
            {
                cb.ForceReset();
                break;
            }
        }

        m_TargetItemID = null;
        CheckDescriptionView();
    }
    void OnClick_Sell()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientItem rItem = null;
        if (TargetItemID != null && rLand.ItemInventory.LookupContent(TargetItemID, out rItem) == true)
        {
            // Always offers the whole stack, rItem.Number, for sale.
            OpenOKCancelBox(rItem, rItem.Number);
        }
    }
    #endregion



    void OpenOKCancelBox(CClientItem rItem, int nNumber)
    {
        if (m_bSendSell == true)
            return;

        SellItemCallbackData data = new SellItemCallbackData();
        data.rItem = rItem;
        data.nNumber = nNumber;

        // 11.12.16 - 무기유형 현지화
        CItemBundle rItemBundle = UIHelper.CreateItemBundle(rItem);
        rItemBundle.Number = nNumber;
        string ItemName = UITableHelper.instance.GetItemName(rItemBundle);
        // Localised confirmation text 400051002, formatted with the item name; confirming calls
        // DoSellItem with the same data.
        string Message = UIHelper.STR(400051002, ItemName);

        MessageBoxMgr.MB_OkCancel(Message, this.gameObject, "DoSellItem", data);
    }
    void DoSellItem(SellItemCallbackData data)
    {
        // Checked again here because a sale may already have been sent between opening this box
        // and confirming it.
        if (m_bSendSell == true)
            return;

        CClientAvatar rAvatar = CClientSimulationComponent.Instance.Hero;
        if (rAvatar != null)
        {
            CClientItem rItem = data.rItem;
            int nNumber = data.nNumber;

            CClientSimulationComponent.Instance.SendItemSell(rAvatar, rItem.Self, nNumber);
            // After sending, further sales are blocked, the selection is cleared, and the item id
            // is recorded in UISavedValue.
            m_bSendSell = true;

            TargetItemID = null;

            UISavedValue.AddSellItemID(rItem.Self);
        }
    }

    void OnClick_Background()
    {
        Close();
    }
}
