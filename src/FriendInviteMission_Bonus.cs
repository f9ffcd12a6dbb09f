/*
 * Shows one step of a friend invite mission ladder. Start reads the mission's first goal, looks up
 * the required invite count in the community goal table, writes it into the label, and then builds
 * the reward icon. SetCurrentMission restyles the step by comparing MissionIndex with the current
 * mission index, enabling one of three background groups and choosing the label color. The reward
 * shown is the first nonzero of gold and gem, or else the first entry of the reward's item list.
 * Each is drawn from a prefab instanced under posIcon.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;

public class FriendInviteMission_Bonus : MonoBehaviour
{
	public enum State
	{
		None,
		Already,
		Now,
	};
	private const uint goldIndex = 411000003;
	private const uint gemIndex = 411000004;

	public UILabel textFriendCount;
	public UILabel textItemName;
	/// <summary>
	/// Key for this step; Start uses it for the mission data lookup and SetReward uses it for the
	/// reward lookup.
	/// </summary>
	public int MissionIndex;
	public GameObject posIcon;
	public GameObject prefabGold;
	public GameObject prefabGem;
	public GameObject prefabItem;
	public GameObject[] objNoneBG = new GameObject[0];
	public GameObject[] objAlreadyBG = new GameObject[0];
	public GameObject[] objCheck = new GameObject[0];
	private Color colorNormal = new Color(244f/255f, 144f/255f, 144f/255f);
	private Color colorSelect = new Color(90f/255f, 78f/255f, 70f/255f);

	protected CClientShareComponent ShareComponent
	{
		get
		{
			return CClientShareComponent.Instance;
		}
	}

	void Start()
	{
		CMissionData rMissionData = null;
		if (UITableHelper.instance.MissionDataTable.LookupData((uint)MissionIndex, ref rMissionData) == false)
		{
			CDebugRule.Error("MissionIndex error : " + MissionIndex);
			return;
		}

		// Only the first goal is read, so GoalList must hold at least one entry or the indexer
		// throws.
		uint idxGoal = rMissionData.GoalList[0];

		CCommunityGoalTable rCommunityGoalTable = null;
		if (ShareComponent.LookupTable<CCommunityGoalTable>(TABLE_TYPE.COMMUNITY_GOAL, ref rCommunityGoalTable) == false)
		{
			CDebugRule.Error();
			return;
		}

		CFriendInviteGoal rFriendInviteGoal = null;
		if (rCommunityGoalTable.LookupFriendInvite(idxGoal, ref rFriendInviteGoal) == false)
		{
			CDebugRule.Error("idxGoal error : " + idxGoal);
			return;
		}

		// The label is a string table entry formatted with the number of invites the goal
		// requires.
		textFriendCount.text = UIHelper.STR(410040002, rFriendInviteGoal.Number);

		SetReward(MissionIndex);
	}

	public void SetCurrentMission(uint idxMission)
	{
		State eState = new State();
		// Example: MissionIndex 2 gives Already when idxMission is 4, Now when it is 2 and None
		// when it is 1.
		if ( MissionIndex < idxMission )		eState = State.Already;
		else if ( MissionIndex == idxMission )		eState = State.Now;
		else									eState = State.None;

		// Each branch hides the other two background groups before showing its own, so the step
		// does not keep a background from its previous state.
		switch ( eState )
		{
			case State.None:
			{
				textFriendCount.color = colorNormal;

				foreach ( GameObject _obj in objAlreadyBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objCheck )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objNoneBG )
				{
					NGUITools.SetActive(_obj, true);
				}
			}
			break;

			case State.Already:
			{
				textFriendCount.color = colorNormal;
				
				foreach ( GameObject _obj in objNoneBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objCheck )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objAlreadyBG )
				{
					NGUITools.SetActive(_obj, true);
				}
			}
			break;

			case State.Now:
			{
				textFriendCount.color = colorSelect;

				foreach ( GameObject _obj in objNoneBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objAlreadyBG )
				{
					NGUITools.SetActive(_obj, false);
				}

				foreach ( GameObject _obj in objCheck )
				{
					NGUITools.SetActive(_obj, true);
				}

			}
			break;
		}
	}

	//======================================
	public void SetReward(int missionIndex)
	{
		// Cast once so the reward lookup and the error message use the same uint key.
		uint idxMission = (uint)missionIndex;

		CMissionRewardTable rMissionRewardTable = null;
		if (ShareComponent.LookupTable<CMissionRewardTable>(TABLE_TYPE.MISSION_REWARD, ref rMissionRewardTable) == false)
		{
			CDebugRule.Error();
			return;
		}

		CMissionReward rMissionReward = null;
		if (rMissionRewardTable.LookupData(idxMission, ref rMissionReward) == false)
		{
			CDebugRule.Error("rMisisonRewardTable Error : idxMission : " + idxMission);
			return;
		}

		if (rMissionReward.Gold != 0)
		{
			SetRewardItem_Gold(rMissionReward.Gold);
		}
		else if (rMissionReward.Gem != 0)
		{
			SetRewardItem_Gem(rMissionReward.Gem);
		}
		else if (rMissionReward.ItemList.Count != 0)
		{
			CItemBundle itemBundle = rMissionReward.ItemList[0];
			if (itemBundle != null)
			{
				SetRewardItem_Item(itemBundle);
			}
		}
	}

	private void SetRewardItem_Gold(int nGold)
	{
		NGUITools.AddChild(posIcon, prefabGold);
		textItemName.text = UIHelper.STR(goldIndex, nGold);
	}
	private void SetRewardItem_Gem(int nGem)
	{
		NGUITools.AddChild(posIcon, prefabGem);
		textItemName.text = UIHelper.STR(gemIndex, nGem);
	}
	private void SetRewardItem_Item(CItemBundle itemBundle)
	{
		GameObject itemObject = NGUITools.AddChild(posIcon, prefabItem);
		Unit_IconItem iconItem = itemObject.GetComponent<Unit_IconItem>();
		iconItem.SetItem(itemBundle.ItemIndex);

		textItemName.text = UITableHelper.instance.GetItemName(itemBundle);
	}
}
