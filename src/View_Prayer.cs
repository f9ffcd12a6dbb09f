/*
 * A view for reviving a hero by prayer. A hero picked in the face list arrives through
 * OnSelect_Hero. SetData then clears the view for a healthy hero, or for a suspended one shows a
 * description, the energy cost of the first revival work, the remaining time and the gold price.
 * While a suspended hero is targeted, Update rereads the hero's condition every frame, counting
 * the time down and switching to the healthy display once it recovers. The prayer button confirms
 * the price; RecallPrayer_MB then starts a revival gauge bar on the facility and closes the
 * dialog. The gauge's callback sends the revival work and sets a saved flag that makes SetShow
 * close this view from then on.
 */
using UnityEngine;
using System;

using ION.Share;
using ION.Rule;
using ION.Simulation;

public class View_Prayer : MyUIUnit_MultiViewBase, IHeroFaceView
{
	#region Inspector
	
	/// <summary>
	/// Only set from outside through the setter. Start and Refresh dereference it, so it must be
	/// assigned before either runs.
	/// </summary>
	HeroFaceView m_FaceListMgr;
	public HeroFaceView FaceListMgr {
		set { m_FaceListMgr = value; }
	}

	public UILabel Text_HeroState;
	public UILabel Text_Time;
	
	public UILabel Text_Description;
	
	public CSetButtonDescription buttonDescription;
	
	#endregion
	
	#region Member - Implement IHeroFaceView
	
	/// <summary>
	/// The parent dialog, whose UserData holds the facility GameObject; Start finds it through
	/// FindParentDlg when it was not set.
	/// </summary>
	public MyUIUnitBase ParentDlg = null;
	
	CClientAvatar m_TargetAvatar = null;
	/// <summary>
	/// The latest prayer price, written by PricePray in SetRevivalTimeDescription. OnClick_Prayer
	/// checks it against the land's gold and passes it to the confirmation box.
	/// </summary>
	int m_uGold = 0;
	/// <summary>
	/// True only while the target hero is suspended; it gates the per-frame polling in Update.
	/// </summary>
	bool m_bDead = false;
	
	protected CClientShareComponent ShareComponent {
		get {
			return CClientShareComponent.Instance;
		}
	}
	
	protected CClientSimulationComponent SimulationComponent {
		get {
			return CClientSimulationComponent.Instance;
		}
	}
	
