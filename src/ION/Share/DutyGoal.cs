/*
 * Builds per-type goal tables from an XML file and serves lookups by goal index. Load visits each
 * GOAL under DUTY_GOAL_TREE and reads its INDEX and TYPE. It then creates the goal object for that
 * type, lets the matching Read method fill it from the PROPERTY children, and only then stores it
 * in the hashtable for its type. The Lookup methods read those hashtables afterwards, so they find
 * nothing until Load has run. CMobHittingGoal and CAreaHuntingGoal are the value holders filled by
 * two of those Read methods.
 */
using System;
using System.Collections;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// Holds a kind index plus a count; ReadMobHittingGoal sets both from one PROP_KIND property.
    /// </summary>
    public class CMobHittingGoal
    {
        private uint m_idxKind;
        private int m_nNumber;

        public CMobHittingGoal() { }

        public uint        KindIndex { set { m_idxKind = value; } get { return m_idxKind; } }
        public int         Number    { set { m_nNumber = value; } get { return m_nNumber; } }
    }

    /// <summary>
    /// Holds an area index plus a count; ReadAreaHuntingGoal sets both from one PROP_AREA property.
    /// </summary>
    public class CAreaHuntingGoal
    {
        private uint m_idxArea;
        private int m_nNumber;

        public CAreaHuntingGoal() { }

        public uint        AreaIndex { set { m_idxArea   = value; } get { return m_idxArea;   } }
        public int         Number    { set { m_nNumber   = value; } get { return m_nNumber; } }
    }
}


namespace ION.Share
{
    public class CDutyGoalTable : ITable
    {
	    /// <summary>
	    /// There is one hashtable per goal type, each keyed by the boxed uint goal index, so the
	    /// same index can appear once in every table without clashing. A key stored as uint is
	    /// found only by a uint lookup, which the Lookup parameters provide.
	    /// </summary>
	    private Hashtable m_mapAvatarTravel = new Hashtable();
	    private Hashtable m_mapDungeonClear = new Hashtable();
	    private Hashtable m_mapMobHunting   = new Hashtable();
        private Hashtable m_mapMobHitting   = new Hashtable();
        private Hashtable m_mapAreaHunting  = new Hashtable();

	    public CDutyGoalTable() {}

