/*
 * Loads unit goal definitions from an XML file into three lookup maps, one per goal kind, and
 * serves them by goal index. Load walks every UNIT_GOAL_TREE node and each GOAL beneath it. It
 * parses the TYPE attribute to pick the kind, fills a fresh goal object from the GOAL's PROPERTY
 * children through the matching Read method, and stores it under the INDEX attribute. Only Load
 * fills the maps, so the Lookup methods find nothing until Load has run, and Save writes nothing.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

using ION.Share;

namespace ION.Share
{
    ////////////////////////////////////////////////////////////////////////////
    // UnitGoalTable.cs
    //!***************************************************************************
    //! @date    2013/03/12 15:30
    //!***************************************************************************
    public class CUnitGoalTable : ITable
    {
        /// <summary>
        /// Holds GOAL_UNIT_SETUP goals keyed by boxed uint index. Each kind has its own map, so the
        /// same index may appear once in each of the three maps without clashing.
        /// </summary>
        private Hashtable m_mapUnitSetup = new Hashtable(); // <uint idxGoal, UNIT_SETUP_GOAL>
        /// <summary>
        /// Holds GOAL_UNIT_UPGRADE goals, keyed by uint index, with CUnitUpgradeGoal values.
        /// </summary>
        private Hashtable m_mapUnitUpgrade = new Hashtable();
        /// <summary>
        /// Holds GOAL_UNIT_GAIN goals, keyed by uint index, with CUnitGainGoal values.
        /// </summary>
        private Hashtable m_mapUnitGain = new Hashtable();
        
        //! @desc 생성자
        //=======================================================================
        public CUnitGoalTable()
        {
            
        }
        //! @desc Load
        //=======================================================================
        public bool Load(string strFileName)
        {
            // Load returns true only after every GOAL has been stored. On any failure the maps
            // keep the goals already added earlier in the same call.
            string strXmlData = CPathRule.ReadText(strFileName);
            
            XMLParser parser = new XMLParser();
            CDebugRule.Assert(parser != null);
            
            XMLNode rMainNode = parser.Parse(strXmlData);
            
            XMLNode rNode = null;
            
            // The GOAL list is taken from the tree node before the inner loop begins, so reusing
            // rNode for each goal below does not change which goals are visited.
            foreach( XMLNode rUnitGoalTableNode in rMainNode["UNIT_GOAL_TREE"] as XMLNodeList )
            {
                rNode = rUnitGoalTableNode;
                CDebugRule.Assert(rNode != null);
                                
                foreach( XMLNode rGoalNode in rNode["GOAL"] as XMLNodeList )
                {
                    rNode = rGoalNode;
                    CDebugRule.Assert(rNode != null);
                    
                    // The index comes from the INDEX attribute. Text that is not a valid unsigned
                    // number makes Convert throw rather than making Load return false.
                    uint idxGoal = Convert.ToUInt32( rNode["@INDEX"] );
                    // Enum.Parse throws for a TYPE name that is not a GOAL_TYPE member. A name
                    // that parses but has no case below reaches the default branch and fails Load.
                    GOAL_TYPE eGoalType = (GOAL_TYPE)Enum.Parse( typeof(GOAL_TYPE), rNode["@TYPE"] as string );
                    switch( eGoalType )
                    {
                    case GOAL_TYPE.GOAL_UNIT_SETUP:
                        {
                            // UnitSetupGoal
                            CUnitSetupGoal rUnitSetupGoal = new CUnitSetupGoal();
                            CDebugRule.Assert(rUnitSetupGoal != null);
                            
                            // The goal's properties are read and checked before the duplicate
                            // test, so a bad property fails Load even when the index is also a
                            // duplicate.
                            if( ! ReadUnitSetupGoal(rNode["PROPERTY"] as XMLNodeList, rUnitSetupGoal) )
                                return CDebugRule.ErrorReturn(false);
                            
                            // A second GOAL with the same index and type stops Load with a
                            // failure, instead of letting Hashtable.Add throw.
                            if( m_mapUnitSetup.ContainsKey(idxGoal) )
                                return CDebugRule.ErrorReturn(false);
                            
                            m_mapUnitSetup.Add(idxGoal, rUnitSetupGoal);
                        }
                        break;

                    case GOAL_TYPE.GOAL_UNIT_UPGRADE:
                        {
                            // UnitUpgradeGoal
                            CUnitUpgradeGoal rUnitUpgradeGoal = new CUnitUpgradeGoal();
                            CDebugRule.Assert(rUnitUpgradeGoal != null);
                            
                            if( ! ReadUnitUpgradeGoal(rNode["PROPERTY"] as XMLNodeList, rUnitUpgradeGoal) )
                                return CDebugRule.ErrorReturn(false);

                            if( m_mapUnitUpgrade.ContainsKey(idxGoal) )
                                return CDebugRule.ErrorReturn(false);
                            
                            m_mapUnitUpgrade.Add(idxGoal, rUnitUpgradeGoal);
                        }
                        break;

                    case GOAL_TYPE.GOAL_UNIT_GAIN:
                        {
                            // UnitGainGoal
                            CUnitGainGoal rUnitGainGoal = new CUnitGainGoal();
                            CDebugRule.Assert(rUnitGainGoal != null);
                            
                            if( ! ReadUnitGainGoal(rNode["PROPERTY"] as XMLNodeList, rUnitGainGoal) )
                                return CDebugRule.ErrorReturn(false);

                            if( m_mapUnitGain.ContainsKey(idxGoal) )
                                return CDebugRule.ErrorReturn(false);
                            
                            m_mapUnitGain.Add(idxGoal, rUnitGainGoal);
                        }
                        break;

                    default:
                        // Fails Load, handing the unhandled type name to CDebugRule.ErrorReturn.
                        return CDebugRule.ErrorReturn(eGoalType.ToString(), false);
                    }
                }
            }
            
            return true;
        }
        //! @desc Save : 여기서는 할 일이 없다.
        //=======================================================================
        public bool Save(string strFileName)
        {
            // Nothing is written. The call always passes the file name and false to
            // CDebugRule.ErrorReturn and returns its result.
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        //! @desc Look Up Unit Setup Goal
        //=======================================================================
        public bool LookupUnitSetup(uint idxGoal, ref CUnitSetupGoal rUnitGoal)
        {
            // On a missing index the method returns false before the assignment below, so
            // rUnitGoal keeps whatever the caller passed in.
            if( ! m_mapUnitSetup.ContainsKey(idxGoal) )
                return false;
            
            rUnitGoal = m_mapUnitSetup[idxGoal] as CUnitSetupGoal;
            return true;
        }
        //! @desc Look Up Unit Upgrade Goal
        //=======================================================================
        public bool LookupUnitUpgrade(uint idxGoal, ref CUnitUpgradeGoal rUnitGoal)
        {
            // As with setup goals, a miss returns false and leaves rUnitGoal unchanged.
            if( ! m_mapUnitUpgrade.ContainsKey(idxGoal) )
                return false;

            rUnitGoal = m_mapUnitUpgrade[idxGoal] as CUnitUpgradeGoal;
            return true;
        }
        //! @desc Look Up Unit Gain Goal
        //=======================================================================
        public bool LookupUnitGain(uint idxGoal, ref CUnitGainGoal rUnitGoal)
        {
            // As with setup goals, a miss returns false and leaves rUnitGoal unchanged.
            if( ! m_mapUnitGain.ContainsKey(idxGoal) )
                return false;
            
            rUnitGoal = m_mapUnitGain[idxGoal] as CUnitGainGoal;
            return true;
        }
        //=======================================================================
        protected bool ReadUnitSetupGoal(XMLNodeList rNodeList, CUnitSetupGoal rUnitGoal)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            // Every PROPERTY must be named PROP_UNIT. A later PROP_UNIT overwrites the index and
            // number from an earlier one. An empty list leaves the goal at its defaults and still
            // returns true, while a null list throws in the foreach.
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string;
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName );
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_UNIT:
                    // INDEX sets ItemIndex and NUMBER sets Number; for example, INDEX="3"
                    // NUMBER="2" gives ItemIndex 3 and Number 2. If an attribute lookup yields
                    // null, Convert turns it into 0.
                    rUnitGoal.ItemIndex = Convert.ToUInt32( rNode["@INDEX"] as string );
                    rUnitGoal.Number = Convert.ToInt32( rNode["@NUMBER"] as string );
                    break;

                default:
                    // Any other property name fails this read, which in turn fails Load.
                    return CDebugRule.ErrorReturn(strPropName, false);
                }
            }
            
            return true;
        }
        //=======================================================================
        protected bool ReadUnitUpgradeGoal(XMLNodeList rNodeList, CUnitUpgradeGoal rUnitGoal)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string;
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName );
                // Only role and level are accepted for an upgrade goal. Each may appear any number
                // of times, with the last one winning, and either may be absent, which leaves that
                // field at its default.
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_ROLE_TYPE:
                    // VALUE must name a UNIT_ROLE_TYPE member, or Enum.Parse throws.
                    rUnitGoal.RoleType = (UNIT_ROLE_TYPE)Enum.Parse( typeof(UNIT_ROLE_TYPE), rNode["@VALUE"] as string );
                    break;
                    
                case PROPERTY_TYPE.PROP_LEVEL:
                    // A null VALUE converts to 0 through Convert.ToInt32, while non-numeric text
                    // throws.
                    rUnitGoal.Level = Convert.ToInt32( rNode["@VALUE"] as string );
                    break;

                default:
                    return CDebugRule.ErrorReturn(strPropName, false);
                }
            }
            
            return true;
        }
        //=======================================================================
        protected bool ReadUnitGainGoal(XMLNodeList rNodeList, CUnitGainGoal rUnitGoal)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string;
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName );
                // Only PROP_UNIT is accepted here. Repeats overwrite earlier values, and an empty
                // list leaves the goal at its defaults.
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_UNIT:
                    // For a gain goal, PROP_UNIT carries a sort type in TYPE rather than an item
                    // index in INDEX as in ReadUnitSetupGoal. The same property name is therefore
                    // read differently by the two methods.
                    rUnitGoal.SortType = (UNIT_SORT_TYPE)Enum.Parse( typeof(UNIT_SORT_TYPE), rNode["@TYPE"] as string );
                    rUnitGoal.Number = Convert.ToInt32( rNode["@NUMBER"] as string );
                    break;

                default:
                    // Any other property name fails the read, and with it Load.
                    return CDebugRule.ErrorReturn(strPropName, false);
                }
            }
            
            return true;
        }
    };
}
