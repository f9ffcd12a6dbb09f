/*
 * Shows a land item's description at the given transform, described with no hero. If the hero
 * already has an item in that slot, a second description of the first such item is anchored to the
 * land popup; otherwise the second panel is hidden.
 */
using UnityEngine;

public class MiniPopup_InventoryItemInfo : MonoBehaviour {

    public GameObject ObjEquip;
    public ItemPopupDescriptionMgr LandItemDescriptionMgr;
    public ItemPopupDescriptionMgr HeroItemDescriptionMgr;

    public void SetItem(Transform trans, ION.Simulation.CClientItem rLandItem)
    {
        LandItemDescriptionMgr.SetItem(null, rLandItem);
        LandItemDescriptionMgr.Open(trans);

        var rHero = HeroFaceView.Hero;
        var loSlot = rHero.SlotInventory.Iterator(rLandItem.SlotType);

        if (loSlot.Size != 0)
        {
            var rActorItem = loSlot.SlotList[0];

            NGUITools.SetActive(HeroItemDescriptionMgr.gameObject, true);
            HeroItemDescriptionMgr.SetItem(rHero, rActorItem);
            HeroItemDescriptionMgr.Open(LandItemDescriptionMgr.transform);
        }
        else
        {
            NGUITools.SetActive(HeroItemDescriptionMgr.gameObject, false);
        }
    }

}
