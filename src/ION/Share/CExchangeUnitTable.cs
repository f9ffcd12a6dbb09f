/*
 * Builds a three-level lookup for exchange units from XML: equipment slot (EQUIP_TYPE), then grade
 * (GRADE_TYPE), then a uint step. Each step ends at a CExchangeUnit holding a work index and a
 * list of item bundles. Load creates one CExchangeUnitEquip per EQUIP node, ReadGrade fills it
 * with one CExchangeUnitGrade per distinct grade, and ReadData fills each step's unit from its
 * PROPERTY nodes. The four-argument LookupData walks the same three levels and returns false at
 * the first level with no entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class CExchangeUnit
    {
        private uint m_idxWork;
        private List<CItemBundle> m_ltItem = new List<CItemBundle>();

        public CExchangeUnit ()
        {
        }

        public uint WorkIndex
        {
            get { return m_idxWork; }
            set { m_idxWork = value; }
        }

        /// <summary>
        /// Returns the stored list itself, so items a caller adds or removes change the unit held
        /// in the table.
        /// </summary>
        public List<CItemBundle> ItemList
        {
            get { return m_ltItem; }
        }
    }

    public class CExchangeUnitGrade
    {
        private Hashtable m_mapData = new Hashtable();

        public CExchangeUnitGrade ()
        {
        }

        /// <summary>
        /// Each step can be added once per grade. A second add with the same step returns false and
        /// keeps the first unit.
        /// </summary>
        public bool AddData(uint idxStep, CExchangeUnit rExchangeUnit)
        {
            if (m_mapData.ContainsKey(idxStep))
            {
                return false;
            }

            m_mapData.Add(idxStep, rExchangeUnit);

            return true;
        }

        public bool LookupData(uint idxStep, ref CExchangeUnit rExchangeUnit)
        {
            if (!m_mapData.ContainsKey(idxStep))
            {
                return false;
            }

            rExchangeUnit = (CExchangeUnit)m_mapData[idxStep];

            return true;
        }
    }

    public class CExchangeUnitEquip
    {
        private Hashtable m_mapData = new Hashtable();

        public CExchangeUnitEquip ()
        {
        }

        public bool AddData(GRADE_TYPE eGradeType, CExchangeUnitGrade rUnitGrade)
        {
            if (m_mapData.ContainsKey(eGradeType))
            {
                return false;
            }

            m_mapData.Add(eGradeType, rUnitGrade);

            return true;
        }

        public bool LookupData(GRADE_TYPE eGradeType, ref CExchangeUnitGrade rUnitGrade)
        {
            if (!m_mapData.ContainsKey(eGradeType))
            {
                return false;
            }

            rUnitGrade = (CExchangeUnitGrade)m_mapData[eGradeType];

            return true;
        }
    }

    public class CExchangeUnitTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();

        public CExchangeUnitTable()
        {
        }

        /// <summary>
        /// Load never clears m_mapData, so loading the same file twice fails at the first slot that
        /// is already present.
        /// </summary>
        public bool Load(string strFileName)
        {
            string strBuffer = CPathRule.ReadText(strFileName);

            XMLParser rParser = new ION.Engine.XMLParser();
            CDebugRule.Assert(rParser != null);

            XMLNode rNode = rParser.Parse(strBuffer);
            XMLNode rNodeWork = null;
            foreach (object lstNode in rNode["EXCHANGE_UNIT_TREE"] as XMLNodeList)
            {
                rNodeWork = lstNode as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                foreach (object lstNodeEquip in rNodeWork["EQUIP"] as XMLNodeList)
                {
                    rNodeWork = lstNodeEquip as XMLNode;
                    CDebugRule.Assert(rNodeWork != null);

                    /*common property*/
                    EQUIP_TYPE eSlotType = (EQUIP_TYPE)System.Enum.Parse(typeof(EQUIP_TYPE), rNodeWork["@TYPE"] as string);

                    CExchangeUnitEquip rUnitEquip = new CExchangeUnitEquip();
                    CDebugRule.Assert(rUnitEquip != null);
                    // The whole EQUIP node, with all its grades and steps, is read before the slot
                    // is checked for a duplicate, so a repeated slot fails only after its contents
                    // have parsed.
                    if (!ReadGrade(rNodeWork["GRADE"] as XMLNodeList, rUnitEquip))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    if (this.m_mapData.ContainsKey(eSlotType))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    this.m_mapData.Add(eSlotType, rUnitEquip);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        public bool LookupData(EQUIP_TYPE eSlotType, ref CExchangeUnitEquip rUnitEquip)
        {
            if (!m_mapData.ContainsKey(eSlotType))
            {
                return false;
            }

            rUnitEquip = m_mapData[eSlotType] as CExchangeUnitEquip;

            return true;
        }

        /// <summary>
        /// Example: slot S, grade G, step 2 succeeds only if Load saw an EQUIP with TYPE S holding
        /// a GRADE with TYPE G and STEP 2. On any miss, rExchangeUnit keeps the value the caller
        /// passed in.
        /// </summary>
        public bool LookupData(EQUIP_TYPE eSlotType, GRADE_TYPE eGradeType, uint idxStep, ref CExchangeUnit rExchangeUnit)
        {
            CExchangeUnitEquip rUnitEquip = null;
            if (!LookupData(eSlotType, ref rUnitEquip))
            {
                return false;
            }

            CExchangeUnitGrade rUnitGrade = null;
            if (!rUnitEquip.LookupData(eGradeType, ref rUnitGrade))
            {
                return false;
            }

            if (!rUnitGrade.LookupData(idxStep, ref rExchangeUnit))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each GRADE node names one grade and one step, so several GRADE nodes with the same TYPE
        /// share one CExchangeUnitGrade. Example: TYPE G STEP 1 followed by TYPE G STEP 2 gives one
        /// grade holding steps 1 and 2. A second TYPE G STEP 1 makes AddData return false, which
        /// ends the load.
        /// </summary>
        protected bool ReadGrade(XMLNodeList rNodeList, CExchangeUnitEquip rUnitEquip)
        {
            XMLNode rNodeWork = null;
            foreach (object lstGrade in rNodeList)
            {
                rNodeWork = lstGrade as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                GRADE_TYPE eGradeType = (GRADE_TYPE)System.Enum.Parse(typeof(GRADE_TYPE), rNodeWork["@TYPE"] as string);
                uint idxStep = System.Convert.ToUInt32(rNodeWork["@STEP"]);

                CExchangeUnitGrade rUnitGrade = null;
                if (!rUnitEquip.LookupData(eGradeType, ref rUnitGrade))
                {
                    rUnitGrade = new CExchangeUnitGrade();
                    CDebugRule.Assert(rUnitGrade != null);

                    if (!rUnitEquip.AddData(eGradeType, rUnitGrade))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                }

                CExchangeUnit rExchangeUnit = new CExchangeUnit();
                CDebugRule.Assert(rExchangeUnit != null);

                if (!ReadData(rNodeWork["PROPERTY"] as XMLNodeList, rExchangeUnit))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }

                if (!rUnitGrade.AddData(idxStep, rExchangeUnit))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
            }

            return true;
        }

        /// <summary>
        /// This reader catches ArgumentNullException and ArgumentException, which Enum.Parse raises
        /// for a missing or unknown NAME, and turns them into a false return carrying the parameter
        /// name. Convert errors such as FormatException or OverflowException are not caught and
        /// still propagate.
        /// </summary>
        protected bool ReadData(XMLNodeList rNodeList, CExchangeUnit rExchangeUnit)
        {
            string strName = string.Empty;

            try
            {
                XMLNode rNodeWork = null;
                PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

                foreach (object lstProperty in rNodeList)
                {
                    rNodeWork = lstProperty as XMLNode;
                    CDebugRule.Assert(rNodeWork != null);

                    strName = rNodeWork["@NAME"] as string;
                    eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                    switch (eType)
                    {
                        case PROPERTY_TYPE.PROP_WORK:
                            // A later PROP_WORK overwrites an earlier one. If no PROP_WORK is
                            // present, WorkIndex stays 0.
                            rExchangeUnit.WorkIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                            break;

                        case PROPERTY_TYPE.PROP_ITEM:
                            {
                                uint uIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);

                                // Each PROP_ITEM adds a new CItemBundle built from its INDEX and
                                // 1, appended in document order. The same INDEX listed twice gives
                                // two separate bundles.
                                CItemBundle rItemBundle = new CItemBundle(uIndex, 1);
                                CDebugRule.Assert(rItemBundle != null);
                                rExchangeUnit.ItemList.Add(rItemBundle);
                            }
                            break;

                        default:
                            return CDebugRule.ErrorReturn<bool>(strName, false);
                    }
                }
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException derives from ArgumentException, so the compiler requires
                // its handler to come before the more general one.
                return CDebugRule.ErrorReturn<bool>(e.ParamName, false);
            }
            catch (ArgumentException e)
            {
                return CDebugRule.ErrorReturn<bool>(e.ParamName, false);
            }

            return true;
        }
    }
}
