/*
 * Loads extract-menu steps from XML text into a table keyed by step index and serves lookups by
 * that index. Load walks every EXTRACT_MENU_TREE element and builds one CExtractMenu per STEP
 * child from its NUMBER attribute. ReadData then fills the rest from that step's PROPERTY
 * children. The map is never cleared, so each Load adds to whatever earlier loads stored.
 */
using UnityEngine;
using System.Collections;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CExtractMenu
	{
		private int	m_nNumber = 0;
		private uint	m_idxGroup	=	0;
		
		public CExtractMenu( )
		{
		}

		public int Number
		{
			get { return m_nNumber; }
			set { m_nNumber	= value; }
		}

		public uint GroupIndex
		{
			get { return m_idxGroup; }
			set { m_idxGroup	=	value; }
		}
	}


	public class CExtractMenuTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint step indices. LookupData also takes a uint, so the boxed types
		/// match; a boxed int of the same value would not be found.
		/// </summary>
		private Hashtable	m_mapData			=	new Hashtable();
		
		public CExtractMenuTable( )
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

			foreach( object MainNode in ((XMLNodeList)RootNode["EXTRACT_MENU_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["STEP"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					uint	idxStep	=	Convert.ToUInt32( SubNode["@INDEX"] );

					CExtractMenu	rExtractMenu	=	new CExtractMenu( );
					CDebugRule.Assert( rExtractMenu != null );
					rExtractMenu.Number		=	Convert.ToInt32( SubNode["@NUMBER"]);
					if( !ReadData(SubNode["PROPERTY"] as XMLNodeList, rExtractMenu) )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					// A repeated INDEX makes Load stop and return through CDebugRule.ErrorReturn.
					// Entries added for earlier STEP elements stay in the map.
					if( m_mapData.ContainsKey(idxStep) )
					{
						return	CDebugRule.ErrorReturn( false );
					}
					else
					{
						m_mapData.Add( idxStep, rExtractMenu );
					}

				}
			}

			return	true;
		}

		public bool Save( string strFileName )
		{
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// On a miss the ref argument is left as the caller passed it.
		/// </summary>
		public bool	LookupData( uint	idxStep,  ref CExtractMenu rExtractMenu )
		{
			if( !m_mapData.ContainsKey(idxStep) )
			{
				return	false;
			}

			rExtractMenu		=	m_mapData[idxStep] as CExtractMenu;
			return	true;
		}


		// Protected Function...
		protected bool	ReadData(  XMLNodeList rNodeList, CExtractMenu rExtractMenu )
		{
			XMLNode	SubNode		=	null;

			string	strPropertyName				=	string.Empty;
			PROPERTY_TYPE	eGradeType			=	PROPERTY_TYPE.PROP_UNKNOWN;
			foreach( object	Node in rNodeList )
			{
				SubNode			=	Node as XMLNode;
				CDebugRule.Assert( SubNode != null );

				strPropertyName	=	SubNode["@NAME"] as string;
				// A name missing from PROPERTY_TYPE makes Enum.Parse throw. A known name other
				// than PROP_GROUP ends ReadData through CDebugRule.ErrorReturn. With
				// NAME="PROP_GROUP" INDEX="7", GroupIndex becomes 7, and a repeated entry
				// overwrites it so the last one wins.
				eGradeType		=	(PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropertyName );

				switch( eGradeType )
				{
					case PROPERTY_TYPE.PROP_GROUP:
					{
						rExtractMenu.GroupIndex			=	uint.Parse( SubNode["@INDEX"] as string );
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
