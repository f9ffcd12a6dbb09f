/*
 * Mission detail view opened with a mission identity as its user data. Each Show hides the town
 * menu bar and calls Refresh. Refresh destroys the previous goal icons, finds the mission in the
 * active land, and rebuilds the goal icons, the completed count, the reward panel, the texts, the
 * buttons and the actor model. Hide restores the menu bar. The click handlers look the mission up
 * again by identity, then offer gem completion through a confirm box, request the reward or open
 * the friend invite popup.
 */
using UnityEngine;
using System.Collections;
using ION.Share;
using ION.Simulation;
using ION.Rule;

public class View_MissionUI : View_PrefabBase
{
	public UILabel Text_Name;
	public UILabel Text_Description;
	public UILabel Text_GoalCount;
	public GameObject Button_ClearByGem;
	public GameObject Button_Reward;
	public UILabel Text_GemCount;

	public GameObject prefabGoalIcon;
	public UIGrid Grid_Goal;

	public MissionRewardMgr missionRewardMgr;
	public HeroModel_KindIndex actorModelMgr;
	public UILabel Text_ActorName;

	private CSimulationIdentity m_idMission;
	private ArrayList m_goalIcons = new ArrayList();
	//-----------------------------------------------------------------------------------
	protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
	protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
	//-----------------------------------------------------------------------------------

	protected override void Start()
	{
		// Returns early when startup has already run, so the sound plays and the user data is read
		// once.
		if ( IsStarted == true )			return;

		base.Start();

		ION_GameSoundManager.PlaySoundOneshot("Sound/FX/UI/Mission_Tab");

		// The user data must be a CSimulationIdentity; if it is null, Refresh stops right after
		// clearing.
		m_idMission = (CSimulationIdentity)UserData;
	}

	//-----------------------------------------------------------------------------------
	public override void Show()
	{
		base.Show();

		UIOpenHelper.VisibleTownMenuBar(false);

		Refresh();
	}

	public override void Hide()
	{
		base.Hide();

		UIOpenHelper.VisibleTownMenuBar(true);
	}

	public override void Refresh()
	{
		base.Refresh();

		// Clearing first means a refresh that stops early leaves empty labels instead of the
		// previous mission's goal icons.
		Clear();

		if (m_idMission == null)		return;

		// land
		CClientLand activeLand = SimulationComponent.Land;
		CClientMission rMission = null;

		if (activeLand.MissionInventory.LookupContent<CClientMission>(m_idMission, out rMission) == false)
		{
			// The mission is no longer in the land's inventory, so the view closes.
			Close();
			return;
		}

		// 골 아이콘(순서대로)
		int goalCompleteCount = 0;
		foreach (CClientGoal iterGoal in rMission.GoalInventory.IterateContent())
		{
			// Icons are created in inventory order and kept in m_goalIcons so that Clear can
			// destroy them on the next refresh.
			GameObject goalObject = NGUITools.AddChild_FarAway(Grid_Goal.gameObject, prefabGoalIcon);
			Icon_Goal iconGoal = goalObject.GetComponent<Icon_Goal>();
			iconGoal.TargetGoal = iterGoal;
			iconGoal.SetMisison(rMission);
			m_goalIcons.Add(iconGoal);

			// Counts completed goals; with two of three goals done the label below reads 2/3.
			goalCompleteCount += iterGoal.IsComplete ? 1 : 0;
		}
		// Asks the grid to lay out the newly added icons.
		Grid_Goal.repositionNow = true;

		Text_GoalCount.text = string.Format("{0}/{1}", goalCompleteCount, rMission.GoalInventory.SizeContent());

		missionRewardMgr.SetMission(rMission.MissionIndex);

		// 정보 텍스트
		uint idxMission = rMission.MissionIndex;

		CMissionText rMissionText = null;
		if (UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref rMissionText) == false)
		{
			CDebugRule.Error("MissionTextTable Error : idxMission : " + idxMission);
			// Returning here leaves the name, description, buttons and actor as Clear left them
			// for this refresh.
			return;
		}

		Text_Name.text = rMissionText.Name;

		//우측 - 버튼
		if ( rMission.IsComplete() )
		{
			NGUITools.SetActive(Button_ClearByGem, false);
			NGUITools.SetActive(Button_Reward, true);
		}
		else
		{
			NGUITools.SetActive(Button_Reward, false);
			SetGem(rMission.MissionIndex);
		}

		//소개 텍스트
		if (rMission.TargetType == TARGET_TYPE.TARGET_AVATAR && rMission.IsComplete())
		{
			Text_Description.text = rMissionText.Description2;
		}
		else
		{
			Text_Description.text = rMissionText.Description;
		}

