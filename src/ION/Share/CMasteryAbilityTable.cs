/*
 * Loads mastery ability definitions from an XML text file into a hashtable keyed by each ABILITY
 * node's INDEX attribute, and returns them by that index. Load walks every MASTERY_ABILITY_TREE
 * node and every ABILITY child inside it. For each ability it builds one CMasteryAbility and
 * passes the ABILITY node's FACTOR children to ReadData, which sets one float field per factor
 * name. Load is the only place entries are added, so LookupData finds nothing until Load has run.
 * A failed Load keeps every entry that was added before the failure.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CMasteryAbilityTable : ITable
    {
        // member data
        private Hashtable m_mapData = new Hashtable();

        // constructor
        public CMasteryAbilityTable()
        {
        }

        // method
        public bool Load(string strFileName)
        {
            string strText = CPathRule.ReadText(strFileName);
            XMLParser xmlParser = new XMLParser();
            CDebugRule.Assert(null != xmlParser);

            XMLNode xmlRoot = xmlParser.Parse(strText);
            XMLNode xmlNode = null;
            foreach (Object obj in (XMLNodeList)xmlRoot["MASTERY_ABILITY_TREE"])
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                // The ABILITY list is taken from xmlNode once, before this loop starts, so
                // reassigning xmlNode to each child below changes neither this list nor the outer
                // loop.
                foreach (Object obj1 in (XMLNodeList)xmlNode["ABILITY"])
                {
                    xmlNode = (XMLNode)obj1;
                    CDebugRule.Assert(null != xmlNode);

                    // Convert.ToUInt32 on a string value parses with the current culture, and a
                    // null value converts to 0. A negative or non-numeric INDEX throws instead of
                    // making Load return false.
                    UInt32 idxAbility = Convert.ToUInt32(xmlNode["@INDEX"]);

                    CMasteryAbility rMasteryAbility = new CMasteryAbility();
                    CDebugRule.Assert(null != rMasteryAbility);

                    // Factors are parsed before the duplicate check, so a repeated index is still
                    // fully parsed first, and any factor error ends the whole Load.
                    if (false == this.ReadData((XMLNodeList)xmlNode["FACTOR"], rMasteryAbility))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // A second use of an index stops loading, but the abilities added before it
                    // stay in the map.
                    if (m_mapData.ContainsKey(idxAbility))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxAbility, rMasteryAbility);
                }
            }

            return true;
        }
        /// <summary>
        /// Writes nothing; the call goes straight to CDebugRule.ErrorReturn with the file name and
        /// false.
        /// </summary>
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// For an unknown index this returns false and leaves rMasteryAbility as passed. Otherwise
        /// it hands back the stored instance itself, so changes made through it are seen by every
        /// later lookup.
        /// </summary>
        public bool LookupData(UInt32 idxAbility, ref CMasteryAbility rMasteryAbility)
        {
            if (false == m_mapData.ContainsKey(idxAbility))
            {
                return false;
            }

            rMasteryAbility = m_mapData[idxAbility] as CMasteryAbility;
            return true;
        }

        /// <summary>
        /// Applies each FACTOR node in document order, reading NAME as a FACTOR_TYPE member and
        /// VALUE as a float. Factors that are absent keep their constructed values, and a factor
        /// given twice keeps its last value.
        /// </summary>
        protected bool ReadData(XMLNodeList rNodeList, CMasteryAbility rMasteryAbility)
        {
            XMLNode xmlNode = null;
            String strName = String.Empty;
            FACTOR_TYPE eFactType = FACTOR_TYPE.FT_UNKNOWN;

            foreach (Object obj in rNodeList)
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                strName = xmlNode["@NAME"] as String;
                // Enum.Parse throws for a null NAME or a name that is not a FACTOR_TYPE member.
                // Only names that parse can reach the default branch.
                eFactType = (FACTOR_TYPE)Enum.Parse(typeof(FACTOR_TYPE), strName);
                switch (eFactType)
                {
                    case FACTOR_TYPE.FT_APM:	// attack power modify
                        // InvariantCulture fixes '.' as the decimal separator, so VALUE="1.25"
                        // gives 1.25f on any machine locale; every case below parses the same way.
                        rMasteryAbility.fAPM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_MPM:	// magic power modify
                        rMasteryAbility.fMPM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_DPM:	// defense power modify
                        rMasteryAbility.fDPM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_HM:	// health modify
                        rMasteryAbility.fHM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_ARM:	// attack resist modify
                        rMasteryAbility.fARM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_ERM:	// evade resist modify
                        rMasteryAbility.fERM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_CRM:	// critical resist modify
                        rMasteryAbility.fCRM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_BSM:	// block success modify
                        rMasteryAbility.fBSM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_IRM:	// immune resist modify
                        rMasteryAbility.fIRM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_FRM:	// fixable resist modify
                        rMasteryAbility.fFRM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_MRM:	// magic resist modify
                        rMasteryAbility.fMRM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_BM:	// block modify
                        rMasteryAbility.fBM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_SDM:	// shield defense modify
                        rMasteryAbility.fSDM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_OSM:	// offensive skill modify
                        rMasteryAbility.fOSM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_ASM:	// assistant skill modify
                        rMasteryAbility.fASM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_CSM:	// combat skill modify
                        rMasteryAbility.fCSM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_XPM:	// xp modify
                        rMasteryAbility.fXPM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case FACTOR_TYPE.FT_GPM:	// gold point modify
                        rMasteryAbility.fGPM = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    // Reached by a valid FACTOR_TYPE name that has no case above, such as
                    // FT_UNKNOWN. The name goes into the error report and the ability is rejected.
                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                } // switch
            } // foreach

            return true;
        }
    }
} // namespace ION
