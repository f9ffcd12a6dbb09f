/*
 * Collects up to three upgrade anchor objects from a model hierarchy and attaches actors to them
 * through TrainControl. GenerateUpgradeNode must run first to build the list that
 * AppointUpgradeNode and SiteUpgradeNode index. RemoveUpgradeNode sets the list to null, and after
 * that both methods throw NullReferenceException on Count.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ION.Presentation;
using ION.Simulation;
using ION.Rule;

public class CClientNodeManager : CPresentationManager
{
    private List< GameObject > m_ltUpgradeNode;
    
    #region Public Methods
    public override bool Connect ( CClientPresentationComponent rPresentationComponent )
    {        
        return base.Connect( rPresentationComponent );
    }
    
    public override void Disconnect()
    {
        base.Disconnect();
    }
    
    public void GenerateUpgradeNode( GameObject objParent )
    {
        m_ltUpgradeNode = new List< GameObject >();

        // Looks for children named avatar01, avatar02 and avatar03 and skips any that are missing,
        // so indices shift down; with only avatar01 and avatar03 found, index 1 refers to
        // avatar03.
        for ( int idx = 1; idx <= 3; ++idx )
		{
            Transform trAni = CSnapshotRule.This.FindChildNodeRecursively( objParent, "avatar0" + idx );
            if ( trAni != null )
            {
                if ( m_ltUpgradeNode.Contains( trAni.gameObject ) == false )
                {
                    m_ltUpgradeNode.Add( trAni.gameObject );
                }
            }
        }
    }
    
    public void RemoveUpgradeNode()
    {
        m_ltUpgradeNode = null;
    }
    
    /// <summary>
    /// Out-of-range indices are ignored. A valid one binds the actor's TrainControl to the anchor
    /// transform and starts the upgrading animation, which needs an ActorController on objActor.
    /// </summary>
    public void AppointUpgradeNode( int nIndex, GameObject objActor )
    {
        if ( nIndex >= 0 && nIndex < m_ltUpgradeNode.Count )
        {
            GameObject objAni = m_ltUpgradeNode[ nIndex ];
            CSnapshotRule.CheckAddControl<TrainControl>( objActor ).SetUpgrading( objAni.transform );
            objActor.GetComponent<ActorController>().DoUpgrading();
        }
    }
    
    public void SiteUpgradeNode( int nIndex, GameObject objActor )
    {
		if ( nIndex >= 0 && nIndex < m_ltUpgradeNode.Count )
		{
			GameObject objAni = m_ltUpgradeNode[ nIndex ];	
            // Unlike AppointUpgradeNode, this passes the anchor object as well and plays no
            // ActorController animation.
            CSnapshotRule.CheckAddControl<TrainControl>( objActor ).StartUpgrading( objAni, objAni.transform );
        }
    }
    #endregion
}
