/*
 * Loads per-level field data from XML into a table keyed by level, where each level names one item
 * index and a list of area indices. Load reads each LEVEL under FIELD_UNIT_TREE and uses its INDEX
 * both as the key and as the running LimitLevel. ReadData fills each unit from its PROP_ITEM and
 * PROP_AREA properties. LookupData finds a unit by the same int level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CFieldUnit
	{
		private uint				m_idxItem = 0;
		private List<uint>			m_ltArea		=	new List<uint>( ); 

		public CFieldUnit( )
		{
		}

		public uint	ItemIndex
		{
			set { m_idxItem		=	value; }
			get { return	m_idxItem; }
		}

		public List<uint> AreaList
		{
			get{ return m_ltArea; }
		}
	}


	public class CFieldUnitTable : ITable
	{

		/// <summary>
		/// After Load this holds the INDEX of the last LEVEL read, not necessarily the highest:
		/// levels 1, 5 and 3 leave it at 3. Load overwrites any value a caller set through the
		/// property before.
		/// </summary>
		private int	m_uLimitLevel		=	0;
		/// <summary>
		/// Keys here are boxed int, unlike the uint keys of the neighbouring tables, and LookupData
		/// takes an int to match.
		/// </summary>
		private Hashtable	m_mapData			=	new Hashtable();
		
		public CFieldUnitTable( )
		{
		}

		public int LimitLevel
		{
			set { m_uLimitLevel	=	value; }
			get { return	m_uLimitLevel; }
		}

		// Public Function...
		public bool Load( string strFileName )
		{
			string	strSource = CPathRule.ReadText( strFileName );
			XMLParser	Parser		=	new XMLParser( );
			CDebugRule.Assert( Parser != null );

			XMLNode	RootNode			=	Parser.Parse( strSource );
			XMLNode	SubNode				=	null;

			foreach( object MainNode in ((XMLNodeList)RootNode["FIELD_UNIT_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["LEVEL"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					m_uLimitLevel			=	Convert.ToInt32( SubNode["@INDEX"] );

					CFieldUnit	FieldUnit		=	new CFieldUnit( );
					CDebugRule.Assert( FieldUnit != null );

					if( !ReadData(SubNode["PROPERTY"] as XMLNodeList, FieldUnit) )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					// ReadData has already run, so a repeated level fails only after its
					// properties parse. Levels stored earlier stay in the map.
					if( m_mapData.ContainsKey(m_uLimitLevel) )
					{
						return	CDebugRule.ErrorReturn( false );
					}
					else
					{
						m_mapData.Add( m_uLimitLevel, FieldUnit );
					}

				}
			}

			return	true;
		}

		public bool Save( string strFileName )
		{
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		public bool	LookupData( int uLevel, ref CFieldUnit rFieldUnit )
		{
			if( !m_mapData.ContainsKey(uLevel) )
			{
				return	false;
			}

			rFieldUnit		=	m_mapData[uLevel] as CFieldUnit;
			return	true;
		}

	
		// Protected Function...
		protected bool	ReadData(XMLNodeList rNodeList, CFieldUnit rFieldUnit )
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
					// A repeated PROP_ITEM overwrites ItemIndex, while PROP_AREA entries
					// accumulate in file order. Any other known name ends ReadData through
					// CDebugRule.ErrorReturn.
					case PROPERTY_TYPE.PROP_ITEM:
					{
						rFieldUnit.ItemIndex	=	Convert.ToUInt32( SubNode["@INDEX"] as string );
					}
					break;

					case PROPERTY_TYPE.PROP_AREA:
					{
						uint	idxArea	=	Convert.ToUInt32( SubNode["@INDEX"] as string );
						rFieldUnit.AreaList.Add(idxArea);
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
