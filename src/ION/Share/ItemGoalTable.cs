/*
 * Loads item-related goal definitions from an XML tree and keeps them in seven Hashtables, one per
 * goal kind, each keyed by the goal's INDEX attribute. Load reads every GOAL under ITEM_GOAL_TREE
 * and picks the goal class and map from its TYPE attribute. It then hands the goal's PROPERTY rows
 * to the matching Read method, which fills the goal object from their attributes. Buy and sell
 * goals share CItemTradeGoal and readers of the same shape. Any rejected row stops Load with
 * false, leaving whatever was read before it in the maps, and the Lookup methods fetch one goal by
 * index.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	/// <summary>
	/// One gain goal: an item index with a level and a number, taken from the PROP_ITEM property.
	/// All three stay 0 when the GOAL has an empty PROPERTY list.
	/// </summary>
	public class CItemGainGoal
	{
		private uint	m_idxItem;
		private int		m_uLevel;
		private int		m_nNumber;

		public CItemGainGoal() { }

		public uint		ItemIndex {
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}
		public int Level {
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}
		public int Number {
			get { return m_nNumber; }
			set { m_nNumber = value; }
		}
	}

	/// <summary>
	/// Used for both buy and sell goals; which one an instance represents depends only on the map
	/// it is stored in.
	/// </summary>
	public class CItemTradeGoal
	{
		private uint	m_idxItem;
		private int		m_nNumber;

		public CItemTradeGoal() { }

		public uint		ItemIndex {
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}
		public int Number {
			get { return m_nNumber; }
			set { m_nNumber = value; }
		}
	}

	public class CItemLevelGoal
	{
		private uint	m_idxItem;
		private int		m_uLevel;

		public CItemLevelGoal() { }

		public uint		ItemIndex {
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}
		public int Level {
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}
	}

	/// <summary>
	/// Unlike the other goal kinds, this one names an equipment slot (EQUIP_TYPE parsed from the
	/// SLOT attribute) instead of an item index.
	/// </summary>
	public class CItemEnchantGoal
	{
		private EQUIP_TYPE	m_eSlotType;
		private int			m_nNumber;

		public CItemEnchantGoal() { }

		public EQUIP_TYPE SlotType {
			get { return m_eSlotType; }
			set { m_eSlotType = value; }
		}
		public int Number {
			get { return m_nNumber; }
			set { m_nNumber = value; }
		}
	}

	public class CItemEquipGoal
	{
		private uint	m_idxItem;

		public CItemEquipGoal() { }

		public uint		ItemIndex {
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}
	}

	public class CItemUnsealGoal
	{
		private uint	m_idxItem;
		private int		m_nNumber;

		public CItemUnsealGoal() { }

		public uint		ItemIndex {
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}
		public int Number {
			get { return m_nNumber; }
			set { m_nNumber = value; }
		}
	}






	public class CItemGoalTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint values, and Hashtable compares keys with Equals, so a lookup must
		/// pass a uint: an int with the same value would not match. Indexes only need to be unique
		/// within one map, so a gain goal and a buy goal may share an INDEX.
		/// </summary>
		Hashtable m_mapItemGain		= new Hashtable();
		Hashtable m_mapItemBuy		= new Hashtable();
		Hashtable m_mapItemSell		= new Hashtable();
		Hashtable m_mapItemLevel	= new Hashtable();
		Hashtable m_mapItemEnchant	= new Hashtable();
		Hashtable m_mapItemEquip	= new Hashtable();
		Hashtable m_mapItemUnseal	= new Hashtable();

		public CItemGoalTable()
		{

		}

		public bool	Load(string strFileName)
		{
			string strData = CPathRule.ReadText(strFileName);

			XMLParser		Parser = new XMLParser();
			CDebugRule.Assert(Parser != null);
			XMLNode RootNode		= Parser.Parse( strData );

			uint	idxValue;
			GOAL_TYPE eType;

			XMLNode node = null;
			// ITEM_GOAL_TREE must exist, and each GOAL must have a TYPE that Enum.Parse accepts.
			// Otherwise an exception is thrown instead of false being returned.
			foreach (XMLNode row in ( RootNode["ITEM_GOAL_TREE"] as XMLNodeList ) )
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				foreach (XMLNode row2 in ( node["GOAL"] as XMLNodeList ) )
				{
					// node is reused for the inner rows. The foreach over node["GOAL"] evaluated
					// its list once before looping, so overwriting node here does not disturb
					// either loop.
					node	= row2 as XMLNode;
					CDebugRule.Assert(node != null);

					// A missing INDEX converts to 0 rather than failing.
					idxValue	= Convert.ToUInt32( node["@INDEX"] );
					eType		= (GOAL_TYPE)Enum.Parse(typeof(GOAL_TYPE), node["@TYPE"] as string );
					// Every case follows the same order: build the goal, fill it from PROPERTY,
					// then reject a duplicate index. A duplicate is therefore detected only after
					// its properties parse without error.
					switch( eType ) {
					case GOAL_TYPE.GOAL_ITEM_GAIN:
						CItemGainGoal rItemGain = new CItemGainGoal();
						CDebugRule.Assert( rItemGain != null );
						// The PROPERTY list must be present: a GOAL without one reaches the reader
						// as null, and the reader's foreach throws.
						if( !ReadItemGainGoal( node["PROPERTY"] as XMLNodeList, rItemGain ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemGain.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemGain.Add( idxValue, rItemGain );
						break;
					case GOAL_TYPE.GOAL_ITEM_BUY:
						CItemTradeGoal rItemBuy = new CItemTradeGoal();
						CDebugRule.Assert( rItemBuy != null );
						if( !ReadItemBuyGoal( node["PROPERTY"] as XMLNodeList, rItemBuy ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemBuy.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemBuy.Add( idxValue, rItemBuy );
						break;
					case GOAL_TYPE.GOAL_ITEM_SELL:
						CItemTradeGoal rItemSell = new CItemTradeGoal();
						CDebugRule.Assert( rItemSell != null );
						if( !ReadItemSellGoal( node["PROPERTY"] as XMLNodeList, rItemSell ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemSell.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemSell.Add( idxValue, rItemSell );
						break;
					case GOAL_TYPE.GOAL_ITEM_LEVEL:
						CItemLevelGoal rItemLevel = new CItemLevelGoal();
						CDebugRule.Assert( rItemLevel != null );
						if( !ReadItemLevelGoal( node["PROPERTY"] as XMLNodeList, rItemLevel ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemLevel.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemLevel.Add( idxValue, rItemLevel );
						break;
					case GOAL_TYPE.GOAL_ITEM_ENCHANT:
						CItemEnchantGoal rItemEnchant = new CItemEnchantGoal();
						CDebugRule.Assert( rItemEnchant != null );
						if( !ReadItemEnchantGoal( node["PROPERTY"] as XMLNodeList, rItemEnchant ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemEnchant.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemEnchant.Add( idxValue, rItemEnchant );
						break;
					case GOAL_TYPE.GOAL_ITEM_EQUIP:
						CItemEquipGoal rItemEquip = new CItemEquipGoal();
						CDebugRule.Assert( rItemEquip != null );
						if( !ReadItemEquipGoal( node["PROPERTY"] as XMLNodeList, rItemEquip ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemEquip.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemEquip.Add( idxValue, rItemEquip );
						break;
					case GOAL_TYPE.GOAL_ITEM_UNSEAL:
						CItemUnsealGoal rItemUnseal = new CItemUnsealGoal();
						CDebugRule.Assert( rItemUnseal != null );
						if( !ReadItemUnsealGoal( node["PROPERTY"] as XMLNodeList, rItemUnseal ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						if( m_mapItemUnseal.ContainsKey( idxValue ) ) {
							return CDebugRule.ErrorReturn<bool>( false );
						}
						m_mapItemUnseal.Add( idxValue, rItemUnseal );
						break;
					// Reached by GOAL_TYPE values that parse but have no case here. The type name
					// is passed to ErrorReturn and Load stops.
					default:
						return CDebugRule.ErrorReturn<bool>( eType.ToString(), false );
					}
				}
			}

			return true;
		}

		public	bool	Save(string strFileName)
		{
			return CDebugRule.ErrorReturn<bool>( strFileName, false );
		}

		/// <summary>
		/// Each Lookup returns false on a miss and leaves the caller's reference untouched. On a
		/// hit it assigns the stored object, so edits through that reference change the table.
		/// </summary>
		public bool	LookupItemGain(	uint idxGoal, ref CItemGainGoal rItemGoal ) {
			if( !m_mapItemGain.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemGain[ idxGoal ] as CItemGainGoal;
			return true;
		}

		public bool	LookupItemBuy(	uint idxGoal, ref CItemTradeGoal rItemGoal ) {
			if( !m_mapItemBuy.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemBuy[ idxGoal ] as CItemTradeGoal;
			return true;
		}

		public bool	LookupItemSell(	uint idxGoal, ref CItemTradeGoal rItemGoal ) {
			if( !m_mapItemSell.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemSell[ idxGoal ] as CItemTradeGoal;
			return true;
		}

		public bool	LookupItemLevel(	uint idxGoal, ref CItemLevelGoal rItemGoal ) {
			if( !m_mapItemLevel.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemLevel[ idxGoal ] as CItemLevelGoal;
			return true;
		}

		public bool	LookupItemEnchant(	uint idxGoal, ref CItemEnchantGoal rItemGoal ) {
			if( !m_mapItemEnchant.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemEnchant[ idxGoal ] as CItemEnchantGoal;
			return true;
		}

		public bool	LookupItemEquip(	uint idxGoal, ref CItemEquipGoal rItemGoal ) {
			if( !m_mapItemEquip.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemEquip[ idxGoal ] as CItemEquipGoal;
			return true;
		}

		public bool	LookupItemUnseal(	uint idxGoal, ref CItemUnsealGoal rItemGoal ) {
			if( !m_mapItemUnseal.ContainsKey( idxGoal ) ) {
				return false;
			}
			rItemGoal = m_mapItemUnseal[ idxGoal ] as CItemUnsealGoal;
			return true;
		}

		/// <summary>
		/// Every PROPERTY row must be named PROP_ITEM. Rows are applied in order, so with several
		/// rows the last one's attributes win. An empty list leaves the goal at its defaults and
		/// still returns true.
		/// </summary>
		protected bool ReadItemGainGoal( XMLNodeList rNodeList, CItemGainGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch( eName ) {
				case PROPERTY_TYPE.PROP_ITEM:
					// Each attribute is read with as string, and Convert on a null string yields
					// 0, so a missing INDEX, LEVEL or NUMBER becomes 0. Non-numeric text throws
					// FormatException.
					rItemGoal.ItemIndex	= Convert.ToUInt32( node["@INDEX"] as string );
					rItemGoal.Level		= Convert.ToInt32(  node["@LEVEL"] as string );
					rItemGoal.Number	= Convert.ToInt32(  node["@NUMBER"] as string );
					break;
				default:
					// Any other property name stops the read, and Load then returns false without
					// storing the goal.
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}

		/// <summary>
		/// Same shape as ReadItemSellGoal: both fill only ItemIndex and Number, and neither reads a
		/// LEVEL attribute.
		/// </summary>
		protected bool ReadItemBuyGoal( XMLNodeList rNodeList, CItemTradeGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch( eName ) {
				case PROPERTY_TYPE.PROP_ITEM:
					rItemGoal.ItemIndex	= Convert.ToUInt32( node["@INDEX"] as string );
					rItemGoal.Number	= Convert.ToInt32(  node["@NUMBER"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}

		protected bool ReadItemSellGoal( XMLNodeList rNodeList, CItemTradeGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch( eName ) {
				case PROPERTY_TYPE.PROP_ITEM:
					rItemGoal.ItemIndex	= Convert.ToUInt32( node["@INDEX"] as string );
					rItemGoal.Number	= Convert.ToInt32(  node["@NUMBER"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}

		protected bool ReadItemLevelGoal( XMLNodeList rNodeList, CItemLevelGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch( eName ) {
				case PROPERTY_TYPE.PROP_ITEM:
					rItemGoal.ItemIndex	= Convert.ToUInt32( node["@INDEX"] as string );
					rItemGoal.Level		= Convert.ToInt32(  node["@LEVEL"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}

		protected bool ReadItemEnchantGoal( XMLNodeList rNodeList, CItemEnchantGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch (eName) {
				case PROPERTY_TYPE.PROP_ITEM:
					// Enum.Parse throws on a missing or unknown SLOT rather than returning false.
					rItemGoal.SlotType	= (EQUIP_TYPE)Enum.Parse(typeof(EQUIP_TYPE), node["@SLOT"] as string );
					rItemGoal.Number	= Convert.ToInt32(  node["@NUMBER"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}

		protected bool ReadItemEquipGoal( XMLNodeList rNodeList, CItemEquipGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch( eName ) {
				case PROPERTY_TYPE.PROP_ITEM:
					rItemGoal.ItemIndex	= Convert.ToUInt32( node["@INDEX"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}

		protected bool ReadItemUnsealGoal( XMLNodeList rNodeList, CItemUnsealGoal rItemGoal )
		{
			XMLNode node = null;

			string strName = string.Empty;
			PROPERTY_TYPE eName = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				strName			= node["@NAME"] as string;
				eName			= (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch( eName ) {
				case PROPERTY_TYPE.PROP_ITEM:
					rItemGoal.ItemIndex	= Convert.ToUInt32( node["@INDEX"] as string );
					rItemGoal.Number	= Convert.ToInt32( node["@NUMBER"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn<bool>( strName, false );
				}
			}

			return true;
		}
	}
}
