/*
 * An equip slot that holds a client item reference rather than an id and derives ItemID from the
 * item's Self. SetItem swaps between the empty placeholder and an icon created from the prefab
 * under IconPos, or under this object when IconPos is unset. It then updates the icon's item index
 * and refreshes the sibling UICheckbox.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class Inventory_NormalEquipUnit : MonoBehaviour
{
    public GameObject PrefabIcon;

    public EQUIP_TYPE EquipType;

    public GameObject EmptyObject;
    public GameObject IconPos;

    Unit_IconItem m_ItemIcon;

    CClientItem m_rItem;

    public CSimulationIdentity ItemID
    {
        // Null when no item is held, which SetItem treats as the empty slot.
        get { return (m_rItem == null) ? null : m_rItem.Self; }
    }

    public CClientItem TargetItem
    {
        get { return m_rItem; }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetItem(CClientItem rItem)
    {
        m_rItem = rItem;
        if (ItemID == null)
        {
            if (EmptyObject != null)
            {
                NGUITools.SetActive(EmptyObject, true);
            }

            if (m_ItemIcon != null)
            {
                Destroy(m_ItemIcon.gameObject);
                m_ItemIcon = null;
            }
        }
        else
        {
            if (EmptyObject != null)
            {
                NGUITools.SetActive(EmptyObject, false);
            }

            // The icon is created once and reused; later items only change its ItemIndex.
            if (m_ItemIcon == null)
            {
                GameObject itemIconObj = NGUITools.AddChild((IconPos != null) ? IconPos : gameObject, PrefabIcon);
                m_ItemIcon = itemIconObj.GetComponent<Unit_IconItem>();
            }

            m_ItemIcon.ItemIndex = rItem.ItemIndex;
        }

        UICheckbox ckItem = GetComponent<UICheckbox>();
        ckItem.Refresh();
    }
}
