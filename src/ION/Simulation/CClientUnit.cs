/*
 * Keeps the client's view of one placed unit: its item, level, position, state and the deadline in
 * StateTime, plus the item-data and unit-item rows that Load or Upgrade fetch from shared tables.
 * Update compares StateTime with the shared timer to derive Countdown, StatePercent and NeedGem.
 * It moves the unit between place, building, upgrade, complete and run states and reports changes
 * through the simulation component's callbacks. Charge, Accelerate and Repair move the deadline,
 * while Complete and Upgrade close a phase and ask the component to send the reward. Save drops
 * the table rows, so Load must run again before the row-backed properties are read.
 */
using UnityEngine;
using System.Collections.Generic;

using ION.Engine;
using ION.Math;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
	public class CClientUnit : CSimulationEntity, IObserverHelper
	{
		/// <summary>
		/// Key into the item-data, unit-item and mastery tables; only Load and Upgrade change it.
		/// </summary>
		uint				m_idxItem			= 0;
		UNIT_STATE_TYPE		m_eStateType		= UNIT_STATE_TYPE.UST_PLACE;
		int					m_uLevel			= 0;
		CPoint3d			m_pt3dLocation		= new CPoint3d();
		UNIT_ROTATE_TYPE	m_eRotateType		= UNIT_ROTATE_TYPE.ROTATE_NONE;
		/// <summary>
		/// Deadline of the current phase: Charge and Repair set it ahead of the timer, Accelerate
		/// pulls it earlier, and Update counts down toward it.
		/// </summary>
		System.DateTime			m_dtState			= new System.DateTime();
		/// <summary>
		/// Read from the stream and cleared by Load when no build-reward row exists; while true, a
		/// passed deadline goes through OnUnitState_CompleteReady instead of the per-state handling
		/// in Update.
		/// </summary>
		bool				m_bReward			= false;

		/// <summary>
		/// Rows for ItemIndex: null until Load or Upgrade fills them and null again after Save, and
		/// the properties that read them assume they are filled.
		/// </summary>
		CItemData			m_rItemData			= null;
		CUnitItem			m_rUnitItem			= null;

		/// <summary>
		/// Countdown and StatePercent are set only by Update and are not part of the stream, so
		/// they start at zero and keep the last computed values across Save and Load.
		/// </summary>
		int					m_uCountdown		= 0;
		double				m_dStatePercent		= 0;

		int					m_uNeedGem			= 0;
        /// <summary>
        /// Guard so the ready-to-collect UI notice fires once per ready period;
        /// OnUnitState_CompleteReady sets it and OnUnitState clears it whenever it reports a change
        /// with delegates on.
        /// </summary>
        bool                m_bAreadyCompleteReadyCall = false;

		/// <summary>
		/// Observer list; AddObserver keeps it free of duplicates.
		/// </summary>
		List<CSimulationObject>
							m_ltObserver		= new List<CSimulationObject>();
	
		CClientSimulationComponent
							m_rSimulationComponent	= null;

		/// <summary>
		/// The identity must be a unit, and the component is kept for every later callback, so it
		/// must not be null.
		/// </summary>
		public CClientUnit( CSimulationIdentity rObjectIdentity,
							CClientSimulationComponent rSimulationComponent )
			: base( rObjectIdentity )
		{
			CDebugRule.Assert( rObjectIdentity.Type == SOB_TYPE.UNIT );

			m_rSimulationComponent	= rSimulationComponent;
			CDebugRule.Assert( m_rSimulationComponent != null );
		}

		/// <summary>
		/// Each Calc method returns zero when idxKind is not among the kinds of this unit's series,
		/// otherwise the CItemFactor value for the current ItemIndex.
		/// </summary>
		public float CalcAPM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;
			
			return CItemFactor.CalcAPM( ItemIndex );
		}
		
		public float CalcMPM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcMPM( ItemIndex );
		}

		public float CalcDPM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcDPM( ItemIndex );
		}

		public float CalcHM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcHM( ItemIndex );
		}

		public float CalcARM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcARM( ItemIndex );
		}

		public float CalcERM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcERM( ItemIndex );
		}

		public float CalcCRM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcCRM( ItemIndex );
		}
		public float CalcIRM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcIRM( ItemIndex );
		}

		public float CalcFRM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcFRM( ItemIndex );
		}

		public float CalcMRM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcMRM( ItemIndex );
		}

		public float CalcBM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcBM( ItemIndex );
		}

		public float CalcSDM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcSDM( ItemIndex );
		}

		public float CalcOSM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcOSM( ItemIndex );
		}

		public float CalcASM( uint idxKind )
		{
			if( IsRightKind( idxKind ) == false )
				return 0;

			return CItemFactor.CalcASM( ItemIndex );
		}

		/// <summary>
		/// Walks ItemIndex to its mastery-unit row, that row's SeriesIndex to a series row, and
		/// checks the series KindList. A missing table or row is reported through ErrorReturn,
		/// while a kind that is simply absent from the list returns false quietly.
		/// </summary>
		public bool IsRightKind( uint idxKind )
		{
			CMasteryUnitTable rMasteryUnitTable = null;
			if( ShareComponent.LookupTable< CMasteryUnitTable >( TABLE_TYPE.MASTERY_UNIT, ref rMasteryUnitTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CMasteryUnit rMasteryUnit = null;
			if( rMasteryUnitTable.LookupData( ItemIndex, ref rMasteryUnit ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CSeriesDataTable rSeriesDataTable = null;
			if( ShareComponent.LookupTable< CSeriesDataTable >( TABLE_TYPE.SERIES_DATA, ref rSeriesDataTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CSeriesData rSeriesData = null;
			if( rSeriesDataTable.LookupData( rMasteryUnit.SeriesIndex, ref rSeriesData ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			if( rSeriesData.KindList.Contains( idxKind ) == false )
				return false;

			return true;
		}

		public uint ItemIndex
		{
			get{ return m_idxItem; }
			protected set{ m_idxItem = value; }
		}
		
		public UNIT_STATE_TYPE StateType
		{
			get{ return m_eStateType; }
			protected set{ m_eStateType = value; }
		}

		public int Level
		{
			get{ return m_uLevel; }
			protected set{ m_uLevel = value; }
		}

		public CPoint3d Location
		{
			get{ return m_pt3dLocation; }
			protected set{ m_pt3dLocation = value; }
		}

		public UNIT_ROTATE_TYPE RotateType
		{
			get{ return m_eRotateType; }
			set{ m_eRotateType = value; }
		}

		public System.DateTime StateTime
		{
			get{ return m_dtState; }
			protected set{ m_dtState = value; }
		}

		public bool IsReward
		{
			get{ return m_bReward; }
			set{ m_bReward = value; }
		}

		/// <summary>
		/// This and the following row-backed properties read m_rUnitItem or m_rItemData directly,
		/// so they need a prior Load or Upgrade.
		/// </summary>
		public uint FigureIndex
		{
			get{ return m_rUnitItem.FigureIndex; }
		}

		public UNIT_SORT_TYPE SortType
		{
			get{ return m_rUnitItem.SortType; }
		}
		
		public UNIT_ROLE_TYPE RoleType
		{
			get{ return m_rUnitItem.RoleType; }
		}

		public UNIT_STANDARD_TYPE StandardType
		{
			get{ return m_rUnitItem.StandardType; }
		}

		public bool IsLimit
		{
			get{ return m_rItemData.IsLimit; }
		}

		public bool IsSale
		{
			get{ return m_rItemData.IsSale; }
		}

		public int Countdown
		{
			get{ return m_uCountdown; }
			protected set{ m_uCountdown = value; }
		}

		public double StatePercent
		{
			get{ return m_dStatePercent; }
			protected set{ m_dStatePercent = value; }
		}

		public int NeedGem
		{
			get{ return m_uNeedGem; }
			protected set{ m_uNeedGem = value; }
		}

		/// <summary>
		/// Becomes true only once Update has set StatePercent to 100; a deadline already in the
		/// past does not count until Update runs.
		/// </summary>
		public bool IsFinish
		{
			get{ return ( m_dStatePercent >= 100 ) ? true : false; }
		}

		/// <summary>
		/// A unit counts as running once it is finished and still flagged for reward.
		/// </summary>
		public bool IsRun
		{
			get{ return ( IsReward == true && IsFinish == true ) ? true : false; }
		}

		/// <summary>
		/// Only facility units have a timed life cycle; Update and Complete treat every other sort
		/// as complete at once.
		/// </summary>
		public bool IsBuilding
		{
			get
			{
				switch( SortType )
				{
                case UNIT_SORT_TYPE.UST_FACILITY:
                    return true;
                default:
                    return false;
                }
			}
		}

		/// <summary>
		/// House and field are the two roles GetNextUnit can resolve to a next-level item.
		/// </summary>
		public bool IsUpgrade
		{
			get
			{
				switch( RoleType )
				{
				case UNIT_ROLE_TYPE.URT_HOUSE:
				case UNIT_ROLE_TYPE.URT_FIELD:
					return true;
				default:
					return false;
				}
			}
		}

        public bool IsAreadyCompleteReadyCall
        {
            get { return m_bAreadyCompleteReadyCall; }
            set { m_bAreadyCompleteReadyCall = value; }
        }

		protected CClientShareComponent ShareComponent
		{
			get{ return CClientShareComponent.Instance; }
		}

		protected CClientSimulationComponent SimulationComponent
		{
			get{ return m_rSimulationComponent; }
		}

		public IEnumerable< CSimulationObject > IterateObserver()
		{
			return m_ltObserver;
		}

		/// <summary>
		/// Adding an observer that is already present is reported as an error and leaves the list
		/// unchanged.
		/// </summary>
		public virtual bool AddObserver( CSimulationObject rObserver )
		{
			if( IsExistObserver( rObserver ) == true )
				return CDebugRule.ErrorReturn< bool >( false );

			m_ltObserver.Add( rObserver );
			return true;
		}

		/// <summary>
		/// Deleting an observer that is absent is reported as an error.
		/// </summary>
		public virtual bool DeleteObserver( CSimulationObject rObserver )
		{
			if( IsExistObserver( rObserver ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			m_ltObserver.Remove( rObserver );
			return true;
		}

		public virtual void RemoveObserver()
		{
			m_ltObserver.Clear();
		}

		public int SizeObserver()
		{
			return m_ltObserver.Count;
		}

		public bool IsEmptyObserver()
		{
			return (m_ltObserver.Count > 0) ? false : true;
		}

		public bool IsExistObserver( CSimulationObject rObserver )
		{
			if( m_ltObserver.Contains( rObserver ) == true )
				return true;

			return false;
		}

		/// <summary>
		/// An index at or past the end returns null instead of throwing.
		/// </summary>
		public CSimulationObject GetObserver( int nIndex )
		{
			if( m_ltObserver.Count > nIndex )
				return m_ltObserver[nIndex];

			return null;
		}

        /// <summary>
        /// Restores the fields from a CUnitStream, then fetches the item-data and unit-item rows
        /// for the loaded ItemIndex; any missing table or row fails the load. That the stream is a
        /// CUnitStream is only asserted.
        /// </summary>
        public override bool Load(ISimulationStream rStream)
        {
			if( base.Load( rStream ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CUnitStream rUnitStream = rStream as CUnitStream;
			CDebugRule.Assert( rUnitStream != null );
			
			ItemIndex		= rUnitStream.idxItem;
			StateType		= rUnitStream.eStateType;
			Level			= rUnitStream.uLevel;
			Location		= rUnitStream.pt3dLocation;
			RotateType		= rUnitStream.eRotateType;
			StateTime		= rUnitStream.dtState;
			IsReward		= rUnitStream.bReward;

			CItemDataTable rItemDataTable = null;
			if( ShareComponent.LookupTable< CItemDataTable >( TABLE_TYPE.ITEM_DATA, ref rItemDataTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			if( rItemDataTable.LookupData( ItemIndex, ref m_rItemData ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CUnitItemTable rUnitItemTable = null;
			if( ShareComponent.LookupTable< CUnitItemTable >( TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			if( rUnitItemTable.LookupData( ItemIndex, ref m_rUnitItem ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			// StatePercent is not restored from the stream, so this test sees whatever an earlier
			// Update left. If a running unit's item has no build-reward row, the reward flag is
			// dropped.
			if( IsRun == true )
			{
				CBuildRewardTable rBuildRewardTable = null;
				if( ShareComponent.LookupTable< CBuildRewardTable >( TABLE_TYPE.BUILD_REWARD, ref rBuildRewardTable ) == false )
					return CDebugRule.ErrorReturn< bool >( false );
				
				if( rBuildRewardTable.IsExistData( ItemIndex ) == false )
					IsReward = false;
			}

			return true;
		}

		public override void Save()
		{
			// The rows are dropped before the base save, so SortType, RoleType and the other
			// row-backed properties must not be read until the next Load.
			m_rItemData	= null;
			m_rUnitItem	= null;

            base.Save();
		}

		public override string ToString()
		{
			return string.Format( "{0} : {1}", ItemIndex, RoleType );
		}

		/// <summary>
		/// Shortens the remaining time by moving the deadline earlier: with StateTime 12:10:00,
		/// Accelerate(300) gives 12:05:00, and the next Update shows 300 fewer seconds of
		/// Countdown.
		/// </summary>
		public void Accelerate( int uCountdown )
		{
			System.TimeSpan rTimeSpan = new System.TimeSpan(0, 0, uCountdown);
			CDebugRule.Assert( true );
			
			StateTime = StateTime.Subtract( rTimeSpan );
		}

		/// <summary>
		/// Starts a phase of uCountdown seconds from the timer's current time in the given state.
		/// </summary>
		public void Charge( CShareTimer rTimer,
							UNIT_STATE_TYPE eStateType,
							int uCountdown )
		{
			CDebugRule.Assert( rTimer != null );

			StateType = eStateType;
			StateTime = rTimer.Now.AddSeconds( uCountdown );
		}

		public void Relocate( UNIT_ROTATE_TYPE eRotateType,
							  CPoint3d pt3dLocation ) 
		{
			RotateType	= eRotateType;
			Location	= pt3dLocation;
		}

		/// <summary>
		/// Puts the unit into the upgrade state with a deadline of now plus the InstallSpan of
		/// idxItem, then tells the component. ItemIndex and Level stay unchanged until Upgrade
		/// runs, and Update meanwhile measures progress against the next-level item from
		/// GetNextUnit.
		/// </summary>
		public bool Repair( CShareTimer rTimer, uint idxItem )
		{
			CDebugRule.Assert( rTimer != null );

			CUnitItemTable rUnitItemTable = null;
			if( ShareComponent.LookupTable< CUnitItemTable >( TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CUnitItem rUnitItem = null;
			if( rUnitItemTable.LookupData( idxItem, ref rUnitItem ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			StateType = UNIT_STATE_TYPE.UST_UPGRADE;
			StateTime = rTimer.Now.Add( rUnitItem.InstallSpan );
			
			if( SimulationComponent.OnUnitUpgradeStart( this ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
				
			return true;
		}

		/// <summary>
		/// Switches the unit to idxItem at uLevel. Both rows are looked up before ItemIndex and
		/// Level change, and the reward request goes out only after the switch.
		/// </summary>
		public bool Upgrade( uint idxItem, int uLevel )
		{
			CItemDataTable rItemDataTable = null;
			if( ShareComponent.LookupTable< CItemDataTable >( TABLE_TYPE.ITEM_DATA, ref rItemDataTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			if( rItemDataTable.LookupData( idxItem, ref m_rItemData ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			CUnitItemTable rUnitItemTable = null;
			if( ShareComponent.LookupTable< CUnitItemTable >( TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			if( rUnitItemTable.LookupData( idxItem, ref m_rUnitItem ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			ItemIndex	= idxItem;
			Level		= uLevel;
			
			if( SimulationComponent.SendUnitReward( Self ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
				
			return true;
		}

		/// <summary>
		/// Non-facility units only request their reward. For facilities the state decides: place
		/// does nothing, building becomes complete with state and UI notices plus a reward request,
		/// upgrade becomes complete with the two notices but no reward request, and any other state
		/// is an error.
		/// </summary>
		public bool Complete()
		{
			if( IsBuilding == false )
			{
				if( SimulationComponent.SendUnitReward( Self ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				return true;
			}

			switch( StateType )
			{
			case UNIT_STATE_TYPE.UST_PLACE:
				break;
			case UNIT_STATE_TYPE.UST_BUILDING:
				StateType = UNIT_STATE_TYPE.UST_COMPLETE;
					
				if( SimulationComponent.OnUnitState( this ) == false )
					return CDebugRule.ErrorReturn< bool >( false );
					
				if( SimulationComponent.OnUnitState_ForUI( this ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				if( SimulationComponent.SendUnitReward( Self ) == false )
					return CDebugRule.ErrorReturn< bool >( false );
				break;
			case UNIT_STATE_TYPE.UST_UPGRADE:
				StateType = UNIT_STATE_TYPE.UST_COMPLETE;

				if( SimulationComponent.OnUnitState( this ) == false )
					return CDebugRule.ErrorReturn< bool >( false );
				
				if( SimulationComponent.OnUnitState_ForUI( this ) == false )
					return CDebugRule.ErrorReturn< bool >( false );
				break;
			default:
				return CDebugRule.ErrorReturn< bool >( StateType.ToString(), false );
			}

			return true;
		}

		/// <summary>
		/// Recomputes progress against the timer. Non-facilities jump straight to 100 percent and
		/// complete. For facilities a passed deadline settles the unit at 100 percent, otherwise
		/// Countdown, StatePercent and NeedGem come from the remaining time. Lookup failures return
		/// false while a failed state change throws CSimulationException with a step number, so
		/// callers must handle both.
		/// </summary>
		public bool Update( CShareTimer rTimer, bool bDelegate )
		{
			CDebugRule.Assert( rTimer != null );

			if( IsBuilding == false )
			{
				// The check comes before StatePercent is set, so the 100 percent callback fires
				// only on the first update that reaches it.
				if( StatePercent != 100 && SimulationComponent.OnUnitStatePercent100 != null )
					SimulationComponent.OnUnitStatePercent100( this );

				Countdown		= 0;
				StatePercent	= 100;

				if( OnUnitState( UNIT_STATE_TYPE.UST_COMPLETE, bDelegate ) == false )
					throw new CSimulationException( "CClientUnit::Update", 1 );

				return true;
			}

			if( StateTime <= rTimer.Now )
			{
				// A pending reward takes precedence over the state: the unit is shown as building
				// with the ready notice instead of being advanced.
				if( m_bReward == true )
				{
					if( OnUnitState_CompleteReady( bDelegate ) == false )
						throw new CSimulationException( "CClientUnit::Update",   2 );
				}
				else
				{
					switch( StateType )
					{
					case UNIT_STATE_TYPE.UST_UPGRADE:
						// The UI notice goes out only while the percent is not yet pinned to 100,
						// so it fires on the update where the upgrade deadline passes. Because
						// StateType is already upgrade, OnUnitState then raises no change event.
						if( StatePercent != 100 && bDelegate == true )
						{
							if( SimulationComponent.OnUnitState_ForUI( this ) == false )
								throw new CSimulationException( "CClientUnit::Update",  3 );

							if( OnUnitState( UNIT_STATE_TYPE.UST_UPGRADE, bDelegate ) == false )
								throw new CSimulationException( "CClientUnit::Update",  4 );
						}
						break;
					case UNIT_STATE_TYPE.UST_COMPLETE:
						if( OnUnitState( UNIT_STATE_TYPE.UST_COMPLETE, bDelegate ) == false )
							throw new CSimulationException( "CClientUnit::Update",  5 );
						break;
					case UNIT_STATE_TYPE.UST_RUN:
						break;
					default:
						throw new CSimulationException( "CClientUnit::Update",  6 );
					}
				}
				
				// The same fire-once test as above, after which the finished values are pinned.
				if( StatePercent != 100 && SimulationComponent.OnUnitStatePercent100 != null )
					SimulationComponent.OnUnitStatePercent100( this );
				
				Countdown	= 0;
				StatePercent	= 100;
			}
			else
			{
				switch( StateType )
				{
				case UNIT_STATE_TYPE.UST_PLACE:
				case UNIT_STATE_TYPE.UST_BUILDING:
					CUnitItemTable rUnitItemTable = null;
					if( ShareComponent.LookupTable< CUnitItemTable >( TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable ) == false )
						return CDebugRule.ErrorReturn< bool >( false );
					    
			        CUnitItem rUnitItem = null;
					if( rUnitItemTable.LookupData( ItemIndex, ref rUnitItem ) == false )
						return CDebugRule.ErrorReturn< bool >( false );

					// Example: InstallSpan 60 min with 15 min left gives Countdown 900,
					// StatePercent (3600 - 900) / 3600 * 100 = 75 and NeedGem (int)(15 / 6.0) + 1
					// = 3; the int casts drop fractions.
					System.TimeSpan span = StateTime - rTimer.Now;
					Countdown = (int) span.TotalSeconds;
					
					System.TimeSpan subSpan = rUnitItem.InstallSpan - span;
					StatePercent = ( subSpan.TotalSeconds / rUnitItem.InstallSpan.TotalSeconds ) * 100;
			        
					NeedGem = (int) ( span.TotalMinutes / 6.0 ) + 1;

					// The first half of the install shows as place and the second half as
					// building, so the unit switches on the update that first passes 50 percent.
					if( StatePercent <= 50 )
					{
						if( OnUnitState( UNIT_STATE_TYPE.UST_PLACE, bDelegate ) == false )
							throw new CSimulationException( "CClientUnit::Update",  7 );
					}
					else
					{
						if( OnUnitState( UNIT_STATE_TYPE.UST_BUILDING, bDelegate ) == false )
							throw new CSimulationException( "CClientUnit::Update",  8 );
					}
					break;
				case UNIT_STATE_TYPE.UST_UPGRADE:
					// Upgrade progress is measured against the InstallSpan of the next level's
					// item, not the current one.
					uint idxItem = 0;
					if( GetNextUnit( ref idxItem ) == false )
						throw new CSimulationException( "CClientUnit::Update",  9 );

					CUnitItemTable rUnitItemTable0 = null;
					if( ShareComponent.LookupTable< CUnitItemTable >( TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable0 ) == false )
						return CDebugRule.ErrorReturn< bool >( false );

					CUnitItem rUnitItem0 = null;
					if( rUnitItemTable0.LookupData( idxItem, ref rUnitItem0 ) == false )
						return CDebugRule.ErrorReturn< bool >( false );

					System.TimeSpan span0 = StateTime - rTimer.Now;
					Countdown = (int) span0.TotalSeconds;
					
					System.TimeSpan subSpan0 = rUnitItem0.InstallSpan - span0;
					StatePercent = ( subSpan0.TotalSeconds / rUnitItem0.InstallSpan.TotalSeconds ) * 100;
					
					NeedGem = (int) ( span0.TotalMinutes / 6.0 ) + 1;

					if( StatePercent < 100 )
					{
						if( OnUnitState( UNIT_STATE_TYPE.UST_UPGRADE, bDelegate ) == false )
							throw new CSimulationException( "CClientUnit::Update",  10 );
					}
					break;
				case UNIT_STATE_TYPE.UST_COMPLETE:
					break;
				// Running units cycle over PeriodSpan instead of InstallSpan, and NeedGem is not
				// recomputed for them.
				case UNIT_STATE_TYPE.UST_RUN:
					CUnitItemTable rUnitItemTable1 = null;
					if( ShareComponent.LookupTable< CUnitItemTable >( TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable1 ) == false )
						throw new CSimulationException( "CClientUnit::Update", 11 );

					CUnitItem rUnitItem1 = null;
					if( rUnitItemTable1.LookupData( ItemIndex, ref rUnitItem1 ) == false )
						throw new CSimulationException( "CClientUnit::Update",  12 );

					System.TimeSpan span1 = StateTime - rTimer.Now;
					Countdown = (int) span1.TotalSeconds;
					
					System.TimeSpan subSpan1 = rUnitItem1.PeriodSpan - span1;
					StatePercent = ( subSpan1.TotalSeconds / rUnitItem1.PeriodSpan.TotalSeconds ) * 100;

					if( OnUnitState( UNIT_STATE_TYPE.UST_RUN, bDelegate ) == false )
						throw new CSimulationException( "CClientUnit::Update",  13 );
					break;
				default:
					throw new CSimulationException( "CClientUnit::Update",  14 );
				}
			}

			return true;
		}

		/// <summary>
		/// Changes StateType only when it differs. With delegates on, the state listener is told
		/// and the ready guard is cleared so a later ready period can notify again; with delegates
		/// off, the state still changes silently.
		/// </summary>
		protected bool OnUnitState( UNIT_STATE_TYPE eStateType, bool bDelegate )
		{
			if( StateType != eStateType )
			{
				StateType = eStateType;

				if( bDelegate == true )
				{
					// Only the own town's page listens: a visited town's units change state unheard.
					if( SimulationComponent.OnUnitState != null && SimulationComponent.OnUnitState( this ) == false )
						return CDebugRule.ErrorReturn< bool >( false );

                    IsAreadyCompleteReadyCall = false;
				}
			}
				
			return true;
		}

		/// <summary>
		/// Shows a reward-ready unit as building and sends the UI notice once. The guard is set
		/// after OnUnitState because that call clears it when the state really changes. With
		/// delegates off the guard stays clear and the work repeats on later updates.
		/// </summary>
		protected bool OnUnitState_CompleteReady( bool bDelegate )
		{
			if( IsAreadyCompleteReadyCall == false )
			{
				if( OnUnitState( UNIT_STATE_TYPE.UST_BUILDING, bDelegate ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				if( bDelegate == true )
				{
					if( SimulationComponent.OnUnitState_ForUI != null )
					{
						if( SimulationComponent.OnUnitState_ForUI( this ) == false )
							return CDebugRule.ErrorReturn< bool >( false );
					}

					IsAreadyCompleteReadyCall = true;
				}
			}

			return true;
		}

		/// <summary>
		/// Resolves the item one level above Level from the house or field table; for example,
		/// Level 2 reads row 3's ItemIndex. Other roles, or a missing next-level row, fail.
		/// </summary>
		bool GetNextUnit( ref uint rItemIndex )
		{
			switch( RoleType )
			{
			case UNIT_ROLE_TYPE.URT_HOUSE:
				CHouseUnitTable rHouseUnitTable = null;
				if( ShareComponent.LookupTable< CHouseUnitTable >( TABLE_TYPE.HOUSE_UNIT, ref rHouseUnitTable ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				CHouseUnit rHouseUnit0 = null;
				if( rHouseUnitTable.LookupData( Level + 1, ref rHouseUnit0 ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				rItemIndex = rHouseUnit0.ItemIndex;
				break;
			case UNIT_ROLE_TYPE.URT_FIELD:
				CFieldUnitTable rFieldUnitTable = null;
				if( ShareComponent.LookupTable< CFieldUnitTable >( TABLE_TYPE.FIELD_UNIT, ref rFieldUnitTable ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				CFieldUnit rFieldUnit = null;
				if( rFieldUnitTable.LookupData( Level + 1, ref rFieldUnit ) == false )
					return CDebugRule.ErrorReturn< bool >( false );

				rItemIndex = rFieldUnit.ItemIndex;
				break;
			default:
				return CDebugRule.ErrorReturn< bool >( RoleType.ToString(), false );
			}

			return true;
		}
	}
}
