/*
 * Static registry of game objects, keyed by instance ID in a Hashtable and kept in an ArrayList
 * for scans. FindObject returns null for an unknown ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ION_ObjectManager
{
	private static System.Collections.ArrayList	ms_ActorList = new ArrayList();
	private static Hashtable					ms_ActorHash = new Hashtable();
	
	public static void OnDestroyObject(GameObject actor)
	{
		ms_ActorHash.Remove( actor.GetInstanceID() );
		ms_ActorList.Remove( actor );
	}
	
	public static void AddObject( GameObject actor )
	{
		// Hashtable.Add throws on an ID that is already present, so an object must not be added
		// twice.
		ms_ActorHash.Add( actor.GetInstanceID(), actor );
		ms_ActorList.Add( actor );
	}
	
	public static GameObject FindObject( int instanceID )
	{
		if( ms_ActorHash.Contains( instanceID ) == false )
		{
			return null;
		}
		
		return	ms_ActorHash[ instanceID ] as GameObject;
	}
	
	/// <summary>
	/// Appends to outList without clearing it. The distance test is inclusive, and only objects
	/// with a GameActor of type eType count.
	/// </summary>
	public static void LookUpDistanceActor(GameObject sourceObject, Vector3 sourcePoint, float distance, GameActor.ActorType eType, ref System.Collections.ArrayList outList)
	{
		System.Collections.IEnumerator arrayIter = ms_ActorList.GetEnumerator();
		
		while( arrayIter.MoveNext() )
		{			
			GameObject go = arrayIter.Current as GameObject;
			if (go == null)
			{
				continue;
			}
			
			GameActor	actor = go.GetComponent<GameActor>();
			if (actor != null && actor.actorType == eType && Vector3.Distance( sourcePoint, go.transform.position ) <= distance)
			{
				outList.Add( go );
			}
		}
	}
}
