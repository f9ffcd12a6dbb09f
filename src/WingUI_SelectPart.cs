/*
 * Lists upgradable accessory items in a focus grid: first those equipped by each avatar, then
 * those in the item inventory, each with a focus ID counting up from 1 in the order added. When
 * the grid finishes moving to a focus, the ID is mapped back to its icon. The item is then sent to
 * eventObject as SetSelectedItem, and the item's sound is played. Init rebuilds the list each
 * time.
 */
using ION.Rule;
using ION.Simulation;
using System.Collections;
using UnityEngine;

public class WingUI_SelectPart : MonoBehaviour
{
    public GameObject prefabGridItem;
    public UIDragObject SampleDragObject_Item;
    public UIGrid grid_TargetItem;
    public GameObject eventObject;

    ArrayList m_arrayIcons = new ArrayList();

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    public void Init()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "WingUI_TargetWing::Init()");

        Clear();

        // Focus IDs follow the order in which icons enter m_arrayIcons, so ID n is always the icon
        // at position n − 1.
        int idxFocus = 1;
        CClientLand land = SimulationComponent.Land;
        foreach (CClientAvatar avatar in land.AvatarInventory.IterateContent())
        {
            CClientSlotIterator iterSlot = avatar.SlotInventory.Iterator(EQUIP_TYPE.EQUIP_ACCESSARY);
            foreach (CClientItem item in iterSlot.SlotList)
            {
                if (!UITableHelper.instance.IsCanUpgradeItem(item.ItemIndex))
                    continue;

                AddTargetWingItem(item, true, idxFocus++);
            }
        }

        // Unequipped items appear only if they are equipment with the accessory slot type and are
        // upgradable.
        foreach (CClientItem item in land.ItemInventory.IterateContent())
        {
            if (item.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT)
                continue;

            if (item.SlotType != EQUIP_TYPE.EQUIP_ACCESSARY)
                continue;

            if (!UITableHelper.instance.IsCanUpgradeItem(item.ItemIndex))
                continue;

            AddTargetWingItem(item, false, idxFocus++);
        }

        grid_TargetItem.repositionNow = true;
    }

    void AddTargetWingItem(CClientItem rItem, bool bEquip, int focusID)
    {
        GameObject obj = NGUITools.AddChild(grid_TargetItem.gameObject, prefabGridItem);
        Unit_Enchant_Icon icon = obj.GetComponent<Unit_Enchant_Icon>();
        icon.SetItem(rItem);

        UIButton_GridFocus button = obj.GetComponent<UIButton_GridFocus>();
        button.targetGrid = grid_TargetItem;
        button.ID = focusID;

        UIDragObject d = obj.AddComponent<UIDragObject>();
        d.Copy(SampleDragObject_Item);

        m_arrayIcons.Add(obj);
    }

    void Clear()
    {
        foreach (GameObject go in m_arrayIcons)
        {
            DestroyImmediate(go);
        }
        m_arrayIcons.Clear();

        // DestroyImmediate takes the old icons out before the grid is reset and refilled.
        grid_TargetItem.ResetPosition();
    }

    void OnGridLerpFinish(int nFocusIndex)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnGridLerpFinish() : " + nFocusIndex);

        // Focus IDs start at 1, so focus 3 selects the icon at position 2, the third one added.
        int nIndex = nFocusIndex - 1;
        if (nIndex >= 0 && nIndex < m_arrayIcons.Count)
        {
            GameObject obj = (GameObject)m_arrayIcons[nIndex];
            Unit_Enchant_Icon icon = obj.GetComponent<Unit_Enchant_Icon>();

            SetSelectedItem(icon.TargetItem);

            //--- SOUND
            string strFileName = UITableHelper.instance.GetItemSound(icon.ItemIcon.ItemIndex);
            ION_GameSoundManager.PlaySoundOneshot_ForUI(strFileName);
        }
        else
        {
            // An out-of-range focus sends nothing, since null items are never sent.
            SetSelectedItem(null);
        }
    }

    void SetSelectedItem(CClientItem rItem)
    {
        if (eventObject != null && rItem != null)
        {
            eventObject.SendMessage("SetSelectedItem", rItem);
        }
    }

    public void OnGridReposition_Item()
    {
        if (grid_TargetItem.transform.childCount >= 1)
        {
            // Focuses the first item whenever the grid holds any child.
            grid_TargetItem.SetFocusIndex(1);
        }
    }
}
