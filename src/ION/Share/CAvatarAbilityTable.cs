/*
 * Reads base avatar ability values from an XML file into a table keyed by each ABILITY node's
 * INDEX. Load walks AVATAR_ABILITY_TREE and its ABILITY nodes. For each one, ReadData fills a new
 * CAvatarAbility from the FACTOR children, then Load rejects a repeated index and stores the
 * entry. ReadData maps each FACTOR NAME to a FACTOR_TYPE member and writes its VALUE into the
 * matching field, as a float for fCOS, fCDS, fCAS and fCAD and as an int for the rest. LookupData
 * reads what Load stored, so Load must run first.
 */
using System;
using System.Collections;

namespace ION.Share {
	/*파일명 : CAvatarAbilityTable.cs
	 * 파일내용 : 이 클래스는 캐릭터 기본 능력치를 나타낸 AVATAR_ABILITY_TABLE.xml을 읽어들이기 위해서 
	 *			작성한 클래스이다.
	 */
	public class CAvatarAbility
	{
		/// <summary>
		/// Every field starts at 0 and keeps that value when its FACTOR is not listed for an
		/// ability.
		/// </summary>
		public int nCAP;	/*Base AP*/
		public int nCMP;	/*Base MP*/
		public int nCDP;	/*Base DP*/
		public int nCH;	/*Base HP*/
		public int nCAR;	/*Base AR*/
		public int nCER;	/*Base ER*/
		public int nCCR;	/*Base CR*/
		public float fCOS;	/*Base Offense Speed*/
		public float fCDS;	/*Base Defense Speed*/
		public float fCAS;	/*Base Attack Speed*/
		public float fCAD;	/*Base Attack Distance*/
		public int nLRP;	/*Level Rewards Point*/
		public int nCP;	/*Class Point*/
		public int nCPF;	/*Point per FATE*/
		public int nCCC;	/*Cash Cost Change*/
		public int nCCD;	/*Cash Cost Detect*/
	};


	/*클래스명 : CAvatarAbilityTable
	 * 기능 : 이 클래스는 캐릭터의 기본 능력치를 나타낸 AVATAR_ABILITY_TABLE.xml을 읽어들인다.
	 */ 
	public class CAvatarAbilityTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint values, so a lookup must pass a uint index to find an entry.
		/// </summary>
		private Hashtable 		m_mapData =  new Hashtable();


		/*생성자*/
		public CAvatarAbilityTable()
		{
		}

		/*파일 입력 메소드*/
		public bool Load(string strFileName)
		{
			string strText = ION.Rule.CPathRule.ReadText(strFileName);
			ION.Engine.XMLParser rParser = new ION.Engine.XMLParser();

			ION.Rule.CDebugRule.Assert(rParser != null);

			ION.Engine.XMLNode rEntryNode = rParser.Parse(strText);
			ION.Engine.XMLNode rNode = null;

			foreach (ION.Engine.XMLNode rDataNode in rEntryNode["AVATAR_ABILITY_TREE"] as ION.Engine.XMLNodeList)
			{
				rNode = rDataNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rParser != null);

				foreach (ION.Engine.XMLNode rIndexNode in rNode["ABILITY"] as ION.Engine.XMLNodeList)
				{
					// rNode now moves to each ABILITY node; the ABILITY list was already taken
					// from the tree node, so the outer loop is unaffected.
					rNode = rIndexNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNode != null);

					// A missing INDEX becomes 0; a non-numeric or negative one throws instead of
					// returning false.
					uint idxAbility = Convert.ToUInt32(rNode["@INDEX"]);

					CAvatarAbility rAvatarAbility = new CAvatarAbility();
					ION.Rule.CDebugRule.Assert(rAvatarAbility != null);

					// Abilities stored before a failing one stay in the map when Load returns
					// early.
					if(ReadData(rNode["FACTOR"] as ION.Engine.XMLNodeList, rAvatarAbility) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					if(m_mapData.ContainsKey(idxAbility) == true)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					m_mapData.Add(idxAbility, rAvatarAbility);

				}
			}

			return true;
		}

		public bool LookupData(uint idxAbility, ref CAvatarAbility rAvatarAbility)
		{
			// On a miss the ref argument is left untouched.
			if(m_mapData.ContainsKey(idxAbility) == false)
				return false;

			// The stored instance itself is handed out, so changes a caller makes to it show up in
			// later lookups.
			rAvatarAbility = m_mapData[idxAbility] as CAvatarAbility;

			return true;
		}

		/*파일 저장 메소드*/
		public bool Save(string strFileName)
		{
			return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
		}

		/*데이터 읽기 메소드*/
		protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CAvatarAbility rAvatarAbility)
		{
			ION.Engine.XMLNode rNode = null;

			string strFactorType = string.Empty;
			ION.Rule.FACTOR_TYPE eFactorType = ION.Rule.FACTOR_TYPE.FT_UNKNOWN;

			foreach(ION.Engine.XMLNode rDataNode in rNodeList)
			{
				rNode = rDataNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNode != null);

				strFactorType = rNode["@NAME"] as string;

				// An absent NAME, or one that is no FACTOR_TYPE member, makes Enum.Parse throw; a
				// member without a case here, such as FT_UNKNOWN, falls to default and fails the
				// read.
				eFactorType = (ION.Rule.FACTOR_TYPE)System.Enum.Parse(typeof(ION.Rule.FACTOR_TYPE), strFactorType);
				switch(eFactorType)
				{
					case ION.Rule.FACTOR_TYPE.FT_CAP:
						// A missing VALUE converts to 0, and a factor repeated within one ABILITY
						// keeps its last value.
						rAvatarAbility.nCAP = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CMP:
						rAvatarAbility.nCMP = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CDP:
						rAvatarAbility.nCDP = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CH:
						rAvatarAbility.nCH = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CAR:
						rAvatarAbility.nCAR = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CER:
						rAvatarAbility.nCER = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CCR:
						rAvatarAbility.nCCR = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_COS:
						// Convert.ToSingle is given the invariant culture, so a decimal such as 1.5
						// parses the same where the comma is the decimal separator.
						rAvatarAbility.fCOS = Convert.ToSingle(rNode["@VALUE"]as string, System.Globalization.CultureInfo.InvariantCulture);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CDS:
						rAvatarAbility.fCDS = Convert.ToSingle(rNode["@VALUE"]as string, System.Globalization.CultureInfo.InvariantCulture);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CAS:
						rAvatarAbility.fCAS = Convert.ToSingle(rNode["@VALUE"]as string, System.Globalization.CultureInfo.InvariantCulture);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CAD:
						rAvatarAbility.fCAD = Convert.ToSingle(rNode["@VALUE"]as string, System.Globalization.CultureInfo.InvariantCulture);
						break;

					case ION.Rule.FACTOR_TYPE.FT_LRP:
						rAvatarAbility.nLRP = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CP:
						rAvatarAbility.nCP = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CPF:
						rAvatarAbility.nCPF = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CCC:
						rAvatarAbility.nCCC = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

					case ION.Rule.FACTOR_TYPE.FT_CCD:
						rAvatarAbility.nCCD = Convert.ToInt32(rNode["@VALUE"]as string);
						break;

                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strFactorType, false);
				}
			}

			return true;
		}
	}
}
