/*
 * Displays one inventory item as an icon, a name, a gold price and socket icons, looked up by
 * ItemID in the client land. Changing ItemID only raises a flag, and the next Update does the
 * lookup, so many changes in one frame cost a single redraw. Start clears the labels and draws
 * once directly.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Inventory_ItemUnit : MonoBehaviour
{
    public Unit_IconItem_WithName IconItem;
    public ItemSocketDescriptionMgr socketIconMgr;

    public GameObject SpriteGem;
    public GameObject SpriteGold;

    public UILabel TextName;
    public UILabel TextGem;
    public UILabel TextGold;

    CSimulationIdentity m_idItem;
    bool m_bRefresh;

    public CSimulationIdentity ItemID
    {
        get { return m_idItem; }
        set
        {
            if (m_idItem != value)
            {
                m_idItem = value;
                Refresh();
            }
        }
    }

    void Start()
    {
        ClearText();
        Refresh_impl();
    }

    void ClearText()
    {
        UIHelper.ClearLabel(TextName);
        UIHelper.ClearLabel(TextGem, true);
        UIHelper.ClearLabel(TextGold, true);

        if (socketIconMgr != null)
        {
            socketIconMgr.Clear();
        }
    }

    void Update()
    {
        if (m_bRefresh)
        {
            m_bRefresh = false;
            Refresh_impl();
        }
    }

    public void Refresh()
    {
        m_bRefresh = true;
    }

    /// <summary>
    /// Returns false and leaves the display untouched when the id is not found in the item
    /// inventory.
    /// </summary>
    public bool Refresh_impl()
    {
        CClientLand     land  = CClientSimulationComponent.Instance.Land;
        CClientItem     rItem = null;
        if (land.ItemInventory.LookupContent(ItemID, out rItem))
        {
            IconItem.SetSimulItem(rItem);

            if (TextName != null)
            {
                TextName.text = UITableHelper.instance.GetItemName(rItem);
                // The price is shown as gold only, with gem fixed at 0, and it is written only
                // when TextName is assigned.
                UIHelper.SetMoney(new CMoneyBundle() { Gem = 0, Gold = UITableHelper.instance.GetItemPrice(rItem) }, SpriteGem, SpriteGold, TextGem, TextGold);
            }

            if (socketIconMgr != null)
            {
                socketIconMgr.SetItem(rItem);
            }

            return true;
        }

        return false;
    }
}
