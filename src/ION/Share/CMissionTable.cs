/*
 * Loads mission definitions from XML into a hashtable keyed by each MISSION's INDEX, and exposes
 * them by index or as a sorted index list. Load creates one CMissionData per MISSION under
 * MISSION_DATA_TREE and lets ReadData fill the mission type, target type, clear reward and goal
 * indexes from its PROPERTY children. Iterator snapshots the loaded keys in ascending order
 * through CMissionDataIterator, so it reflects only what Load has already added. CMissionText is a
 * separate holder for names, descriptions, an icon index and other fields, none of which this file
 * fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ION.Rule;
using ION.Engine;

namespace ION.Share {

	public class CMissionData
	{
        private MISSION_TYPE m_eMissionType;
        private TARGET_TYPE m_eTargetType;
        /// <summary>
        /// Goal indexes are kept in PROPERTY document order, repeated indexes included.
        /// </summary>
        private List< uint > m_ltGoal = new List< uint >();
        private int  m_uGem;
        private int m_uGold;

	    public CMissionData()
	    {
	    }

        public MISSION_TYPE MissionType
        {
            get { return m_eMissionType; }
            set { m_eMissionType = value; }
        }
        public TARGET_TYPE TargetType
        {
            get { return m_eTargetType; }
            set { m_eTargetType = value; }
        }
        public int Gem
        {
            get { return m_uGem; }
            set { m_uGem = value; }
        }
        public int Gold
        {
            get { return  m_uGold; }
            set { m_uGold = value; }
        }

        /// <summary>
        /// This is true only when the clear reward includes at least one gem; gold alone does not
        /// count. Example: Gem 0 and Gold 500 give false.
        /// </summary>
        public bool IsEnableComplete
        {
            get { return (m_uGem > 0) ? true : false; }
        }

        public List< uint > GoalList
        {
            get { return m_ltGoal; }
            // The setter replaces the list object, so a list obtained earlier from GoalList no
            // longer reflects the mission.
            set { m_ltGoal = value; }
        }
    }

    public class CMissionDataTable:ITable    
    {
        private Hashtable m_mapData = new Hashtable();

        public CMissionDataTable()
	    {
	    }

        public CMissionDataIterator Iterator()
        {
            // Each call builds a new snapshot, so missions loaded afterwards do not appear in an
            // iterator that already exists.
            return new CMissionDataIterator(m_mapData);
        }

        public bool Load(string strFileName)
        {
            string tXML = CPathRule.ReadText(strFileName);

            XMLParser tParser = new XMLParser();            
            CDebugRule.Assert(tParser != null);

            XMLNode tRoot = tParser.Parse(tXML);
            XMLNode tNode = null;

            foreach (XMLNode n1 in (tRoot["MISSION_DATA_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                foreach (XMLNode n2 in (tNode["MISSION"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);

                    uint strIndex = Convert.ToUInt32(tNode["@INDEX"]);
                    CMissionData tMissionData = new CMissionData();
                    CDebugRule.Assert(tMissionData != null);

                    if (ReadData(tNode["PROPERTY"] as XMLNodeList, tMissionData) == false)  return CDebugRule.ErrorReturn<bool>(false);

                    // A repeated INDEX stops the load with false, but the missions read before it
                    // remain.
                    if (m_mapData.ContainsKey(strIndex) == true)  return CDebugRule.ErrorReturn<bool>(false);
                    m_mapData.Add(strIndex, tMissionData);                    
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        public bool LookupData(uint idxMission, ref CMissionData rMissionData)
        {
            if (m_mapData.ContainsKey(idxMission) == false)             return false;

            rMissionData = m_mapData[idxMission] as CMissionData;
            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CMissionData rMissionData)
        {
            XMLNode tNode = null;

            string strType = string.Empty;
            PROPERTY_TYPE type = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode n in rNodeList)
            {
                tNode = n as XMLNode;
                CDebugRule.Assert(tNode != null);

                strType = tNode["@NAME"] as string;
                type = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strType);

                switch (type)
                {                    
                    // TYPE is parsed against MISSION_TYPE here and against TARGET_TYPE on the next
                    // line; a name outside the enum throws.
                    case PROPERTY_TYPE.PROP_MISSION: rMissionData.MissionType = (MISSION_TYPE)Enum.Parse(typeof(MISSION_TYPE), tNode["@TYPE"] as string); break;
                    case PROPERTY_TYPE.PROP_TARGET: rMissionData.TargetType = (TARGET_TYPE)Enum.Parse(typeof(TARGET_TYPE), tNode["@TYPE"] as string); break;                    

                    // Gold and Gem are set together, and a second PROP_PRICE_CLEAR overwrites
                    // both.
                    case PROPERTY_TYPE.PROP_PRICE_CLEAR:
                        {
                            rMissionData.Gold = Convert.ToInt32(tNode["@GOLD"] as string);
                            rMissionData.Gem = Convert.ToInt32(tNode["@GEM"] as string);

                        } break;

                    case PROPERTY_TYPE.PROP_GOAL:
                        {
                            uint uIndex = Convert.ToUInt32(tNode["@INDEX"] as string);
                            // Each PROP_GOAL adds one entry, so a mission can have any number of
                            // goals.
                            rMissionData.GoalList.Add(uIndex);
                        } break;

                    default: return CDebugRule.ErrorReturn<bool>(strType, false);
                }
            }

            return true;
        }
    }

    public class CMissionDataIterator
    {
        private List< uint > m_ltData = new List< uint > ();
        /// <summary>
        /// SortedList copies the table and orders it by key; the keys are all uint, so they compare
        /// directly. Example: keys 30, 10 and 20 give a DataList of 10, 20, 30.
        /// </summary>
        public CMissionDataIterator( Hashtable rData)
        {
            SortedList srtData = new SortedList(rData);
            CDebugRule.Assert(srtData != null);

            foreach(DictionaryEntry entry in srtData)
            {
                // The unboxing cast requires every key to be a boxed uint, which is how the
                // mission table's Load stores them.
                m_ltData.Add(((uint)entry.Key));                
            }
        }

        public List< uint > DataList
        {
            get { return m_ltData; }
        }
        public int Size
        {
            get { return m_ltData.Count; }
        }

    }

    public class CMissionText
    {
        private string m_strName;//!< 이름(ex;모래무덤 건설하기)
        private string m_strDescription;
        private string m_strDescription2;
        public bool IsEvent;
        private uint m_iconIndex;
        private uint m_AvatarUpgradeSeries;
	    public CMissionText()
	    {
	    }
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }
        public string Description2
        {
            get { return m_strDescription2; }
            set { m_strDescription2 = value; }
        }
        public uint IconIndex
        {
            get { return m_iconIndex; }
            set { m_iconIndex = value; }
        }
        public uint AvatarUpgradeSeries
        {
            get { return m_AvatarUpgradeSeries; }
            set { m_AvatarUpgradeSeries = value; }
        }
    }
}
