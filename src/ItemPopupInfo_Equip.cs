/*
 * Shows a pair of item description popups that compare an item from the land with what the hero
 * already wears in that slot. Start instantiates the prefab twice, once under each anchor, and
 * wires both close callbacks to Close, so dismissing either popup hides both. SetItem opens the
 * land popup at the given transform and, when the hero's slot is occupied, opens the worn-item
 * popup and attaches it to the left of the land popup.
 */
using UnityEngine;

public class ItemPopupInfo_Equip : MonoBehaviour {

    public GameObject prefabItemPopup;
    public GameObject posActorPopup;
    public GameObject posLandPopup;

    private ItemPopupDescriptionMgr m_ActorPopup;
    private ItemPopupDescriptionMgr m_LandPopup;

    private bool m_bStarted = false;

    public bool IsOpened { get { return m_ActorPopup.IsOpened || m_LandPopup.IsOpened; } }

    void Start()
    {
        if (m_bStarted)
            return;

        m_bStarted = true;
        GameObject go = NGUITools.AddChild(posActorPopup, prefabItemPopup);
        m_ActorPopup = go.GetComponentInChildren<ItemPopupDescriptionMgr>();
        m_ActorPopup.OnClose = OnClose_Popup;
        m_ActorPopup.isUseEnchantButton = false;

        go = NGUITools.AddChild(posLandPopup, prefabItemPopup);
        m_LandPopup = go.GetComponentInChildren<ItemPopupDescriptionMgr>();
        m_LandPopup.OnClose = OnClose_Popup;
        m_LandPopup.isUseEnchantButton = true;
    }

    public void SetItem(Transform trans, ION.Simulation.CClientItem rLandItem)
    {
        // SetItem and Close can be called before Unity has run Start, so they create the popups on
        // demand; the flag makes sure this happens only once.
        if (!m_bStarted)
            Start();

        var rHero = HeroFaceView.Hero;

        m_LandPopup.SetItemCanEquip(rHero, rLandItem);
        m_LandPopup.Open(trans);

        var loSlot = rHero.SlotInventory.Iterator(rLandItem.SlotType);

        if (loSlot.Size != 0)
        {
            // Only the first item in the matching slot is compared.
            var rActorItem = loSlot.SlotList[0];

            m_ActorPopup.SetItem(rHero, rActorItem);
            m_ActorPopup.SetTitle_Equip();
            m_ActorPopup.Open();
            m_LandPopup.AddPopup(m_ActorPopup, Aligne.Left);
        }
        else
        {
            m_ActorPopup.Close();
        }
    }

    public void Close()
    {
        if (!m_bStarted)
            Start();

        m_LandPopup.Close();
        m_ActorPopup.Close();
    }

    public bool IsHaveGameObject(GameObject go)
    {
        Debug.Log("IsHaveGameObject go name : " + go.name);

        return m_ActorPopup.IsHaveGameObject(go) || m_LandPopup.IsHaveGameObject(go);
    }

    void OnClose_Popup()
    {
        Close();
    }
}
