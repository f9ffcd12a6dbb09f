/*
 * Maps store product IDs to item indices, grouped by market. CGoogleProductTable.Load reads each
 * MARKET_TYPE node of GOOGLE_PRODUCT_TREE, fills a new CGoogleProduct from its PRODUCT children
 * through ReadMarket, and stores it under the parsed market enum. Callers get a market's
 * CGoogleProduct from the table's LookupData, then resolve a product ID with
 * CGoogleProduct.LookupData or list the IDs through Iterator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	//--------------------------------------------------------------------------------------------
	// CGoogleProduct Class Implementation
	//--------------------------------------------------------------------------------------------
	public class CGoogleProduct 
	{
		// member variable
		private Hashtable	m_mapData = new Hashtable();
		
		//--------------------------------------------------------------CGoogleProduct::Iterator
		public CGoogleProductIterator Iterator()
		{
			// Each call copies the current keys into a new sorted list, so IDs added afterwards do
			// not appear in an iterator made earlier.
			return new CGoogleProductIterator( m_mapData );
		} // CGoogleProduct::Iterator
		
		//-------------------------------------------------------------------CGoogleProduct::AddData
		public void AddData( string strPID, uint idxItem )
		{
			// Hashtable.Add throws ArgumentException if strPID is already present, so product IDs
			// must be unique within one market.
			m_mapData.Add( strPID, idxItem );
		}
		
		//--------------------------------------------------------------CGoogleProduct::LookupData
		public bool LookupData( string strPID, ref uint rItemIndex )
		{
			if( !m_mapData.ContainsKey( strPID ) )
				return false;
			
			// AddData stored the value as a boxed uint, so this unboxing cast matches.
			rItemIndex = ( uint )m_mapData[ strPID ];
			
			return true;
		} // CGoogleProduct::LookupData
	} // CGoogleProduct
	
	//--------------------------------------------------------------------------------------------
	// CGoogleProductTable Class Implementation
	//--------------------------------------------------------------------------------------------
	public class CGoogleProductTable : ITable 
	{
		private Hashtable m_mapData = new Hashtable();

		public CGoogleProductTable() { }

		public bool Load(string strFileName)
		{
			// Reads text from a file
			string strText = CPathRule.ReadText(strFileName);

			XMLParser rXMLParser = new XMLParser();
			CDebugRule.Assert(rXMLParser != null);

			XMLNode rRootNode = rXMLParser.Parse(strText);
			XMLNode rNode = null;
			XMLNode rPropNode = null;

						
			// 루트와 연결
			foreach (object Root in rRootNode["GOOGLE_PRODUCT_TREE"] as XMLNodeList)
			{
				rNode = Root as XMLNode;
				CDebugRule.Assert(rNode != null);

				// 재귀적으로 한수준씩 데이터 읽음
				foreach (object rPropList in rNode["MARKET_TYPE"] as XMLNodeList)
				{
					rPropNode = rPropList as XMLNode;
					CDebugRule.Assert(rPropNode != null);

					// The TYPE attribute must match a MARKET_TYPE name exactly; otherwise
					// Enum.Parse throws and Load stops with an exception rather than returning
					// false.
					MARKET_TYPE idxGroup = (MARKET_TYPE)System.Enum.Parse(typeof(MARKET_TYPE), rPropNode[ "@TYPE" ] as string );
					
					CGoogleProduct rProductList = new CGoogleProduct();
					CDebugRule.Assert(rProductList != null);

					if( !ReadMarket( rPropNode["PRODUCT"] as XMLNodeList, rProductList ) )
						return CDebugRule.ErrorReturn( false );

					// 한번만 로딩해야한다면 반복로딩 이므로 에러리턴
					if( m_mapData.ContainsKey(idxGroup) )
						return CDebugRule.ErrorReturn( false );

					// A repeated market aborts Load with false, but markets stored before it stay
					// in the map.
					m_mapData.Add( idxGroup, rProductList );
				}
			}
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// Keys are MARKET_TYPE values boxed as objects, so the string is parsed as a MARKET_TYPE
		/// name before the lookup; an unknown name returns false.
		/// </summary>
		public bool LookupData( string strPID, ref CGoogleProduct rGoogleProduct )
		{
			// IsDefined with a string matches enum names only and is case-sensitive, so a numeric
			// string such as "1" is rejected here.
			if( !System.Enum.IsDefined( typeof(MARKET_TYPE), strPID ) )
				return false;

			MARKET_TYPE idxGroup = (MARKET_TYPE)System.Enum.Parse( typeof(MARKET_TYPE), strPID );

			// 해당 마켓 상품이 없으면 
			if( !m_mapData.ContainsKey( idxGroup ) )
				return false;

			rGoogleProduct = m_mapData[ idxGroup ] as CGoogleProduct;

			return true;
		}
		
		protected bool ReadMarket( XMLNodeList rNodeList, CGoogleProduct rGoogleProduct )
		{
			// attribute
			string strPID = null;
			uint nIndex = 0;

			foreach (object rNode in rNodeList)
			{
				XMLNode rSubNode = rNode as XMLNode;

				CDebugRule.Assert(rSubNode != null);
				strPID = rSubNode[ "@INDEX" ] as string;
				nIndex = System.Convert.ToUInt32(rSubNode[ "@ITEM" ]);
				rGoogleProduct.AddData( strPID, nIndex );
			}
			return true;
		}
	} // CGoogleProductTable

	//--------------------------------------------------------------------------------------------
	// CGoogleProductIterator Class Implementation
	//--------------------------------------------------------------------------------------------
	public class CGoogleProductIterator
	{
		// member variable
		private List<string> m_ltData = new List<string>();
		
		// member function
		public CGoogleProductIterator( Hashtable rData )
		{
			foreach( DictionaryEntry pair in rData )
				m_ltData.Add( pair.Key as string );
			
			// List.Sort uses the default string comparer, which is culture-sensitive, so the order
			// follows the current culture rather than raw character codes.
			m_ltData.Sort();
		}

		//---------------------------------------------------CGoogleProductIterator::DataList
		public List<string> DataList
		{
			// Returns the internal list itself, so changes a caller makes are also seen by Size.
			get { return m_ltData; }
		} // CGoogleProductIterator::DataList
		
		//-------------------------------------------------------CGoogleProductIterator::Size
		public int Size
		{
			get { return m_ltData.Count; }
		} // CGoogleProductIterator::Size
	} // CGoogleProductIterator
} // ION.Share
