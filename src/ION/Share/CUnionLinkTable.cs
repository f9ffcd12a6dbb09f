using System;
using System.Collections;

using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// CUnionLinkTable class
	/// </summary>
	public class CUnionLinkTable : ITable
	{
		#region Variable

		// 유니온 링크 데이터 맵
		private Hashtable m_mapData = new Hashtable();

		#endregion

		#region Default

		/// <summary>
		/// CUnionLinkTable()
		/// 생성자
		/// </summary>
		public CUnionLinkTable()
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

			foreach( object iter in ( xmlNode["UNION_LINK_TREE"] as XMLNodeList ) )
			{
				xmlRefNode = iter as XMLNode;
				CDebugRule.Assert( !( xmlRefNode == null ) );

				foreach( object iterInner in ( xmlRefNode["UNION"] as XMLNodeList ) )
				{
					xmlRefNode = iterInner as XMLNode;
					CDebugRule.Assert( !( xmlRefNode == null ) );

					uint idxData = Convert.ToUInt32( xmlRefNode["@INDEX"] );

					CUnionLink data = new CUnionLink();
					CDebugRule.Assert( !( data == null ) );

					if( !( ReadData( ( xmlRefNode["PROPERTY"] as XMLNodeList ), data ) ) )
					{
						return ( CDebugRule.ErrorReturn<bool>( false ) );
					}

					// A duplicate union index aborts loading after the earlier unions have already
					// been added.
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
		/// bool LookupData(uint, ref CUnionLink)
		/// 유니온링크 Table에서 해당 유니온에 대한 데이터를 얻는다
		/// </summary>
		/// <param name="idxUnion"></param>
		/// <param name="rDataUint"></param>
		/// <returns></returns>
		public bool LookupData( uint idxUnion, ref CUnionLink rDataUint )
		{
			if( !( m_mapData.ContainsKey( idxUnion ) ) )
			{
				return ( false );
			}

			rDataUint = m_mapData[idxUnion] as CUnionLink;
			return ( true );
		} // end LookupData

		#endregion // Function

		#region Internal

		/// <summary>
		/// protected bool ReadData(XMLNodeList, CUnionLink)
		/// </summary>
		/// <param name="rNodeList"></param>
		/// <param name="rUnionLink"></param>
		/// <returns></returns>
		protected bool ReadData( XMLNodeList rNodeList, CUnionLink rUnionLink )
		{
			// A union with no PROPERTY children loads with an empty ability list.
			if( rNodeList != null )
			{
				XMLNode xmlRefNode = null;

				CAbilityBundle stAbilityRef = null;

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
						case PROPERTY_TYPE.PROP_ABILITY:
							// Each ABILITY node appends a new bundle, so a union can hold several
							// abilities, in file order, duplicates included.
							stAbilityRef = new CAbilityBundle();
							CDebugRule.Assert( !( stAbilityRef == null ) );

							stAbilityRef.AbilityIndex = Convert.ToUInt32( xmlRefNode["@INDEX"] as string );
							stAbilityRef.SortType = (ABILITY_SORT_TYPE)Enum.Parse( typeof( ABILITY_SORT_TYPE ), xmlRefNode["@SORT"] as string );

							rUnionLink.AbilityList.Add( stAbilityRef );
							break;
						default:
							// Only ABILITY is accepted for unions; any other parsed property name
							// fails the load.
							return ( CDebugRule.ErrorReturn<bool>( strPropName, false ) );
					} // end switch
				} // end foreach
			} // end if

			return ( true );
		} // end ReadData

		#endregion
	} // end class CUnionLinkTable
} // end namespace
