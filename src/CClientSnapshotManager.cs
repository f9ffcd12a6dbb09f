/*
 * Keeps a registry of actor GameObjects keyed by their Unity instance ID, so code holding only an
 * ID can get the object back. An actor can be added once. Deleting an absent actor still succeeds.
 * A lookup fills the ref argument only when the ID is present.
 */
using System;
using System.Collections;
using UnityEngine;

using ION.Presentation;
using ION.Rule;

public class CClientSnapshotManager : CPresentationManager
{
	public CClientSnapshotManager()
	{
	}

	public override bool Connect( CClientPresentationComponent rPresentationComponent )
	{
		return base.Connect( rPresentationComponent );
	}

	public override void Disconnect()
	{
		base.Disconnect();
	}

	public bool AddSnapshot( GameObject rActor )
	{
		int nInstanceID = rActor.GetInstanceID();
		// A second add with the same ID is reported through CDebugRule.ErrorReturn, and the entry
		// already stored is kept.
		if( IsExistSnapshot( nInstanceID ) )
		{
			return CDebugRule.ErrorReturn( false );
		}

		m_mapSnapshot.Add( nInstanceID, rActor );
		return true;
	}

	public bool DeleteSnapshot( GameObject rActor )
	{
		int nInstanceID = rActor.GetInstanceID();
		// Removing an actor that was never added is not treated as an error, so this always
		// returns true.
		if( IsExistSnapshot( nInstanceID ) )
		{
			m_mapSnapshot.Remove( nInstanceID );
		}

		return true;
	}

	public bool LookupSnapshot( int idInstance, ref GameObject rActor )
	{
		if( !IsExistSnapshot( idInstance ) )
		{
			return false;
		}

		// The Hashtable holds plain objects, so the value is cast back here; when the ID is
		// absent, rActor keeps whatever the caller passed in.
		rActor = m_mapSnapshot[ idInstance ] as GameObject;
		return true;
	}
	protected bool IsExistSnapshot( int idInstance )
	{
		return m_mapSnapshot.Contains( idInstance ) ? true : false;
	}
	private Hashtable	m_mapSnapshot = new Hashtable();
}
