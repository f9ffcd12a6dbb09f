/*
 * Loads shop stock from XML into three levels: CShopDataTable maps each CATEGORY_TYPE to a
 * CShopData, which maps each TAB_TYPE to a CShopTab holding CShopItem entries. Load parses
 * SHOP_DATA_TREE and CATEGORY nodes, and ReadTab builds one CShopTab per TAB node and adds it
 * through CShopData.AddData. ReadData turns each ITEM node into a CShopItem. CShopTabIterator
 * gives callers a flat item list for one tab or for all tabs of a category, and IsExistItem uses
 * it to search every category for an item index.
 */
using System.Collections;
using System;

namespace ION.Share
{
	#region CShopItem
	
	public class CShopItem
	{
		// Member
		uint						m_idxIcon_Tag;
		uint						m_idxIcon_Mark;
		uint						m_idxItem;
		int							m_nNumber;
		ION.Rule.MONEY_TYPE 		m_eMoneyType;
		
		#region Method
		
		/// <summary>
		/// The icon indexes start at 0; Load sets them afterwards from the optional TAG and MARK
		/// attributes.
		/// </summary>
		public CShopItem( uint idxItem, ION.Rule.MONEY_TYPE eMoneyType, int nNumber )
		{
			m_idxItem = idxItem;
			m_nNumber = nNumber;
			m_eMoneyType = eMoneyType;
			
			m_idxIcon_Tag = 0;
			m_idxIcon_Mark = 0;
		}
		
		#endregion
		#region Property
		
		public uint ItemIndex
		{
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}
		
		public int Number
		{
			get { return m_nNumber; }
			set { m_nNumber = value; }
		}
		
		public uint SaleMarkIcon
		{
			get { return m_idxIcon_Mark; }
			set { m_idxIcon_Mark = value; }
		}
		
		public uint TagMarkIcon
		{
			get { return m_idxIcon_Tag; }
			set { m_idxIcon_Tag = value; }
		}
		
		public ION.Rule.MONEY_TYPE MoneyType
		{
			get { return m_eMoneyType; }
			set { m_eMoneyType = value; }
		}
		
		#endregion
	}
	
	#endregion
	
	#region CShopTab
	
	public class CShopTab
	{
		// Member
		private System.Collections.Generic.List<CShopItem>	m_ltItem;
		
		public CShopTab()
		{
			m_ltItem = new System.Collections.Generic.List<CShopItem>();
		}
		
		public System.Collections.Generic.List<CShopItem> ItemList
		{
			get { return m_ltItem; }
		}
	}
	
	#endregion
	
	#region CShopData
	
	public class CShopData
	{
		// Member
		private Hashtable m_mapData;
		/// <summary>
		/// Records tab types in the order AddData accepted them, which can differ from the sorted
		/// order used by the all-tabs iterator.
		/// </summary>
		private ArrayList m_keys;
		
		public CShopData()
		{
			m_mapData = new Hashtable();
			m_keys = new ArrayList();
		}
		
		#region property
		
		/// <summary>
		/// Returns the internal list itself; it stays in step with the map only while changes go
		/// through AddData.
		/// </summary>
		public ArrayList TabTypes
		{
			get { return m_keys; }
		}
		
		#endregion
		#region method
		
		public CShopTabIterator Iterator()
		{
			return new CShopTabIterator( m_mapData );
		}
		
		public CShopTabIterator Iterator( ION.Rule.TAB_TYPE eTabType )
		{
			return new CShopTabIterator( m_mapData, eTabType );
		}
		
		/// <summary>
		/// A tab type already present is rejected and neither the map nor the key list is touched,
		/// so the two stay in step.
		/// </summary>
		public bool AddData( ION.Rule.TAB_TYPE eTabType, CShopTab rShopTab )
		{
			// Check Shop Tab Type
			if(m_mapData.ContainsKey(eTabType))
				return ION.Rule.CDebugRule.ErrorReturn(false);
			// Add ShopTab To Map
			m_mapData.Add(eTabType, rShopTab);
			m_keys.Add(eTabType);
			return true;
		}
		
