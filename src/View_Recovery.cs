/*
 * View inside a facility dialog that lets the player pick an avatar from a face list and start a
 * recovery work on it. Selecting a hero looks up the avatar and fills the description, energy,
 * gold and time. The recovery work is found by matching the avatar kind against the recovery unit
 * keys. OnClick_Recovery rechecks HP and cost and asks for confirmation when anything costs.
 * RecallRecovery_MB then starts the work through the town page, passing the facility object from
 * the parent dialog's UserData, and closes the dialog.
 */
using UnityEngine;


using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Recovery : MyUIUnit_MultiViewBase, IHeroFaceView
{	

	HeroFaceView m_FaceListMgr;
	/// <summary>
	/// This field has only a setter, and it must be assigned before Start, which calls it.
	/// </summary>
	public HeroFaceView FaceListMgr { set { m_FaceListMgr = value; } }

	public UILabel Text_Time;
	public UILabel Text_Description;

	public CSetButtonDescription buttonDescription;


	protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
	protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

	public MyUIUnitBase ParentDlg;

	uint m_TargetWork;
	int m_Gold;

	/// <summary>
	/// Requires the parent dialog's UserData to be the facility GameObject.
	/// </summary>
	private GameObject FacilityObject															// 시설물 오브젝트 획득 
	{
        get 
 		{
            return (GameObject) ParentDlg.UserData;
		}
	}

	protected override void Start()
	{
		base.Start();

		// The inspector value is used when set; otherwise the parent dialog is searched for from
		// this object.
		if( !ParentDlg )
		{
			ParentDlg = FindParentDlg( gameObject );
		}

		CDebugRule.Assert( string.Empty, ParentDlg );

		m_FaceListMgr.SetGaugeDesriptionType( HeroDescriptionView.GAUGE_TYPE.Hp );
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Show()
	{
		base.Show();

		Clear();
		// Dropping the target means a click outside test mode does nothing until a hero is
		// selected again.
		m_TargetAvatar = null;

		Refresh();
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void Refresh()
	{
		base.Refresh();

		m_FaceListMgr.Refresh();
	}


	CClientAvatar m_TargetAvatar;

	void SetData( CClientAvatar rAvatar )
	{
		m_TargetAvatar = rAvatar;


		string strStatusText = string.Empty;
		// When the avatar has a blocking status, string 153 shows that status and the remaining
		// fields stay cleared.
		if( UIHelper.LookupAvatarStatusString( rAvatar, ref strStatusText, false ) == false )
		{
			Clear();
			Text_Description.text = UIHelper.STR( 153, strStatusText );
			return;
		}

		
		if( rAvatar.Hp.IsFullPoint() == true )
		{
			Clear();
			Text_Description.text = UIHelper.STR( 410400001 );
			return;
		}

		Text_Description.text = UIHelper.STR( 410400002 );

		// LookupRecoveryWorkData writes m_TargetWork as soon as it finds the unit row, even if the
		// later work lookup fails.
		m_TargetWork = 0;


		CRecoveryWork rWork = null;
		if( LookupRecoveryWorkData( rAvatar, ref m_TargetWork, ref rWork ) == false )
		{
			return;
		}

		buttonDescription.SetEnergy( rWork.Ep );
		m_Gold = rWork.BuyPrice.Gold;
		buttonDescription.SetMoney( m_Gold );


		CWorkData rTimeData = null;
		if( UITableHelper.instance.WorkDataTable.LookupData( m_TargetWork, ref rTimeData ) == false )
		{
			CDebugRule.Error( "WorkDataTable : " + m_TargetWork );
			return;
		}
		Text_Time.text = UIHelper.GetTimeString( rTimeData.InvestmentSpan );
	}

	void Clear()
	{
		Text_Time.text = string.Empty;
		Text_Description.text = string.Empty;

		buttonDescription.Clear();
	}

	bool LookupRecoveryWorkData( CClientAvatar rAvatar, ref uint idxWork, ref CRecoveryWork rWorkData )
	{
		CRecoveryUnitTable rRecoveryUnitTable = null;
		if( ShareComponent.LookupTable<CRecoveryUnitTable>( TABLE_TYPE.RECOVERY_UNIT, ref rRecoveryUnitTable ) == false )
		{
			CDebugRule.ErrorReturn<bool>( false );
		}


		uint idxRecoveryUnit = 0;

		// The first key, in the table's enumeration order, that IsSeries matches to the avatar
		// kind is used. Index 0 means no match, so key 0 cannot be chosen.
		foreach( uint iter in rRecoveryUnitTable.Keys )
		{
			if( UIHelper.IsSeries( rAvatar.KindIndex, iter ) )
			{
				idxRecoveryUnit = iter;
				break;
			}
		}

		if( idxRecoveryUnit == 0 )
		{
			return false;
		}

		CRecoveryUnit rData = null;
		if( rRecoveryUnitTable.LookupData( idxRecoveryUnit, ref rData ) == false )
		{
			return false;
		}


		idxWork = rData.WorkIndex;

		CRecoveryWorkTable rRecoveryWorkTable = null;
		if( ShareComponent.LookupTable<CRecoveryWorkTable>( TABLE_TYPE.RECOVERY_WORK, ref rRecoveryWorkTable ) == false )
		{
			CDebugRule.ErrorReturn<bool>( false );
		}
		return rRecoveryWorkTable.LookupData( idxWork, ref rWorkData );
	}



	void OnSelect_Hero( CSimulationIdentity idHero )
	{
		CClientAvatar rAvatar = null;
		if( SimulationComponent.Land.AvatarInventory.LookupContent( idHero, ref rAvatar ) == false )
		{
			CDebugRule.Error();
			return;
		}

		SetData( rAvatar );
	}


	void OnClick_Recovery()
	{
		CClientAvatar rTargetAvatar = m_TargetAvatar;

		// Test mode skips the avatar, HP and cost checks and always asks for confirmation.
		if( NGUI_Main.IsTest )
		{
			MessageBoxMgr.MB_OkCancel_Price( UIHelper.STR( 410400003 ), gameObject, "RecallRecovery_MB", 1, m_Gold, false );
		}
		else
		{
			if( rTargetAvatar == null )
				return;
			if( rTargetAvatar.Hp.IsFullPoint() )
			{
				MessageBoxMgr.MB_Error( 410400001 );
				return;
			}
			
			CRecoveryWork rWorkData = null;
			if( LookupRecoveryWorkData( rTargetAvatar, ref m_TargetWork, ref rWorkData ) == false )
			{
				return;
			}
			
			if( UIHelper.CanAvatarWork( rTargetAvatar, 0, rWorkData.Ep, rWorkData.BuyPrice ) )
			{
				// A work with no energy, gem or gold cost starts immediately without a
				// confirmation box.
				if( rWorkData.Ep > 0 || rWorkData.BuyPrice.Gem > 0 || rWorkData.BuyPrice.Gold > 0 )
					MessageBoxMgr.MB_OkCancel_Price( UIHelper.STR( 410400003 ), gameObject, "RecallRecovery_MB", rTargetAvatar, m_Gold, false );
				else
				{
					RecallRecovery_MB( rTargetAvatar );
				}
			}
		}
	}

	/// <summary>
	/// Receives the avatar either as the message box value or from the direct call in
	/// OnClick_Recovery.
	/// </summary>
	void RecallRecovery_MB( System.Object value )
	{
		CDebugRule.Log( LOG_TYPE.DEBUG, "RecallPrayer_MB" );

		CClientAvatar rAvatar = (CClientAvatar)value;

		GUIController_TownPage rTownPage = GUIController_TownPage.This;
		rTownPage.DoAvatarWork( UIHelper.AVATAR_WORK_TYPE.Recovery, FacilityObject, m_TargetWork, rAvatar.Self,Mgr_Gaugebar.Type.recovery );


		FindDlgThenClose();
	}
}
