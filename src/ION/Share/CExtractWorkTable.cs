/*
 * Loads extraction costs from XML into a two-level lookup: first extract type, then step index,
 * ending at a CExtractWork that holds its expense price. Load walks each EXTRACT under
 * EXTRACT_WORK_TREE and parses its TYPE into EXTRACT_TYPE. It builds a CExtractStep that ReadData
 * fills with one CExtractWork per STEP, and ReadWork sets each work's price from its PROPERTY
 * children. LookupData resolves the type in the table map, then asks that CExtractStep for the
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CExtractWork
	{
		private CMoneyBundle	m_rExpensePrice;

		public CExtractWork( )
		{
		}

		/// <summary>
		/// Stays null unless a PROP_PRICE_BUY property was read for this work.
		/// </summary>
		public CMoneyBundle ExpensePrice
		{
			set { m_rExpensePrice = value;}
			get { return	m_rExpensePrice; }
		}
	
	}

	public class CExtractStep
	{
		private Dictionary<uint, CExtractWork>	m_mapStep		=	new Dictionary<uint, CExtractWork>( );

		public CExtractStep( )
		{
		}

		/// <summary>
		/// Hands out the live dictionary, so callers can change it without going through the
		/// duplicate check that AddStep keeps.
		/// </summary>
		public Dictionary<uint, CExtractWork> SetMap
		{
			get{ return m_mapStep; }
		}


		/// <summary>
		/// An index already present returns through CDebugRule.ErrorReturn without adding, so the
		/// first work stored for an index is kept.
		/// </summary>
		public bool AddStep( uint idxStep, CExtractWork rExtractWork )
		{
			CDebugRule.Assert( rExtractWork != null );

			if( IsExistStep(idxStep) )
			{
				return	CDebugRule.ErrorReturn( false );
			}

			m_mapStep.Add( idxStep, rExtractWork );
			return	true;
		}


		public bool DeleteStep( uint idxStep )
		{
			if( !IsExistStep(idxStep) )
			{
				return	CDebugRule.ErrorReturn( false );
			}

			return	m_mapStep.Remove( idxStep );
		}

		/// <summary>
		/// A miss here goes through CDebugRule.ErrorReturn, unlike the plain false that the
		/// table-level lookups return.
		/// </summary>
		public bool LookupStep( uint idxStep, ref CExtractWork rExtractWork )
		{
			if( !IsExistStep( idxStep ) )
			{
				return	CDebugRule.ErrorReturn( false );
			}

			rExtractWork		=	m_mapStep[idxStep];
			return	true;	
		}

		protected bool IsExistStep( uint idxStep )
		{
			return	( m_mapStep.ContainsKey(idxStep) ) ? true : false;
		}
	}


	public class CExtractWorkTable : ITable
	{
		private Hashtable	m_mapData			=	new Hashtable();
		
		public CExtractWorkTable( )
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

			foreach( object MainNode in ((XMLNodeList)RootNode["EXTRACT_WORK_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["EXTRACT"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					EXTRACT_TYPE	eExtractType	=	(EXTRACT_TYPE)Enum.Parse( typeof(EXTRACT_TYPE), SubNode["@TYPE"] as string );

					CExtractStep ExtractStep		=	new CExtractStep( );
					CDebugRule.Assert( ExtractStep != null );

					if( !ReadData( SubNode["STEP"] as XMLNodeList, ExtractStep )  )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					// There is no ContainsKey check before this Add. A TYPE seen twice makes
					// Hashtable.Add throw an ArgumentException instead of returning.
					m_mapData.Add( eExtractType, ExtractStep );
				}
			}

			return	true;
		}

		public bool Save( string strFileName )
		{
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		public bool	LookupData( EXTRACT_TYPE eExtractType, uint idxStep, ref CExtractWork rExtractWork )
		{
			if( !m_mapData.ContainsKey(eExtractType) )
			{
				return	false;
			}

			CExtractStep ExtractStep		=	m_mapData[eExtractType] as CExtractStep;
			CDebugRule.Assert( ExtractStep != null );

			// The ref argument is set only when both the type and the step are found.
			if( !ExtractStep.LookupStep( idxStep, ref rExtractWork ) )
			{
				return	false;
			}

			return	true;
		}

		// Protected Function...
		protected bool	ReadData(  XMLNodeList rNodeList, CExtractStep rExtractStep		)
		{
			XMLNode	SubNode = null;

			foreach( object	Node in rNodeList )
			{
				SubNode			=	Node as XMLNode;
				CDebugRule.Assert( SubNode != null );

				uint	idxStep	=	Convert.ToUInt32( SubNode["@INDEX"] );

				CExtractWork ExtWork	=	new CExtractWork( );
				CDebugRule.Assert( ExtWork != null );

				if( !ReadWork( SubNode["PROPERTY"] as XMLNodeList, ExtWork )	)
				{
					return	CDebugRule.ErrorReturn( false );
				}

				// A repeated STEP INDEX within one EXTRACT ends the load, because AddStep refuses
				// duplicates. The same index under different types is accepted, since each type
				// has its own CExtractStep.
				if( !rExtractStep.AddStep( idxStep, ExtWork ) )
				{
					return	CDebugRule.ErrorReturn( false );
				}
			}

			return	true;
		}

		protected bool	ReadWork(  XMLNodeList rNodeList, CExtractWork rExtractWork		)
		{
			XMLNode	SubNode		=	null;

			string	strPropertyName				=	string.Empty;
			PROPERTY_TYPE	ePropertyName		=	PROPERTY_TYPE.PROP_UNKNOWN;
			foreach( object	Node in rNodeList )
			{
				SubNode			=	Node as XMLNode;
				CDebugRule.Assert( SubNode != null );

				strPropertyName	=	SubNode["@NAME"] as string;
				ePropertyName		=	(PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropertyName );

				switch( ePropertyName )
				{
					case PROPERTY_TYPE.PROP_PRICE_BUY:
					{
						int	g		=	Convert.ToInt32( SubNode["@GOLD"] as string );
						int gm		=	Convert.ToInt32( SubNode["@GEM"] as string );
						// CMoneyBundle takes gem first and gold second: GOLD="100" GEM="5" gives
						// new CMoneyBundle(5, 100). A repeated PROP_PRICE_BUY replaces the earlier
						// price.
						rExtractWork.ExpensePrice	=	new CMoneyBundle( gm, g );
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
