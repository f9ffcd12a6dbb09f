/*
 * Holds per-ability stat factors read from XML and keyed by ability index. Load walks each
 * EQUIPMENT_ABILITY_TREE node and its ABILITY children. ReadData fills one CEquipmentAbility from
 * the FACTOR children, matching each NAME to a FACTOR_TYPE member and storing its VALUE in the
 * field with the same suffix. Factors not listed for an ability stay at zero, and LookupData
 * returns the stored object by index once Load has run.
 */
using System;
using System.Collections;
using System.Globalization;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CEquipmentAbility
	{
		/// <summary>
		/// There are twenty public factor fields, seventeen integer and three float. Each is set by
		/// exactly one FT_ case in ReadData, so a new factor needs both a field and a matching
		/// case.
		/// </summary>
		public int nKAP;
		public int nKMP;
		public int nKDP;
		public int nKH;
		public int nKAR;
		public int nKER;
		public int nKCR;
		public int nKIR;
		public int nKFR;
		public int nKMR;
		public int nKB;
		public int nKSD;
		public float fKOS;
		public float fKDS;
		public float fKAS;
		public int nKLP;
		public int nKP;
		public int nKPF;
		public int nKCC;
		public int nKCD;
		// Constructor
		public CEquipmentAbility()
		{
		}
	}

	public class CEquipmentAbilityTable : ITable
	{
		/// <summary>
		/// Maps a boxed uint ability index to its CEquipmentAbility; entries are only ever read
		/// back by key.
		/// </summary>
		private Hashtable m_mapData = new Hashtable();
		// Constructor
		public CEquipmentAbilityTable()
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
			foreach(XMLNode rChangeNode in rNode["EQUIPMENT_ABILITY_TREE"] as XMLNodeList)
			{
				rDataNode = rChangeNode as XMLNode;
				CDebugRule.Assert(rDataNode != null);
				foreach(XMLNode rTypeNode in rDataNode["ABILITY"] as XMLNodeList)
				{
					rDataNode = rTypeNode as XMLNode;
					CDebugRule.Assert(rDataNode != null);
					// Example: an ABILITY with INDEX "12" becomes key 12; a second ABILITY with
					// INDEX "12" makes Load return the error result at the duplicate check below.
					uint idxAbility = Convert.ToUInt32(rDataNode["@INDEX"]);
					CEquipmentAbility rEquipmentAbility = new CEquipmentAbility();
					CDebugRule.Assert(rEquipmentAbility != null);
					if(ReadData(rDataNode["FACTOR"] as XMLNodeList, rEquipmentAbility) == false)
						return CDebugRule.ErrorReturn(false);
					if(m_mapData.ContainsKey(idxAbility) == true)
						return CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxAbility, rEquipmentAbility);
				}
			}
			return true;
		}
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}
		/// <summary>
		/// Returns false without touching the ref argument when the index was never loaded;
		/// otherwise it returns the shared stored instance.
		/// </summary>
		public bool LookupData(uint idxAbility, ref CEquipmentAbility rEquipmentAbility)
		{
			if(m_mapData.ContainsKey(idxAbility) == false)
				return false;
			rEquipmentAbility = m_mapData[idxAbility] as CEquipmentAbility;
			return true;
		}
		// Implementation
		protected bool ReadData(XMLNodeList rNodeList, CEquipmentAbility rEquipmentAbility)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			FACTOR_TYPE eFactorType = FACTOR_TYPE.FT_UNKNOWN;
			foreach(XMLNode rFactorNode in rNodeList)
			{
				rNode = rFactorNode as XMLNode;
				CDebugRule.Assert(rNode != null);
				strName = rNode["@NAME"] as string;
				// An unknown factor name throws from Enum.Parse rather than reaching the default
				// branch. Enum.Parse also accepts a numeric string and maps it by value.
				eFactorType = (FACTOR_TYPE)Enum.Parse(typeof(FACTOR_TYPE), strName);
				switch(eFactorType)
				{
				// If the attribute lookup yields no string, the as cast gives null, which
				// Convert.ToInt32 turns into 0 instead of failing.
				case FACTOR_TYPE.FT_KAP:	rEquipmentAbility.nKAP = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KMP:	rEquipmentAbility.nKMP = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KDP:	rEquipmentAbility.nKDP = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KH:		rEquipmentAbility.nKH  = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KAR:	rEquipmentAbility.nKAR = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KER:	rEquipmentAbility.nKER = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KCR:	rEquipmentAbility.nKCR = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KIR:	rEquipmentAbility.nKIR = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KFR:	rEquipmentAbility.nKFR = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KMR:	rEquipmentAbility.nKMR = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KB:		rEquipmentAbility.nKB  = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KSD:	rEquipmentAbility.nKSD = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				// Convert.ToSingle parses with the invariant culture, so the decimal separator
				// accepted does not depend on the device locale.
				case FACTOR_TYPE.FT_KOS:	rEquipmentAbility.fKOS = Convert.ToSingle(rNode["@VALUE"] as string, CultureInfo.InvariantCulture);	break;
				case FACTOR_TYPE.FT_KDS:	rEquipmentAbility.fKDS = Convert.ToSingle(rNode["@VALUE"] as string, CultureInfo.InvariantCulture);	break;
				case FACTOR_TYPE.FT_KAS:	rEquipmentAbility.fKAS = Convert.ToSingle(rNode["@VALUE"] as string, CultureInfo.InvariantCulture);	break;
				case FACTOR_TYPE.FT_KLP:	rEquipmentAbility.nKLP = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KP:		rEquipmentAbility.nKP  = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KPF:	rEquipmentAbility.nKPF = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KCC:	rEquipmentAbility.nKCC = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				case FACTOR_TYPE.FT_KCD:	rEquipmentAbility.nKCD = Convert.ToInt32(rNode["@VALUE"] as string);	break;
				// Reached only for a FACTOR_TYPE member with no case above; it stops ReadData at
				// that factor, so Load returns the error result.
				default:					return CDebugRule.ErrorReturn(strName, false);
				}
			}
			return true;
		}
	}
}
