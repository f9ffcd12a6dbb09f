/*
 * Loads material item definitions from XML into a hashtable keyed by each ITEM node's INDEX, then
 * returns them by index through LookupData. Each ITEM's PROPERTY children, read by ReadData, set
 * the material type and an enchant level range on one CMaterialItem.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CMaterialItemTable : ITable
    {
        // member data
        private Hashtable m_mapData = new Hashtable();

        // constructor
        public CMaterialItemTable()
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
            foreach (Object obj in (XMLNodeList)xmlRoot["MATERIAL_ITEM_TREE"])
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                foreach (Object obj1 in (XMLNodeList)xmlNode["ITEM"])
                {
                    xmlNode = (XMLNode)obj1;
                    CDebugRule.Assert(null != xmlNode);

                    UInt32 idxKind = Convert.ToUInt32(xmlNode["@INDEX"]);

                    CMaterialItem rMaterialItem = new CMaterialItem();
                    CDebugRule.Assert(null != rMaterialItem);

                    // Any property error rejects the rest of the file, and items loaded before it
                    // stay in the map.
                    if (false == this.ReadData((XMLNodeList)xmlNode["PROPERTY"], rMaterialItem))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (m_mapData.ContainsKey(idxKind))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxKind, rMaterialItem);
                }
            }

            return true;
        }
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// Only a found index overwrites rMaterialItem, so the caller must check the result before
        /// using the reference.
        /// </summary>
        public bool LookupData(UInt32 idxItem, ref CMaterialItem rMaterialItem)
        {
            if (false == m_mapData.ContainsKey(idxItem))
            {
                return false;
            }

            rMaterialItem = m_mapData[idxItem] as CMaterialItem;
            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CMaterialItem rMaterialItem)
        {
            XMLNode xmlNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE e_prop = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (Object obj in rNodeList)
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                strName = xmlNode["@NAME"] as String;
                e_prop = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
                switch (e_prop)
                {
                    case PROPERTY_TYPE.PROP_MATERIAL:
                        // TYPE must be a MATERIAL_TYPE member name, or a numeric string, which
                        // Enum.Parse also accepts. Anything else throws rather than returning
                        // false.
                        rMaterialItem.MaterialType = (MATERIAL_TYPE)Enum.Parse(typeof(MATERIAL_TYPE), (String)xmlNode["@TYPE"]);
                        break;

                    case PROPERTY_TYPE.PROP_ENCHANT:
                        // MIN and MAX both come from the same PROPERTY node and are stored as
                        // read; for example, MIN="3" MAX="7" gives the range 3 to 7.
                        rMaterialItem.MinLevel = Convert.ToInt32((String)xmlNode["@MIN"]);
                        rMaterialItem.MaxLevel = Convert.ToInt32((String)xmlNode["@MAX"]);
                        break;

                    // Group properties are accepted and ignored: they set no field and do not fail
                    // the load.
                    case PROPERTY_TYPE.PROP_GROUP:
                        break;

                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                } // switch
            } // foreach

            return true;
        }
    }
} // namespace ION
