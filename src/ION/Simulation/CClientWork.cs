/*
 * Tracks one timed work job tied to a unit and an avatar. Load restores the job and its work-data
 * row and starts it idle. Update compares TargetTime with the shared timer to derive
 * ProgressPercent and NeedGem and moves the job between operation and finish. State changes made
 * with delegates on look up the owning unit in the land's unit inventory and report to the
 * simulation component. Finish returns the job to idle with notification.
 */
using System;
using UnityEngine;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
	public class CClientWork : CSimulationEntity
	{
		uint					m_idxWork		= 0;
		CSimulationIdentity		m_rUnitIdentity = null;
		CSimulationIdentity		m_rAvatarIdentity = null;
		DateTime				m_dtTarget		;
		CWorkData				m_rWorkData		= null;
		/// <summary>
		/// Load resets this to idle, so the first Update with delegates on always reports a change
		/// to operation or finish.
		/// </summary>
		WORK_STATE_TYPE			m_eStateType	= WORK_STATE_TYPE.WS_IDLE;
		double					m_dProgressPercent = 0.0;
		int						m_uNeedGem		= 0;

		CClientSimulationComponent
								m_rSimulationComponent	= null;

		public CClientWork( CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent )
		: base( rObjectIdentity )
		{
			CDebugRule.Assert( rObjectIdentity.Type == SOB_TYPE.WORK );

			m_rSimulationComponent = rSimulationComponent;
			CDebugRule.Assert( m_rSimulationComponent != null );
		}

		public uint WorkIndex
		{
			get{ return m_idxWork; }
			protected set{ m_idxWork = value; }
		}
		
		public CSimulationIdentity UnitIdentity
		{
			get{ return m_rUnitIdentity; }
			protected set{ m_rUnitIdentity = value; }
		}
		
		public CSimulationIdentity AvatarIdentity
		{
			get{ return m_rAvatarIdentity; }
			protected set{ m_rAvatarIdentity = value; }
		}
		
		public DateTime TargetTime
		{
			get{ return m_dtTarget; }
			protected set{ m_dtTarget = value; }
		}

		public WORK_SORT_TYPE SortType
		{
			get{ return m_rWorkData.SortType; }
		}
		
		public WORK_STATE_TYPE StateType
		{
			get{ return m_eStateType; }
			protected set{ m_eStateType = value; }
		}

		public double ProgressPercent
		{
			get{ return m_dProgressPercent; }
			protected set{ m_dProgressPercent = value; }
		}

		public int NeedGem
		{
			get{ return m_uNeedGem; }
			protected set{ m_uNeedGem = value; }
		}

		/// <summary>
		/// Same test as IsFinish: a job is collectable once Update has pinned progress to 100.
		/// </summary>
		public bool IsReward
		{
			get{ return ( m_dProgressPercent >= 100 ) ? true : false; }
		}

		/// <summary>
		/// Sorts listed here also get the general work-state callback; every sort gets the UI
		/// callback.
		/// </summary>
		public bool IsUpdate
		{
			get
			{
				switch( SortType )
				{
				case WORK_SORT_TYPE.WST_FARMING:
				case WORK_SORT_TYPE.WST_CROP:
				case WORK_SORT_TYPE.WST_PRODUCE:
				case WORK_SORT_TYPE.WST_PROFITS:

				case WORK_SORT_TYPE.WST_SKILL:
				case WORK_SORT_TYPE.WST_TRAINING:
				case WORK_SORT_TYPE.WST_RECOVERY:
					return true;
				default:
					return false;
				}
			}
		}

		protected CClientShareComponent ShareComponent
		{
			get{ return CClientShareComponent.Instance; }
		}

		protected CClientSimulationComponent SimulationComponent
		{
			get{ return m_rSimulationComponent; }
		}

        /// <summary>
        /// The stream must be a CWorkStream; only the target time comes from it, while progress and
        /// gem cost wait for the first Update.
        /// </summary>
        public override bool Load(ISimulationStream rStream)
        {
			if( base.Load( rStream ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			CWorkStream rWorkStream = rStream as CWorkStream;
			CDebugRule.Assert( rWorkStream != null );
			
			WorkIndex		= rWorkStream.idxWork;
			UnitIdentity	= rWorkStream.kUnitIdentity;
			AvatarIdentity	= rWorkStream.kAvatarIdentity;
			TargetTime		= rWorkStream.dtTarget;
			
			CWorkDataTable rWorkDataTable = null;
			if( ShareComponent.LookupTable< CWorkDataTable >( TABLE_TYPE.WORK_DATA, ref rWorkDataTable ) == false )
				return CDebugRule.ErrorReturn< bool >( false );
			
			if( rWorkDataTable.LookupData( WorkIndex, ref m_rWorkData ) == false )
				return CDebugRule.ErrorReturn< bool >( false );

			StateType = WORK_STATE_TYPE.WS_IDLE;

			return true;
		}

		public override void Save()
		{
			m_rWorkData	= null;

            base.Save();
		}

		public override string ToString()
		{
			return string.Format( "{0} : {1}", WorkIndex, SortType );
		}

		/// <summary>
		/// Moves TargetTime earlier by uCountdown seconds, shortening the remaining work.
		/// </summary>
		public void Accelerate( int uCountdown )
		{
			System.TimeSpan rTimeSpan = new System.TimeSpan(0, 0, uCountdown);
			CDebugRule.Assert( true );
			
			TargetTime = TargetTime.Subtract( rTimeSpan );
		}
		
		public bool Finish()
		{
			return OnWorkState( WORK_STATE_TYPE.WS_IDLE, true );
		}

		/// <summary>
		/// Before the deadline, progress comes from the work row's InvestmentSpan: with a 2 hour
		/// span and 30 minutes left, ProgressPercent is 75 and NeedGem is (int)(30 / 6.0) + 1 = 6.
		/// The row is looked up afresh instead of read from m_rWorkData, which Save clears.
		/// Failures throw CSimulationException.
		/// </summary>
		public bool Update( CShareTimer rTimer, bool bDelegate = false )
		{
			CDebugRule.Assert( rTimer != null );

			if( TargetTime <= rTimer.Now )
			{
				ProgressPercent = 100;
				NeedGem = 0;
                
				if( OnWorkState( WORK_STATE_TYPE.WS_FINISH, bDelegate ) == false )
                    throw new CSimulationException("CClientWork::Update", 1);
			}
			else
			{
				CWorkDataTable rWorkDataTable = null;
				if( ShareComponent.LookupTable< CWorkDataTable >( TABLE_TYPE.WORK_DATA, ref rWorkDataTable ) == false )
                    throw new CSimulationException("CClientWork::Update", 2);

				CWorkData rWorkData = null;
				if( rWorkDataTable.LookupData( WorkIndex, ref rWorkData ) == false )
                    throw new CSimulationException("CClientWork::Update", 3);

				System.TimeSpan span = TargetTime - rTimer.Now;
				System.TimeSpan subSpan = rWorkData.InvestmentSpan - span;
				
				ProgressPercent = ( subSpan.TotalSeconds / rWorkData.InvestmentSpan.TotalSeconds ) * 100;
				NeedGem = (int) ( span.TotalMinutes / 6.0 ) + 1;

				if( OnWorkState( WORK_STATE_TYPE.WS_OPERATION, bDelegate ) == false )
                    throw new CSimulationException("CClientWork::Update", 4);
			}

			return true;
		}

		public bool IsFinish()
		{
			return ( m_dProgressPercent >= 100 ) ? true : false;
		}

		/// <summary>
		/// Notifies only on a real change with delegates on. StateType is updated before the unit
		/// lookup, so a unit missing from the land inventory still leaves the new state in place
		/// while the call reports an error.
		/// </summary>
		protected bool OnWorkState( WORK_STATE_TYPE eStateType, bool bDelegate )
		{
			if( StateType != eStateType )
			{
				StateType = eStateType;

				if( bDelegate == true )
				{
					CClientLand rLand = SimulationComponent.Land;
					CDebugRule.Assert( rLand != null );

					CClientUnit rUnit = null;
					if( rLand.UnitInventory.LookupContent< CClientUnit >( m_rUnitIdentity, ref rUnit ) == false )
						return CDebugRule.ErrorReturn< bool >( false );

					if( IsUpdate == true )
					{
						if( SimulationComponent.OnWorkState( rUnit, this ) == false )
							return CDebugRule.ErrorReturn< bool >( false );
					}

					if( SimulationComponent.OnWorkState_ForUI( rUnit, this ) == false )
						return CDebugRule.ErrorReturn< bool >( false );
				}
			}

			return true;
		}
	}
}
