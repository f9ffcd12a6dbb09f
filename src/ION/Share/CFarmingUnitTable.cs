/*
 * Loads farming units from XML into a table keyed by item index, each unit holding an ordered list
 * of work indices. Load reads each UNIT under FARMING_UNIT_TREE and takes its INDEX as the key.
 * ReadData appends one work index per PROP_WORK property before the key is checked and stored.
 * LookupData returns the stored unit by the same uint key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CFarmingUnit
	{
		/// <summary>
		/// Keeps work indices in file order, and a work index listed twice appears twice.
		/// </summary>
		private List<uint>	m_ltWork	=	new List<uint>(); 
	
		public CFarmingUnit( )
		{
		}

		public List<uint>	WorkList
		{
			get { return m_ltWork; }
		}
	}


	public class CFarmingUnitTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint values, so lookups must pass a uint; a boxed int of the same value
		/// is a different key.
		/// </summary>
		private Hashtable	m_mapData			=	new Hashtable();
		
		public CFarmingUnitTable( )
		{
		}

		// Public Function...
		public bool Load( string strFileName )
		{
			string	strSource = CPathRule.ReadText( strFileName );
			XMLParser	Parser		=	new XMLParser( );
			CDebugRule.Assert( Parser != null );

			XMLNode	RootNode			=	Parser.Parse( strSource );
			XMLNode	SubNode				=	null;

			foreach( object MainNode in ((XMLNodeList)RootNode["FARMING_UNIT_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["UNIT"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					uint	idxItem	=	Convert.ToUInt32( SubNode["@INDEX"] );

					CFarmingUnit	FarmingUnit		=	new CFarmingUnit( );
					CDebugRule.Assert( FarmingUnit != null );

					if( !ReadData(SubNode["PROPERTY"] as XMLNodeList, FarmingUnit) )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					// ReadData runs before this duplicate check, so a repeated INDEX is only
					// reported after its properties parse. Units stored earlier remain in the map.
					if( m_mapData.ContainsKey(idxItem) )
					{
						return	CDebugRule.ErrorReturn( false );
					}
					else
					{
						m_mapData.Add( idxItem, FarmingUnit );
					}
				}
			}
			
			return	true;
		}

		public bool Save( string strFileName )
		{
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		public bool LookupData( uint idxItem,  ref CFarmingUnit rFarmingUnit )
		{
			if( !m_mapData.ContainsKey(idxItem) )
			{
				return	false;
			}

			rFarmingUnit		=	m_mapData[idxItem] as CFarmingUnit;
			return	true;
		}

	
		// Protected Function...
		protected bool	ReadData(XMLNodeList rNodeList, CFarmingUnit rFarmingUnit )
		{
			XMLNode	SubNode		=	null;

			string	strPropertyName				=	string.Empty;
			PROPERTY_TYPE	eGradeType			=	PROPERTY_TYPE.PROP_UNKNOWN;
			foreach( object	Node in rNodeList )
			{
				SubNode			=	Node as XMLNode;
				CDebugRule.Assert( SubNode != null );

				strPropertyName	=	SubNode["@NAME"] as string;
				eGradeType		=	(PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropertyName );

				switch( eGradeType )
				{
					
					case PROPERTY_TYPE.PROP_WORK:
					{
						uint	idxWork	=	Convert.ToUInt32( SubNode["@INDEX"] as string );
						// Three PROP_WORK properties with INDEX 4, 9 and 4 give a WorkList of [4,
						// 9, 4].
						rFarmingUnit.WorkList.Add(idxWork);
					}
					break;

					default:
					{
						return	CDebugRule.ErrorReturn( strPropertyName, false );
					}
				}
			}

			return	true;
		}

	}

}//namespace ION.Share