		// 캐릭터 정보
		if (rMission.TargetType == TARGET_TYPE.TARGET_AVATAR)
		{
			CClientAvatar rAvatar = null;
			if (activeLand.AvatarInventory.LookupContent<CClientAvatar>(rMission.AvatarIdentity, out rAvatar) == false)
			{
				CDebugRule.Error();
				return;
			}

			actorModelMgr.SetHero(rAvatar);

			Text_ActorName.text = UITableHelper.instance.GetActorName(rAvatar.KindIndex);
		}
		else
		{
			// Missions that do not target an avatar show a fixed hero kind with the MSTALK
			// animation and a fixed name string.
			actorModelMgr.CreateHero(2);
			actorModelMgr.aniType = AniType.MSTALK;

			Text_ActorName.text = UIHelper.STR(300000);
		}

	}

	//============ 

	private void SetGem(uint idxMission)
	{
		// Hidden first, so every early return below leaves the gem button off. It is shown only
		// outside a dungeon, and only when the mission data allows completion, with the gem price
		// written into Text_GemCount.
		NGUITools.SetActive(Button_ClearByGem, false);

		if ( NGUI_Main.Instance.PageController.IsDungeon() == false )
		{
			// land
			CClientLand activeLand = SimulationComponent.Land;
			CDebugRule.Assert(string.Empty, activeLand != null);

			CMissionDataTable rMissionDataTable = null;
			if (ShareComponent.LookupTable<CMissionDataTable>(TABLE_TYPE.MISSION_DATA, ref rMissionDataTable) == false)
			{
				CDebugRule.Error();
				return;
			}


			CMissionData rMissionData = null;
			if (rMissionDataTable.LookupData(idxMission, ref rMissionData) == false)
			{
				CDebugRule.Error();
				return;
			}

			if (rMissionData.IsEnableComplete == false)			return;

			NGUITools.SetActive(Button_ClearByGem, true);
			Text_GemCount.text = rMissionData.Gem.ToString();
		}
	}

	private void Clear()
	{
		foreach (Icon_Goal iter in m_goalIcons)
		{
			// DestroyImmediate removes each icon at once, before Refresh adds new children to the
			// same grid.
			DestroyImmediate(iter.gameObject);
		}
		m_goalIcons.Clear();

		UIHelper.ClearLabel(Text_Name);
		UIHelper.ClearLabel(Text_Description);
		UIHelper.ClearLabel(Text_GoalCount);

		NGUITools.SetActive(Button_ClearByGem, false);
	}

	//============================================================================ click

	private void OnClick_Close()
	{
		Close();
	}

	private void OnClick_ClearByGem()
	{
		// While a mission completion is marked as sent, this click does nothing.
		if (UISavedValue.IsSended_MissionComplete == false)
		{
			CClientLand activeLand = SimulationComponent.Land;
			CDebugRule.Assert(string.Empty, activeLand != null);

			CClientMission rMission = null;
			if (activeLand.MissionInventory.LookupContent<CClientMission>(m_idMission, out rMission) == false)
			{
				Close();
				return;
			}

			CMissionDataTable rMissionDataTable = null;
			if (ShareComponent.LookupTable<CMissionDataTable>(TABLE_TYPE.MISSION_DATA, ref rMissionDataTable) == false)
			{
				CDebugRule.Error();
				return;
			}

			CMissionData rMissionData = null;
			if (rMissionDataTable.LookupData(rMission.MissionIndex, ref rMissionData) == false)
			{
				CDebugRule.Error();
				return;
			}

			if (rMissionData.IsEnableComplete == false)		return;
			// The message box names CB_MissionAccelerate on this object as its callback, with
			// m_idMission as the argument and the mission's gem cost as the price.
			MessageBoxMgr.MB_OkCancel_Price_Reverse(UIHelper.STR(200019), gameObject, "CB_MissionAccelerate", m_idMission, rMissionData.Gem, true);
		}
	}

	private void CB_MissionAccelerate(CSimulationIdentity idMission)
	{
		Mgr_CallBack.This.CB_MissionAccelerate(idMission);

		Close();
	}

	private void OnClick_Reward()
	{
		CClientLand activeLand = CClientSimulationComponent.Instance.Land;

		CClientMission rMission = null;
		// If the mission is missing, the handler returns without closing the view.
		if (activeLand.MissionInventory.LookupContent< CClientMission >(m_idMission, out rMission) == false)			return;

		// Missions with a friend-add goal open the friend invite popup instead of requesting the
		// reward directly; the view closes in both cases.
		if (UIHelper.IsMissionHaveGoalType(rMission.MissionIndex, GOAL_TYPE.GOAL_FRIEND_ADD))		// 카톡 초대 미션
		{
			UIOpenHelper.OpenPopup_FreindInviteMission(m_idMission);
		}
		else
		{
			UIHelper.RequestMissionReward(m_idMission);
		}

		Close();
	}
}
