/*
 * On connect, spawns one mob at each object tagged LocationTransform and tracks it in two tables.
 * m_mapMob maps each mob to its spawn point, and m_mapLocation maps each point to a RegenInfo that
 * owns the point's current mob. DestoryMob goes from mob to point to RegenInfo to destroy the mob,
 * and RegenMob puts a new mob at a point and records it again.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using ION.Presentation;
using ION.Simulation;
using ION.Rule;

public class CClientRespawnManager : CPresentationManager
{
	private GameObject[] m_aRegenPoint;

	private Hashtable m_mapLocation;
	private Hashtable m_mapMob;

	private class RegenInfo : UnityEngine.Object
	{
		private GameObject _mob;
		public RegenInfo ( GameObject mob )
		{
			_mob = mob;
			_RemainRegenTime = 0F;
		}

		private float _RemainRegenTime { get; set; }

		~RegenInfo()
		{
			ClearMob();
		}

		public void SetNewMob(GameObject mob)
		{
			ClearMob();
			_mob = mob;
		}
		
		public void ClearMob()
		{
			// UnityEngine.Object converts to true only while the object still exists, so a mob
			// that is already destroyed is not destroyed again and does not reset the timer to 5.
			if (true == _mob)
			{
				Destroy(_mob);
				_mob = null;
				_RemainRegenTime = 5f;
			}
		}
	}
	
	public override bool Connect ( CClientPresentationComponent rPresentationComponent )
	{
		if ( !base.Connect( rPresentationComponent ) )
		{
			return CDebugRule.ErrorReturn(false);
		}
		
		m_aRegenPoint = GameObject.FindGameObjectsWithTag( "LocationTransform" );

		m_mapLocation = new Hashtable();
		m_mapMob = new Hashtable();

		for (int i=0; i<m_aRegenPoint.Length; ++i)
		{
			GameObject mob = GameMain.ObjectFactory.CreateMob1(GameMain.AssetManager);
			mob.transform.position = m_aRegenPoint[i].transform.position;
			mob.transform.rotation = m_aRegenPoint[i].transform.rotation;

			// Spawn points and mobs become Hashtable keys, and both Add calls throw if the key is
			// already present.
			m_mapMob.Add(mob, m_aRegenPoint[i]);
			m_mapLocation.Add(m_aRegenPoint[i], new RegenInfo(mob));
		}
		
		return true;
	}
	
	public override void Disconnect()
	{
		base.Disconnect();
	}

	public void DestoryMob(GameObject mob)
	{
		// Unknown mobs are ignored; a known mob is removed from m_mapMob before RegenInfo destroys
		// its GameObject.
		if (m_mapMob.Contains(mob))
		{
			GameObject key = (m_mapMob[mob] as GameObject);
			m_mapMob.Remove(mob);

			RegenInfo info = (m_mapLocation[key] as RegenInfo);
			info.ClearMob();
		}
	}

	private void RegenMob(GameObject regenPoint, GameObject mob)
	{
		if (m_mapLocation.Contains(regenPoint))
		{
			RegenInfo info = (m_mapLocation[regenPoint] as RegenInfo);
			// SetNewMob destroys any mob still at the point, but the old mob's m_mapMob entry is
			// not removed here; adding a mob that is already present throws.
			info.SetNewMob(mob);

			m_mapMob.Add(mob, regenPoint);
		}
	}
}
