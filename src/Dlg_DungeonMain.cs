/*
 * Runs the dungeon screen's main dialog, which holds the skill buttons, the potion button and two
 * groups of bottom-menu objects. Static callers reach the live dialog through Instance, which asks
 * DlgMgr for the unit registered as Dlg_DungeonMain. VisibleMenuBar_ForChat and
 * VisibleMenuBar_ForDungeonStart show the dialog before activating a group, because the private
 * open methods do nothing while the dialog is hidden. Hiding a group leaves the dialog itself
 * shown. Show and Refresh both run CheckEnergy, which dismisses an energy-empty message box once
 * the land's energy is no longer empty.
 */
using ION;
using ION.Rule;
using UnityEngine;
using ION.Simulation;

public class Dlg_DungeonMain : MyUIUnit_DLG
{
	public View_Dungeon_SkillButtons    SkillButtons = null;
    public View_Dungeon_PotionButton PotionPart;
    public GameObject                   Btn_ReturnHome;

	public GameObject[]		BottomMenus_ForChat = new GameObject[0];
	public GameObject[]		BottomMenus_ForDungeonStart = new GameObject[0];

	//-----------------------------------------------------------------------------------------------
	public static	Dlg_DungeonMain	Instance
	{
		get
		{
			// When NGUI is not live this returns null, so every static helper below quietly does
			// nothing.
			if ( NGUI_Main.IsLive == false )
				return null;

			MyUIUnitBase	rUnit = null;
			if ( DlgMgr.instance.LookupUnit( UI_UNIT_ID.Dlg_DungeonMain, ref rUnit ) ) {
				// The `as` cast yields null if the unit registered under this id is of another
				// type.
				Dlg_DungeonMain	rDlg = rUnit as Dlg_DungeonMain;
				return rDlg;
			}
			return	null;
		}
	}

	//---------------------------------------------------------------------------------------------------
	void	CloseMenuBar_ForChat()
	{
		for ( int i = 0; i < BottomMenus_ForChat.Length; ++i )
			NGUITools.SetActive( BottomMenus_ForChat[i], false );
	}
	void	OpenMenuBar_ForChat()
	{
		// Opening is skipped while hidden; VisibleMenuBar shows the dialog before it opens them.
		if ( IsShow == false )	return;
		for ( int i = 0; i < BottomMenus_ForChat.Length; ++i )
			NGUITools.SetActive( BottomMenus_ForChat[i], true );
	}
	void	CloseMenuBar_ForDungeonStart()
	{
		for ( int i = 0; i < BottomMenus_ForDungeonStart.Length; ++i )
			NGUITools.SetActive( BottomMenus_ForDungeonStart[i], false );
	}
	void	OpenMenuBar_ForDungeonStart()
	{
		// Same hidden-dialog guard as the chat group: activation is skipped until Show has run.
		if ( IsShow == false )	return;
		for ( int i = 0; i < BottomMenus_ForDungeonStart.Length; ++i )
			NGUITools.SetActive( BottomMenus_ForDungeonStart[i], true );
	}

	//---------------------------------------------------------------------------------------------------
	public	static	void	VisibleMenuBar_ForChat( bool bShow )
	{
		Dlg_DungeonMain	rDlg = Instance;
		if ( rDlg != null ) {
			if ( bShow ) {
				// Show must come first, because OpenMenuBar_ForChat returns early while IsShow is
				// false.
				rDlg.Show();
				rDlg.OpenMenuBar_ForChat();
			}
			else
				rDlg.CloseMenuBar_ForChat();
		}
	}
	public	static	void	VisibleMenuBar_ForDungeonStart( bool bShow )
	{
		Dlg_DungeonMain	rDlg = Instance;
		if ( rDlg != null ) {
			if ( bShow ) {
				// Same ordering as the chat group: show the dialog, then activate the
				// dungeon-start menus.
				rDlg.Show();
				rDlg.OpenMenuBar_ForDungeonStart();
			}
			else
				rDlg.CloseMenuBar_ForDungeonStart();
		}
	}

	//-----------------------------------------------------------------------------------------------
	public	void	OnSkillLoad()
	{
		// SkillButtons has no null check here, so it must be assigned in the inspector.
		SkillButtons.Refresh();
	}
	public	override	void	RefreshInventory()
	{
		base.RefreshInventory();
		// The potion button is refreshed after the base inventory refresh has run.
		PotionPart.RefreshPotion();
	}

	//---------------------------------------------------------------------------------------------------
	public override void	Show()
	{
		base.Show();

		// 에너지 체크
		CheckEnergy();
	}
	public override void	Refresh()
	{
		base.Refresh();

		// 에너지 체크
		CheckEnergy();
	}
	// 에너지 체크
	void	CheckEnergy()
	{
        if(NGUI_Main.IsTest == false)
        {
            // Outside test mode, energy is read from the current simulation land.
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            bool isEpEmpty = rLand.Ep.IsEmptyPoint();

            // The message box is closed only when energy is no longer empty and the energy-empty
            // box is showing; if either condition fails, nothing is closed.
            if (!isEpEmpty && View_MB_EnergyEmpty.IsShowEnergyEmpty())
            {
                DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_MessageBox);
            }
        }
	}
}
