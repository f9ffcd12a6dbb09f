/*
 * Loads mission rewards from XML into a hashtable keyed by each MISSION node's INDEX, and exposes
 * both lookup and the links between missions. A reward's MissionIndex, set by a PROP_MISSION
 * property, names another mission. Iterator hands this same map to CMissionLinkIterator, which
 * follows those indices until one is 0. A reward without PROP_MISSION keeps MissionIndex at 0 and
 * so ends a chain.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CMissionRewardTable : ITable
    {
        // member data
        Hashtable m_mapData = new Hashtable();

        // constructor
        public CMissionRewardTable()
        {
        }

        // method
        public CMissionLinkIterator Iterator(UInt32 idxMission)
        {
            // A new iterator is built on each call from the map as it stands at that moment;
            // called before Load, it yields an empty list because no start index is present.
            return new CMissionLinkIterator(m_mapData, idxMission);
        }

        public bool Load(string strFileName)
        {
            string strText = CPathRule.ReadText(strFileName);
            XMLParser xmlParser = new XMLParser();
            CDebugRule.Assert(null != xmlParser);

            XMLNode xmlRoot = xmlParser.Parse(strText);
            XMLNode xmlNode = null;
            foreach (Object obj in (XMLNodeList)xmlRoot["MISSION_REWARD_TREE"])
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                foreach (Object obj1 in (XMLNodeList)xmlNode["MISSION"])
                {
                    xmlNode = (XMLNode)obj1;
                    CDebugRule.Assert(null != xmlNode);

                    UInt32 idxMission = Convert.ToUInt32(xmlNode["@INDEX"]);

                    CMissionReward rMissionReward = new CMissionReward();
                    CDebugRule.Assert(null != rMissionReward);

                    if (false == this.ReadData((XMLNodeList)xmlNode["PROPERTY"], rMissionReward))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (m_mapData.ContainsKey(idxMission))
                    {
                        // The duplicate report carries the repeated index, e.g. "idxMission :
                        // 42", followed by the failed return; missions added earlier stay in the
                        // map.
                        return CDebugRule.ErrorReturn("idxMission :  " + idxMission, false);
                    }

                    m_mapData.Add(idxMission, rMissionReward);
                } // foreach
            } // foreach

            return true;
        }
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// A miss returns false and leaves rRewardData as passed; a hit returns the shared stored
        /// instance.
        /// </summary>
        public bool LookupData(UInt32 idxMission, ref CMissionReward rRewardData)
        {
            if (false == m_mapData.ContainsKey(idxMission))
            {
                return false;
            }

            rRewardData = m_mapData[idxMission] as CMissionReward;
            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CMissionReward rMissionReward)
        {
            XMLNode xmlNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE eProp = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (Object obj in rNodeList)
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                strName = xmlNode["@NAME"] as String;
                eProp = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
                switch (eProp)
                {
                    // This INDEX is the linked mission that CMissionLinkIterator follows, not the
                    // reward's own key, which comes from the MISSION node.
                    case PROPERTY_TYPE.PROP_MISSION:
                        rMissionReward.MissionIndex = Convert.ToUInt32((String)xmlNode["@INDEX"]);
                        break;

                    case PROPERTY_TYPE.PROP_XP:
                        rMissionReward.Xp = Convert.ToInt32((String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_EP:
                        rMissionReward.Ep = Convert.ToInt32((String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_MONEY:
                        // A single MONEY property sets both gold and gem. Either attribute
                        // converts to 0 when its value is null.
                        rMissionReward.Gold = Convert.ToInt32((String)xmlNode["@GOLD"]);
                        rMissionReward.Gem = Convert.ToInt32((String)xmlNode["@GEM"]);
                        break;

                    // Each ITEM property appends one CItemBundle, so several items build up in
                    // document order instead of replacing each other.
                    case PROPERTY_TYPE.PROP_ITEM:
                        {
                            UInt32 idxItem = Convert.ToUInt32((String)xmlNode["@INDEX"]);
                            int uLevel = Convert.ToInt32((String)xmlNode["@LEVEL"]);
                            int uNumber = Convert.ToInt32((String)xmlNode["@NUMBER"]);

                            CItemBundle rMissionItem = new CItemBundle(idxItem, uLevel, uNumber);
                            CDebugRule.Assert(null != rMissionItem);

                            rMissionReward.ItemList.Add(rMissionItem);
                        }
                        break;

                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                } // switch
            } // foreach

            return true;
        }
    }
} // namespace ION
