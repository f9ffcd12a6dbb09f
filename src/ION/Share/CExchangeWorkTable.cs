/*
 * Loads exchange-work data from XML into a per-slot table with the same layout as the
 * exchange-unit table: EQUIP_TYPE, then GRADE_TYPE, then step, ending at a CExchangeWork. Load
 * builds one CExchangeWorkEquip per EQUIP node. ReadGrade groups GRADE nodes by TYPE and adds one
 * work per STEP, and ReadData sets the Ep and price from PROPERTY nodes.
 */
using UnityEngine;
using System.Collections;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CExchangeWorkTable : ITable
	{
		private Hashtable	m_mapData			=	new Hashtable();
		
		public CExchangeWorkTable( )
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

			foreach( object MainNode in ((XMLNodeList)RootNode["EXCHANGE_WORK_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["EQUIP"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					EQUIP_TYPE	eSlotType	=	(EQUIP_TYPE)Enum.Parse( typeof(EQUIP_TYPE), SubNode["@TYPE"] as string );

					CExchangeWorkEquip	WorkEquip		=	new CExchangeWorkEquip( );
					CDebugRule.Assert( WorkEquip != null );

					if( !ReadGrade( SubNode["GRADE"] as XMLNodeList, WorkEquip )  )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					// Checked only after the slot's grades have been read. On a duplicate slot the
					// load fails, and earlier slots stay in m_mapData, which Load never clears.
					if( m_mapData.ContainsKey(eSlotType) )
					{
						return	CDebugRule.ErrorReturn( false );
					}
					else
					{
						m_mapData.Add( eSlotType, WorkEquip );
					}

				}
			}

			return	true;
		}

		public bool Save( string strFileName )
		{
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		public bool	LookupData( EQUIP_TYPE eSlotType,  ref CExchangeWorkEquip rWorkEquip )
		{
			if( !m_mapData.ContainsKey(eSlotType) )
			{
				return	false;
			}

			rWorkEquip		=	m_mapData[eSlotType] as CExchangeWorkEquip;
			return	true;
		}
		/// <summary>
		/// Walks slot, grade and step in turn and stops at the first miss, leaving rExchangeWork as
		/// the caller passed it.
		/// </summary>
		public bool	LookupData( EQUIP_TYPE eSlotType, GRADE_TYPE eGradeType, uint idxStep, ref CExchangeWork rExchangeWork )
		{
			CExchangeWorkEquip	WorkEquip		=	null;
			if( !LookupData( eSlotType, ref WorkEquip ) )
			{
				return	false;
			}

			CExchangeWorkGrade	WorkGrade		=	null;
			if( !WorkEquip.LookupData( eGradeType, ref WorkGrade ) )
			{
				return	false;
			}

			if( !WorkGrade.LookupData( idxStep, ref rExchangeWork ) )
			{
				return	false;
			}
			
			return	true;
		}

		// Protected Function...
		protected bool	ReadGrade( XMLNodeList rNodeList, CExchangeWorkEquip rWorkEquip		)
		{
			XMLNode	SubNode = null;

			foreach( object	Node in rNodeList )
			{
				SubNode			=	Node as XMLNode;
				CDebugRule.Assert( SubNode != null );

				GRADE_TYPE	eGradeType	=	(GRADE_TYPE)Enum.Parse( typeof(GRADE_TYPE), SubNode["@TYPE"] as string );
				uint idxStep			=	Convert.ToUInt32( SubNode["@STEP"] );

				CExchangeWorkGrade	WorkGrade	=	null;
				// The first GRADE node of a TYPE creates its grade container, and later nodes with
				// that TYPE add further steps to it. A repeated TYPE and STEP pair fails at
				// AddData.
				if( !rWorkEquip.LookupData( eGradeType, ref	WorkGrade )	)
				{
					WorkGrade	=	new CExchangeWorkGrade( );
					CDebugRule.Assert( WorkGrade != null );

					if( !rWorkEquip.AddData( eGradeType, WorkGrade ) )
					{
						return	CDebugRule.ErrorReturn( false );
					}
				}
					
				CExchangeWork	ExchangeWork	=	new CExchangeWork( );
				CDebugRule.Assert( ExchangeWork != null );

				if( !ReadData( SubNode["PROPERTY"] as XMLNodeList, ExchangeWork )  )
				{
					return	CDebugRule.ErrorReturn( false );
				}

				if( !WorkGrade.AddData( idxStep, ExchangeWork ) )
				{
					return	CDebugRule.ErrorReturn( false );
				}
			}

			return	true;
		}

		/// <summary>
		/// Conversion and Enum.Parse errors are not caught here, so an unknown NAME or a
		/// non-numeric value throws out of Load instead of returning false.
		/// </summary>
		protected bool	ReadData(  XMLNodeList rNodeList, CExchangeWork rExchangeWork )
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
					case PROPERTY_TYPE.PROP_EP:
					{
						// Ep is a signed int read from VALUE, and a later PROP_EP overwrites an
						// earlier one.
						rExchangeWork.Ep			=	Convert.ToInt32( SubNode["@VALUE"] as string );
					}
					break;

					case PROPERTY_TYPE.PROP_PRICE_BUY:
					{
						// A missing GOLD or GEM attribute converts to 0. The GEM value is the
						// first constructor argument and GOLD the second, so GOLD "100" with GEM
						// "5" gives new CMoneyBundle(5, 100).
						int	g		=	Convert.ToInt32( SubNode["@GOLD"] as string );
						int gm		=	Convert.ToInt32( SubNode["@GEM"] as string );
						rExchangeWork.ExchangePrice		=	new CMoneyBundle( gm, g );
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
