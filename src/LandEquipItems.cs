/*
 * Lists the land inventory's items of the configured kinds as selectable entries in a table, and
 * marks the ones the current hero cannot use as locked. Init destroys the previous entries,
 * filters each item through targetTypes, works out the lock flag, clones the prefab for each item
 * and repositions the table once at the end. Every entry's checkbox uses the table as its radio
 * root and forwards its selection and click messages to eventObject.
 */
using UnityEngine;
using System.Collections;

public class LandEquipItems : MonoBehaviour
{
    public GameObject eventObject;
    public GameObject prefabItem;
    public UITable tableItems;
    public UIDragObject sampleDragObject;

    /// <summary>
    /// An item is listed only if its UI kind is in this array; when the array is left empty,
    /// nothing is listed.
    /// </summary>
    public ITEM_UI_KIND[] targetTypes = new ITEM_UI_KIND[0];
    public bool isEquipCheck = true;

    private ArrayList m_Items = new ArrayList();

    public void RefreshInventory()
    {
        Init();
    }

    public void Init()
    {
        if (NGUI_Main.IsTest)
            return;

        Clear();

        ION.Simulation.CClientAvatar rHero = HeroFaceView.Hero;
        ION.Simulation.CClientLand rLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
        bool bLock = false;

        foreach (ION.Simulation.CClientItem rItem in rLand.ItemInventory.IterateContent())
        {
            if (false == IsTargetType(rItem))
                continue;

            if (isEquipCheck)
            {
                // An item is locked when the land inventory rejects it for the hero's kind, grade
                // and level; with isEquipCheck off, no item is locked.
                bLock = !rLand.ItemInventory.IsRightItem(rItem.Self, rHero.KindIndex, rHero.GradeType, rHero.Level);
            }
            else
            {
                bLock = false;
            }

            AddEquipableItems(rItem, bLock);
        }
        tableItems.RepositionKeepSelf();
    }

    private void AddEquipableItems(ION.Simulation.CClientItem rItem, bool bLock)
    {
        GameObject child = NGUITools.AddChild_FarAway(tableItems.gameObject, prefabItem);

        UICheckbox checkBox = child.GetComponent<UICheckbox>();
        checkBox.ForceReset();
        checkBox.radioButtonRoot = tableItems.transform;
        checkBox.eventReceiver = eventObject;
        checkBox.activeMessage = "OnSelect_LandItem";
        checkBox.clickMessage = "OnDoubleCheck_LandItem";

        UIDragObject dragObject = child.AddComponent<UIDragObject>();
        dragObject.Copy(sampleDragObject);

        ItemUnit_Simulation unit = child.GetComponent<ItemUnit_Simulation>();
        unit.SetItem(rItem, bLock);
        unit.IsEquiped = false;
        
        m_Items.Add(child);
    }

    private void Clear()
    {
        foreach (GameObject child in m_Items)
        {
            // DestroyImmediate removes the entries at once, so the table repositioned later in the
            // same Init no longer counts them.
            Object.DestroyImmediate(child);
        }

        m_Items.Clear();
    }

    private bool IsTargetType(ION.Simulation.CClientItem rItem)
    {
        ITEM_UI_KIND kind = View_NewHeroUI_Item.GetItemKind(rItem);

        return System.Array.IndexOf(targetTypes, kind) != -1;
    }

    public void ResetSelected()
    {
        foreach (GameObject child in m_Items)
        {
            UICheckbox checkBox = child.GetComponent<UICheckbox>();
            checkBox.ForceReset();
        }
    }
}
