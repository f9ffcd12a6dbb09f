/*
 * Loads per-item equipment data (figure, series, step and union indexes; slot, use, apply and
 * grade types; a level limit and an enchant revision) from EQUIPMENT_ITEM_TREE / ITEM / PROPERTY
 * nodes into a table keyed by item index. ReadData maps each PROPERTY NAME to one setter. The
 * attribute it reads depends on the property: INDEX for the four indexes and the level, TYPE for
 * the slot, VALUE for the other enum types and REVISION for the enchant. LookupData returns the
 * shared instance once Load has filled the table.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CEquipmentItem
	{
		private uint m_idxFigure;
		private uint m_idxSeries;
		private uint m_idxStep;
		private uint m_idxUnion;

		/// <summary>
		/// Enum fields not named in the data keep the default value 0 of their enum type.
		/// </summary>
		private EQUIP_TYPE m_eSlotType;
		private USE_TYPE m_eUseType;
		private APPLY_TYPE m_eApplyType;
		private GRADE_TYPE m_eGradeType;

		/// <summary>
		/// Exposed as LimitLevel and filled from the INDEX attribute of PROP_LEVEL.
		/// </summary>
		private int m_uLevel;
		private int m_nEnchantRevision;
		// Constructor
		public CEquipmentItem()
		{
		}
		// Property
		public uint FigureIndex
		{
			get { return m_idxFigure; }
			set { m_idxFigure = value; }
		}
		public uint SeriesIndex
		{
			get { return m_idxSeries; }
			set { m_idxSeries = value; }
		}
		public uint StepIndex
		{
			get { return m_idxStep; }
			set { m_idxStep = value; }
		}
		public uint UnionIndex
		{
			get { return m_idxUnion; }
			set { m_idxUnion = value; }
		}
		public EQUIP_TYPE SlotType
		{
			get { return m_eSlotType; }
			set { m_eSlotType = value; }
		}
		public USE_TYPE UseType
		{
			get { return m_eUseType; }
			set { m_eUseType = value; }
		}
		public APPLY_TYPE ApplyType
		{
			get { return m_eApplyType; }
			set { m_eApplyType = value; }
		}
		public GRADE_TYPE GradeType
		{
			get { return m_eGradeType; }
			set { m_eGradeType = value; }
		}
		public int LimitLevel
		{
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}
		public int EnchantRevision
		{
			get { return m_nEnchantRevision; }
			set { m_nEnchantRevision = value; }
		}
	}
	
	public class CEquipmentItemTable : ITable
	{
		private Hashtable m_mapData = new Hashtable();
		// Constructor
		public CEquipmentItemTable()
		{
		}
		// Interface
		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);
			XMLNode rNode = rParser.Parse(strText);
			XMLNode rDataNode = null;
			foreach(XMLNode rChangeNode in rNode["EQUIPMENT_ITEM_TREE"] as XMLNodeList)
			{
				rDataNode = rChangeNode as XMLNode;
				CDebugRule.Assert(rDataNode != null);
				foreach(XMLNode rTypeNode in rDataNode["ITEM"] as XMLNodeList)
				{
					rDataNode = rTypeNode as XMLNode;
					CDebugRule.Assert(rDataNode != null);
					uint idxItem = Convert.ToUInt32(rDataNode["@INDEX"]);
					CEquipmentItem rEquipmentItem = new CEquipmentItem();
					CDebugRule.Assert(rEquipmentItem != null);
					if(ReadData(rDataNode["PROPERTY"] as XMLNodeList, rEquipmentItem) == false)
						return CDebugRule.ErrorReturn(false);
					// m_mapData is never cleared, so loading a file a second time with the same
					// ITEM indexes stops at the first one as a duplicate.
					if(m_mapData.ContainsKey(idxItem) == true)
						return CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxItem, rEquipmentItem);
				}
			}
			return true;
		}
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}
		public bool LookupData(uint idxItem, ref CEquipmentItem rEquipmentItem)
		{
			if(m_mapData.ContainsKey(idxItem) == false)
				return false;
			rEquipmentItem = m_mapData[idxItem] as CEquipmentItem;
			return true;
		}
		// Implementation
		protected bool ReadData(XMLNodeList rNodeList, CEquipmentItem rEquipmentItem)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(XMLNode rPropertyNode in rNodeList)
			{
				rNode = rPropertyNode as XMLNode;
				CDebugRule.Assert(rNode != null);
				strName = rNode["@NAME"] as string;
				ePropertyType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch(ePropertyType)
				{
				case PROPERTY_TYPE.PROP_FIGURE:
					rEquipmentItem.FigureIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
					break;
				case PROPERTY_TYPE.PROP_SERIES:
					rEquipmentItem.SeriesIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
					break;
				case PROPERTY_TYPE.PROP_STEP:
					// Convert.ToByte limits the step to 0–255: "7" becomes 7 and is widened to
					// uint, while "300" throws OverflowException.
					rEquipmentItem.StepIndex = Convert.ToByte(rNode["@INDEX"] as string);
					break;
				case PROPERTY_TYPE.PROP_UNION:
					rEquipmentItem.UnionIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
					break;
				case PROPERTY_TYPE.PROP_SLOT:
					// Enum.Parse is case-sensitive here, so TYPE must match an EQUIP_TYPE member
					// name exactly or be its numeric value.
					rEquipmentItem.SlotType = (EQUIP_TYPE)Enum.Parse(typeof(EQUIP_TYPE), rNode["@TYPE"] as string);
					break;
				case PROPERTY_TYPE.PROP_USE_TYPE:
					rEquipmentItem.UseType = (USE_TYPE)Enum.Parse(typeof(USE_TYPE), rNode["@VALUE"] as string);
					break;
				case PROPERTY_TYPE.PROP_APPLY_TYPE:
					rEquipmentItem.ApplyType = (APPLY_TYPE)Enum.Parse(typeof(APPLY_TYPE), rNode["@VALUE"] as string);
					break;
				case PROPERTY_TYPE.PROP_GRADE_TYPE:
					rEquipmentItem.GradeType = (GRADE_TYPE)Enum.Parse(typeof(GRADE_TYPE), rNode["@VALUE"] as string);
					break;
				case PROPERTY_TYPE.PROP_LEVEL:
					rEquipmentItem.LimitLevel = Convert.ToInt32(rNode["@INDEX"] as string);
					break;
				case PROPERTY_TYPE.PROP_ENCHANT:
					rEquipmentItem.EnchantRevision = Convert.ToInt32(rNode["@REVISION"] as string);
					break;
				// Hit only by PROPERTY_TYPE members with no case here, for example ones used by
				// other tables such as PROP_XP.
				default:	return CDebugRule.ErrorReturn(strName, false);
				}
			}
			return true;
		}
	}
}
