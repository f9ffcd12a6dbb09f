/*
 * Shows the details of one mission in an area: name, description, a goal icon per goal, a
 * completed-goal count, the rewards and, outside dungeons, a complete button with its gem cost. A
 * mission the simulation currently holds is shown from its live goals, and a reward button appears
 * once it is complete. Any other mission comes from the tables and is shown locked, either as
 * already done or as not yet reached. Clear runs first on every SetMission, removing earlier goal
 * icons and resetting labels, buttons and locks.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class MissionUI : MonoBehaviour
{
	public UILabel Text_Name;
	public UILabel Text_Description;
	public UILabel Text_GoalCount;
	public GameObject Button_Complete;
	public GameObject Button_Reward;
	public UIButtonDisableColor BtnDisableMgr_Reward;
	public UILabel Text_GemCount;
	
	public GameObject		prefabGoalIcon;
	public UIGrid			Grid_Goal;

	public MissionRewardMgr	missionRewardMgr;
	
	public GameObject		lock_Complete;
	public GameObject		lock_Early;

	//
	public GameObject		lock_BG;
	//
	CSimulationIdentity m_idMission;
	/// <summary>
	/// Set only when a completed live mission enables the reward button; Clear does not reset it.
	/// </summary>
	public CSimulationIdentity TargetMissionID { get { return m_idMission; } }

    ArrayList m_goalIcons = new ArrayList();

	//////////////////////////////////////////////////////////////////////////
	// common function
	protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
	protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
	//
	public void SetMission(uint idxArea , uint idxMission)
	{
		Clear();

		//
		if(idxMission==0)
		{
			return;
		}

		//
		bool bAlreadyComplete = UITableHelper.instance.IsAlreadyCompleteMission(idxArea, idxMission);

		//
		int numCompleteGoal = 0;
		int numMaxGoal = 0;

		//
		CClientMission rMission = null;
		if (UIHelper.LookupSimulMission(idxMission, ref rMission) == true)
		{
			//	진행중 Mission
			numMaxGoal = rMission.GoalInventory.SizeContent();
			
			//	Goal
			foreach( CClientGoal goal in rMission.GoalInventory.IterateContent() )
			{
				// Each live goal gets its own icon, bound to both the goal and its mission; the
				// icon's shortcut needs the mission.
				GameObject picked = NGUITools.AddChild(Grid_Goal.gameObject, prefabGoalIcon);
				Icon_Goal item = picked.GetComponent<Icon_Goal>();
				item.TargetGoal = goal;
                item.SetMisison(rMission);
				m_goalIcons.Add(item);
				numCompleteGoal += goal.IsComplete ? 1 : 0;
			}

			//---------------------------------------------------------------------------
			// 다 완료했을때만 보상있음.
			if( rMission.IsComplete() )
			{
				SetMissionReward(rMission);
			}
		}
		//
		else
		{			
			//	테이블 있는 Mission
			//	잠금 열림
			NGUITools.SetActive_NullCheck(lock_BG, true);
			// Exactly one of lock_Complete and lock_Early shows, chosen by bAlreadyComplete.
			NGUITools.SetActive_NullCheck(lock_Complete, bAlreadyComplete);
			NGUITools.SetActive_NullCheck(lock_Early, !bAlreadyComplete);
			
			//
			CMissionData rMissionData = null;
			if (UITableHelper.instance.MissionDataTable.LookupData(idxMission, ref rMissionData) == false)
			{
				CDebugRule.Error();
				return;
			}

			//
			foreach(uint idxGoal in rMissionData.GoalList)
			{
				GameObject picked = NGUITools.AddChild(Grid_Goal.gameObject, prefabGoalIcon);
				Icon_Goal item = picked.GetComponent<Icon_Goal>();
				// Table goals all get the same state: completed when the mission is already
				// complete, otherwise not.
				item.SetGoalIndex(idxGoal, bAlreadyComplete, bAlreadyComplete ? Icon_Goal.MISSION_CURRENT_TYPE.Already : Icon_Goal.MISSION_CURRENT_TYPE.Early);
				m_goalIcons.Add(item);
			}

			numMaxGoal = rMissionData.GoalList.Count;
			// Without progress data the count is all or nothing; for example, 4 table goals give
			// "4/4" if already complete and "0/4" otherwise.
			if (bAlreadyComplete)
			{
				numCompleteGoal = numMaxGoal;
			}
		}
		
		//
		Grid_Goal.repositionNow = true;

		//
		if(Text_GoalCount!=null)
		{
			Text_GoalCount.text = string.Format("{0}/{1}", numCompleteGoal, numMaxGoal);
		}

		//
		if( missionRewardMgr != null )
		{
			missionRewardMgr.SetMission(idxMission);
		}
		
		//
		CMissionText rText = null;
		if(UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref rText)==false)
		{			
			CDebugRule.Error("MissionTextTable Error : idxMission : " + idxMission);
			return;
		}

		//
		if( Text_Name != null )
		{
			Text_Name.text = rText.Name;
		}

		if( Text_Description != null )
		{
			Text_Description.text = rText.Description;
		}
		
		//
		SetGem(idxMission);
	}

	//
	void SetGem(uint idxMission)
	{
		// The complete button stays hidden in test mode, in dungeons and when the mission data
		// does not allow completing.
		if(Button_Complete!=null)
		{
			NGUITools.SetActive(Button_Complete, false);
		}

		if (NGUI_Main.IsTest)
			return;

		if ( NGUI_Main.Instance.PageController.IsDungeon() == false )
		{
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert(string.Empty, rLand != null);
			
			CMissionDataTable rMissionDataTable = null;
			if(ShareComponent.LookupTable<CMissionDataTable>(TABLE_TYPE.MISSION_DATA, ref rMissionDataTable) == false)
			{
				CDebugRule.Error();
				return;
			}

			CMissionData rMissionData = null;
			if(rMissionDataTable.LookupData(idxMission, ref rMissionData) == false)
			{
				CDebugRule.Error();
				return;
			}
			
			//--------------------------------------------------------------------
			if ( rMissionData.IsEnableComplete == true)
			{
				if(Button_Complete!=null)
				{
					NGUITools.SetActive(Button_Complete, true);
				}
				
				if(Text_GemCount!=null)
				{
					Text_GemCount.text = rMissionData.Gem.ToString();
				}
			}
		}

	}

	void Clear()
	{
		foreach(Icon_Goal item in m_goalIcons)
		{
			// Destroyed immediately, so the grid's next reposition no longer sees them.
			GameObject.DestroyImmediate(item.gameObject);
		}
		m_goalIcons.Clear();

		//
		UIHelper.ClearLabel(Text_Name);
		UIHelper.ClearLabel(Text_Description);
		UIHelper.ClearLabel(Text_GoalCount);

		//--------------------------------------------------------------------
		if(Button_Complete!=null)
		{
			NGUITools.SetActive(Button_Complete, false);
		}

		if(Button_Reward!=null)
		{
			NGUITools.SetActive(Button_Reward, false);
		}

		if(BtnDisableMgr_Reward!=null)
		{
			BtnDisableMgr_Reward.DoDisable();
		}

		NGUITools.SetActive_NullCheck(lock_BG, false);
		NGUITools.SetActive_NullCheck(lock_Complete, false);
		NGUITools.SetActive_NullCheck(lock_Early, false);
	}

	//	
	void SetMissionReward(CClientMission rMission)
	{
		m_idMission	= rMission.Self;

		//
		if(Button_Reward!=null)
		{
			NGUITools.SetActive(Button_Reward, true);
		}

		if(BtnDisableMgr_Reward!=null)
		{
			BtnDisableMgr_Reward.DoEnable();
		}
	}
}
