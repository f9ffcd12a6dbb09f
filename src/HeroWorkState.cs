/*
 * Fills a panel showing what a hero is busy with: status text, progress gauge, time left, gem
 * cost, and an accelerate button hidden outside town. SetData stores the avatar identity and picks
 * the data source by condition type: health training reads the hero's entry in the land's
 * WorkInventory, suspension and metamorphosis read the avatar's own condition fields, and any
 * other type logs an error. Clicking accelerate opens the town accelerator for the stored hero.
 */
using System;
using UnityEngine;
using ION.Simulation;
using ION.Rule;
using ION.Share;

public class HeroWorkState : MonoBehaviour
{
	public UILabel WorkType_TextWork;
	public UILabel WorkType_TextDescription;
	public UISlider WorkType_Gaugebar;
	public UILabel WorkType_GemCount;
	public GameObject btnAccelerator;

	CSimulationIdentity m_idAvatar = null;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetData(CClientAvatar rAvatar)
	{
		//타운이 아닐경우는 버튼숨김
		if(NGUI_Main.Instance.PageController.IsTown() == false)
		{
			// SetData only hides the button here; it never turns it back on.
			NGUITools.SetActive(btnAccelerator, false);
		}

		m_idAvatar = rAvatar.Self;

		string strConditionWork = string.Empty;

		UIHelper.LookupAvatarStatusString(rAvatar, ref strConditionWork, false);

		switch (rAvatar.ConditionType)
		{
			// 체력단련중인경우 WorkInventory에서 정보를 얻어와서 세팅
			case CONDITION_TYPE.CONDITION_HEALTH:
			{
				CClientLand rLand = CClientSimulationComponent.Instance.Land;
				CClientWork pWork = null;
				
				// With no work entry for this hero, every label keeps its previous text.
				if (rLand.WorkInventory.LookupWork(rAvatar.Self, out pWork))
				{					
					WorkType_TextWork.text = strConditionWork;

					// Maps a 0 to 100 percent onto the slider's 0 to 1, capped at 1: 45 gives
					// 0.45, 150 gives 1.0.
					float fGauge = Math.Min(1.0f,(float)pWork.ProgressPercent / 100.0f);
					WorkType_Gaugebar.sliderValue = fGauge;

					//남은시간 계산
					TimeSpan remainTime = pWork.TargetTime - DateTime.Now;

					//일단 TimeSpan.Zero로 고정 -_-
					if (remainTime < TimeSpan.Zero)
						remainTime = TimeSpan.Zero;

					// A target time already passed was clamped to zero above, so this shows text
					// 151 and clears the gem count instead of a negative time.
					if (remainTime == TimeSpan.Zero)
					{
						WorkType_TextDescription.text = UIHelper.STR(151);
						UIHelper.ClearLabel(WorkType_GemCount, true);
					}
					else
					{
						string strTime = UIHelper.GetTimeString(remainTime);
						WorkType_TextDescription.text = UIHelper.STR(150, strTime);
						WorkType_GemCount.text = pWork.NeedGem.ToString();
					}
				}
				break;
			}
			// 그외는 모두 Conditon을 사용
			case CONDITION_TYPE.CONDITION_SUSPENSION:
			case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
			{
				WorkType_TextWork.text = strConditionWork;

				float fGauge = Math.Min(1.0f,(float)rAvatar.ConditionPercent / 100.0f);
				
				WorkType_Gaugebar.sliderValue = fGauge;

				//남은시간 계산
				TimeSpan remainTime = rAvatar.ConditionTime - DateTime.Now;

				//일단 TimeSpan.Zero로 고정 -_-
				if (remainTime < TimeSpan.Zero)
					remainTime = TimeSpan.Zero;

				// Same clamp and branch as the health case, but using the avatar's condition time
				// and gem cost.
				if (remainTime == TimeSpan.Zero)
				{
					WorkType_TextDescription.text = UIHelper.STR(151);
					UIHelper.ClearLabel(WorkType_GemCount, true);
				}
				else
				{
					string strTime = UIHelper.GetTimeString(remainTime);
					WorkType_TextDescription.text = UIHelper.STR(150, strTime);
					WorkType_GemCount.text = rAvatar.NeedGem.ToString();
				}
				break;
			}
			default:
			{
				CDebugRule.Error();
				break;
			}
		}//switch( rAvatar.ConditionType )
	} //public void SetData( CClientAvatar rAvatar )

	#region NGUI Events

	private void OnClick_Accelerator()
	{
		// Does nothing until SetData has stored an identity.
		if (m_idAvatar != null)
			NGUI_PageController_Town.This.Open_HeroAccelelator(m_idAvatar);
	}

	#endregion
} //public class HeroWorkState : MonoBehaviour