		public bool LookupData( ION.Rule.TAB_TYPE eTabType, ref CShopTab rShopTab )
		{
			// Check Tab Type
			if(!m_mapData.ContainsKey(eTabType))
				return false;
			// Lookup Shop Tab Type
			rShopTab = m_mapData[eTabType] as CShopTab;
			return true;
		}
		
		#endregion
	}
	
	#endregion
	
	#region CShopDataTable
	
	public class CShopDataTable : ITable
	{
		// Member
		private Hashtable m_mapData = new Hashtable();
		
		#region method
		
		public bool Load( string strFileName )
		{
			string strBuf = ION.Rule.CPathRule.ReadText( strFileName );
			// Create Parser
			ION.Engine.XMLParser xmlParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(xmlParser != null);
			// Paring
			ION.Engine.XMLNode	rNodeTree = xmlParser.Parse(strBuf);
			ION.Engine.XMLNode	rNodeIter = null;
			// Find SHOP_DATA_TREE Node
			foreach(object objShopTree in rNodeTree["SHOP_DATA_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objShopTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find CATEGORY Node
				foreach(object objCategory in (rNodeIter["CATEGORY"] as ION.Engine.XMLNodeList))
				{
					rNodeIter = objCategory as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					
					// Get Category Type
					ION.Rule.CATEGORY_TYPE eCType = (ION.Rule.CATEGORY_TYPE)System.Enum.Parse(typeof(ION.Rule.CATEGORY_TYPE), rNodeIter["@TYPE"] as string);
					
					// Create ShopData
					CShopData rShopData = new CShopData();
					ION.Rule.CDebugRule.Assert(rShopData != null);
					// Read ShopData
					if(!ReadTab( rNodeIter["TAB"] as ION.Engine.XMLNodeList, rShopData ))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Add ShopData To Map
					if(m_mapData.ContainsKey(eCType))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// A category is stored only after all its tabs read cleanly and its type is
					// new; categories stored earlier remain if a later one fails.
					m_mapData.Add(eCType, rShopData);
				}
			}
			
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}
		
		public bool LookupData( ION.Rule.CATEGORY_TYPE eCategoryType, ref CShopData rShopData )
		{
			if(!m_mapData.ContainsKey(eCategoryType))
				return false;
			rShopData = m_mapData[eCategoryType] as CShopData;
			return true;
		}
		
		protected bool ReadTab( ION.Engine.XMLNodeList rNodeList, CShopData rShopData )
		{
			// A CATEGORY with no TAB children yields an empty CShopData and still counts as
			// success.
			if(null != rNodeList)
			{
				ION.Engine.XMLNode rNodeIter = null;
				foreach(object objTab in rNodeList)
				{
					// Get Tab List
					rNodeIter = objTab as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					// Each TAB's TYPE must name a TAB_TYPE member; a second TAB with the same type
					// in one category makes AddData fail and stops the load.
					ION.Rule.TAB_TYPE eTabType = (ION.Rule.TAB_TYPE)System.Enum.Parse(typeof(ION.Rule.TAB_TYPE), rNodeIter["@TYPE"] as string);
					// Create ShopTab
					CShopTab rShopTab = new CShopTab();
					ION.Rule.CDebugRule.Assert(rShopTab != null);
					// Read ShopTab
					if(!ReadData( rNodeIter["ITEM"] as ION.Engine.XMLNodeList, eTabType, rShopTab ))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Add ShopTab
					if(!rShopData.AddData(eTabType, rShopTab))
						return ION.Rule.CDebugRule.ErrorReturn(false);
				}
			}
			return true;
		}
		
		protected bool ReadData( ION.Engine.XMLNodeList rNodeList, ION.Rule.TAB_TYPE eTabType, CShopTab rShopTab )
		{
			ION.Engine.XMLNode rNodeIter = null;
			
			foreach(object objItem in rNodeList)
			{
				rNodeIter = objItem as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				// Get Value
				uint idxItem = System.Convert.ToUInt32(rNodeIter["@INDEX"] as string);
				// INDEX, SALE and NUMBER are read from every ITEM. SALE must name a MONEY_TYPE
				// member, while a missing INDEX or NUMBER converts to 0.
				ION.Rule.MONEY_TYPE eSaleType = (ION.Rule.MONEY_TYPE)System.Enum.Parse(typeof(ION.Rule.MONEY_TYPE), rNodeIter["@SALE"] as string);
				int nNumber = System.Convert.ToInt32(rNodeIter["@NUMBER"] as string);
				
				// Node Tag
				uint idxIcon_Tag = (!rNodeIter.Contains("@TAG")) ? 0 : System.Convert.ToUInt32(rNodeIter["@TAG"] as string);
				// Node Mark
				uint idxIcon_Mark = (!rNodeIter.Contains("@MARK")) ? 0 : System.Convert.ToUInt32(rNodeIter["@MARK"] as string);
				
				// Add ShopData
				CShopItem rData = new CShopItem( idxItem, eSaleType, nNumber );
				// TAG and MARK are optional: an ITEM with MARK="5" and no TAG ends with
				// SaleMarkIcon 5 and TagMarkIcon 0.
				rData.SaleMarkIcon = idxIcon_Mark;
				rData.TagMarkIcon = idxIcon_Tag;
				// Items keep file order within the tab.
				rShopTab.ItemList.Add( rData );
			}
			
			return true;
		}
		
		#endregion
		#region Method
		
		/// <summary>
		/// Scans categories in hash order and returns true at the first tab list holding a matching
		/// ItemIndex; an empty table returns false.
		/// </summary>
		public bool IsExistItem( uint idxItem )
		{
			foreach( CShopData rShopData in m_mapData.Values )
			{
				CShopTabIterator iterTab = rShopData.Iterator();
				if(null != iterTab.ItemList.Find(delegate(CShopItem rShopItem){ return rShopItem.ItemIndex == idxItem; }) )
				{
					return true;	
				}
			}
			return false;
		}
		
		#endregion
	}
	
