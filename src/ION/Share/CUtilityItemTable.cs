using System;
using System.Collections;

using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// CUtilityItemTable class
	/// </summary>
	public class CUtilityItemTable : ITable
	{
		#region Variable

		// 유틸리티 아이템 데이터 맵
		private Hashtable m_mapData = new Hashtable();

		#endregion

		#region Default

		/// <summary>
		/// CUtilityItemTable()
		/// 생성자
		/// </summary>
		public CUtilityItemTable()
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

			foreach( object iter in ( xmlNode["UTILITY_ITEM_TREE"] as XMLNodeList ) )
			{
				xmlRefNode = iter as XMLNode;
				CDebugRule.Assert( !( xmlRefNode == null ) );

				foreach( object iterInner in ( xmlRefNode["ITEM"] as XMLNodeList ) )
				{
					xmlRefNode = iterInner as XMLNode;
					CDebugRule.Assert( !( xmlRefNode == null ) );

					uint idxData = Convert.ToUInt32( xmlRefNode["@INDEX"] );

					CUtilityItem data = new CUtilityItem();
					CDebugRule.Assert( !( data == null ) );

					if( !ReadData( xmlRefNode["PROPERTY"] as XMLNodeList, data ) )
					{
						return ( CDebugRule.ErrorReturn<bool>( false ) );
					}

					// A duplicate item index aborts loading; items added before it remain in the
					// table.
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
		/// bool LookupData(uint, ref CUtilityItem)
		/// 유틸리티 아이템 Table에서 해당 아이템에 대한 데이터를 얻는다
		/// </summary>
		/// <param name="idxItem"></param>
		/// <param name="rUtilityItem"></param>
		/// <returns></returns>
		public bool LookupData( uint idxItem, ref CUtilityItem rUtilityItem )
		{
			if( !( m_mapData.ContainsKey( idxItem ) ) )
			{
				return ( false );
			}

			rUtilityItem = m_mapData[idxItem] as CUtilityItem;
			return ( true );
		} // end LookupData

		#endregion // Function

		#region Internal

		/// <summary>
		/// protected bool ReadData(XMLNodeList, CUtilityItem)
		/// </summary>
		/// <param name="rNodeList"></param>
		/// <param name="rUtilityItem"></param>
		/// <returns></returns>
		protected bool ReadData( XMLNodeList rNodeList, CUtilityItem rUtilityItem )
		{
			// An item with no PROPERTY children keeps the default utility type and an Ep of zero.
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
						case PROPERTY_TYPE.PROP_UTILITY:
							rUtilityItem.UtilityType = (UTILITY_TYPE)Enum.Parse( typeof( UTILITY_TYPE ), xmlRefNode["@TYPE"] as string );
							break;
						case PROPERTY_TYPE.PROP_EP:
							rUtilityItem.Ep = Convert.ToInt32( xmlRefNode["@VALUE"] as string );
							break;
						// OPTION_LIMIT is accepted but ignored, so files may carry it without
						// failing the load.
						case PROPERTY_TYPE.PROP_OPTION_LIMIT:
							break;
						default:
							// Any other property name that parses fails the whole load.
							return ( CDebugRule.ErrorReturn<bool>( strPropName, false ) );
					} // end switch
				} // end foreach
			} // end if

			return ( true );
		} // end ReadData

		#endregion
	} // end class CUtilityItemTable
} // end namespace
