/*
 * Loads farming work records from XML into a table keyed by work index. Load reads each WORK under
 * FARMING_WORK_TREE and builds a CFarmingWork. ReadData sets its EP value and buy price from the
 * PROPERTY children, and only then is the index checked for duplicates and stored. LookupData
 * serves the record by the same uint key, and the map keeps entries from every earlier Load.
 */
using UnityEngine;
using System.Collections;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CFarmingWork
	{
		private int					m_uEp;
		/// <summary>
		/// Stays null when the WORK has no PROP_PRICE_BUY property.
		/// </summary>
		private CMoneyBundle		m_rBuyPrice;
		private TimeSpan			m_rDecaySpan;

		public CFarmingWork( )
		{
		}

		public int	Ep
		{
			set { m_uEp	=	value; }
			get { return	m_uEp; }
		}

		public CMoneyBundle BuyPrice
		{
			set { m_rBuyPrice	=	value;}
			get { return	m_rBuyPrice; }
		}

		public TimeSpan	DecaySpan
		{
			set { m_rDecaySpan	=	value;}
			get { return	m_rDecaySpan; }
		}

	}


	public class CFarmingWorkTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint work indices, matching the uint parameter of LookupData.
		/// </summary>
		private Hashtable	m_mapData			=	new Hashtable();
		
		public CFarmingWorkTable( )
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

			foreach( object MainNode in ((XMLNodeList)RootNode["FARMING_WORK_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["WORK"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					uint	idxWork	=	Convert.ToUInt32( SubNode["@INDEX"] );

					CFarmingWork	FWork		=	new CFarmingWork( );
					CDebugRule.Assert( FWork != null );

					if( !ReadData(SubNode["PROPERTY"] as XMLNodeList, FWork ) )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					// A repeated INDEX stops Load through CDebugRule.ErrorReturn, leaving the
					// works already added in place.
					if( m_mapData.ContainsKey(idxWork) )
					{
						return	CDebugRule.ErrorReturn( false );
					}
					else
					{
						m_mapData.Add( idxWork, FWork );
					}

				}
			}

			return	true;
		}

		public bool Save( string strFileName )
		{
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		public bool	LookupData( uint idxWork, ref CFarmingWork rFarmingWork )
		{
			if( !m_mapData.ContainsKey(idxWork) )
			{
				return	false;
			}

			// On a miss the ref argument keeps the caller's value.
			rFarmingWork		=	m_mapData[idxWork] as CFarmingWork;
			return	true;
		}

		// Protected Function...
		protected bool	ReadData(  XMLNodeList rNodeList, CFarmingWork rFarmingWork )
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

				// Properties apply in file order, so a repeated PROP_EP or PROP_PRICE_BUY
				// overwrites the earlier value. Any other known name ends ReadData through
				// CDebugRule.ErrorReturn.
				switch( eGradeType )
				{
					case PROPERTY_TYPE.PROP_EP:
					{
						rFarmingWork.Ep			=	Convert.ToInt32( SubNode["@VALUE"] as string );
					}
					break;

					case PROPERTY_TYPE.PROP_PRICE_BUY:
					{
						int	g		=	Convert.ToInt32( SubNode["@GOLD"] as string );
						int gm		=	Convert.ToInt32( SubNode["@GEM"] as string );
						// Gem goes first and gold second: GOLD="30" GEM="2" builds new
						// CMoneyBundle(2, 30).
						rFarmingWork.BuyPrice	=	new CMoneyBundle( gm, g );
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
