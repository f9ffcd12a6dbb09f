/*
 * Shows one mission as a card. The mission id is stored once, and every later refresh looks the
 * mission up again in the land's mission inventory to set the icon, the title, the goal count and
 * which status mark is visible. SetMission records the current completion state without any
 * effect. Refresh compares against that record and, when completion has changed, reserves a
 * one-shot effect that Update spawns on the next frame and that destroys itself when its animation
 * ends. The reward button either opens a friend-invite popup or sends a reward request.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

//////////////////////////////////////////////////////////////////////////
//
public class Card_Mission : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////////
	// Member
	private CSimulationIdentity m_MissionID;
	public CSimulationIdentity MissionID { get { return m_MissionID; } }

	public Unit_IconBase MissionIcon;
	public UILabel TextTitle;
	public UILabel TextGoalCount;
    public GameObject NewMark;
    public GameObject ClearMark;
    public GameObject NormalMark;
	//
	public GameObject EventMark;
	public GameObject Btn_Reward;

	/// <summary>
	/// When false, a completed mission's card hides its icon.
	/// </summary>
	public bool IsShowIconWhenClear = true;

	//////////////////////////////////////////////////////////////////////////
	// 이펙트 on/off
	public GameObject	prefabMissionEffect;
	GameObject			m_EffectObject = null;
	/// <summary>
	/// Completion state seen by the last SetData call; a different value on Refresh is what
	/// triggers the effect.
	/// </summary>
	bool				m_bSaveComplete = false;
	/// <summary>
	/// Set by ReservedEffectOn and consumed by Update, so several reservations within one frame
	/// still spawn a single effect.
	/// </summary>
	bool				m_bEffectOn		= false;

	void Update()
	{
		if(m_bEffectOn)
		{
			EffectOn();
			m_bEffectOn = false;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	//
	public void Refresh()
	{
		SetData(false);
	}
	//
	public void SetMission(CClientMission rMission)
	{
		m_MissionID = rMission.Self;
		SetData(true);
	}
	//
	void SetData(bool bSave)
	{
		// Refresh before any SetMission does nothing, since no id is stored yet.
		if( MissionID == null )
		{
			return;
		}

		//
		CClientLand rLand = CClientSimulationComponent.Instance.Land;

		//
		CClientMission rClientMission;
		if (rLand.MissionInventory.LookupContent<CClientMission>(MissionID, out rClientMission) == false)
		{
			return;
		}
	
		CClientMission rMission;
		if (rLand.MissionInventory.LookupContent<CClientMission>(MissionID, out rMission) == false)
		{
			return;
		}
		
		//---------------------------------------------------------------------
		if(bSave)
		{
			//	저장만.
			m_bSaveComplete = rMission.IsComplete();
		}
		else
		{
			//	변경시
			if( m_bSaveComplete != rMission.IsComplete() )
			{
				ReservedEffectOn();
				m_bSaveComplete = rMission.IsComplete();
			}
		}

		//---------------------------------------------------------------------
		//
		uint idxMission = rMission.MissionIndex;
		CMissionText rText = null;
		if(UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref rText) == false)
		{
			CDebugRule.Error("MissionTextTable Error : idxMission : " + idxMission);
			return;
		}

		//
		if (rClientMission.TargetType == TARGET_TYPE.TARGET_AVATAR)
		{
			CClientAvatar rAvatar;
			if (rLand.AvatarInventory.LookupContent<CClientAvatar>(rClientMission.AvatarIdentity, out rAvatar) == true)
			{
				Unit_IconBase.SetFaceIcon(MissionIcon, rAvatar.KindIndex);
			}
		}
		else
		{
			MissionIcon.IconIndex = rText.IconIndex;
		}

		//
		if( TextTitle != null )
		{
			TextTitle.text = rText.Name;
		}

		//
		if( rMission.IsComplete() )
		{
			NGUITools.SetActive_NullCheck(NewMark,			false);
			NGUITools.SetActive_NullCheck(ClearMark,		true);
			NGUITools.SetActive_NullCheck(NormalMark,		false);
			NGUITools.SetActive_NullCheck(EventMark,		false);
			NGUITools.SetActive_NullCheck(Btn_Reward,		true);
			NGUITools.SetActive_NullCheck(MissionIcon.gameObject, IsShowIconWhenClear);
		}
		else if (rText.IsEvent == true)		// 이벤트에 대한 UI 예외처리 (new 표시 X , event 표시 O)
		{
			NGUITools.SetActive_NullCheck(NewMark,			false);
			NGUITools.SetActive_NullCheck(ClearMark,		false);
			NGUITools.SetActive_NullCheck(NormalMark,		false);
			NGUITools.SetActive_NullCheck(EventMark,		true);
			NGUITools.SetActive_NullCheck(Btn_Reward,		false);
			NGUITools.SetActive_NullCheck(MissionIcon.gameObject, true);
		}
		else if (rMission.IsNew == true)
		{
			NGUITools.SetActive_NullCheck(NewMark,			true);
			NGUITools.SetActive_NullCheck(ClearMark,		false);
			NGUITools.SetActive_NullCheck(NormalMark,		false);
			NGUITools.SetActive_NullCheck(EventMark,		false);
			NGUITools.SetActive_NullCheck(Btn_Reward,		false);
			NGUITools.SetActive_NullCheck(MissionIcon.gameObject, true);
		}
		else
		{
			NGUITools.SetActive_NullCheck(NewMark,			false);
			NGUITools.SetActive_NullCheck(ClearMark,		false);
			NGUITools.SetActive_NullCheck(NormalMark,		true);
			NGUITools.SetActive_NullCheck(EventMark,		false);
			NGUITools.SetActive_NullCheck(Btn_Reward,		false);
			NGUITools.SetActive_NullCheck(MissionIcon.gameObject, true);
		}

		//
		RefreshGoal(rMission);
	}
	//
	void RefreshGoal(CClientMission targetMission)
	{
		int numCompleteGoal = 0;
		foreach( CClientGoal goal in targetMission.GoalInventory.IterateContent() )
		{
			numCompleteGoal += goal.IsComplete ? 1 : 0;
		}
		TextGoalCount.text = string.Format("{0}/{1}", numCompleteGoal, targetMission.GoalInventory.SizeContent());
	}
	//
	void OnClick_Reward()
	{
		CClientLand rLand = CClientSimulationComponent.Instance.Land;

		//
		CClientMission rMission;
		if (rLand.MissionInventory.LookupContent<CClientMission>(MissionID, out rMission) == false)
		{
			return;
		}

		//
		if( UIHelper.IsMissionHaveGoalType(rMission.MissionIndex, GOAL_TYPE.GOAL_FRIEND_ADD) )
		{
			UIOpenHelper.OpenPopup_FreindInviteMission(MissionID);
		}
		else
		{
			UIHelper.RequestMissionReward(MissionID);
		}
	}

	//--------------------------------------------------------------------------------------
	public void ReservedEffectOn()
	{
		m_bEffectOn = true;
	}

	/// <summary>
	/// Removes any previous effect first, so at most one effect object is attached to the card. A
	/// prefab without an AnimationAgent gets one, so the end callback can be set.
	/// </summary>
	void EffectOn()
	{
		ClearEffect();

		if( prefabMissionEffect != null )
		{
			m_EffectObject = NGUITools.AddChild_PrefabBase(this.gameObject, prefabMissionEffect);
			
			AnimationAgent animationAgent = m_EffectObject.GetComponent<AnimationAgent>();

			if (animationAgent == null)
				animationAgent = m_EffectObject.AddComponent<AnimationAgent>();

			animationAgent.animationEndDelegate = AnimationEnd;
		}
	}

	void ClearEffect()
	{
		if (m_EffectObject != null)
		{
			NGUITools.Destroy(m_EffectObject);
		}
		m_EffectObject = null;
	}

	void AnimationEnd(string aniName)
	{
		CDebugRule.Log(LOG_TYPE.WARNING, "AnimationEnd() : " + aniName);
		// 재생이 끝나면 자동제거
		ClearEffect();
	}
}