	GameObject FacilityObject {
		get {
			return (GameObject)ParentDlg.UserData;
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	
	protected override void Start() {
		base.Start();
		
		if(null == ParentDlg) {
			ParentDlg = this.FindParentDlg(this.gameObject);
		}
		CDebugRule.Assert(string.Empty, (ParentDlg != null));
		
		m_FaceListMgr.SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE.Hp);
	}
	
	#region MyUIUnitBase
	
	public override void Init() {
		base.Init();
	}
	
	public override void SetShow() {
		// Once a revival has been sent (the flag set in RecalPrayer_Gaugebar), the view closes
		// instead of showing.
		if(UISavedValue.IsSended_RevivalHero) {
			// Close Dlg or View
			this.Close();
		}
		else {
			// Show Enable
			base.SetShow();	
		}
	}
	
	public override void Show() {
		base.Show();
		
		// Show clears the view and drops the target, so a reopened view shows no hero until the
		// face list reports a selection.
		Clear();
		
		m_TargetAvatar = null;
		
		this.Refresh();
	}
	
	protected override void Update() {
		base.Update();
		
		// The health case calls SetData, which clears the view and sets m_bDead to false, so
		// polling stops one frame after recovery. The suspension case recomputes the time and
		// price every frame.
		if(m_TargetAvatar != null && m_bDead == true) {
			switch(m_TargetAvatar.ConditionType) {
			case CONDITION_TYPE.CONDITION_HEALTH:
				// Recall
				SetData(m_TargetAvatar);
				break;
			case CONDITION_TYPE.CONDITION_SUSPENSION:
				// Revival Time
				SetRevivalTimeDescription(m_TargetAvatar);
				break;
			default:
				CDebugRule.Error();	
				break;
			}
		}
	}
	
	#endregion
	
	#endregion
	
	#region Member
	
	public override void Refresh() {
		base.Refresh();
		
		m_FaceListMgr.Refresh();
	}

	void SetData(CClientAvatar rAvatar) {
		m_TargetAvatar = rAvatar;
		
		// The default case shares the health branch, so any condition other than suspension is
		// shown as healthy.
		switch(rAvatar.ConditionType) {
			case CONDITION_TYPE.CONDITION_HEALTH:
			default:
				Clear();
				
				Text_HeroState.text = UIHelper.STR(410300002);	// 기도하기
				m_bDead = false;
				break;
			case CONDITION_TYPE.CONDITION_SUSPENSION:
				Text_HeroState.text = UIHelper.STR(410300001);	// 활동불능
				Text_Description.text = UIHelper.STR(410300003);
				
				// 체력회복정 추가
				{
					uint idxWork = 0;
					CRevivalWork tbRevivalWork = null;
					// The energy cost comes from the first revival work row; if the lookup fails,
					// the button's energy is left unset.
					if(LookupRevivalWorkData(out idxWork, out tbRevivalWork)) {
						this.buttonDescription.SetEnergy(tbRevivalWork.Ep);
					}
				}
				
				// 체력회복시간 설정
				SetRevivalTimeDescription(rAvatar);
				m_bDead = true;
				break;
		}
	}
	
	void SetRevivalTimeDescription(CClientAvatar rAvatar) {
		// The remaining time is ConditionTime minus now and is clamped at zero. A ConditionTime
		// ten seconds in the past shows zero instead of a negative span.
		TimeSpan restTime = (rAvatar.ConditionTime - DateTime.Now);
		
		TimeSpan zero = new TimeSpan(0);
		
		if(restTime < zero) {
			restTime = zero;
		}
		
		Text_Time.text = UIHelper.GetTimeString(restTime);	
		
		// 기도 골드 필요
		rAvatar.PricePray(ref m_uGold);
		buttonDescription.SetMoney(m_uGold);
	}
	
	void Clear() {
		m_bDead = false;
		
		Text_HeroState.text = string.Empty;
		Text_Time.text = string.Empty;
		Text_Description.text = string.Empty;
		
		this.buttonDescription.Clear();
	}
	
	/// <summary>
	/// The revival work is always the first key in the table's Keys. Both out values are set before
	/// any return, so on failure callers get 0 and null. The result is that of the final
	/// LookupData.
	/// </summary>
	bool LookupRevivalWorkData(out uint idxWork, out CRevivalWork rWorkData) {
		CRevivalWorkTable tbRevivalWork = null;
		if(!ShareComponent.LookupTable(TABLE_TYPE.REVIVAL_WORK, ref tbRevivalWork)) {
			idxWork = 0;
			rWorkData = null;
			return CDebugRule.ErrorReturn(false);
		}
		
		idxWork = 0;
		rWorkData = null;
		foreach(uint value in tbRevivalWork.Keys) {
			idxWork = value;
			break;
		}
		
		CDebugRule.Assert(string.Empty, (idxWork != 0));
		
		return tbRevivalWork.LookupData(idxWork, ref rWorkData);
	}
	
	#endregion
	
	#region Callback
	
	void OnSelect_Hero(CSimulationIdentity idHero) {
		CClientAvatar rAvatar = null;
		// The selected id is resolved through the land's avatar inventory. An unknown id logs an
		// error and keeps the previous target.
		if(false == SimulationComponent.Land.AvatarInventory.LookupContent(idHero, out rAvatar)) {
			CDebugRule.Error();
			return;
		}
		
		SetData(rAvatar);
	}
	
	void OnClick_Prayer() {
		CClientAvatar rAvatar = m_TargetAvatar;
		
		// Test mode skips every check and passes 1 as the payload, which RecallPrayer_MB stores on
		// the gauge in its test branch.
		if(NGUI_Main.IsTest == true) {
			MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(410300005), this.gameObject, "RecallPrayer_MB", 1, m_uGold);	
		}
		else {
			// Nothing happens when no hero has been selected yet.
			if(rAvatar == null)
				return;
			switch(rAvatar.ConditionType) {
			case CONDITION_TYPE.CONDITION_HEALTH:
				MessageBoxMgr.MB_Error(410300002);
				break;
			case CONDITION_TYPE.CONDITION_SUSPENSION:
				CClientLand rLand = CClientSimulationComponent.Instance.Land;
				// Gold is checked before the confirmation box is shown. A zero price skips the box
				// and calls RecallPrayer_MB directly with the same avatar payload, which the box
				// would otherwise pass to that method by name.
				if(rLand.Money.IsEnoughGold(m_uGold)) {
					if(m_uGold > 0) {
						MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(410300005), this.gameObject, "RecallPrayer_MB", rAvatar, m_uGold);
					}
					else {
						RecallPrayer_MB(rAvatar);
					}
				}
				else {
					MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.Prayer);
				}
				break;
			default:
				CDebugRule.Error();	
				break;
			}
		}
	}
	
	void RecallPrayer_MB(object value) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "RecallPrayer_MB");
		
		// The gauge bar is attached to the facility object taken from ParentDlg.UserData. The
		// revival request is not sent here but from RecalPrayer_Gaugebar, with the gauge's
		// UserData as its value.
		Unit_Gaugebar gaugebar = Mgr_Gaugebar.instance.CreateGaugeBar(
				Mgr_Gaugebar.Type.revival,
				this.FacilityObject, 
				RecalPrayer_Gaugebar);
			
		if(NGUI_Main.IsTest == true) {
			gaugebar.UserData = 1;
		}
		else {
			CClientAvatar rHero = (CClientAvatar)value;
			gaugebar.UserData = rHero;
		}
		
		// The dialog closes as soon as the gauge exists; the callback runs later with the hero
		// stored on the gauge.
		this.FindDlgThenClose();
	}
	
	void RecalPrayer_Gaugebar(GameObject targetObject, object value) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "RecalPrayer_Gaugebar"); 
		
		// In test mode the gauge's end does nothing.
		if(false == NGUI_Main.IsTest) {
			CClientAvatar rHero = (CClientAvatar)value;
			if(rHero == null) { return; }
			
			uint idxWork = 0;
			CRevivalWork tbRevivalWork = null;
			// The flag is set only after the send, and only when a revival work was found, so a
			// failed lookup leaves the view free to reopen.
			if(LookupRevivalWorkData(out idxWork, out tbRevivalWork)) {
				SimulationComponent.SendWorkRevival(rHero.Self, idxWork);
				
				UISavedValue.IsSended_RevivalHero = true;
			}
		}
	}
	
	#endregion
}