	    /// <summary>
	    /// Returns false on the first bad goal and keeps the goals already added. The tables are
	    /// never cleared, so loading the same file a second time fails at its first goal.
	    /// </summary>
	    public bool Load(string strFileName)
	    {
		    string strText = CPathRule.ReadText(strFileName);

		    XMLParser parser = new XMLParser();
		    CDebugRule.Assert(parser != null);
		    XMLNode rNode = parser.Parse(strText);
		    XMLNode rItem = null;

            foreach (XMLNode eachItem in rNode["DUTY_GOAL_TREE"] as XMLNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert(rItem != null);

                // rItem is reused for each GOAL element here; the GOAL list was already taken from
                // the outer element before this loop started.
                foreach (XMLNode eachPair in rItem["GOAL"] as XMLNodeList)
                {
                    rItem = eachPair as XMLNode;
                    CDebugRule.Assert(rItem != null);

                    // A missing INDEX converts to goal 0. TYPE must name a GOAL_TYPE member
                    // exactly, otherwise Enum.Parse throws instead of Load returning false.
                    uint idxGoal = Convert.ToUInt32(rItem["@INDEX"]);
                    GOAL_TYPE eType = (GOAL_TYPE)Enum.Parse(typeof(GOAL_TYPE), rItem["@TYPE"] as String);
                    switch (eType)
                    {
                        // Each case follows the same order: fill a new goal from PROPERTY, reject
                        // a duplicate index in that type's table, then add. A property error is
                        // therefore reported before a duplicate, and either one returns false.
                        case GOAL_TYPE.GOAL_AVATAR_TRAVEL:
                            {
                                CAvatarTravelGoal rDutyGoal = new CAvatarTravelGoal();
                                CDebugRule.Assert(rDutyGoal != null);
                                // The PROPERTY list is passed through as is; the Read method
                                // iterates it and returns false at the first property name it does
                                // not handle.
                                if (!ReadAvatarTravelGoal(rItem["PROPERTY"] as XMLNodeList, rDutyGoal))
                                    return CDebugRule.ErrorReturn(false);

                                if (m_mapAvatarTravel.ContainsKey(idxGoal))
                                    return CDebugRule.ErrorReturn(false);
                                m_mapAvatarTravel.Add(idxGoal, rDutyGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_DUNGEON_CLEAR:
                            {
                                CDungeonClearGoal rDutyGoal = new CDungeonClearGoal();
                                CDebugRule.Assert(rDutyGoal != null);
                                if (!ReadDungeonClearGoal(rItem["PROPERTY"] as XMLNodeList, rDutyGoal))
                                    return CDebugRule.ErrorReturn(false);

                                if (m_mapDungeonClear.ContainsKey(idxGoal))
                                    return CDebugRule.ErrorReturn(false);
                                m_mapDungeonClear.Add(idxGoal, rDutyGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_MOB_HUNTING:
                            {
                                CMobHuntingGoal rDutyGoal = new CMobHuntingGoal();
                                CDebugRule.Assert(rDutyGoal != null);
                                if (!ReadMobHuntingGoal(rItem["PROPERTY"] as XMLNodeList, rDutyGoal))
                                    return CDebugRule.ErrorReturn(false);

                                if (m_mapMobHunting.ContainsKey(idxGoal))
                                    return CDebugRule.ErrorReturn(false);
                                m_mapMobHunting.Add(idxGoal, rDutyGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_MOB_HITTING:
                            {
                                CMobHittingGoal rDutyGoal = new CMobHittingGoal();
                                CDebugRule.Assert(rDutyGoal != null);
                                if (!ReadMobHittingGoal(rItem["PROPERTY"] as XMLNodeList, rDutyGoal))
                                    return CDebugRule.ErrorReturn(false);

                                if (m_mapMobHitting.ContainsKey(idxGoal))
                                    return CDebugRule.ErrorReturn(false);
                                m_mapMobHitting.Add(idxGoal, rDutyGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_AREA_HUNTING:
                            {
                                CAreaHuntingGoal rDutyGoal = new CAreaHuntingGoal();
                                CDebugRule.Assert(rDutyGoal != null);
                                if (!ReadAreaHuntingGoal(rItem["PROPERTY"] as XMLNodeList, rDutyGoal))
                                    return CDebugRule.ErrorReturn(false);

                                if (m_mapAreaHunting.ContainsKey(idxGoal))
                                    return CDebugRule.ErrorReturn(false);
                                m_mapAreaHunting.Add(idxGoal, rDutyGoal);
                            }
                            break;
                        // Any GOAL_TYPE member without a case above fails the load, reporting its
                        // name.
                        default:
                            return CDebugRule.ErrorReturn(eType.ToString(), false);
                    }
                }
            }

		    return true;
	    }
	    /// <summary>
	    /// Writing is not supported, so Save always reports failure.
	    /// </summary>
	    public bool Save(string strFileName)
	    {
            return CDebugRule.ErrorReturn(strFileName, false);
	    }

	    /// <summary>
	    /// Each Lookup method leaves rDutyGoal untouched and returns false when the index is
	    /// absent. On a hit it assigns the stored goal and returns true. Load only ever adds
	    /// objects of the matching type to each table, so the cast yields the stored object.
	    /// </summary>
	    public bool LookupAvatarTravel(uint idxGoal, ref CAvatarTravelGoal rDutyGoal)
	    {
		    if (!m_mapAvatarTravel.ContainsKey(idxGoal))
			    return false;
		    else rDutyGoal	= m_mapAvatarTravel[idxGoal] as CAvatarTravelGoal;
		    return true;
	    }
	    public bool LookupDungeonClear(uint idxGoal, ref CDungeonClearGoal rDutyGoal)
	    {
		    if (!m_mapDungeonClear.ContainsKey(idxGoal))
			    return false;
		    else rDutyGoal = m_mapDungeonClear[idxGoal] as CDungeonClearGoal;
		    return true;
	    }
	    public bool LookupMobHunting(uint idxGoal, ref CMobHuntingGoal rDutyGoal)
	    {
		    if (!m_mapMobHunting.ContainsKey(idxGoal))
			    return false;
		    else rDutyGoal = m_mapMobHunting[idxGoal] as CMobHuntingGoal;
		    return true;
	    }
        public bool LookupAreaHunting(uint idxGoal, ref CAreaHuntingGoal rDutyGoal)
        {
            if (!m_mapAreaHunting.ContainsKey(idxGoal))
                return false;
            else rDutyGoal = m_mapAreaHunting[idxGoal] as CAreaHuntingGoal;
            return true;
        }

	    public bool LookupMobHitting(uint idxGoal, ref CMobHittingGoal rDutyGoal)
	    {
		    if (!m_mapMobHitting.ContainsKey(idxGoal))
			    return false;
		    else rDutyGoal = m_mapMobHitting[idxGoal] as CMobHittingGoal;
		    return true;
	    }
	
	    /// <summary>
	    /// Accepts only PROP_AREA properties and copies INDEX into AreaIndex. Convert.ToUInt32
	    /// turns a missing INDEX into 0, and a later PROP_AREA overwrites an earlier one. An empty
	    /// list returns true and leaves the goal at its defaults.
	    /// </summary>
	    protected bool ReadAvatarTravelGoal(XMLNodeList rNodeList, CAvatarTravelGoal rDutyGoal)
	    {
            XMLNode rItem = null;
            String rValueText = String.Empty;

            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (XMLNode eachItem in rNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert( rItem != null );
                rValueText = rItem["@NAME"] as String;

                // Enum.Parse throws, rather than returning false, when NAME is missing or not a
                // PROPERTY_TYPE member. Only a parsed member that has no case reaches the default
                // branch.
                eType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), rValueText);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_AREA:
                        rDutyGoal.AreaIndex = Convert.ToUInt32(rItem["@INDEX"] as String);
                        break;
                    default:
                        return CDebugRule.ErrorReturn(rValueText, false);
                }
            }
            return true;
	    }
	    /// <summary>
	    /// PROP_DUNGEON supplies both the dungeon and room indices from the DUNGEON and ROOM
	    /// attributes. Any other property name fails, and a missing attribute becomes 0.
	    /// </summary>
	    protected bool ReadDungeonClearGoal(XMLNodeList rNodeList, CDungeonClearGoal rDutyGoal)
	    {
            XMLNode rItem = null;
            String rValueText = String.Empty;

            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (XMLNode eachItem in rNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert( rItem != null );
                rValueText = rItem["@NAME"] as String;

                eType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), rValueText);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_DUNGEON:
                        rDutyGoal.DungeonIndex = Convert.ToUInt32(rItem["@DUNGEON"] as String);
                        rDutyGoal.RoomIndex    = Convert.ToUInt32(rItem["@ROOM"]    as String);
                        break;
                    default:
                        return CDebugRule.ErrorReturn(rValueText, false);
                }
            }
            return true;
	    }
	    /// <summary>
	    /// PROP_KIND carries the kind in INDEX and the count in NUMBER. Number is signed, so text
	    /// such as -1 converts without error, and a missing NUMBER becomes 0.
	    /// </summary>
	    protected bool ReadMobHuntingGoal(XMLNodeList rNodeList, CMobHuntingGoal rDutyGoal)
	    {
            XMLNode rItem = null;
            String rValueText = String.Empty;

            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (XMLNode eachItem in rNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert( rItem != null );
                rValueText = rItem["@NAME"] as String;

                eType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), rValueText);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_KIND:
                        rDutyGoal.KindIndex = Convert.ToUInt32(rItem["@INDEX"]  as String);
                        rDutyGoal.Number    = Convert.ToInt32(rItem["@NUMBER"] as String);
                        break;
                    default:
                        return CDebugRule.ErrorReturn(rValueText, false);
                }
            }
            return true;
        }
        /// <summary>
        /// Uses the same property rules as ReadMobHuntingGoal but fills a CMobHittingGoal.
        /// </summary>
        protected bool ReadMobHittingGoal(XMLNodeList rNodeList, CMobHittingGoal rDutyGoal)
        {
            XMLNode rItem = null;
            String rValueText = String.Empty;

            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (XMLNode eachItem in rNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert( rItem != null );
                rValueText = rItem["@NAME"] as String;

                eType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), rValueText);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_KIND:
                        rDutyGoal.KindIndex = Convert.ToUInt32(rItem["@INDEX"]  as String);
                        rDutyGoal.Number    = Convert.ToInt32(rItem["@NUMBER"] as String);
                        break;
                    default:
                        return CDebugRule.ErrorReturn(rValueText, false);
                }
            }
            return true;
        }
        /// <summary>
        /// Like ReadAvatarTravelGoal, but here PROP_AREA also carries NUMBER, which becomes 0 when
        /// the attribute is absent.
        /// </summary>
        protected bool ReadAreaHuntingGoal(XMLNodeList rNodeList, CAreaHuntingGoal rDutyGoal)
        {
            XMLNode rItem = null;
            String rValueText = String.Empty;

            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (XMLNode eachItem in rNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert( rItem != null );
                rValueText = rItem["@NAME"] as String;

                eType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), rValueText);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_AREA:
                        rDutyGoal.AreaIndex = Convert.ToUInt32(rItem["@INDEX"]  as String);
                        rDutyGoal.Number    = Convert.ToInt32(rItem["@NUMBER"] as String);
                        break;
                    default:
                        return CDebugRule.ErrorReturn(rValueText, false);
                }
            }
            return true;
        }
    }
	
}
