/*
 * Runs the wing upgrade screen: the player picks one target wing, then material wings, and sends
 * an upgrade request once enough materials are chosen. A WingUI_ListPart supplies the pickers,
 * first for targets and then for materials filtered by the upgrade table. Each material pick adds
 * an icon to Grid_Material and its id to m_MaterialIDs. After every change, CheckCanUpgrade,
 * SetOpenMaterialButton and SetDescription run in that order, because the texts read the need
 * count and flag that CheckCanUpgrade writes. Choosing a new target discards all chosen materials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// wing 강화 UI
/// </summary>
public class View_Wing_Upgrade : MyUIUnit_MultiViewBase
{
    public WingUI_ListPart itemListPart;

    public UIGrid           Grid_Material;
    public Unit_IconItem_WithName targetWingIcon;
    public Unit_IconItem_WithName completeWingIcon;
    public GameObject btn_OpenMaterial;

    public GameObject prefabMaterial;
    public UIDragObject SampleDragObject;

    public UILabel textStepDescription;
    public UILabel textWorkDescription;
    public UILabel textMainButton;

    /// <summary>
    /// Runs parallel to m_MaterialIDs: each grid icon object is added, removed and cleared together
    /// with its item's Self.Object id.
    /// </summary>
    ArrayList           m_materialItems = new ArrayList();
    private List<uint> m_MaterialIDs = new List<uint>();
    private CClientItem m_TargetItem;
    /// <summary>
    /// Number of materials the upgrade table asks for the current target; it keeps the value from
    /// the last successful lookup.
    /// </summary>
    int                 m_nNeedMaterialCount;
    bool                m_bCanUpgrade = false;

    protected override void Start()
    {
        // Returns early once m_bStarted is set, so the icons are hidden and the texts set only
        // once.
        if (m_bStarted)
            return;
        base.Start();
        NGUITools.SetActive(targetWingIcon.gameObject, false);
        NGUITools.SetActive(completeWingIcon.gameObject, false);
        CheckCanUpgrade();
        SetDescription();
    }

    private void OnClick_TargetWing()
    {
        itemListPart.ShowTargetWing();
        itemListPart.Open();
    }

    private void OnClick_MaterialSelect()
    {
        // Without a target there is nothing to filter materials by, so the target picker opens
        // instead.
        if (m_TargetItem == null)
        {
            OnClick_TargetWing();
            return;
        }

        // Passing the current ids lets the list show already chosen materials as checked.
        itemListPart.ShowMaterialWing(m_TargetItem, m_MaterialIDs);
        itemListPart.Open();
    }

    private void OnClick_CloseWingItemList()
    {
        itemListPart.Close();
    }

    private void SetTargetWing(CClientItem rItem)
    {
        // Materials picked for the previous target are dropped before the new target is set.
        ClearMaterialGrid();

        NGUITools.SetActive(targetWingIcon.gameObject, true);
        targetWingIcon.SetItem(rItem.ItemIndex);

        m_TargetItem = rItem;

        uint idCompleteItem = 0;
        // If no upgraded item is found, the error is logged and the method stops after showing the
        // target. The complete icon, upgrade state and texts are left as they were.
        if (!UITableHelper.instance.LookupUpgradeTargetItem(rItem.ItemIndex, ref idCompleteItem))
        {
            CDebugRule.Error();
            return;
        }

        SetCompleteWing(idCompleteItem);

        CheckCanUpgrade();
        SetOpenMaterialButton();
        SetDescription();
    }

    private void SetCompleteWing(uint idxItem)
    {
        NGUITools.SetActive(completeWingIcon.gameObject, true);
        completeWingIcon.SetItem(idxItem);
    }

    private void OnClick_TargetItem(ItemUnit_Simulation iconItem)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_TargetItem()");
        CClientItem item = UIHelper.FindItemByID(iconItem.ItemID);
        if (item == null)
        {
            CDebugRule.Error();
            return;
        }

        SetTargetWing(item);
    }

    private void OnClick_TargetMaterialItem(ArrayList materialtemIDs)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_TargetMaterialItem()");

        // Empties the material grid and ids, then refreshes the flag, button and text for zero
        // materials.
        ClearMaterialGrid();

        Grid_Material.repositionNow = true;

        CheckCanUpgrade();
        SetOpenMaterialButton();
        SetDescription();
    }

    private void AddMaterialItemIcon(CSimulationIdentity idMaterial)
    {
        CClientLand land = CClientSimulationComponent.Instance.Land;
        CClientItem item = null;
        if (!land.ItemInventory.LookupContent(idMaterial, out item))
        {
            CDebugRule.Error();
            return;
        }

        // Each grid icon starts checked and reports to OnClick_MaterialItemIcon, so unchecking it
        // removes that material.
        GameObject matObj = NGUITools.AddChild(Grid_Material.gameObject, prefabMaterial);
        ItemUnit_Simulation icon = matObj.GetComponent<ItemUnit_Simulation>();
        icon.SetItem(item, false);
        icon.IsEquiped = false;

        UICheckbox checkbox = matObj.GetComponent<UICheckbox>();
        checkbox.startsChecked = true;
        checkbox.eventReceiver = gameObject;
        checkbox.activeMessage = "OnClick_MaterialItemIcon";

        UIDragObject newDrag = matObj.AddComponent<UIDragObject>();
        newDrag.Copy(SampleDragObject);

        m_materialItems.Add(matObj);
        m_MaterialIDs.Add(idMaterial.Object);

        Grid_Material.repositionNow = true;

        CheckCanUpgrade();
        SetOpenMaterialButton();
        SetDescription();
    }

    private void OnClick_MaterialItemIcon(bool isSelected)
    {
        if (!isSelected)
        {
            UICheckbox checkBox = UICheckbox.current;
            ItemUnit_Simulation iconItem = checkBox.GetComponent<ItemUnit_Simulation>();

            // Removes the grid icon, then clears the matching check in the list so both views
            // agree.
            RemoveMaterialItemIcon(iconItem.ItemID);
            itemListPart.ResetChecked(iconItem.ItemID);
        }
    }

    private void RemoveMaterialItemIcon(CSimulationIdentity idTarget)
    {
        // The break right after removing from m_materialItems is required, because continuing a
        // foreach over a modified ArrayList would throw. Only the first icon with the identity is
        // removed, and DestroyImmediate removes it before the grid repositions.
        foreach (GameObject matObj in m_materialItems)
        {
            ItemUnit_Simulation icon = matObj.GetComponent<ItemUnit_Simulation>();
            if (icon.ItemID.IsSame(idTarget))
            {
                m_materialItems.Remove(matObj);
                m_MaterialIDs.Remove(idTarget.Object);
                DestroyImmediate(matObj);

                Grid_Material.repositionNow = true;

                CheckCanUpgrade();
                SetOpenMaterialButton();
                SetDescription();
                break;
            }
        }
    }

    private void OnSelect_ItemListPartIcon(bool isSelected)
    {
		UICheckbox checkBox = UICheckbox.current;
		ItemUnit_Simulation iconItem = checkBox.GetComponent<ItemUnit_Simulation>();

        if (isSelected)
        {
            AddMaterialItemIcon(iconItem.ItemID);
        }
        else
        {
            RemoveMaterialItemIcon(iconItem.ItemID);
        }
    }

    private void ClearMaterialGrid()
    {
        foreach (GameObject matObj in m_materialItems)
        {
            DestroyImmediate(matObj);
        }

        m_materialItems.Clear();
        m_MaterialIDs.Clear();
    }

    private void SetOpenMaterialButton()
    {
        // The open-material button shows only while no material is chosen.
        if (m_MaterialIDs.Count > 0)
        {
            NGUITools.SetActive(btn_OpenMaterial, false);
        }
        else
        {
            NGUITools.SetActive(btn_OpenMaterial, true);
        }
    }

    private void CheckCanUpgrade()
    {
        // The flag is cleared first, so a missing target or a failed table lookup leaves upgrading
        // off.
        m_bCanUpgrade = false;

        if (m_TargetItem == null)
            return;

        CUpgradeMenu upgradeMenu = null; 
        if (!UITableHelper.instance.UpgradeMenuTable.LookupData(m_TargetItem.ItemIndex, ref upgradeMenu))
        {
            CDebugRule.Error("UpgradeMenuTable error!!! itemIndex : " + m_TargetItem.ItemIndex);

            return;
        }

        m_nNeedMaterialCount = upgradeMenu.Number;

        int nMaterialCount = m_MaterialIDs.Count;
        // For example, with Number 3, two materials give false and keep the list checkboxes
        // enabled. The third gives true and disables every unchecked list checkbox, while checked
        // ones stay usable for removal.
        m_bCanUpgrade = (nMaterialCount >= m_nNeedMaterialCount);
        itemListPart.SetCheckboxEnable(!m_bCanUpgrade);
    }

    private void SetDescription()
    {
        // Picks one of four texts: no target, target with no materials, enough materials, or too
        // few. The last three pass the chosen and needed counts.
        if (m_TargetItem == null)
        {
            textStepDescription.text = UIHelper.UI_STR(206000005u);
            textMainButton.text = UIHelper.UI_STR(206000006u);
            return;
        }

        // The main button text is only set in the first two states.
        if (m_MaterialIDs.Count == 0)
        {
            textStepDescription.text = UIHelper.UI_STR(206000007u, m_MaterialIDs.Count, m_nNeedMaterialCount);
            textMainButton.text = UIHelper.UI_STR(206000008u);
        }
        else if (m_bCanUpgrade)
        {
            textStepDescription.text = UIHelper.UI_STR(206000009u, m_MaterialIDs.Count, m_nNeedMaterialCount);
        }
        else
        {
            textStepDescription.text = UIHelper.UI_STR(206000010u, m_MaterialIDs.Count, m_nNeedMaterialCount);
        }
    }

    private void OnClick_UpgradeItem()
    {
        // Sends the target's identity with the material ids, then closes the dialog; without
        // enough materials the click does nothing.
        if (m_bCanUpgrade)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "View_Wing_Upgrade::OnClick_UpgradeItem() materialCount : " + m_MaterialIDs.Count);

            CClientSimulationComponent.Instance.SendWorkUpgrade(m_TargetItem.Self, m_MaterialIDs);
            FindDlgThenClose();
        }
    }
}
