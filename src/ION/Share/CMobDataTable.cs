/*
 * Loads mob kinds from XML into a hashtable keyed by each KIND node's INDEX, and returns them by
 * that index. Load walks the MOB_DATA_TREE and KIND nodes, builds a CMobData for each kind and
 * lets ReadData fill it from PROPERTY children whose NAME selects one setter. Enum values are
 * parsed by member name, counts as integers, and shape and range values as invariant-culture
 * floats. Properties left out keep the CMobData defaults: snapshot scale and animation speed stay
 * 1.0 and weapon range stays 0.5.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CMobDataTable : ITable
    {
        // member data
        private Hashtable m_mapData = new Hashtable();

        // constructor
        public CMobDataTable()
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
            foreach (Object obj in (XMLNodeList)xmlRoot["MOB_DATA_TREE"])
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                foreach (Object obj1 in (XMLNodeList)xmlNode["KIND"])
                {
                    xmlNode = (XMLNode)obj1;
                    CDebugRule.Assert(null != xmlNode);

                    UInt32 idxKind = Convert.ToUInt32(xmlNode["@INDEX"]);

                    CMobData rMobData = new CMobData();
                    CDebugRule.Assert(null != rMobData);

                    if (false == this.ReadData((XMLNodeList)xmlNode["PROPERTY"], rMobData))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // A repeated KIND index fails the load after that kind has been fully parsed;
                    // earlier kinds stay registered.
                    if (m_mapData.ContainsKey(idxKind))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxKind, rMobData);
                }
            }

            return true;
        }
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// A hit returns the shared CMobData instance, so writing its properties changes the table
        /// for every later caller.
        /// </summary>
        public bool LookupData(UInt32 idxKind, ref CMobData rMobData)
        {
            if (false == m_mapData.ContainsKey(idxKind))
            {
                return false;
            }

            rMobData = m_mapData[idxKind] as CMobData;
            return true;
        }

        /// <summary>
        /// Handles PROPERTY nodes one at a time, and a later node with the same NAME overwrites the
        /// earlier value. A value that cannot be converted throws from Convert or Enum.Parse rather
        /// than returning false.
        /// </summary>
        protected bool ReadData(XMLNodeList rNodeList, CMobData rMobData)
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
                    case PROPERTY_TYPE.PROP_ABILITY:
                        rMobData.AbilityIndex = Convert.ToUInt32((String)xmlNode["@INDEX"]);
                        break;

                    case PROPERTY_TYPE.PROP_RACE_TYPE:
                        // VALUE must name a RACE_TYPE member; the rank, use and offense cases
                        // below follow the same rule with their own enums.
                        rMobData.RaceType = (RACE_TYPE)Enum.Parse(typeof(RACE_TYPE), (String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_RANK_TYPE:
                        rMobData.RankType = (RANK_TYPE)Enum.Parse(typeof(RANK_TYPE), (String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_USE_TYPE:
                        rMobData.UseType = (USE_TYPE)Enum.Parse(typeof(USE_TYPE), (String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_OFFENSE_TYPE:
                        rMobData.OffenseType = (OFFENSE_TYPE)Enum.Parse(typeof(OFFENSE_TYPE), (String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_LEVEL:
                        rMobData.Level = Convert.ToInt32((String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_XP:
                        rMobData.Xp = Convert.ToInt32((String)xmlNode["@VALUE"]);
                        break;

                    case PROPERTY_TYPE.PROP_MONEY:
                        // For mobs only GOLD is read from the money property.
                        rMobData.Gold = Convert.ToInt32((String)xmlNode["@GOLD"]);
                        break;

                    case PROPERTY_TYPE.PROP_TIME_DECAY:
                        // SECOND is a whole number of seconds turned into a TimeSpan; for example,
                        // 90 gives 00:01:30.
                        int uContinue = Convert.ToInt32((String)xmlNode["@SECOND"]);
                        rMobData.DecaySpan = new TimeSpan(0, 0, uContinue);
                        break;

                    case PROPERTY_TYPE.PROP_FIGURE:
                        rMobData.FigureIndex = Convert.ToUInt32((String)xmlNode["@INDEX"]);
                        break;

                    case PROPERTY_TYPE.PROP_SHAPE_RADIUS:
                        // The shape and range floats always use '.' as the decimal separator, so
                        // "0.75" reads the same on every locale.
                        rMobData.ShapeRadius = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case PROPERTY_TYPE.PROP_SHAPE_HEIGHT:
                        rMobData.ShapeHeight = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case PROPERTY_TYPE.PROP_SHAPE_SCALE:
                        rMobData.SnapshotScaleInfo = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case PROPERTY_TYPE.PROP_SHAPE_ANISPEED:
                        rMobData.AniSpeedScaleInfo = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case PROPERTY_TYPE.PROP_SEARCH_RANGE:
                        rMobData.SearchRange = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case PROPERTY_TYPE.PROP_WEAPON_RANGE:
                        rMobData.WeaponRange = Convert.ToSingle((String)xmlNode["@VALUE"], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case PROPERTY_TYPE.PROP_DEFAULT_SKILL:
                        // One node carries both the default skill index and its level.
                        rMobData.DefaultSkill = Convert.ToUInt32((String)xmlNode["@INDEX"]);
                        rMobData.DefaultSkillLevel = Convert.ToInt32((String)xmlNode["@LEVEL"]);
                        break;

                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }
    }
} // namespace ION
