/*
 * Stores CForgeUnit records by step index in a Hashtable. AddData keeps the first unit given for
 * an index and returns false on repeats. LookupData leaves its ref argument unchanged on a miss.
 */
using UnityEngine;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CForgeUnitGrade
	{
		private Hashtable		m_mapData			=	new Hashtable();
		
		public CForgeUnitGrade( )
		{
		}

		// Public Function...
		public bool AddData( uint idxStep, CForgeUnit rForgeUnit )
		{
			if( m_mapData.ContainsKey(idxStep) )
			{
				return	false;
			}

			m_mapData.Add( idxStep, rForgeUnit );
			return	true;
		}

		public bool LookupData( uint idxStep,  ref CForgeUnit rForgeUnit )
		{
			if( !m_mapData.ContainsKey(idxStep) )
			{
				return	false;
			}

			rForgeUnit		=	(CForgeUnit)m_mapData[idxStep];
			return	true;
		}

	}

}//namespace ION.Share
