/*
 * Mission view that keeps one Card_Mission per non-dungeon mission in the land's mission
 * inventory, as grouped checkboxes in a grid. RefreshMission first destroys cards whose mission is
 * gone. It then creates cards for new missions and refreshes existing ones. New cards get event
 * routing and drag components copied from SampleDragObject. Finally the grid is asked to
 * reposition. Selecting a card opens hero selection for avatar-target missions or the mission
 * popup otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Simulation;
using ION.Rule;

//
// 임무의 카드형식을 UI로 구현
// 서버에서 동적으로 임무가 추가되므로 이 클래스에서 동적으로 UI등록을 해주어야한다.
//

public class View_Mission_CardStyle : MyUIUnit_MultiViewBase
{
    public UnityEngine.GameObject   PrefabMissionCard;
    public UIGrid                   gridMissionCard;
    public UIDragObject             SampleDragObject;           // 드래그 오브젝트 정보의 레퍼런스

    private Vector3                 m_GridPos;
    /// <summary>
    /// Cards currently created under gridMissionCard, matched to missions by MissionID.
    /// </summary>
    private ArrayList               m_MissionList = new ArrayList();

    //-- Property
    static    private bool  m_bFirstTime = true;
              public  static bool IsFirstTime
    {
        get { return m_bFirstTime; }
        set { m_bFirstTime = value; }
    }
    private bool IncludeHeroMission
    {
        // UserData must be a boxed bool supplied when the view is opened, or the cast throws.
        get { return (bool)UserData; }
    }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
    protected override void Start()
    {
        if(m_bStarted)  return   ;

        base.Start();
        // The grid's starting position is saved once so each refresh can put the grid back there.
        m_GridPos = gridMissionCard.transform.localPosition;
    }

    //-- MonoBehaviour
    public override void Show()
    {
        if(!m_bStarted)    Start();
        base.Show();
        UISavedValue.IsMissionFirstTime = false;
        UISavedValue.IsNewAccountForMission = false;
    }

    public override void Init()
    {
        base.Init();
        RefreshMission();
    }
    public override void RefreshMission()
    {
        base.RefreshMission();
        if(NGUI_Main.IsTest)  return;       // 구현 단계를 위해 추가

        ClearMissionList();
        gridMissionCard.transform.localPosition = m_GridPos;

        foreach(CClientMission mission in  SimulationComponent.Land.MissionInventory.IterateContent())
        {
            if (MISSION_TYPE.MISSION_DUNGEON == mission.MissionType)
            {
                continue;
            }

            Card_Mission rScript = null;
            // 임무가 추가
            if ( !LookupMissionIcon(mission.Self, out rScript) )
            {
                GameObject MissionObj = NGUITools.AddChild(gridMissionCard.gameObject, PrefabMissionCard);
                UICheckbox CheckBoxCom = MissionObj.GetComponent<UICheckbox>();
                CheckBoxCom.ForceReset();
                // Card checkbox events go to this view's GameObject. Sharing the grid as
                // radioButtonRoot makes all cards one radio group.
                CheckBoxCom.eventReceiver = base.gameObject;
                CheckBoxCom.radioButtonRoot = gridMissionCard.transform;

                BoxCollider[] boxCollids = MissionObj.GetComponentsInChildren<BoxCollider>();
                foreach(BoxCollider boxCollider in boxCollids)
                {
                    // Every collider on the card gets a drag component copied from
                    // SampleDragObject unless it already has one.
                    if(boxCollider.gameObject.GetComponent<UIDragObject>() == null)
                    {
                        var com = boxCollider.gameObject.AddComponent<UIDragObject>();
                        com.Copy(SampleDragObject);
                    }
                }
                rScript = MissionObj.GetComponent<Card_Mission>();
                rScript.SetMission(mission);
                m_MissionList.Add(rScript);
            }
            // 존재하는 경우
            else
            {
                rScript.Refresh();
                UICheckbox CheckBoxCom = rScript.GetComponent<UICheckbox>();
                CheckBoxCom.ForceReset();
            }
        }
        gridMissionCard.repositionNow = true;
    }

    //-- Event
    void OnSelect_Mission(bool isChecked)
    {
        if(isChecked)
        {
            // Selections are ignored while a mission-complete request is marked as sent.
            if(UISavedValue.IsSended_MissionComplete)    return ;

            UICheckbox CheckBox = UICheckbox.current;
            Card_Mission rMissionCard = CheckBox.GetComponent<Card_Mission>();
            CClientLand rClientLand = CClientSimulationComponent.Instance.Land;
            CClientMission rMission = null;
            // If the card's mission is no longer in the inventory, the whole view closes instead
            // of opening anything.
            if(false == rClientLand.MissionInventory.LookupContent(rMissionCard.MissionID, out rMission))
            {
                Close();
                return ;
            }
            // Avatar-target missions go to hero selection first, unless the view was opened with
            // UserData true.
            if(false == IncludeHeroMission  &&  TARGET_TYPE.TARGET_AVATAR == rMission.TargetType)
            {
                UIOpenHelper.OpneHeroSelect_Mission(rMission.AvatarIdentity, rMission.Self);
            }
            else
            {
                // Opening the popup marks the mission as no longer new.
                rMission.IsNew = false;
                UIOpenHelper.OpenMissionPopup(rMissionCard.MissionID);
            }
        }
    }
    void OnClick_Mission(GameObject go)
    {
        // Clicks reuse the selection path as if the card were checked, and it still reads
        // UICheckbox.current.
        OnSelect_Mission(true);
    }

    void OnClick_Close()
    {
        FindDlgThenClose();
        DlgMgr.instance.RefreshMainDlg();
    }

    //-- UI Card Mission
    void ClearMissionList()
    {
        CClientMission rMission = null;
        CClientMissionInventory rMissionManager = CClientSimulationComponent.Instance.Land.MissionInventory;
        ArrayList freeList = new ArrayList();
        foreach (Card_Mission missionCard in m_MissionList)
        {
            // A card with no MissionID, or whose mission is no longer in the inventory, is
            // collected for removal.
            if (null == missionCard.MissionID  ||  !rMissionManager.LookupContent(missionCard.MissionID, out rMission))
            {
                freeList.Add(missionCard);
            }
        }

        // Removal happens in a second pass because m_MissionList cannot be changed while it is
        // being enumerated.
        foreach (Card_Mission missionCard in freeList)
        {
            m_MissionList.Remove(missionCard);
            DestroyImmediate(missionCard.gameObject);       // GameObject가 다른 Dlg에 속해있으므로 즉시 지워주어야한다.
        }
    }
    /// <summary>
    /// Linear search by MissionID.IsSame that returns the first matching card.
    /// </summary>
    bool LookupMissionIcon(CSimulationIdentity idMission, out Card_Mission rIcon)
    {
        foreach (Card_Mission missionCard in m_MissionList)
        {
            if (missionCard.MissionID.IsSame(idMission))
            {
                rIcon = missionCard;
                return true;
            }
        }
        rIcon = null;
        return false;
    }
}
