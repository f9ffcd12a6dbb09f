/*
 * Keeps the client's view of an arena match. OnUpdatePvpInfo receives the state, team count, team
 * points and winning team, stores them, reacts to a state change through OnChangeState, and
 * refreshes the PVP gauge. A state change shows an idle, win or lose message, or plays a destroy
 * animation on the target object. When the state goes from target death back to none, a hero on
 * the winning team requests each chest in the area's gacha inventory, and This creates the single
 * instance on demand.
 */
using UnityEngine;

using ION;
using ION.Simulation;
using ION.Rule;

public class PVPManager : MonoBehaviour
{
	ARENA_TARGET_UNIT_STATE m_eCurrentState;
	int		m_nTeamCount		= 0;
	
	GameObject	m_TargetObject	= null;
	
	int		m_idxWinTeam		= 0;		// 현재 승리팀.
	/// <summary>
	/// Holds five entries, so a team count above five would index past its end.
	/// </summary>
	int[]	m_aTeamPoints		= new int[5];	// 현재 팀 포인트( 1 ~ 4팀까지 )
	
	private static PVPManager ms_This = null;
	/// <summary>
	/// Creates a GameObject carrying the component on first access. OnDestroy clears the reference,
	/// so the next access builds a new one.
	/// </summary>
	public static PVPManager This
	{
		get
		{
			if(ms_This == null)
			{
				GameObject obj = new GameObject("PVPManager");
				ms_This = obj.AddComponent<PVPManager>();
			}
			return ms_This;
		}
	}

	public GameObject TargetObject
	{
		set
		{
			m_TargetObject = value;
		}
	}

	public int TeamCount
	{
		get
		{
			return	m_nTeamCount;
		}
	}
	
	public int[]	TeamPoints	
	{
		get
		{
			return m_aTeamPoints;
		}
		set
		{
			m_aTeamPoints	= value;
		}
		
	}
	

	void OnDestroy( )
	{
		ms_This	= null;
	}

	/// <summary>
	/// Acts only in a player-kill area, for a hero whose team index is positive and equals
	/// idxWinTeam. Each failed chest request is logged.
	/// </summary>
	void	CheckWinTeamChest( int idxWinTeam )
	{
		CClientArea				pArea	= CClientSimulationComponent.Instance.Area;
		CClientAvatar			pHero	= CClientSimulationComponent.Instance.Hero;
		
		if( pArea != null && pArea.IsPlayerKill )
		{
			if( pHero != null && pHero.TeamIndex > 0 && pHero.TeamIndex == idxWinTeam )
			{
				foreach( CClientItem pItem in pArea.GachaInventory.IterateContent() )
				{
					if( CClientSimulationComponent.Instance.SendAreaChest( pHero, pArea.Self, pItem.Self ) == false )
					{
						CDebugRule.Error();
					}
				}
			}
		}
	}
	
	public void OnUpdatePvpInfo(ARENA_TARGET_UNIT_STATE eState, int nTeamCount, int[] aTeamPoint, int nWinTeam)
	{
		Debug.LogWarning( "Pvp State Info --> TeamCount : " + nTeamCount + "    nWinTeam :" + nWinTeam );
		
		for( int nIndex = 0; nIndex < m_nTeamCount; ++nIndex )
		{
			int		nTeamIndex	= nIndex + 1;
			Debug.LogWarning( " Team(" + nTeamIndex + ") Point  : " +   aTeamPoint[nIndex] );
		}

		// The previous winner is kept because the chest check on the change from DIE to NONE must
		// use the winner known before this update.
		int	old_idxWinTeam		= m_idxWinTeam;
		
		m_nTeamCount			= nTeamCount;
		m_idxWinTeam			= nWinTeam;
		
		for( int nIndex = 0; nIndex < m_nTeamCount; ++nIndex )
		{
			m_aTeamPoints[nIndex] = aTeamPoint[nIndex];
		}

		if( m_eCurrentState != eState )
		{
			if(	m_eCurrentState == ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_DIE &&
				eState == ARENA_TARGET_UNIT_STATE.ARENA_STATE_NONE )
			{
				CheckWinTeamChest( old_idxWinTeam );
			}
			
			// OnChangeState runs only when the team count is positive, but the new state is stored
			// regardless, so a change received with no teams never triggers its reaction.
			if( nTeamCount > 0)	OnChangeState( m_eCurrentState, eState );
			m_eCurrentState			= eState;
		}
		

		// Pvp 게이지를 Refresh
		if(PVP_GaugeMgr.This != null)
			PVP_GaugeMgr.This.Refresh();
			
	}
	
	/// <summary>
	/// Reapplies the destroy animation for the current HP stage, using the state value as the
	/// animation number; other states do nothing.
	/// </summary>
	public	void	RefreshTartgetUnitAni()
	{
		switch(m_eCurrentState)
		{
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_IDLE:
			{
				
			}
			break;
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2:
			{
				if(m_TargetObject != null)
				{
					ActorController	Arena_actor = m_TargetObject.GetComponent<ActorController>();
					
					if(Arena_actor)
						Arena_actor.DoDestroy((int)ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2);
				}
			}
			break;
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3:
			{
				if(m_TargetObject != null)
				{
					ActorController	Arena_actor = m_TargetObject.GetComponent<ActorController>();
					
					if(Arena_actor)
						Arena_actor.DoDestroy((int)ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3);
				}
			}
			break;
		}
	}
	
	void OnChangeState(ARENA_TARGET_UNIT_STATE  eOldState,  ARENA_TARGET_UNIT_STATE  eNewState)
	{
		Debug.LogWarning("ARENA OBJECT State Change : " + eNewState);
		
		switch(eNewState)
		{
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_NONE:
			{
				
			}
			break;
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_IDLE:
			{
				BRASANOR_Text_Table_Manager.TextName text = BRASANOR_Text_Table_Manager.TextName.PVP_Event_Idle;
			
				MessageBoxMgr.MB_OK( text );
			}
			break;
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_1:
			{
				
			}
			break;
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2:
			{
				if(m_TargetObject != null)
				{
					ActorController	Arena_actor = m_TargetObject.GetComponent<ActorController>();
					
					if(Arena_actor)
						Arena_actor.DoDestroy((int)ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2);
				}
			}
			break;
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3:
			{
				if(m_TargetObject != null)
				{
					ActorController	Arena_actor = m_TargetObject.GetComponent<ActorController>();
					
					if(Arena_actor)
						Arena_actor.DoDestroy((int)ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3);
				}
			}
			break;
		// Win or lose is decided by comparing the stored winning team with the hero's team index.
		case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_DIE:
			{
				CClientSimulationComponent		pSimulation	= CClientSimulationComponent.Instance;
				CClientAvatar			pHero = pSimulation.Hero;
				
				if( pHero != null && m_nTeamCount > 0 )
				{
					if( m_idxWinTeam == pHero.TeamIndex )
					{
						BRASANOR_Text_Table_Manager.TextName text = BRASANOR_Text_Table_Manager.TextName.PVP_Event_Win;
					
						MessageBoxMgr.MB_OK( text );
					}
					else
					{
						BRASANOR_Text_Table_Manager.TextName text = BRASANOR_Text_Table_Manager.TextName.PVP_Event_Lose;
					
						MessageBoxMgr.MB_OK( text );
					}
				}
			}
			break;
		}
	}

	void Start ()
	{
	}
}