	#endregion
	
	#region CShopTabIterator
	
	public class CShopTabIterator
	{
		// Member
		private System.Collections.Generic.List<CShopItem> m_ltData = new System.Collections.Generic.List<CShopItem>();
		
		public CShopTabIterator( Hashtable rData )
		{
			// SortedList orders the tabs by their TAB_TYPE keys, that is by the enum's underlying
			// values, so items from lower-valued tab types come first whatever the insertion
			// order.
			System.Collections.SortedList rSortList = new System.Collections.SortedList(rData);
			ION.Rule.CDebugRule.Assert(rSortList != null);
			CShopTab rShopTab = null;
			foreach( System.Collections.DictionaryEntry rEntry in rSortList )
			{
				rShopTab = rEntry.Value as CShopTab;
				ION.Rule.CDebugRule.Assert(rShopTab != null);
				// The list holds the same CShopItem objects as the tabs, so changing an item
				// obtained through the iterator changes the table's data.
				m_ltData.AddRange(rShopTab.ItemList);
			}
		}
		
		public CShopTabIterator( Hashtable rData, ION.Rule.TAB_TYPE eTabType )
		{
			CShopTab rShopTab = (CShopTab)rData[eTabType];
			// Only the named tab's items are copied, in their stored order.
			foreach(CShopItem rShopItem in rShopTab.ItemList)
			{
				m_ltData.Add(rShopItem);
			}
		}
		
		public System.Collections.Generic.List<CShopItem> ItemList
		{
			get { return m_ltData; }
		}
		
		public int Size
		{
			get { return m_ltData.Count; }
		}
	}
	#endregion
}
