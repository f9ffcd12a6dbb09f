/*
 * Shows one item as an icon child under this object, keyed by an item identity. Setting a
 * different ItemID rebuilds the display. Null destroys the icon, while a found item creates the
 * icon from the prefab on first use and afterwards only updates its item index. The sibling
 * UICheckbox is refreshed in every case.
 */
using UnityEngine;
using ION.Simulation;

public class Inventory_ActiveEquipUnit : MonoBehaviour
{
    public GameObject PrefabIcon;

    Unit_IconItem m_ItemIcon;

    CSimulationIdentity m_idItem;

    public CSimulationIdentity ItemID
    {
        get { return m_idItem; }
        set
        {
            // Reassigning the current id does nothing, so the checkbox is not refreshed then
            // either.
            if (m_idItem != value)
            {
                m_idItem = value;
                SetItem();
            }
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void SetItem()
    {
        if (ItemID == null)
        {
            if (m_ItemIcon != null)
            {
                Destroy(m_ItemIcon.gameObject);
                m_ItemIcon = null;
            }
        }
        else
        {
            CClientLand land = CClientSimulationComponent.Instance.Land;

            CClientItem rItem = null;
            // If the id is not in the item inventory, an existing icon keeps its previous item
            // index.
            if (land.ItemInventory.LookupContent(ItemID, out rItem))
            {
                if (m_ItemIcon == null)
                {
                    GameObject itemIconObj = NGUITools.AddChild(gameObject, PrefabIcon);
                    m_ItemIcon = itemIconObj.GetComponent<Unit_IconItem>();
                    Vector3 pos = m_ItemIcon.transform.localPosition;
                    pos.z = -1.0f;
                    m_ItemIcon.transform.localPosition = pos;
                }

                m_ItemIcon.ItemIndex = rItem.ItemIndex;
            }
        }

        UICheckbox ckItem = GetComponent<UICheckbox>();
        ckItem.Refresh();
    }
}
