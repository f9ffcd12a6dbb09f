/*
 * Tracks the client's view of a PvP arena target. OnUpdatePvpInfo takes each server update of
 * target state, team count, team points and winning team, stores them, and reacts only when the
 * state differs from the stored one. A state change drives OnChangeState, which plays destruction
 * animations on the object given through TargetObject and shows result message boxes. A change
 * from TARGET_DIE back to NONE first sends chest requests through CheckWinTeamChest if the hero's
 * team was the previous winner. RefreshTartgetUnitAni replays the animation for the stored state,
 * and the PVP gauge is refreshed after every update.
 */
using System;
using UnityEngine;
using ION.Engine;
using ION.Presentation;
using ION.Simulation;
using ION.Rule;

public class CClientArenaManager : CPresentationManager
{
    GameObject m_rTargetObject;
    ARENA_TARGET_UNIT_STATE m_eCurrentState;
    int m_nTeamCount = 0;
    int m_nWinTeam;
    /// <summary>
    /// Points per team, index 0 holding team 1; OnUpdatePvpInfo writes only the first nTeamCount
    /// entries, so entries past the current count keep older values.
    /// </summary>
    int[] m_aTeamPoints = new int[ 5 ];

    #region Properties
    public GameObject TargetObject { set { m_rTargetObject = value; } }
    public int[] TeamPoints { get { return m_aTeamPoints; } set { m_aTeamPoints = value; } }
    public int TeamCount { get { return m_nTeamCount; } }
    #endregion

    #region Public Methods
    public override bool Connect ( CClientPresentationComponent rPresentationComponent )
    {
        return base.Connect( rPresentationComponent );
    }
    
    public override void Disconnect()
    {
        base.Disconnect();
    }
    
    public void OnUpdatePvpInfo ( ION.Rule.ARENA_TARGET_UNIT_STATE eState, int nTeamCount, int[] aTeamPoint, int nWinTeam )
    {
        Debug.LogWarning( "Pvp State Info --> TeamCount : " + nTeamCount + "    nWinTeam :" + nWinTeam );
        
        // This logs with the new team count, before m_nTeamCount is updated below.
        for ( int idxTeam = 0; idxTeam < nTeamCount; ++idxTeam )
        {
            int nTeam = idxTeam + 1;
            Debug.LogWarning( " Team(" + nTeam + ") Point  : " + aTeamPoint[ idxTeam ] );
        }
        
        // Saved before being overwritten because a TARGET_DIE to NONE transition pays out chests
        // to the winner stored by the earlier update, not to nWinTeam from this one.
        int nOldWinTeam = m_nWinTeam;
        // Update Arena Object Info
        m_nTeamCount = nTeamCount;
        m_nWinTeam = nWinTeam;
        
        // An nTeamCount above the length of m_aTeamPoints (five unless replaced through
        // TeamPoints) or above the length of aTeamPoint throws IndexOutOfRangeException.
        for ( int idxTeam = 0; idxTeam < m_nTeamCount; ++idxTeam )
        {
            m_aTeamPoints[ idxTeam ] = aTeamPoint[ idxTeam ];
        }
        
        // Repeated updates with the same state only refresh points and the gauge, so animations,
        // messages and chests fire once per transition.
        if ( m_eCurrentState != eState )    
        {
            if ( m_eCurrentState == ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_DIE
                && eState == ARENA_TARGET_UNIT_STATE.ARENA_STATE_NONE )
            {
                CheckWinTeamChest( nOldWinTeam );
            }
            
            // With no teams the stored state still advances below, so the transition is used up
            // without any animation or message.
            if ( nTeamCount > 0 )
            {
                OnChangeState ( m_eCurrentState, eState );
            }    
            
            m_eCurrentState = eState;            
        }
        
        if ( PVP_GaugeMgr.This != null )
        {
            PVP_GaugeMgr.This.Refresh();
        }
    }

    // For Character Animation
    public void RefreshTartgetUnitAni()
    {
        // Uses the same DoDestroy arguments as OnChangeState, 1 for HP_STATE_2 and 2 for
        // HP_STATE_3; every other state does nothing.
        switch ( m_eCurrentState )
        {
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_IDLE:
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2:
            if ( m_rTargetObject != null )
            {
                ActorController acAni = m_rTargetObject.GetComponent<ActorController> ();
                if ( acAni ) acAni.DoDestroy ( 1 );
            }
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3:
            if ( m_rTargetObject != null )
            {
                ActorController acAni = m_rTargetObject.GetComponent<ActorController> ();
                if ( acAni ) acAni.DoDestroy ( 2 );
            }
            break;
        default:
            break;
        }
    }
    #endregion
    
    #region Private Methods
    
    /// <summary>
    /// Called from OnUpdatePvpInfo after m_nTeamCount and m_nWinTeam already hold the new values
    /// and before m_eCurrentState changes; eOldState is not read.
    /// </summary>
    void OnChangeState ( ARENA_TARGET_UNIT_STATE eOldState, ARENA_TARGET_UNIT_STATE eNewState )
    {
        Debug.LogWarning( "ARENA OBJECT State Change : " + eNewState );
        
        switch ( eNewState )
        {
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_NONE:
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_IDLE:
            MessageBoxMgr.MB_OK( 417000001 );
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_1:
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2:
            if ( m_rTargetObject != null )
            {
                ActorController acAni = m_rTargetObject.GetComponent<ActorController> ();
                if ( acAni ) acAni.DoDestroy ( 1 );
            }
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3:
            if ( m_rTargetObject != null )
            {
                ActorController acAni = m_rTargetObject.GetComponent<ActorController> ();
                if ( acAni ) acAni.DoDestroy ( 2 );
            }
            break;
        case ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_DIE:
            // The hero gets one of two message boxes depending on whether m_nWinTeam, set by this
            // same update, matches their TeamIndex; nothing is shown without a hero or teams.
            ION.Simulation.CClientAvatar avater = ION.Simulation.CClientSimulationComponent.Instance.Hero;
            if( avater != null && m_nTeamCount > 0 )
            {
                if ( m_nWinTeam == avater.TeamIndex )
                {
                    MessageBoxMgr.MB_OK( 417000002 );
                }
                else
                {
                    MessageBoxMgr.MB_OK( 417000003 );
                }
            }
            
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// Only in a player-kill area, and only when the hero has a team index above 0 equal to
    /// idxWinTeam, sends one SendAreaChest request per item in the area's gacha inventory; a failed
    /// send is reported through CDebugRule.Error and the loop goes on with the next item.
    /// </summary>
    void CheckWinTeamChest( int idxWinTeam )
    {
        CClientArea rArea = CClientSimulationComponent.Instance.Area;
        CClientAvatar rAvatar = CClientSimulationComponent.Instance.Hero;
        
        if( rArea != null && rArea.IsPlayerKill && rAvatar != null && rAvatar.TeamIndex > 0
            && rAvatar.TeamIndex == idxWinTeam
        )
        {
            foreach( CClientItem rItem in rArea.GachaInventory.IterateContent() )
            {
                if ( ! CClientSimulationComponent.Instance.SendAreaChest( rAvatar, rArea.Self,  rItem.Self ) )
                {
                    CDebugRule.Error();
                }
            }
        }
    }
    #endregion
}
