/*
 * Fills the hero info panel from the parent dialog's TargetHero: name and level, HP, LP and XP
 * gauges, a rank star taken from the equipped wing item's text data, three stat labels and two PvP
 * stat labels built from the avatar's Calc methods. Show clears the labels and switches to the
 * normal group; Init then fills them. The buttons open class-up or dismiss the hero, and dismissal
 * passes through two confirmation boxes before the town page acts.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;
using ION.Share;

public class View_Hero_Info : MyUIUnit_MultiViewBase
{
	public UILabel 				Text_Name;
	public UILabel		 		Text_Level;
	
	public GaugeBar_NormalType	HpGauge;
	public GaugeBar_NormalType  LpGauge;
	public GaugeBar_NormalType	ExpGauge;
	
	public UILabel 				Text_Description1;
	public UILabel 				Text_Description2;
	public UILabel 				Text_Description3;
	
	public UILabel					Text_PvP_Description1;
	public UILabel					Text_PvP_Description2;
	
	/// <summary>
	/// Empty by default, so the toggle loops do nothing for groups that are not assigned.
	/// </summary>
	public GameObject[]				Info_Noraml = new GameObject[0];
	public GameObject[]				Info_PvP = new GameObject[0];
	
	public GameObject				Btn_ClassUp;
    public GameObject				Btn_WingChange;
	public RankStar 				rankStarMgr;
	public GameObject 				inventoryPart;
	public GameObject 				starterInventoryPart_Open;
	public GameObject 				starterInventoryPart_Close;

	private Dlg_HeroMain m_parentDlg;

	protected override void Start()
	{
		base.Start();

		m_parentDlg = FindParentDlg(transform.parent.gameObject) as Dlg_HeroMain;
	}

	public override void Show()
	{
		base.Show();
		
		Clear();
		
		OnInfo_Normal();
	}
	
	public override void Init()
	{
		base.Init();

		CClientAvatar rAvatar = m_parentDlg.TargetHero;
		// With no hero, the labels stay as Show cleared them.
		if (rAvatar == null) return;

		#region Name & Level 표시
		CActorText Text_Actor = null;
		// A failed actor-text lookup stops Init before any label is written.
		if (UITableHelper.instance.ActorTextTable.LookupData(rAvatar.KindIndex, ref Text_Actor) == false)
		{
			CDebugRule.Error();
			return;
		}
		
		string szAvatarName = UIHelper.GetAvatarName(rAvatar);
		Text_Name.text = szAvatarName;
		Text_Level.text = string.Format("(Lv.{0})", rAvatar.Level);
		#endregion
		
		#region Gauge 표시
		// 체력 게이지
		HpGauge.Set(rAvatar.Hp);
		ExpGauge.Set(rAvatar.Xp);
		// 피로도 게이지
		LpGauge.Set(rAvatar.Lp);
		
		#endregion

		CClientItem wingItem = null;
		// Without a wing item the rank shows as 1; a failed item-text lookup returns before any
		// description label is filled.
		if (UIHelper.GetAvatarWingItem(rAvatar, ref wingItem) == true)
		{
			CItemText Text_Item = null;
			if (UITableHelper.instance.ItemTextTable.LookupData(wingItem.ItemIndex, ref Text_Item) == false)
			{
				CDebugRule.Error();
				return;
			}
			
			rankStarMgr.SetRank(Text_Item.Rank);
		}
		else
		{
			rankStarMgr.SetRank(1);
		}

		Text_Description1.text = string.Empty;
		Text_Description1.text += UIHelper.STR( 410700001u,  	UITableHelper.instance.GradeToString(rAvatar.GradeType));
		// The appended string is a backslash followed by n, not a newline character.
		Text_Description1.text += "\\n";
		
		Text_Description1.text += "\\n";
		Text_Description1.text += UIHelper.STR( 400010001u, 		rAvatar.CalcTAP());
		Text_Description1.text += "\\n";

		Text_Description1.text += UIHelper.STR( 400010002u, 		rAvatar.CalcTMP());

		Text_Description2.text = string.Empty;
		Text_Description2.text += UIHelper.STR( 400010003u, 		rAvatar.CalcTDP());
		Text_Description2.text += "\\n";
		
		Text_Description2.text += UIHelper.STR( 400010011u, 		rAvatar.CalcTAR());
		Text_Description2.text += "\\n";
		
		Text_Description2.text += UIHelper.STR( 400010012u, 		rAvatar.CalcTER());
		Text_Description2.text += "\\n";
		
		Text_Description2.text += UIHelper.STR( 400010013u, 		rAvatar.CalcTCR());
		
		Text_Description3.text = string.Empty;
		Text_Description3.text += UIHelper.STR( 400010014u, 		rAvatar.CalcTB());
		Text_Description3.text += "\\n";
		
		Text_Description3.text += UIHelper.STR( 400010015u, 		rAvatar.CalcTSD());
		Text_Description3.text += "\\n";

		Text_Description3.text += UIHelper.STR( 400010016u, 		rAvatar.CalcTDS());
		Text_Description3.text += "\\n";
		
		Text_Description3.text += UIHelper.STR( 400010017u, 		rAvatar.CalcTAS());
		
		
		Text_PvP_Description1.text = string.Empty;
		Text_PvP_Description1.text += UIHelper.STR( 400010031u, 	rAvatar.CalcTPR());
		Text_PvP_Description1.text += "\\n";
		
		Text_PvP_Description1.text += UIHelper.STR( 400010032u, 	rAvatar.CalcTPF());
		
		Text_PvP_Description2.text = string.Empty;
		Text_PvP_Description2.text += UIHelper.STR( 400010033u, 	rAvatar.CalcTCN());
		Text_PvP_Description2.text += "\\n";
		
		Text_PvP_Description2.text += UIHelper.STR( 400010034u, 	rAvatar.CalcTCD());

		// Outside the editor, the class-up button is hidden on every Init.
		if (!Application.isEditor)
		{
			NGUITools.SetActive(Btn_ClassUp, false);
		}
	}

	private void Clear()
	{
		UIHelper.ClearLabel(Text_Name);
		UIHelper.ClearLabel(Text_Level);

		UIHelper.ClearLabel(Text_Description1);
		UIHelper.ClearLabel(Text_Description2);
		UIHelper.ClearLabel(Text_Description3);

		UIHelper.ClearLabel(Text_PvP_Description1);
		UIHelper.ClearLabel(Text_PvP_Description2);

		rankStarMgr.Clear();
	}

	/// <summary>
	/// Shows an error when the hero's kind has no further upgrade, otherwise opens class-up for the
	/// hero's identity.
	/// </summary>
	private void OnClick_ClassUp()
	{
		CClientAvatar rAvatar = m_parentDlg.TargetHero;
	    CDebugRule.Assert(string.Empty, rAvatar != null);
				
        if (UITableHelper.instance.IsFinishAvatarUpgrade(rAvatar.KindIndex) == true)
        {
            // 전직 할수 있는 캐릭터가 없습니다.
            MessageBoxMgr.MB_Error( 400020001u );
        }
        else
        {
            UIOpenHelper.OpenClassUp(rAvatar.Self);
        }
	}

	/// <summary>
	/// Starts a two-step confirmation: this box calls DeleteHero_Confirm by name, which opens a
	/// second box calling DoDeleteHero, with the hero identity passed along each step.
	/// </summary>
	private void OnClick_DeleteHero()
	{
		CClientAvatar rAvatar = m_parentDlg.TargetHero;
		CDebugRule.Assert(string.Empty, rAvatar != null);

		// 용병을 해고 하시겠습니까?
		MessageBoxMgr.MB_OkCancel( UIHelper.STR(410080001u), gameObject, "DeleteHero_Confirm", rAvatar.Self);
	}

	private void DeleteHero_Confirm( CSimulationIdentity idHero )
	{
		MessageBoxMgr.MB_OkCancel_Reverse( UIHelper.STR(410080002u), 
		gameObject, "DoDeleteHero", idHero);
	}

	/// <summary>
	/// Finds the land's recruit-role unit and its scene object, and focuses the command controller
	/// on that facility when both exist. The object, which may be null, is then passed with the
	/// hero identity to the town page to perform the deletion.
	/// </summary>
	private void DoDeleteHero( CSimulationIdentity idHero )
	{
		GameObject rUnitObject = null;
		CClientUnit rUnit = null;
		if( CClientSimulationComponent.Instance.Land.LookupUnit( UNIT_ROLE_TYPE.URT_RECRUIT, ref rUnit ) )
		{
			rUnitObject = ION_ObjectManager.FindObject( rUnit.Snapshot );
			
			if( rUnitObject != null )
			{
				GameFacility currentFacility = rUnitObject.GetComponent<GameFacility>();
				if( ElpisCommandController.ElpisCommandControl != null )
				{
					ElpisCommandController.ElpisCommandControl.FocusFacility(currentFacility);
				}
			}
		}
		
		GUIController_TownPage guiPage = GUIController_TownPage.This;
		guiPage.DoDeleteAvatar( rUnitObject, idHero );
	}
	
	/// <summary>
	/// The two handlers switch the same two groups in opposite directions, so exactly one set is
	/// active after either call.
	/// </summary>
	private void OnInfo_Normal()
	{
		foreach (GameObject item in Info_Noraml)
		{
			NGUITools.SetActive(item, true);
		}
		foreach (GameObject item in Info_PvP)
		{
			NGUITools.SetActive(item, false);
		}
	}
	
	private void OnInfo_PvP()
	{
		foreach (GameObject item in Info_Noraml)
		{
			NGUITools.SetActive(item, false);
		}
		foreach (GameObject item in Info_PvP)
		{
			NGUITools.SetActive(item, true);
		}
	}
}
