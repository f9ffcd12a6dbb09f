/*
 * Shows a description panel for the mission picked from its grid and publishes the most recently
 * started instance through the static This. Clicking a mission icon selects it and hides the
 * dungeon main menu bar. Clicking the selected icon again, or an icon without an id, clears the
 * selection. Every change to MissionID re-evaluates whether the description panel is shown.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Simulation;

public class View_DungeonMissionList : MyUIUnitBase
{
    // [ static ] ----------------------------------------------------------
    public static View_DungeonMissionList This = null;

    // [ public ] ----------------------------------------------------------
    public GameObject prefabMission;
    public UIGrid gridMission;
    public UIDragObject SampleDragObject;
    public DungeonMission_Description missionDescription;

    // [ private ] ---------------------------------------------------------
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
            m_idMission = value;
            CheckDescriptionView();
        }
    }
    #endregion

    #region [ * Frame Process * ] ----------------------------------------
    protected override void Start()
    {
        // This is set before base.Start, so it is already available while the base setup runs.
        This = this;
        base.Start();

        // Starts with no selection, which also hides the description panel.
        MissionID = null;
    }
    public override void Show()
    {
        base.Show();

        RefreshMission();
    }
    #endregion

    #region ---- Icon
    /// <summary>
    /// Only the base refresh runs here; the icon list is not rebuilt.
    /// </summary>
    public override void RefreshMission()
    {
        base.RefreshMission();
    }

    #region --- Mission
    void ClearMissionList()
    {
        CClientMission rMission = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientMissionInventory rInventory = rLand.MissionInventory;

        ArrayList delList = new ArrayList();
        // Removal is done in a second pass so the ArrayList is not modified during its own
        // foreach.
        foreach (Unit_IconDungeonMission it in m_MissionList)
        {
            if (it.MissionID == null || rInventory.LookupContent<CClientMission>(it.MissionID, out rMission) == false)
            {
                delList.Add(it);
            }
        }

        // erase
        foreach (Unit_IconDungeonMission it in delList)
        {
            m_MissionList.Remove(it);
            DestroyImmediate(it.gameObject);

            // Removing any icon clears the selection, even when it was not the selected one.
            MissionID = null;
        }

        // The grid is repositioned only when at least one icon was removed.
        if (delList.Count != 0)
        {
            gridMission.repositionNow = true;
        }
    }
    bool LookupMissionIcon(CSimulationIdentity idMission, out Unit_IconDungeonMission rIcon)
    {
        foreach (Unit_IconDungeonMission it in m_MissionList)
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

    void OnClick_Mission(GameObject go)
    {
        Unit_IconDungeonMission rIcon = go.GetComponent<Unit_IconDungeonMission>();

        // A click on a different, non-null mission selects it; anything else, including a repeat
        // click on the current one, toggles the selection off.
        if (rIcon.MissionID != null &&
            rIcon.MissionID.IsSame(MissionID) == false)
        {
            // 메인 메뉴바 닫기
            UIOpenHelper.VisibleDungeonMainMenuBar(false);
            MissionID = rIcon.MissionID;
        }
        else
        {
            MissionID = null;
        }
    }
    #endregion

    #region ---- Description
    void CheckDescriptionView()
    {
        bool bShow = (MissionID != null);

        NGUITools.SetActive(missionDescription.gameObject, bShow);

        if (bShow == true)
        {
            SetTargetMissionDescription();
        }
    }
    void SetTargetMissionDescription()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        CClientMission rMission = null;
        if (rLand.MissionInventory.LookupContent<CClientMission>(MissionID, out rMission) == true)
        {
            missionDescription.SetData(rMission);
        }
    }


    /// <summary>
    /// Clears the selection, which hides the panel through the MissionID setter.
    /// </summary>
    public void CloseDescription()
    {
        MissionID = null;
    }

    #endregion

    #endregion


}
