/*
 * Loads per-area settings from an XML text file into CAreaData objects kept in a hashtable keyed
 * by area index. Load walks each AREA_DATA_TREE and its AREA nodes, fills a CAreaData from the
 * node's PROPERTY list through ReadData and stores it under the INDEX attribute, refusing repeated
 * indices. LookupData fetches one area, and Iterator takes a sorted snapshot of all area indices
 * through CAreaDataIterator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Engine;
using ION.Rule;


namespace ION.Share
{
    public class CAreaData
    {
        // Member variables
        private AREA_SORT_TYPE m_eSortType;
        /// <summary>
        /// Numeric settings start at 0 and player kill at false, which an area keeps for any
        /// property its PROPERTY list leaves out.
        /// </summary>
        private int            m_nCellSize = 0;
        private int            m_nAvatarCapcity = 0;
        private int            m_nSceneNumber = 0;
        private bool           m_bPlayerKill = false;
        private UInt32         m_idxPvpTargetUnit = 0;
        private int            m_nPvpTeamLimit = 0;

        // Constructor
        public CAreaData()
        {

        }


        // Property
        public UInt32 PvpTargetUnit
        {
            set { m_idxPvpTargetUnit = value; }
            get { return m_idxPvpTargetUnit; }
        }

        public int PvpTeamLimit
        {
            set { m_nPvpTeamLimit = value; }
            get { return m_nPvpTeamLimit; }
        }

        public AREA_SORT_TYPE SortType
        {
            set { m_eSortType = value; }
            get { return m_eSortType; }
        }

        public int CellSize
        {
            set { m_nCellSize = value; }
            get { return m_nCellSize; }
        }

        public int AvatarCapcity
        {
            set { m_nAvatarCapcity = value; }
            get { return m_nAvatarCapcity; }
        }

        public int SceneNumber
        {
            set { m_nSceneNumber = value; }
            get { return m_nSceneNumber; }
        }

        public bool IsPlayerKill
        {
            set { m_bPlayerKill = value; }
            get { return m_bPlayerKill; }
        }
    }

    public class CAreaDataTable : ITable
    {
        // Member variables
        private Hashtable m_mapData = new Hashtable();


        // Constructor
        public CAreaDataTable() {}


        // Function
        public CAreaDataIterator Iterator()
        {
            // Built from the keys present now; areas loaded afterwards do not appear in an
            // iterator made earlier.
            return new CAreaDataIterator(m_mapData);
        }

        public bool Load(string strFileName)
        {
            string strFile = CPathRule.ReadText(strFileName);

            XMLParser xmlParser = new XMLParser();
            CDebugRule.Assert(null != xmlParser);

            XMLNode xmlNode = xmlParser.Parse(strFile);
            XMLNode xmlRawNode = null;

            foreach (object xmlTreeNode in xmlNode["AREA_DATA_TREE"] as XMLNodeList)
            {
                xmlRawNode = xmlTreeNode as XMLNode;
                CDebugRule.Assert(null != xmlRawNode);

                // The AREA list is fetched before the loop, so reusing xmlRawNode inside does not
                // disturb the outer walk.
                foreach (object xmlTableNode in xmlRawNode["AREA"] as XMLNodeList)
                {
                    xmlRawNode = xmlTableNode as XMLNode;
                    CDebugRule.Assert(null != xmlRawNode);

                    // Stored as a boxed UInt32; LookupData's key and the unboxing in
                    // CAreaDataIterator both rely on that exact type.
                    UInt32 idxArea = System.Convert.ToUInt32(xmlRawNode["@INDEX"]);

                    CAreaData rAreaData = new CAreaData();
                    CDebugRule.Assert(null != rAreaData);

                    // A failed property read or a repeated index stops Load at once, and areas
                    // added before it stay in the table.
                    if( false == ReadData(xmlRawNode["PROPERTY"] as XMLNodeList, rAreaData)) 
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if(true == m_mapData.ContainsKey(idxArea))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxArea, rAreaData);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            // Writes nothing: it hands the file name and false to CDebugRule.ErrorReturn and
            // returns its result.
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(UInt32 idxArea, ref CAreaData rAreaData)
        {
            if(false == m_mapData.ContainsKey(idxArea))
            {
                return false;
            }

            // On a miss above, rAreaData is left as the caller passed it.
            rAreaData = m_mapData[idxArea] as CAreaData;
            return true;
        }

        // private
        protected bool ReadData(XMLNodeList rNodeList, CAreaData rAreaData)
        {
            XMLNode xmlNode = null;
            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach(object xmlProperty in rNodeList)
            {
                xmlNode = xmlProperty as XMLNode;
                CDebugRule.Assert(null != xmlNode);

                strName = xmlNode["@NAME"] as string;
                // A name that is no PROPERTY_TYPE member makes Enum.Parse throw, and nothing
                // catches it before Load's caller.
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_SORT_TYPE:
                        {
                            rAreaData.SortType = (AREA_SORT_TYPE)System.Enum.Parse(typeof(AREA_SORT_TYPE), xmlNode["@VALUE"] as string);
                            break;
                        }
                    // These three property types are accepted and skipped, so unlike an unhandled
                    // type they do not fail the read.
                    case PROPERTY_TYPE.PROP_EP: { break; }
                    case PROPERTY_TYPE.PROP_AREA: { break; }
                    case PROPERTY_TYPE.PROP_ITEM: { break; }
                    case PROPERTY_TYPE.PROP_AVATAR:
                        {
                            // Each setting reads its own attribute: CAPACITY, SIZE, VALUE, LIMIT
                            // or INDEX, not always VALUE.
                            rAreaData.AvatarCapcity = System.Convert.ToInt32(xmlNode["@CAPACITY"] as string);
                            break;
                        }
                    case PROPERTY_TYPE.PROP_CELL:
                        {
                            rAreaData.CellSize = System.Convert.ToInt32(xmlNode["@SIZE"] as string);
                            break;
                        }
                    case PROPERTY_TYPE.PROP_SCENE:
                        {
                            rAreaData.SceneNumber = System.Convert.ToInt32(xmlNode["@VALUE"] as string);
                            break;
                        }
                    case PROPERTY_TYPE.PROP_OPTION_PK:
                        {
                            // Any non-zero byte turns player kill on, e.g. "1" or "2" give true
                            // and "0" false; a value outside 0 to 255 makes Convert.ToByte throw.
                            byte pk = System.Convert.ToByte(xmlNode["@VALUE"] as string);
                            rAreaData.IsPlayerKill = (0 == pk)? false: true;
                            break; 
                        }
                    case PROPERTY_TYPE.PROP_OPTION_PVP_TEAM_LIMIT:
                        {
                            int limit = System.Convert.ToInt32(xmlNode["@LIMIT"] as string);
                            rAreaData.PvpTeamLimit = limit;
                            break;
                        }

                    case PROPERTY_TYPE.PROP_OPTION_PVP_TARGET_UNIT:
                        {
                            rAreaData.PvpTargetUnit = System.Convert.ToUInt32(xmlNode["@INDEX"] as string);
                            break;
                        }

                    // A property name that parses but has no case here ends ReadData by passing
                    // the name and false to CDebugRule.ErrorReturn.
                    default: { return CDebugRule.ErrorReturn(strName, false); }
                }
            }

            return true;
        }
    }

    public class CAreaDataIterator
    {
        // Member variables
        private List<UInt32> m_ltData = new List<UInt32>();


        // Constructor
        public CAreaDataIterator(Hashtable rData)
        {
            foreach (DictionaryEntry rEntry in rData)
            {
                // The cast unboxes, so every key must be a boxed UInt32 as Load stores them; any
                // other key type throws InvalidCastException.
                m_ltData.Add((UInt32)rEntry.Key);
            }
            // Sorting gives ascending index order, since the Hashtable's own enumeration order is
            // not fixed.
            m_ltData.Sort();
        }

        
        // Property
        public List<UInt32> DataList
        {
            // Returns the internal list, so edits through it change Size.
            get { return m_ltData; }
        }

        public int Size
        {
            get { return m_ltData.Count; }
        }
    }
}
