/*
 * Loads slot items from XML, storing each under its item index in a map and also appending that
 * index to a list in file order. Load walks SLOT_ITEM_TREE and each ITEM, and fills a CSlotItem
 * through ReadData. It rejects repeated indices and then adds to both collections, so the map and
 * the list stay in step. LookupData answers by index, and SlotItemList exposes the ordered
 * indices.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CSlotItemTable : ITable
	{
		///
		///	Constructor and Destructor
		///
		public CSlotItemTable() {}

		///
		///	Public Function of Interface
		///
		public ArrayList SlotItemList
		{
			// Returns the list instance itself, so changes a caller makes are seen by the table.
			get { return m_itemList; }
		}

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;

			foreach (object rObj in rRoot["SLOT_ITEM_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["ITEM"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxItem = Convert.ToUInt32(rNode["@INDEX"]);

					CSlotItem rSlotItem = new CSlotItem();
					CDebugRule.Assert(rSlotItem != null);

					if(!this.ReadData(rNode["PROPERTY"] as XMLNodeList, rSlotItem))
						return CDebugRule.ErrorReturn(false);

					if(m_mapData.ContainsKey(idxItem))
						return CDebugRule.ErrorReturn(false);

					m_mapData.Add(idxItem, rSlotItem);
                    // The list is appended only after the map accepted the index, so each index
                    // appears once, in file order.
                    m_itemList.Add(idxItem);
				}
			}
            
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(UInt32 idxItem, ref CSlotItem rSlotItem)
		{
			if(!m_mapData.ContainsKey(idxItem))
				return false;
        
			rSlotItem = m_mapData[idxItem] as CSlotItem;
			return true;
		}

		#region Read Function

		protected bool ReadData(XMLNodeList rNodeList, CSlotItem rSlotItem)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(object rObject in rNodeList)
            {
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				strName = rNode["@NAME"] as string;
				ePropType = (PROPERTY_TYPE) Enum.Parse(typeof(PROPERTY_TYPE), strName);
		
				switch(ePropType)
				{
					case PROPERTY_TYPE.PROP_MONEY:
						// MONEY_TYPE is parsed by name from the TYPE attribute; an unknown name
						// throws instead of making ReadData return false.
						rSlotItem.MoneyType = (MONEY_TYPE) Enum.Parse(typeof(MONEY_TYPE), rNode["@TYPE"] as string);
						break;

					case PROPERTY_TYPE.PROP_AVATAR:
						rSlotItem.Capacity = Convert.ToInt32(rNode["@CAPACITY"] as string);
						break;

					default:
						return CDebugRule.ErrorReturn(strName, false);
				}
			}

			return true;
		}

		#endregion

		///
		///	Data Members
		///
		private Hashtable m_mapData = new Hashtable();
        private ArrayList m_itemList = new ArrayList(); 
	}
}
