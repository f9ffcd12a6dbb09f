/*
 * Runs the wing upgrade screen as a four-step flow held in m_eStep. It stays in Begin until a
 * target wing is picked, moves to Target once one is set, to Material while materials are chosen,
 * and to Ready when enough are chosen. SetTargetWing looks up the result item and its gold price,
 * and material toggles add or remove object IDs. CalcCanUpgrade compares the material count with
 * the table requirement, and SetDescription then redraws text and slider from those counts. The
 * main button acts by step: it opens the material list, goes back to target choice, or asks to
 * confirm the upgrade.
 */
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_NewWingUI_Upgrade : MyUIUnit_MultiViewBase
{
    /// <summary>
    /// Order of the screen's steps; SetStep switches the buttons for each one, and OnClick_MainBtn
    /// dispatches on it.
    /// </summary>
    public enum STEP_TYPE
    {
        Begin,
        Target,
        Material,
        Ready,
    }
    /// <summary>
    /// Puts the current wing name on the first line and the upgraded name, indented, on the second.
    /// </summary>
    private const string stringFormat_complete = "{0}\n     {1}";
    
    public WingUI_ListPart itemListPart;
    public Unit_IconItem_WithName targetWingIcon;
    public UILabel text_MainBtn;
    public UIButtonDisableColor btnDisableMgr_MainBtn;
    public UILabel text_Description;
    public GameObject objTargetItem_NoSelect;
    public GameObject objTargetItem_Select;
    public UISlider materialSlider;

    //icon popup mgr
    public GameObject prefabItemPopupMgr;
    public GameObject posItemPopupMgr;

    //object on can upgrade
    public GameObject obj_CanUpgrade_On;
    public GameObject obj_CanUpgrade_Off;

    public UILabel text_DescriptionComplete;

    public GameObject btn_MainButton;
    public GameObject btn_MaterialSelect;

    public GameObject obj_EmptyMaterial;

    private CClientItem m_TargetItem;
    /// <summary>
    /// Item index of the upgraded result, looked up from the target; it is 0 while no target is
    /// set.
    /// </summary>
    private uint m_idxCompleteItem;
    /// <summary>
    /// Gold cost, taken from the result item's gold price and checked before sending.
    /// </summary>
    private int m_goldPrice;

    /// <summary>
    /// Both counts are refreshed only by CalcCanUpgrade with a target set; SetDescription reads
    /// them in the Material and Ready steps.
    /// </summary>
    private int m_nNeedMaterialCount;
    private int m_nCurrentMaterialCount;
    private bool m_bCanUpgrade;

    private ItemPopupDescriptionMgr m_ItemPopupMgr;
    private ItemPopupDescriptionMgr m_ItemPopupMgr_AddOn;
    /// <summary>
    /// Object IDs of the chosen materials; they are handed to the list part so earlier picks show
    /// as checked, and they are sent with the upgrade.
    /// </summary>
    private List<uint> m_MaterialIDs = new List<uint>();
    private STEP_TYPE m_eStep;

    /// <summary>
    /// Two popup managers are built from the same prefab: one for the touched item, and an add-on
    /// shown beneath it for the upgraded result.
    /// </summary>
    protected override void Start()
    {
        if (IsStarted == true)
        {
            return;
        }
        base.Start();

        ClearTargetWing();

        GameObject goMgr = NGUITools.AddChild(posItemPopupMgr, prefabItemPopupMgr);
        m_ItemPopupMgr = goMgr.GetComponentInChildren<ItemPopupDescriptionMgr>();
        m_ItemPopupMgr.Close();

        goMgr = NGUITools.AddChild(posItemPopupMgr, prefabItemPopupMgr);
        m_ItemPopupMgr_AddOn = goMgr.GetComponentInChildren<ItemPopupDescriptionMgr>();
        m_ItemPopupMgr_AddOn.Close();
    }
    public override void Init()
    {
        base.Init();
        ClearTargetWing();

        itemListPart.ShowTargetWing();
    }

    /// <summary>
    /// Returns the screen to Begin. It empties the materials and target, zeroes the result index
    /// and price, and shows the no-selection placeholder.
    /// </summary>
    private void ClearTargetWing()
    {
        NGUITools.SetActive(obj_EmptyMaterial, false);
        UIHelper.ClearLabel(text_DescriptionComplete);
        NGUITools.SetActive(objTargetItem_NoSelect, true);
        NGUITools.SetActive(objTargetItem_Select, false);

        m_MaterialIDs.Clear();

        m_TargetItem = null;
        m_idxCompleteItem = 0;
        m_goldPrice = 0;
        SetStep(STEP_TYPE.Begin);
        SetDescription();
    }
    /// <summary>
    /// Acts only when a different item is picked, so reselecting the current target keeps its
    /// materials and step.
    /// </summary>
    private void SetTargetWing(CClientItem rItem)
    {
        if (m_TargetItem != rItem)
        {
            NGUITools.SetActive(objTargetItem_NoSelect, false);
            NGUITools.SetActive(objTargetItem_Select, true);
            targetWingIcon.SetSimulItem(rItem);
            m_TargetItem = rItem;

            // If the target has no upgrade entry, the icon still shows it, but the step stays
            // where it was and no price is set.
            if (!UITableHelper.instance.LookupUpgradeTargetItem(rItem.ItemIndex, ref m_idxCompleteItem))
            {
                CDebugRule.Error();
                return;
            }

            // The cost shown and checked later is the gold price of the result item.
            m_goldPrice = UITableHelper.instance.GetItemGoldPrice(m_idxCompleteItem);
            SetStep(STEP_TYPE.Target);
            SetCompleteWing(m_idxCompleteItem);
            CalcCanUpgrade();
        }
    }

    private void SetCompleteWing(uint idxItem)
    {
        string strBefore = UITableHelper.instance.GetItemName(m_TargetItem);
        string strAfter = UITableHelper.instance.GetItemName(idxItem);
        text_DescriptionComplete.text = string.Format(stringFormat_complete, strBefore, strAfter);
    }

    /// <summary>
    /// Only the selected edge is handled. The popup opens either way; picking a locked item resets
    /// the screen instead of making it the target.
    /// </summary>
    private void OnSelect_TargetItem(bool isSelected)
    {
        if (isSelected == true)
        {
            UICheckbox rUICB = UICheckbox.current;
            ItemUnit_Simulation rItemUnit = rUICB.GetComponent<ItemUnit_Simulation>();

            CClientItem rItem = UIHelper.FindItemByID(rItemUnit.ItemID);
            if (rItem == null)
            {
                CDebugRule.Error();
                return;
            }

            m_ItemPopupMgr.SetItem(null, rItem);
            m_ItemPopupMgr.Open(rItemUnit.transform);

            if (rItemUnit.IsLock == false)
            {
                SetTargetWing(rItem);
            }
            else
            {
                ClearTargetWing();
            }
        }
    }

    /// <summary>
    /// Clicking the shown target unchecks its box, drops the target along with its materials, and
    /// closes the popup.
    /// </summary>
    private void OnClick_TargetItem(GameObject go)
    {
        UICheckbox rUICB = go.GetComponent<UICheckbox>();
        rUICB.ForceReset();

        ClearTargetWing();

        m_ItemPopupMgr.Close();
    }
    /// <summary>
    /// With a target set, opens its popup and attaches a second popup, titled for the upgrade
    /// result, below it.
    /// </summary>
    private void OnClick_CompleteItem(GameObject go)
    {
        if (m_TargetItem != null)
        {
            m_ItemPopupMgr.SetItem(null, m_TargetItem);
            m_ItemPopupMgr.Open(go.transform);

            m_ItemPopupMgr_AddOn.SetItem(m_idxCompleteItem);
            m_ItemPopupMgr_AddOn.SetTitle_Upgrade();
            m_ItemPopupMgr_AddOn.Open();
            m_ItemPopupMgr.AddPopup(m_ItemPopupMgr_AddOn, Aligne.Bottom);
        }
    }

    /// <summary>
    /// Moves to Ready as soon as the count meets the requirement.
    /// </summary>
    private void AddMaterialItemIcon(CClientItem rItem)
    {
        m_MaterialIDs.Add(rItem.Self.Object);
        CalcCanUpgrade();
        if (m_bCanUpgrade == true)
        {
            SetStep(STEP_TYPE.Ready);
        }
    }

    /// <summary>
    /// Drops back to Material once the count falls below the requirement.
    /// </summary>
    private void RemoveMaterialItemIcon(CClientItem rItem)
    {
        m_MaterialIDs.Remove(rItem.Self.Object);
        CalcCanUpgrade();
        if (m_bCanUpgrade == false)
        {
            SetStep(STEP_TYPE.Material);
        }
    }

    private void OnSelect_MaterialItem(bool isSelected)
    {
        UICheckbox uiCheckbox = UICheckbox.current;
        ItemUnit_Simulation rItemUnit = uiCheckbox.GetComponent<ItemUnit_Simulation>();

        if (isSelected == true)
        {
            AddMaterialItemIcon(rItemUnit.TargetItem);

            m_ItemPopupMgr.SetItem(null, rItemUnit.TargetItem);
            m_ItemPopupMgr.Open(rItemUnit.transform);
        }
        else
        {
            RemoveMaterialItemIcon(rItemUnit.TargetItem);
            m_ItemPopupMgr.Close();
        }

        // Recomputed here so SetDescription reads fresh counts after either branch.
        CalcCanUpgrade();
        SetDescription();
    }

    private void CalcCanUpgrade()
    {
        // Cleared first, so a missing target or a failed table lookup leaves the screen not ready.
        // Those early returns skip OnCanUpgrade, so the indicators keep their last state.
        m_bCanUpgrade = false;

        if (m_TargetItem == null)
        {
            return;
        }

        CUpgradeMenu table_data = null;
        if(UITableHelper.instance.UpgradeMenuTable.LookupData(m_TargetItem.ItemIndex, ref table_data) == false)
        {
            CDebugRule.Error("UpgradeMenuTable error!!! itemIndex : " + m_TargetItem.ItemIndex);
            return;
        }

        m_nNeedMaterialCount = table_data.Number;
        m_nCurrentMaterialCount = m_MaterialIDs.Count;

        // For example, needing 3 with 2 chosen gives false; choosing a third makes it true.
        m_bCanUpgrade = (m_nCurrentMaterialCount >= m_nNeedMaterialCount);
        OnCanUpgrade(m_bCanUpgrade);
    }

    /// <summary>
    /// Begin keeps whatever text the main button had; every other step sets its own label.
    /// </summary>
    private void SetStep(STEP_TYPE step)
    {
        m_eStep = step;
        switch (m_eStep)
        {
            case STEP_TYPE.Begin:
                NGUITools.SetActive(btn_MainButton, true);
                NGUITools.SetActive(btn_MaterialSelect, false);
                break;
            case STEP_TYPE.Target:
                text_MainBtn.text = UIHelper.UI_STR(206000090);
                NGUITools.SetActive(btn_MainButton, false);
                NGUITools.SetActive(btn_MaterialSelect, true);
                break;
            case STEP_TYPE.Material:
                text_MainBtn.text = UIHelper.UI_STR(206000091);
                NGUITools.SetActive(btn_MainButton, true);
                NGUITools.SetActive(btn_MaterialSelect, false);
                break;
            case STEP_TYPE.Ready:
                text_MainBtn.text = UIHelper.UI_STR(206000092);
                NGUITools.SetActive(btn_MainButton, true);
                NGUITools.SetActive(btn_MaterialSelect, false);
                break;
        }
    }

    private void SetDescription()
    {
        // Before the material list is open, only a fixed prompt and an empty slider are shown.
        if (m_eStep == STEP_TYPE.Begin || m_eStep == STEP_TYPE.Target)
        {
            text_Description.text = UIHelper.UI_STR(206000103);
            materialSlider.sliderValue = 0f;
            return;
        }

        // For example, 2 of 4 gives a slider at 0.5 and the not-ready text reporting 2 remaining.
        // That branch runs only below the requirement, so the subtraction stays positive.
        materialSlider.sliderValue = (float)m_nCurrentMaterialCount / (float)m_nNeedMaterialCount;
        if (m_bCanUpgrade == true)
        {
            text_Description.text = UIHelper.UI_STR(206000101, (uint)m_nCurrentMaterialCount, (uint)m_nNeedMaterialCount);
        }
        else
        {
            text_Description.text = UIHelper.UI_STR(206000102, (uint)(m_nNeedMaterialCount- m_nCurrentMaterialCount), (uint)m_nCurrentMaterialCount, (uint)m_nNeedMaterialCount);
        }
    }

    private void OnClick_MainBtn()
    {
        switch(m_eStep)
        {
            case STEP_TYPE.Begin: break;
            case STEP_TYPE.Target:
                if (m_TargetItem != null)
                {
                    // The list receives the current IDs so earlier picks show as checked; the
                    // empty-material placeholder appears when it shows no icons.
                    itemListPart.ShowMaterialWing(m_TargetItem, m_MaterialIDs);
                    NGUITools.SetActive(obj_EmptyMaterial, itemListPart.GetIconCount() == 0);
                    // Counts are refreshed before SetDescription reads them in the Material step.
                    CalcCanUpgrade();
                    SetStep(STEP_TYPE.Material);
                    SetDescription();
                }
                break;
            case STEP_TYPE.Material:
                // In the Material step, the main button goes back: the target and materials are
                // dropped and the target list returns.
                ClearTargetWing();
                itemListPart.ShowTargetWing();
                break;
            case STEP_TYPE.Ready:
                MB_Upgrade();
                break;
        }
    }

    /// <summary>
    /// Returns while an earlier upgrade request is still marked pending. The gold check result is
    /// passed to the dialog, and the string names the SendUpgrade callback on this gameObject.
    /// </summary>
    private void MB_Upgrade()
    {
        if (UISavedValue.IsSended_WorkUpgrade == true)
            return;


        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        bool bEnoughGold = rLand.Money.IsEnoughGold(m_goldPrice);

        MessageBoxMgr.MB_OkCancel_Price(UIHelper.UI_STR(206000174), base.gameObject, "SendUpgrade", null, m_goldPrice, false, bEnoughGold);
    }
    /// <summary>
    /// Runs on confirmation and rechecks gold, showing the shortage shortcut instead of sending
    /// when funds are short. After sending, the shared pending flag makes MB_Upgrade return early,
    /// and the view closes.
    /// </summary>
    private void SendUpgrade()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.Money.IsEnoughGold(m_goldPrice) == false)
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.WingUpgrade);
            return;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "View_Wing_Upgrade::OnClick_UpgradeItem() materialCount : " + m_MaterialIDs.Count);
        CClientSimulationComponent.Instance.SendWorkUpgrade(m_TargetItem.Self, m_MaterialIDs);
        UISavedValue.IsSended_WorkUpgrade = true;
        Close();
    }

    /// <summary>
    /// Closes both popups only when the press lands in neither of them.
    /// </summary>
    private void OnUIFocusChange(bool isSelcted)
    {
        if (UICamera.currentTouch != null)
        {
            if (m_ItemPopupMgr.IsOpened == true || m_ItemPopupMgr_AddOn.IsOpened == true)
            {
                if (m_ItemPopupMgr.IsHaveGameObject(UICamera.currentTouch.pressed) == false &&
                    m_ItemPopupMgr_AddOn.IsHaveGameObject(UICamera.currentTouch.pressed) == false)
                {
                    m_ItemPopupMgr.Close();
                    m_ItemPopupMgr_AddOn.Close();
                }
            }
        }
    }
    private void OnCanUpgrade(bool bCanUpgrade)
    {
        // The list part gets the inverse flag, so its checkbox setting flips when the requirement
        // is met or lost.
        itemListPart.SetCheckboxEnable(!bCanUpgrade);

        NGUITools.SetActive(obj_CanUpgrade_On, bCanUpgrade);
        NGUITools.SetActive(obj_CanUpgrade_Off, !bCanUpgrade);
    }
}
