/*
 * Drives one item slot in the UI: the item icon, a lock overlay, an equipped marker and optional
 * socket icons. SetItem stores the item, updates the icon (index 0 for an empty slot), sets the
 * lock state and passes the item to the socket manager. Refresh redraws from the stored item.
 * Start is guarded so that SetItem can run it early, before Unity does.
 */
using UnityEngine;
using ION.Simulation;

/// <summary>
/// 아이템 단위 UI. 이것 자체가 시뮬레이션 아이템을 제어하는 코드
/// </summary>
public class ItemUnit_Simulation : MonoBehaviour
{
    public Unit_IconItem_WithName       ItemIcon;
    public GameObject LockObj;
    public GameObject EquipObj;
    public ItemSocketIconMgr_GridType   socketIconMgr;
    //----------------------------------------------------------
    private CClientItem                 m_targetItem = null;
    /// <summary>
    /// Identity of the owning hero, set by SetOwner and read through TargetHeroID.
    /// </summary>
    private CSimulationIdentity         m_TargetHero = null;
    private bool                        m_bEquiped = false;
    /// <summary>
    /// Guards Start so the setup runs once, whether it is first called by Unity or by SetItem.
    /// </summary>
    private bool                        m_bStarted = false;
    private UIButtonScale buttonScale;
    //----------------------------------------------------------
    public CClientItem                  TargetItem
    {
        get { return m_targetItem; }
    }
    //----------------------------------------------------------
    public CSimulationIdentity          ItemID
    {
        // Null when the slot holds no item.
        get { return m_targetItem != null ? m_targetItem.Self : null; }
    }

    public CSimulationIdentity          TargetHeroID
    {
        get { return m_TargetHero; }
    }
    //----------------------------------------------------------
    public bool IsEquiped
    {
        get { return m_bEquiped; }
        // The setter both stores the flag and toggles the marker; calling SetEquip alone changes
        // only the marker.
        set {
            m_bEquiped = value;
            SetEquip(value);
        }
    }
    public bool		IsLock
	{
		get;
		set;
	}

    #region MonoBehaviour Fucntion    
    //----------------------------------------------------------
    void Start()
    {
        if (m_bStarted)
            return;

        m_bStarted = true;
        buttonScale = GetComponent<UIButtonScale>();
        // The equipped marker starts hidden until IsEquiped or SetEquip turns it on.
        NGUITools.SetActive_NullCheck(EquipObj, false);
    }
    //----------------------------------------------------------
    void Update()
    {

    }
    #endregion
    //----------------------------------------------------------
    public void SetOwner(CClientAvatar rAvatar)
    {
        // Only the avatar's identity is kept, not the avatar object.
        m_TargetHero = rAvatar.Self;
    }
    //----------------------------------------------------------
    public void SetEquip(bool bEquip)
    {
        NGUITools.SetActive_NullCheck(EquipObj, bEquip);
    }
    //----------------------------------------------------------
    public void SetItem(CClientItem rItem)
    {
        SetItem( rItem, false);
    }
    //----------------------------------------------------------
    public void SetItem(CClientItem rItem, bool bLock)
    {
        if (!m_bStarted)
        {
            // Runs Start first so that buttonScale is already fetched when SetLock uses it.
            Start();
        }

        m_targetItem = rItem;
        
        if (rItem == null)
        {
            // An empty slot is shown by setting the icon's item index to 0.
            ItemIcon.ItemIndex = 0;
        }
        else
        {
            ItemIcon.SetItem(rItem.ItemIndex, rItem.Number);
        }
        
        SetLock(bLock);

        if (socketIconMgr != null)
        {
            // The socket manager also receives null, so an empty slot clears its socket icons.
            socketIconMgr.SetItem(rItem);
        }
    }
    //----------------------------------------------------------
    void SetLock(bool bLock)
    {
        IsLock = bLock;

        if (LockObj != null)
        {
            NGUITools.SetActive(LockObj, bLock);
        }
        
        if (buttonScale != null)
        {
            // The button's error-sound flag follows the lock state.
            buttonScale.IsErrorSound = bLock;
        }
    }
    //------------------------------------------------------
    public void Refresh()
    {
        // Goes through the one-argument overload, so the lock is reset to false; a locked slot
        // becomes unlocked after Refresh.
        SetItem(TargetItem);
    }
}
