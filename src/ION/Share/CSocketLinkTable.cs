using System;
using System.Collections;

using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// CSocketLinkTable class
	/// </summary>
	public class CSocketLinkTable : ITable
	{
		#region Variable

		// 소켓 링크 데이터 맵
		private Hashtable m_mapData = new Hashtable();

		#endregion

		#region Default

		/// <summary>
		/// CSocketLinkTable()
		/// 생성자
		/// </summary>
		public CSocketLinkTable()
		{
		} // end constructor

		#endregion

		#region ITable

		/// <summary>
		/// bool Load(string)
		/// 지정한 Table을 파일로부터 로딩한다
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public bool Load( string strFileName )
		{
			// make string
			string strScriptFile = CPathRule.ReadText( strFileName );

			// parsing
			XMLParser xmlParser = new XMLParser();
			CDebugRule.Assert( !( xmlParser == null ) );

			XMLNode xmlNode = xmlParser.Parse( strScriptFile );
			XMLNode xmlRefNode = null;

			foreach( object iter in ( xmlNode["SOCKET_LINK_TREE"] as XMLNodeList ) )
			{
				xmlRefNode = iter as XMLNode;
				CDebugRule.Assert( !( xmlRefNode == null ) );

				foreach( object iterInner in ( xmlRefNode["SOCKET"] as XMLNodeList ) )
				{
					xmlRefNode = iterInner as XMLNode;
					CDebugRule.Assert( !( xmlRefNode == null ) );

					// Same index rules as the skill table: conversion throws on a bad index and a
					// duplicate aborts the load with earlier entries kept.
					uint idxData = Convert.ToUInt32( xmlRefNode["@INDEX"] );

					CSocketLink data = new CSocketLink();
					CDebugRule.Assert( !( data == null ) );

					if( !ReadData( xmlRefNode["PROPERTY"] as XMLNodeList, data ) )
					{
						return ( CDebugRule.ErrorReturn<bool>( false ) );
					}

					if( m_mapData.ContainsKey( idxData ) )
					{
						return ( CDebugRule.ErrorReturn<bool>( false ) );
					}

					m_mapData.Add( idxData, data );
				} // end foreach
			} // end foreach

			return ( true );
		}

		/// <summary>
		/// bool Save(string)
		/// 지정한 Table을 파일로 저장한다
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public bool Save( string strFileName )
		{
			return ( CDebugRule.ErrorReturn<bool>( strFileName, false ) );
		}

		#endregion

		#region Function

		/// <summary>
		/// bool LookupData(uint, ref CSocketLink)
		/// 소켓링크 Table에서 해당 소켓에 대한 데이터를 얻는다
		/// </summary>
		/// <param name="idxSocket"></param>
		/// <param name="rSocketLink"></param>
		/// <returns></returns>
		public bool LookupData( uint idxSocket, ref CSocketLink rSocketLink )
		{
			if( !( m_mapData.ContainsKey( idxSocket ) ) )
			{
				return ( false );
			}

			rSocketLink = m_mapData[idxSocket] as CSocketLink;
			return ( true );
		} // end LookupData

		#endregion // Function

		#region Internal

		/// <summary>
		/// protected bool ReadData(XMLNodeList, CSocketLink)
		/// </summary>
		/// <param name="rNodeList"></param>
		/// <param name="rSocketLink"></param>
		/// <returns></returns>
		protected bool ReadData( XMLNodeList rNodeList, CSocketLink rSocketLink )
		{
			// A socket with no PROPERTY children is kept with all fields at their defaults.
			if( rNodeList != null )
			{
				XMLNode xmlRefNode = null;

				string strPropName = string.Empty;

				PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

				foreach( object iter in rNodeList )
				{
					xmlRefNode = iter as XMLNode;
					CDebugRule.Assert( !( xmlRefNode == null ) );

					// 속성 명
					strPropName = xmlRefNode["@NAME"] as string;
					// 속성 타입
					ePropType = (PROPERTY_TYPE)Enum.Parse( typeof( PROPERTY_TYPE ), strPropName );

					switch( ePropType )
					{
						case PROPERTY_TYPE.PROP_FEEDBACK:
							// FEEDBACK also sets IsSelf, so both TYPE and SELF attributes are
							// required on that node.
							rSocketLink.FeedbackType = (FEEDBACK_TYPE)Enum.Parse( typeof( FEEDBACK_TYPE ), xmlRefNode["@TYPE"] as string );
							byte bSelf = Convert.ToByte( xmlRefNode["@SELF"] as string );
							// Any non-zero SELF byte counts as true; values outside 0 to 255 throw
							// in Convert.ToByte.
							rSocketLink.IsSelf = ( bSelf == 0 ) ? false : true;
							break;
						case PROPERTY_TYPE.PROP_TARGET:
							rSocketLink.TargetType = (SKILL_ACTOR_TYPE)Enum.Parse( typeof( SKILL_ACTOR_TYPE ), xmlRefNode["@TYPE"] as string );
							// TARGET needs both TYPE and RANK attributes; a missing one makes
							// Enum.Parse throw.
							rSocketLink.RankType = (RANK_TYPE)Enum.Parse( typeof( RANK_TYPE ), xmlRefNode["@RANK"] as string );
							break;
						case PROPERTY_TYPE.PROP_PROBABILITY:
							rSocketLink.Probability = Convert.ToInt32( xmlRefNode["@VALUE"] as string );
							break;
						case PROPERTY_TYPE.PROP_HP:
							rSocketLink.HpRate = Convert.ToSingle( xmlRefNode["@RATE"] as string, System.Globalization.CultureInfo.InvariantCulture );
							break;
						case PROPERTY_TYPE.PROP_ABILITY:
							rSocketLink.AbilityIndex = Convert.ToUInt32( xmlRefNode["@INDEX"] as string );
							// ABILITY sets index and sort type together, which Iterator relies on
							// to match a sort type.
							rSocketLink.SortType = (ABILITY_SORT_TYPE)Enum.Parse( typeof( ABILITY_SORT_TYPE ), xmlRefNode["@SORT"] as string );
							break;
						default:
							// Property names valid in PROPERTY_TYPE but not used by socket links
							// fail the load.
							return ( CDebugRule.ErrorReturn<bool>( strPropName, false ) );
					} // end switch
				} // end foreach
			} // end if

			return ( true );
		} // end ReadData

		#endregion
	} // end class CSocketLinkTable
} // end namespace
