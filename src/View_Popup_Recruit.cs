/*
 * A popup presenting a recruitable actor: name, recruit text, skill, ability, class icon,
 * description, gold price and a hero model. Start unpacks two layers of UserData, a
 * Dlg_Popup.Config whose own UserData is this view's Config, to get the actor kind index and the
 * recruit GameObject. SetData then fills the labels from the ActorTextTable, and SetMoney prices
 * the actor from the RecruitUnitTable. The recruit button either reports a shortage of money or
 * hands the kind and object to the town page controller, and the popup closes in every case.
 */
using UnityEngine;
using System;

using ION.Rule;
using ION.Share;

public class View_Popup_Recruit : View_PrefabBase
{
	#region Inspector
	
	/// <summary>
	/// The payload carried inside Dlg_Popup.Config.UserData. idxTarget is used as the key for both
	/// the actor text lookup and the recruit unit lookup.
	/// </summary>
	public struct Config {
		public GameObject recruitGameObject;
		public uint idxTarget;
	}
	
	public UILabel Text_ActorName;
	public UILabel Text_ActorRecruit;
	
	public Unit_IconSkill Icon_Skill;
	public UILabel Text_SkillName;
	
	public Unit_IconClassType Icon_ClassType;
	public UILabel Text_Description;
	
	public UILabel Text_Ability;
	public UILabel Text_Money;
	
	public HeroModel_KindIndex HeroObjectMgr;
	
	#endregion
	
	#region Member
	
	uint m_CurrentKindIndex = 0;
	GameObject m_RecruitGameObject;
	
	/// <summary>
	/// Set by SetMoney to true when gold is short. It defaults to false, so when SetMoney returns
	/// early, recruiting is not blocked by money.
	/// </summary>
	bool IsLockByMoney = false;
	
	#endregion
	
	#region MonoBehaviour
	
	protected override void Start() {
		// The IsStarted guard keeps a second Start from re-reading the config and rebuilding the
		// view.
		if (IsStarted) return; 
		
		base.Start();
		
		// Both casts throw if UserData is not a Dlg_Popup.Config whose UserData is a boxed Config.
		Dlg_Popup.Config dlgPopupConfig = (Dlg_Popup.Config)UserData;
		Config viewPopupConfig = (Config)dlgPopupConfig.UserData;
		
		m_CurrentKindIndex = viewPopupConfig.idxTarget;
		m_RecruitGameObject = viewPopupConfig.recruitGameObject;
		
		SetData(m_CurrentKindIndex);
	}
	
	#endregion
	
	#region Member - Func
	
	void SetData(uint idxKind) {
		// Clearing first means a failed actor lookup leaves empty labels rather than the previous
		// actor's text.
		Clear();
		
		CActorText tbActorText = null;
		if(false == UITableHelper.instance.ActorTextTable.LookupData(idxKind, ref tbActorText)) {
			CDebugRule.Error();
			return;	
		}
		
		Text_ActorName.text = tbActorText.Name;
		Text_ActorRecruit.text = tbActorText.Recruit;
		
		Icon_Skill.SkillIndex = tbActorText.Skill;
		Text_SkillName.text = UITableHelper.instance.GetSkillName(tbActorText.Skill);
		
		Text_Ability.text = tbActorText.Ability;
		
		Icon_ClassType.SetData(tbActorText.ClassIcon, tbActorText.Description);
		Text_Description.text = tbActorText.Description;
		
		// SetMoney and SetHero read m_CurrentKindIndex rather than idxKind; Start sets it to the
		// same value before calling SetData.
		SetMoney();
		
		HeroObjectMgr.SetHero(m_CurrentKindIndex);
	}
	
	void Clear() { 
		UIHelper.ClearLabel(Text_ActorName);
		UIHelper.ClearLabel(Text_ActorRecruit);
		
		UIHelper.ClearLabel(Text_SkillName);
		
		UIHelper.ClearLabel(Text_Ability);
		UIHelper.ClearLabel(Text_Money, true);
	}
	
	#endregion
	
	#region Callback
	
	void OnClick_Close() {
		Close();	
	}
	
	void OnClick_Recruit() {
		CDebugRule.Log(LOG_TYPE.DEBUG, "View_Popup_Recruit::OnClick_Recruit()");
		
		// When money is short, an error box is shown and no recruit is attempted. Otherwise
		// UIHelper.CanRecruit must also pass before the controller is called.
		if(IsLockByMoney == true) {
			MessageBoxMgr.MB_Error(23);
		}
		else {
			if(UIHelper.CanRecruit()) {
				GUIController_TownPage controller = GUIController_TownPage.This;
				controller.DoRecruit(m_CurrentKindIndex, m_RecruitGameObject);
			}	
		}
		
		Close();	
	}
	
	void SetMoney() {
		CRecruitUnit recruitUnit = null;
		
		if(false == UITableHelper.instance.RecruitUnitTable.LookupData(m_CurrentKindIndex, ref recruitUnit)) {
			CDebugRule.Error("No found actorText!!! [Kind Index : " + m_CurrentKindIndex + "]");
			return;
		}
		
		bool IsEnoughMoney = true;
		
		// Only gold prices are handled. A cash or other money type logs an error and returns
		// before IsLockByMoney is updated, leaving the money label cleared.
		switch(recruitUnit.MoneyType) {
		case MONEY_TYPE.MONEY_GOLD:
			// GetString_PriceGold returns the price text and writes IsEnoughMoney through ref; the
			// lock flag is its inverse.
			Text_Money.text = UIHelper.GetString_PriceGold((int)recruitUnit.Gold, ref IsEnoughMoney);
			break;
		case MONEY_TYPE.MONEY_CASH:
		default:
			CDebugRule.Error();
			return;
		}
		
		IsLockByMoney = !IsEnoughMoney;
	}
	
	#endregion
}
