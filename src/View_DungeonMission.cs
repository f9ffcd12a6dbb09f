/*
 * Shows the player's non-dungeon missions as a radio group of Card_Mission cards, with a
 * description panel for the selected one. RefreshMission keeps existing cards by mission id and
 * destroys cards whose missions have left the inventory. It then creates cards for new missions
 * and keeps MissionID only if that mission is still listed. Selecting a card sets MissionID, which
 * redraws the panel, and marks the mission as no longer new.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Simulation;

public class View_DungeonMission : View_PrefabBase
{
    public GameObject PrefabMissionCard;
    public UIDragObject SampleDragObject;
    public UIGrid gridMissionCard;
    public DungeonMission_Description missionDescription;

    CSimulationIdentity m_idMission = null;
    ArrayList m_MissionList = new ArrayList();

    #region [ * property * ] -----------------------------------------------
    public CSimulationIdentity MissionID
    {
        get
        {
            return m_idMission;
        }
        set
        {
            // Unlike the inventory view, assigning the same id still refreshes the panel.
            m_idMission = value;
            CheckDescriptionView();
        }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get
        {
            return CClientSimulationComponent.Instance;
        }
    }
    #endregion

    #region [ * Frame Process * ] ----------------------------------------
    public override void Show()
    {
        // Show can arrive before Unity has called Start, so Start is run first to have its setup
        // in place before base.Show.
        if (this.IsStarted == false)
            Start();

        base.Show();

        RefreshMission();

        CheckDescriptionView();
    }
    #endregion

    void CheckDescriptionView()
    {
        bool bShow = (MissionID != null);
        NGUITools.SetActive(missionDescription.gameObject, bShow);

        if (bShow == true)
        {
            SetTargetMissionDescription();
        }
    }

    #region ---- Icon
    public override void RefreshMission()
    {
        base.RefreshMission();

        if (NGUI_Main.IsTest == false)
        {
            CClientAvatar rAvatar = SimulationComponent.Hero;
            // Without a hero the method returns before clearing, so the existing cards stay as
            // they are.
            if (rAvatar == null)
                return;

            ClearMissionList();


            CClientLand rLand = SimulationComponent.Land;
            bool isFindTargetItemID = false;

            UICheckbox cb;
            foreach (CClientMission mission in rLand.MissionInventory.IterateContent())
            {
                // Skips missions that target a different avatar, and skips dungeon-type missions.
                if (mission.TargetType == TARGET_TYPE.TARGET_AVATAR &&
                    CSimulationIdentity.IsSame(mission.AvatarIdentity, rAvatar.Self) == false)
                {
                    continue;// 다른사람 미션임
                }
                if (mission.MissionType == MISSION_TYPE.MISSION_DUNGEON)
                    continue;

                Card_Mission rIcon;
                if (LookupMissionIcon(mission.Self, out rIcon) == false)
                {
                    GameObject go = NGUITools.AddChild(gridMissionCard.gameObject, PrefabMissionCard);
                    cb = go.GetComponent<UICheckbox>();
                    cb.ForceReset();

                    cb.eventReceiver = this.gameObject;
                    cb.radioButtonRoot = gridMissionCard.transform;

                    // drag processing
                    BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>();
                    // Adds a drag component to every child collider that lacks one, so a drag
                    // starting anywhere on the card behaves like SampleDragObject.
                    foreach (BoxCollider it in colliders)
                    {
                        if (it.gameObject.GetComponent<UIDragObject>() == null)
                        {
                            UIDragObject du = it.gameObject.AddComponent<UIDragObject>();
                            du.Copy(SampleDragObject);
                        }
                    }

                    rIcon = go.GetComponent<Card_Mission>();
                    rIcon.SetMission(mission);
                    m_MissionList.Add(rIcon);
                }
                else
                {
                    // An existing card is refreshed in place and not recreated, which keeps its
                    // checkbox state.
                    rIcon.Refresh();
                    cb = rIcon.GetComponent<UICheckbox>();
                }

                // Every card except the selected one is unchecked; the selected card keeps its
                // check.
                if (mission.Self.IsSame(MissionID) == true)
                {
                    isFindTargetItemID = true;
                }
                else
                {
                    cb.ForceReset();
                }
            }

            if( isFindTargetItemID == false )
            {
                MissionID = null;
            }

            gridMissionCard.repositionNow = true;
            CheckDescriptionView();
        }
    }

    void OnSelect_Mission(bool bChecked)
    {
        if (bChecked == true)
        {
            // MissionID is set through the property first, which redraws the panel, and then the
            // mission is marked as seen and the card refreshed to show that.
            UICheckbox cb = UICheckbox.current;
            Card_Mission rIcon = cb.GetComponent<Card_Mission>();

            // fatal error
            CDebugRule.Assert(string.Empty, rIcon != null);

            MissionID = rIcon.MissionID;

            CClientLand rLand = SimulationComponent.Land;
            CClientMission rMission = null;
            if (rLand.MissionInventory.LookupContent<CClientMission>(MissionID, out rMission) == true)
            {
                rMission.IsNew = false;
            }
            rIcon.Refresh();
        }
    }

	void SetTargetMissionDescription()
	{
		CClientLand rLand = SimulationComponent.Land;
		CClientMission rMission = null;
		if (rLand.MissionInventory.LookupContent<CClientMission>(MissionID, out rMission) == true)
		{
			missionDescription.SetData(rMission);
		}
	}
    #endregion

    #region ---- Mission
    void ClearMissionList()
    {
        CClientMission rMission = null;
        CClientLand rLand = SimulationComponent.Land;
        CClientMissionInventory rInventory = rLand.MissionInventory;

        // Cards are collected first and removed in a second loop, because removing items from the
        // ArrayList while iterating over it with foreach would break the enumeration.
        ArrayList delList = new ArrayList();
        foreach (Card_Mission it in m_MissionList)
        {
            // Cards with a null MissionID are removed as well, so LookupMissionIcon never calls
            // IsSame on a null id after a clear.
            if (it.MissionID == null || rInventory.LookupContent<CClientMission>(it.MissionID, out rMission) == false)
            {
                delList.Add(it);
            }
        }

        // erase
        foreach (Card_Mission it in delList)
        {
            GameObject deleter = it.gameObject;
            m_MissionList.Remove(it);

            DestroyImmediate(deleter);
        }
    }
    /// <summary>
    /// Linear search by id; returns false with a null icon when no card matches.
    /// </summary>
    bool LookupMissionIcon(CSimulationIdentity idMission, out Card_Mission rIcon)
    {
        foreach (Card_Mission it in m_MissionList)
        {
            if (it.MissionID.IsSame(idMission) == true)
            {
                rIcon = it;
                return true;
            }
        }

        rIcon = null;
        return false;
    }

    void OnClick_Background()
    {
        Close();
    }

    #endregion

}
