/*
 * Runs the wing extraction screen. The player checks wing materials in a list part, and once four
 * are picked they can extract by paying gold or premium gems. Every selection change goes through
 * CalcCanExtract and then SetDescription. CalcCanExtract sets the ready flag, toggles the button
 * and indicators, and reprices the gem cost. SetDescription reads that flag, so the two must stay
 * in that order. Pressing the main button checks a shared pending flag, the ready flag and funds,
 * then opens a confirmation dialog whose named callback sends the request and sets the pending
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

using ION.Share;
using ION.Simulation;
using ION.Rule;

public class View_NewWingUI_Extract : MyUIUnit_MultiViewBase
{
    /// <summary>
    /// IDs of the price sub-tabs (gold, premium gems) set on their checkboxes.
    /// </summary>
    private enum INDEX
    {
        SUB_TAB_GOLD = 1,
        SUB_TAB_PREMIUM = 2,
    }

  /// <summary>
  /// Number of materials an extraction needs; reaching it marks the screen ready and drives the
  /// description and slider, e.g. 2 picked shows 2 of 4 with the slider at 0.5.
  /// </summary>
  private const int m_nMaxCount = 4;
    
    public WingUI_ExtractListPart itemListPart;
    public UILabel textGem;
    public UILabel textGold;
    
    public UILabel textDescription;
    public UIButtonDisableColor btnDisableMgr_Main;
    public UISlider materialSlider;

    //icon popup mgr
    public GameObject prefabItemPopupMgr;
    public GameObject posItemPopupMgr;

    //object on extract
    public GameObject obj_CanExtract_On;
    public GameObject obj_CanExtract_Off;

    /// <summary>
    /// Holds both prices: Gold comes from the common table row, and Gem from the premium row for
    /// the highest selected step.
    /// </summary>
    private CMoneyProxy m_ExtractPrice = new CMoneyProxy();
    private List<CClientItem> m_TargetItems = new List<CClientItem>();
    /// <summary>
    /// Set only by CalcCanExtract; true once the selection holds at least m_nMaxCount items.
    /// </summary>
    private bool m_bCanUpgrade;
    /// <summary>
    /// Static, so the chosen price tab outlives this instance and Init can restore it the next time
    /// the screen opens.
    /// </summary>
    private static bool s_bUseGem;
    

    private ItemPopupDescriptionMgr m_ItemPopupMgr;

    /// <summary>
    /// The IsStarted guard keeps a repeated call from spawning a second popup manager. The popup
    /// manager is created only here, and CreateIcons and the selection handlers use it, so Start
    /// must run before them.
    /// </summary>
    protected override void Start()
    {
        if (IsStarted == true)
        {
            return;
        }
        base.Start();

        Clear();

        GameObject goMgr = NGUITools.AddChild(posItemPopupMgr, prefabItemPopupMgr);
        m_ItemPopupMgr = goMgr.GetComponentInChildren<ItemPopupDescriptionMgr>();
        m_ItemPopupMgr.Close();
    }
    public override void Init()
    {
        base.Init();

        CreateIcons();

        // Only the premium tab is ever checked here; when gems were not chosen, the tabs keep
        // their default state. The loop stops at the first premium checkbox it finds.
        UICheckbox[] ICB_subTabs = GetComponentsInChildren<UICheckbox>();
        for (int i = 0, iMax = ICB_subTabs.Length; i < iMax; ++i)
        {
            UICheckbox ICB_subTab = ICB_subTabs[i];
            if (s_bUseGem == true && ICB_subTab.ID == (int)INDEX.SUB_TAB_PREMIUM)
            {
                ICB_subTab.isChecked = true;
                break;
            }
        }
    }

    public override void RefreshInventory()
    {
        base.RefreshInventory();

        CreateIcons();
    }

    /// <summary>
    /// Prices the gem path from the premium table row for the highest StepIndex among selected
    /// items, e.g. steps 2, 5 and 3 look up row 5; with nothing selected the row is 0. If the
    /// lookup fails, the previous gem price and label stay.
    /// </summary>
    private void CheckPriceGem()
    {
        uint max_index = 0;
        foreach (CClientItem item in m_TargetItems)
        {
            max_index = System.Math.Max(max_index, item.StepIndex);
        }

        CExtractWork table_data = null;
        if (UITableHelper.instance.ExtractWorkTable.LookupData(EXTRACT_TYPE.EXTRACT_PREMIUM, max_index, ref table_data) == false)
        {
            CDebugRule.Error();
            return;
        }

        m_ExtractPrice.Gem = table_data.ExpensePrice.Gem;
        textGem.text = UIHelper.GetString_PriceGem(m_ExtractPrice.Gem);
    }

    /// <summary>
    /// Resets the selection and reprices both costs before refilling the material list, so a list
    /// rebuilt after an inventory change keeps no stale picks.
    /// </summary>
    private void CreateIcons()
    {
        m_ItemPopupMgr.Close();
        Clear();

        // The common price always comes from row 0, whatever materials are chosen.
        uint idx_work_extarct = 0;

        CExtractWork table_data = null;
        if (UITableHelper.instance.ExtractWorkTable.LookupData(EXTRACT_TYPE.EXTRACT_COMMON, idx_work_extarct, ref table_data) == false)
        {
            CDebugRule.Error();
            return;
        }

        m_ExtractPrice.Gold = table_data.ExpensePrice.Gold;
        textGold.text = UIHelper.GetString_PriceGold(m_ExtractPrice.Gold);

        // Clear has just emptied the selection, so the gem price set here is the row 0 price.
        CheckPriceGem();

        itemListPart.ShowMaterialWing(m_TargetItems);
    }

    /// <summary>
    /// Empties the selection, then refreshes the ready state before the description that reads it.
    /// </summary>
    private void Clear()
    {
        m_TargetItems.Clear();

        CalcCanExtract();
        SetDescription();
    }

    /// <summary>
    /// Handles a checkbox toggle in the material list; the item comes from the ItemUnit_Simulation
    /// on the checkbox that fired.
    /// </summary>
    private void OnSelct_MaterialItem(bool isSelected)
    {
        UICheckbox rUICB = UICheckbox.current;
        ItemUnit_Simulation rItemUnit = rUICB.GetComponent<ItemUnit_Simulation>();
        CClientItem rItem = rItemUnit.TargetItem;

        CDebugRule.Assert("OnSelct_MaterialItem() rItem == null", rItem != null);

        // A locked item is never selected: the click only toggles its info popup, and
        // ForceReset_NoAction unchecks the box without running this handler again.
        if (rItemUnit.IsLock == true)
        {
            if (m_ItemPopupMgr.IsOpened == true)
            {
                m_ItemPopupMgr.Close();
            }
            else
            {
                m_ItemPopupMgr.SetItem(null, rItem);
                m_ItemPopupMgr.Open(rItemUnit.transform);
            }
            rUICB.ForceReset_NoAction();
            return;
        }

        if (isSelected == true)
        {
            // The Contains check keeps a repeated select event from adding the same item twice and
            // inflating the count.
            if (m_TargetItems.Contains(rItem) == false)
            {
                m_TargetItems.Add(rItem);

                m_ItemPopupMgr.SetItem(null, rItem);
                m_ItemPopupMgr.Open(rItemUnit.transform);
            }
        }
        else
        {
            // Remove does nothing if the item was not in the list.
            m_TargetItems.Remove(rItem);
            m_ItemPopupMgr.Close();
        }

        // Runs after every change so the ready flag, buttons, gem price and description follow the
        // new count.
        CalcCanExtract();
        SetDescription();
    }
    
    private void OnClick_CloseWingItemList()
    {
        itemListPart.Close();
    }
    /// <summary>
    /// Both the tab losing selection and the tab gaining it raise this; only the gaining one is
    /// handled, so s_bUseGem ends up matching the tab now checked.
    /// </summary>
    private void OnChange_SubTab(bool isSelected)
    {
        if (isSelected == false)
        {
            return;
        }

        UICheckbox uiCB = UICheckbox.current;
        s_bUseGem = uiCB.ID == (int)INDEX.SUB_TAB_PREMIUM;

        CDebugRule.Log(LOG_TYPE.DEBUG, "s_bUseGem : " + s_bUseGem.ToString());
    }

    /// <summary>
    /// Chooses the payment path from the tab that was selected last.
    /// </summary>
    private void OnClick_MainBtn()
    {
        if (s_bUseGem == true)
        {
            OnClick_ExtractByGem();
        }
        else
        {
            OnClick_ExtractByGold();
        }
    }
    private void OnClick_ExtractByGem()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_ExtractByGem()");

        // Like the gold path, a pending request blocks a second extraction until it is cleared
        // elsewhere.
        if (UISavedValue.IsSended_WorkExtract == true)
            return;

        // Nothing happens until the selection is full.
        if (m_bCanUpgrade == false)
            return;

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        // Funds are checked before confirming; with too few gems, a shortcut dialog opens instead.
        if (rLand.Money.IsEnoughGem(m_ExtractPrice.Gem) == false)
        {
            MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.ExtractWing);
            return;
        }

        List<uint> MaterialIDs = new List<uint>();
        foreach (CClientItem item in m_TargetItems)
        {
            MaterialIDs.Add(item.Self.Object);
        }

        // The string names the callback method on this gameObject; it matches
        // CallBack_SendExtract_Premium, so the two must be renamed together.
        MessageBoxMgr.MB_OkCancel_Price(UIHelper.UI_STR(206000171), base.gameObject, "CallBack_SendExtract_Premium", null, m_ExtractPrice.Gem, true);
    }
    private void OnClick_ExtractByGold()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_ExtractByGold()");

        if (UISavedValue.IsSended_WorkExtract == true)
            return;

        if (m_bCanUpgrade == false)
            return;

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.Money.IsEnoughGold(m_ExtractPrice.Gold) == false)
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.ExtractWing);
            return;
        }

        // Any high-rank equipment among the materials gets a warning dialog instead of the plain
        // one; both dialogs confirm into the same common callback.
        if (IsHaveHighRankMaterial() == true)
        {
            MessageBoxMgr.MB_Warring_Price(UIHelper.UI_STR(206000173), base.gameObject, "CallBack_SendExtract_Common", null, m_ExtractPrice.Gold, false);
        }
        else
        {
            MessageBoxMgr.MB_OkCancel_Price(UIHelper.UI_STR(206000172), base.gameObject, "CallBack_SendExtract_Common", null, m_ExtractPrice.Gold, false);
        }
    }

    /// <summary>
    /// Runs on confirmation. It collects IDs from the selection as it stands at that moment and
    /// sends them as the premium request. It then sets the shared pending flag so later extract
    /// clicks return early.
    /// </summary>
    private void CallBack_SendExtract_Premium()
    {
        List<uint> MaterialIDs = new List<uint>();
        foreach (CClientItem item in m_TargetItems)
        {
            MaterialIDs.Add(item.Self.Object);
        }
        CClientSimulationComponent.Instance.SendWorkExtract(EXTRACT_TYPE.EXTRACT_PREMIUM, MaterialIDs);
        UISavedValue.IsSended_WorkExtract = true;
    }
    /// <summary>
    /// Same as the premium callback, but sends the common extract type.
    /// </summary>
    private void CallBack_SendExtract_Common()
    {
        List<uint> MaterialIDs = new List<uint>();
        foreach (CClientItem item in m_TargetItems)
        {
            MaterialIDs.Add(item.Self.Object);
        }
        CClientSimulationComponent.Instance.SendWorkExtract(EXTRACT_TYPE.EXTRACT_COMMON, MaterialIDs);
        UISavedValue.IsSended_WorkExtract = true;
    }

    /// <summary>
    /// Reads m_bCanUpgrade, so CalcCanExtract must run first. The not-ready text shows how many
    /// remain, e.g. 1 picked gives 3 remaining of 4. That branch runs only below 4, so the
    /// subtraction stays positive.
    /// </summary>
    private void SetDescription()
    {
        int count = m_TargetItems.Count;

        if (m_bCanUpgrade == true)
        {
            textDescription.text = UIHelper.UI_STR(206000131, (uint)count, (uint)m_nMaxCount);
        }
        else
        {
            textDescription.text = UIHelper.UI_STR(206000102, (uint)(m_nMaxCount - count), (uint)count, (uint)m_nMaxCount);
        }
        materialSlider.sliderValue = (float)count / (float)m_nMaxCount;
    }
    private void CalcCanExtract()
    {
        // For example, 3 picked gives false and 4 gives true.
        m_bCanUpgrade = (m_nMaxCount <= m_TargetItems.Count);
        OnCanExtract(m_bCanUpgrade);

        // The gem price depends on the highest selected step, so it is recomputed whenever the
        // selection changes.
        CheckPriceGem();
    }

    /// <summary>
    /// Closes the popup when a press lands outside it, so tapping anywhere else dismisses it.
    /// </summary>
    private void OnUIFocusChange(bool isSelcted)
    {
        if (UICamera.currentTouch != null)
        {
            if (m_ItemPopupMgr.IsOpened == true)
            {
                if (m_ItemPopupMgr.IsHaveGameObject(UICamera.currentTouch.pressed) == false)
                {
                    m_ItemPopupMgr.Close();
                }
            }
        }
    }

    private void OnCanExtract(bool bCanExtract)
    {
        btnDisableMgr_Main.SetEnable(bCanExtract);
        // The list part gets the inverse flag, so its icon-click setting flips when the selection
        // fills or drops below full.
        itemListPart.SetEnableIconClick_CaseNoChecked(!bCanExtract);

        NGUITools.SetActive(obj_CanExtract_On, bCanExtract);
        NGUITools.SetActive(obj_CanExtract_Off, !bCanExtract);
    }

    /// <summary>
    /// Skips non-equipment items and returns true at the first equipment item whose StepIndex is at
    /// least ITEM_HIGH_RANK.
    /// </summary>
    private bool IsHaveHighRankMaterial()
    {
        for (int i = 0, iMax = m_TargetItems.Count; i < iMax; ++i)
        {
            CClientItem rItem = m_TargetItems[i];
            if (UITableHelper.instance.IsEquipmentItem(rItem) == false)
            {
                continue;
            }
            if (UIHelper.ITEM_HIGH_RANK <= rItem.StepIndex)
            {
                return true;
            }
        }

        return false;
    }
}
