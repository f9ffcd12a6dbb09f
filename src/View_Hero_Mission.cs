/*
 * Chooses which of three sub-panels, talk, goal or reward, to show for the target hero's mission.
 * SetData takes the mission named in the dialog's HeroMainConfig, or else the first land mission
 * that targets this avatar. No mission or a new one shows talk, a complete one shows reward, and
 * any other shows goal. The talk button moves on to goal or reward, and the reward button returns
 * to the main dialog and requests the reward. testMissionID and isReward only matter in test mode.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;
using ION.Share;

public class View_Hero_Mission : MyUIUnit_MultiViewBase
{
	public View_Hero_Mission_Talk			Group_MissionTalk;
	public View_Hero_Mission_Goal			Group_MissionGoal;
	public View_Hero_Mission_Reward			Group_MissionReward;

	private CClientMission					m_targetMission = null;
	private CClientAvatar					m_targetAvatar = null;
	private Dlg_HeroMain					m_parentDlg;
	
	public int testMissionID = 0;
    public bool isReward = false;

	protected override void Start()
	{
		base.Start();

		m_parentDlg = FindParentDlg(transform.parent.gameObject) as Dlg_HeroMain;
		// Copies the inspector test ID into the goal panel once at start.
		Group_MissionGoal.testMissionID = testMissionID;
	}
	
	public override void Show()
	{
		base.Show();
		Clear();
	}
	
	public override void Init()
	{
		base.Init();
		SetData();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		SetData();
	}

    private void SetData()
	{
		Clear();
		
		m_targetAvatar = m_parentDlg.TargetHero;
		if (m_targetAvatar == null)
		{
			Step_MissionTalk();
			return;
		}
		
		m_targetMission = null;
		
		CClientLand Land = CClientSimulationComponent.Instance.Land;
		
		if(m_parentDlg.UserData != null)
		{
			Dlg_HeroMain.HeroMainConfig config = (Dlg_HeroMain.HeroMainConfig)m_parentDlg.UserData;
			
			CSimulationIdentity ms = config.idMission;
	
			if( ms != null )
			{					
				// The lookup result is ignored; the avatar search below runs whenever
				// m_targetMission is still null afterwards.
				Land.MissionInventory.LookupContent(ms, out m_targetMission );
			}
		}			

		// 임무없음? 있는 중복체크
		if (m_targetMission == null)
		{
			foreach(CClientMission item in Land.MissionInventory.IterateContent())
			{
				// The first mission aimed at this avatar wins; later matches are never considered.
				if (item.TargetType == TARGET_TYPE.TARGET_AVATAR && CSimulationIdentity.IsSame(item.AvatarIdentity, m_targetAvatar.Self))
				{
					m_targetMission = item;
					break;
				}
			}
		}
		
		if (m_targetMission == null || m_targetMission.IsNew == true)
		{
			Step_MissionTalk();
			
			if (m_targetMission != null)
				m_targetMission.IsNew = false;
		}
		else if (m_targetMission.IsComplete())
			Step_MissionReward();
		else
			Step_MissionGoal();
	}

	private void Clear()
	{
	}
	
	private void Step_MissionTalk()
	{
		NGUITools.SetActive(Group_MissionTalk.gameObject, true);
		NGUITools.SetActive(Group_MissionGoal.gameObject, false);
		NGUITools.SetActive(Group_MissionReward.gameObject, false);
		
		uint idMission = 0;
		// Test mode shows testMissionID; otherwise a missing mission gives id 0.
		if (NGUI_Main.IsTest == true)
		{
			idMission = (uint)testMissionID;
		}
		else
		{
			idMission = (m_targetMission != null) ? m_targetMission.MissionIndex : 0 ;
		}
		Group_MissionTalk.SetData(m_targetAvatar, idMission);
	}
	
	private void Step_MissionGoal()
	{
		NGUITools.SetActive(Group_MissionTalk.gameObject, false);
		NGUITools.SetActive(Group_MissionGoal.gameObject, true);
		NGUITools.SetActive(Group_MissionReward.gameObject, false);
		
		Group_MissionGoal.SetData(m_targetMission);
	}
	
	private void Step_MissionReward()
	{
		NGUITools.SetActive(Group_MissionTalk.gameObject, false);
		NGUITools.SetActive(Group_MissionGoal.gameObject, false);
		NGUITools.SetActive(Group_MissionReward.gameObject, true);
		
		// Without a mission, the reward panel falls back to testMissionID.
		uint idMission = (m_targetMission != null) ? m_targetMission.MissionIndex : (uint)testMissionID;
		Group_MissionReward.SetData(m_targetAvatar, idMission);
	}
	//Callback
	private void OnClick_Talk()
	{
		// In test mode, isReward forces the reward panel regardless of any mission.
		if (NGUI_Main.IsTest == true && isReward)
		{
			Step_MissionReward();
		}
		else if (m_targetMission != null)
		{
			if (m_targetMission.IsComplete())
				Step_MissionReward();
			else
				Step_MissionGoal();
		}
		else
		{
			// "임무가 없습니다."
			Mgr_SystemMessage.SM( 400060008u );
		}
	}

	private void OnClick_Reward()
	{
		if (m_targetMission == null) return;
		
		// Returns to the main dialog before sending the reward request for this mission.
		DlgMgr.instance.OpenMainDlg();
		
		UIHelper.RequestMissionReward( m_targetMission );
	}
}
