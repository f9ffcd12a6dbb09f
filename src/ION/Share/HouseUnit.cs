/*
 * Loads a house item index and slot number for each level from an XML table and serves them by
 * level. Load reads each LEVEL under HOUSE_UNIT_TREE, and ReadData fills one CHouseUnit from its
 * PROPERTY children, which is stored under the level as an int key. LimitLevel is overwritten by
 * every LEVEL read, so after Load it holds the index of the last LEVEL in document order, which is
 * not necessarily the highest.
 */
using UnityEngine;
using System.Collections;
using System;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	//--------------------------------------------------------------------------------------------
	// CHouseUnit Class Implementation
	//--------------------------------------------------------------------------------------------
	public class CHouseUnit
	{
		// member variable
		private uint m_idxItem;
		private int m_nSlot;

		public CHouseUnit() { }
		
		//--------------------------------------------------------CHouseUnit::ItemIndex
		public uint ItemIndex
		{
			set { m_idxItem = value; }
			get { return m_idxItem; }
			
		} // CHouseUnit::ItemIndex
		
		//--------------------------------------------------------CHouseUnit::SlotNumber
		public int SlotNumber
		{
			set { m_nSlot = value; }
			get { return m_nSlot; }
			
		} // CHouseUnit::SlotNumber
		
	} // CHouseUnit
	
	//--------------------------------------------------------------------------------------------
	//CHouseUnitTable
	//--------------------------------------------------------------------------------------------
	public class CHouseUnitTable : ITable
	{
		private int m_uLimitLevel;
		/// <summary>
		/// Keys are boxed ints, and Hashtable equality on boxed values also compares their type, so
		/// a boxed uint 3 would not find the int key 3; LookupData takes an int, which matches.
		/// </summary>
		private Hashtable	m_mapData = new Hashtable();

		public CHouseUnitTable() { }
		
		//--------------------------------------------------------CHouseUnitTable::LimitLevel
		public int LimitLevel
		{
			set { m_uLimitLevel = value; }
			get { return m_uLimitLevel; }
			
		} // CHouseUnitTable::LimitLevel		
		
		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			
			XMLParser rXMLParser = new XMLParser();
			CDebugRule.Assert(rXMLParser != null);
			
			XMLNode rRootNode = rXMLParser.Parse(strText);
			XMLNode rNode = null;
			XMLNode rLevelNode = null;
			
			foreach (object Root in rRootNode["HOUSE_UNIT_TREE"] as XMLNodeList)
			{
				rNode = Root as XMLNode;
				CDebugRule.Assert(rNode != null);
				
				foreach (object rLevelList in rNode["LEVEL"] as XMLNodeList)
				{
					rLevelNode = rLevelList as XMLNode;
					CDebugRule.Assert(rLevelNode != null);
					
					// This field doubles as the map key for the current level, so if this LEVEL
					// later fails, LimitLevel is still left at its index.
					m_uLimitLevel = Convert.ToInt32(rLevelNode["@INDEX"]);
					
					CHouseUnit rHouseUnit = new CHouseUnit();
					CDebugRule.Assert(rHouseUnit != null);
					
					if( !ReadData( rLevelNode["PROPERTY"] as XMLNodeList, rHouseUnit ) )
						return  CDebugRule.ErrorReturn( false );
					
					// 한번만 로딩해야한다면 반복로딩 이므로 에러리턴
					if( m_mapData.ContainsKey(m_uLimitLevel) )
						return CDebugRule.ErrorReturn( false );
					
					// Entries added before a failing LEVEL remain in the map.
					m_mapData.Add( m_uLimitLevel, rHouseUnit );	
				}
			}
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// Returns false on a miss and leaves rHouseUnit unchanged.
		/// </summary>
		public bool LookupData( int uLevel, ref CHouseUnit rHouseUnit )
		{
			// 해당 레벨별 집속성이 없으면 ..
			if( !m_mapData.ContainsKey( uLevel ) )
				return false;

			rHouseUnit = m_mapData[ uLevel ] as CHouseUnit;

			return true;
		}
		
		protected bool ReadData( XMLNodeList rNodeList, CHouseUnit rHouseUnit )
		{
			// attribute
			XMLNode rSubNode = null;
			
			// attribute
			string strNodeName = string.Empty;
			PROPERTY_TYPE eNodeName = PROPERTY_TYPE.PROP_UNKNOWN;
			
			foreach( object rProperty in rNodeList )
			{
				rSubNode = rProperty as XMLNode;
				CDebugRule.Assert(rSubNode != null);
				
				strNodeName = rSubNode[ "@NAME" ] as string ;
				eNodeName = ( PROPERTY_TYPE ) System.Enum.Parse(
					typeof( PROPERTY_TYPE ), strNodeName );
				switch( eNodeName )
				{
				case PROPERTY_TYPE.PROP_ITEM:
					rHouseUnit.ItemIndex = Convert.ToUInt32( rSubNode["@INDEX"] as string );
					break;
				case PROPERTY_TYPE.PROP_SLOT:
					rHouseUnit.SlotNumber = Convert.ToInt32( rSubNode["@NUMBER"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn( strNodeName, false );
				}
			}
			return true;
		}
	} // CHouseUnitTable
} // ION.Share
