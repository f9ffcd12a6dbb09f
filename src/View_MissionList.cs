/*
 * Keeps a grid of mission cards in step with the land's mission inventory. Show rebuilds the cards
 * at once when the view becomes visible; RefreshMission only sets a flag that Update acts on in
 * its next call. A rebuild drops cards whose mission is gone, then walks incomplete missions
 * before completed ones, reusing or creating a card for each and naming it from a counter that
 * counts down. Clicking a card opens that mission's popup and clears its new flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Simulation;

public class View_MissionList : MyUIUnitBase
{
    public GameObject prefabMission;
    public UIGrid     gridMission;
    public UIDragObject SampleDragObject;

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    /// <summary>
    /// The immediate rebuild runs only when the view was hidden, and with bFirst true so no
    /// new-mission effects fire.
    /// </summary>
    public override void Show()
    {
        if(false == IsShow)
            RefreshMission_impl(true);

        base.Show();
    }

    /// <summary>
    /// Set by RefreshMission so several calls before the next Update collapse into a single
    /// rebuild.
    /// </summary>
    private bool                  m_bRefreshMissionNow = false;
    private ArrayList             m_MissionList        = new ArrayList();
    protected override void Update()
    {
        base.Update();

        if(m_bRefreshMissionNow)
        {
            RefreshMission_impl(false);
            m_bRefreshMissionNow = false;
        }
    }

    public override void RefreshMission()
    {
        base.RefreshMission();
        m_bRefreshMissionNow = true;
    }

    /// <summary>
    /// bFirst is true only for the rebuild from Show; later rebuilds mark newly added cards with an
    /// effect and a system message.
    /// </summary>
    private void RefreshMission_impl(bool bFirst)
    {
        if(NGUI_Main.IsTest)
            return;

        CClientLand pLand = SimulationComponent.Land;

        bool bClear = ClearMissionList();

        // The first card is named from 9999, the next from 9998, and so on across both passes, so
        // incomplete missions always get higher numbers than completed ones.
        int nOrder = 9999;

        foreach(CClientMission pMission in pLand.MissionInventory.IterateContent())
        {
            if(pMission.IsComplete())
                continue;

            Card_Mission pIcon = null;
            if(LookupMissionIcon(pMission.Self, out pIcon))
            {
                pIcon.Refresh();
            }
            else
                pIcon = AddMissionIcon(pMission, bFirst);


            pIcon.name = string.Format("{0:D4}", nOrder.ToString());
            --nOrder;
        }


        // Second pass places completed missions after all incomplete ones, continuing the same
        // counter.
        foreach(CClientMission pMission in pLand.MissionInventory.IterateContent())
        {
            if(false == pMission.IsComplete())
                continue;

            Card_Mission pIcon = null;
            if(LookupMissionIcon(pMission.Self, out pIcon))
                pIcon.Refresh();
            else
                pIcon = AddMissionIcon(pMission, bFirst);

            pIcon.name = string.Format("{0:D4}", nOrder.ToString());
            --nOrder;
        }

        gridMission.repositionNow = true;
    }

    /// <summary>
    /// Creates the card under the grid, routes its click to OnClick_Mission on this view, and gives
    /// each collider lacking a UIDragObject a copy of SampleDragObject's settings.
    /// </summary>
    private Card_Mission AddMissionIcon(ION.Simulation.CClientMission rMission, bool bFirst)
    {
        GameObject pIconGo = NGUITools.AddChild(gridMission.gameObject, prefabMission);
        UIButtonMessage pBtn = pIconGo.GetComponent<UIButtonMessage>();
        pBtn.target = gameObject;
        pBtn.functionName = "OnClick_Mission";

        BoxCollider[] arrCols =  pIconGo.GetComponentsInChildren<BoxCollider>();

        foreach(BoxCollider pCol in arrCols)
        {
            if (pCol.gameObject.GetComponent<UIDragObject>() == null)
            {
                UIDragObject pDrag = pCol.gameObject.AddComponent<UIDragObject>();
                pDrag.Copy(SampleDragObject);
            }
        }

        Card_Mission pCard = pIconGo.GetComponent<Card_Mission>();
        pCard.SetMission(rMission);

		// Only cards added after the first rebuild count as newly received: they get a reserved
		// effect and a popup message carrying the mission name.
		if (!bFirst)
		{
			pCard.ReservedEffectOn();

			Mgr_SystemMessage.SM_AfterPopup(UIHelper.STR(400060005, UITableHelper.instance.GetMissionName(rMission.MissionIndex)));
		}

        m_MissionList.Add(pCard);
        return pCard;
    }

    /// <summary>
    /// Returns true when at least one card was removed, e.g. one vanished mission gives a count of
    /// 1 and true.
    /// </summary>
    private bool ClearMissionList()
    {
        CClientMission rMission = null;
        CClientMissionInventory pInven = CClientSimulationComponent.Instance.Land.MissionInventory;

        List<Card_Mission> pRemoveList = new List<Card_Mission>();

        foreach (Card_Mission pCard in m_MissionList)
        {
            // A card is dropped when its MissionID is null or the inventory no longer holds that
            // mission.
            if(null == pCard.MissionID ||
                !pInven.LookupContent(pCard.MissionID, out rMission))
            {
                pRemoveList.Add(pCard);
            }
        }

        // Removal happens after the scan because changing the ArrayList inside its own foreach
        // would throw.
        foreach(Card_Mission pCard in pRemoveList)
        {
            m_MissionList.Remove(pCard);
            DestroyImmediate(pCard.gameObject);
        }

        return 0 != (pRemoveList.Count);
    }

    /// <summary>
    /// Linear search comparing each card's MissionID with IsSame; the out value is null when none
    /// matches.
    /// </summary>
    private bool LookupMissionIcon(CSimulationIdentity idMission, out Card_Mission rIcon)
    {
        foreach (Card_Mission pCard in m_MissionList)
        {
            if (pCard.MissionID.IsSame(idMission))
            {
                rIcon = pCard;
                return true;
            }
        }

        rIcon = null;
        return false;
    }

    void OnClick_Mission(GameObject go)
    {
        // Clicks are ignored while a mission-complete request is marked as sent.
        if(UISavedValue.IsSended_MissionComplete)
            return;

        Card_Mission pCard = go.GetComponent<Card_Mission>();

        CClientLand pLand = CClientSimulationComponent.Instance.Land;

        CClientMission pMission = null;

        // If the card's mission is gone, a refresh is queued instead of opening the popup.
        if(false == pLand.MissionInventory.LookupContent(pCard.MissionID, out pMission))
        {
            RefreshMission();
            return;
        }

        UIOpenHelper.OpenMissionPopup(pCard.MissionID);

        // Opening a new mission clears its new flag and queues a refresh so its card is refreshed.
        if (pMission.IsNew)
        {
            pMission.IsNew = false;
            RefreshMission();
        }
    }
}
