/*
 * Loads per-level land settings from LAND_LEVEL_TREE XML into a map keyed by each LEVEL's int
 * @INDEX. For each LEVEL, ReadData fills scalar values from PROPERTY nodes and ReadUnit records a
 * count per unit role from UNIT nodes. The level is stored only if both succeed and its index is
 * new. LimitLevel is overwritten with every level index read, so after a load it holds the last
 * level in document order, and NextLevel treats that as the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
    #region LandLevel Datum

    /// <summary>
    /// Settings for one land level. Unit counts are keyed by role, and each role can be added only
    /// once.
    /// </summary>
    public class CLandLevel
    {
        private int m_uXp;
        private int m_uEp;
        private int m_nBlockNumber;
        private int m_nAvatarNumber;
        private Dictionary<ION.Rule.UNIT_ROLE_TYPE, int> m_mapUnit =
            new Dictionary<ION.Rule.UNIT_ROLE_TYPE, int>();

        public CLandLevel()
        { }

        public int Xp { get { return m_uXp; } set { m_uXp = value; } }
        public int Ep { get { return m_uEp; } set { m_uEp = value; } }
        public int BlockNumber { get { return m_nBlockNumber; } set { m_nBlockNumber = value; } }
        public int AvatarNumber { get { return m_nAvatarNumber; } set { m_nAvatarNumber = value; } }

        /// <summary>
        /// Rejects a role that is already present and keeps the first count. ReadUnit turns that
        /// rejection into a failed load.
        /// </summary>
        public bool AddUnit(ION.Rule.UNIT_ROLE_TYPE eRoleType, int nNumber)
        {
            if (IsExistUnit(eRoleType)) return ION.Rule.CDebugRule.ErrorReturn(false);
            m_mapUnit.Add(eRoleType, nNumber);
            return true;
        }

        /// <summary>
        /// On a miss this returns false and leaves rNumber as the caller passed it.
        /// </summary>
        public bool LookupUnit(ION.Rule.UNIT_ROLE_TYPE eRoleType, ref int rNumber)
        {
            if (!IsExistUnit(eRoleType)) return false;
            rNumber = m_mapUnit[eRoleType];
            return true;
        }

        private bool IsExistUnit(ION.Rule.UNIT_ROLE_TYPE eRoleType)
        { return m_mapUnit.ContainsKey(eRoleType); }
    }

    public class CLandLevelTable : ITable
    {
        /// <summary>
        /// Holds the last LEVEL index read, not the largest one: with indexes 1, 3, 2 in that order
        /// it ends as 2.
        /// </summary>
        private int m_uLimitLevel;
        /// <summary>
        /// Keys are boxed int values, which matches LookupData's int parameter. A boxed uint of the
        /// same number would not find them.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();

        public CLandLevelTable()
        { }

        public int LimitLevel { get { return m_uLimitLevel; } set { m_uLimitLevel = value; } }

        public bool Load(string strFileName)
        {
            string str = ION.Rule.CPathRule.ReadText(strFileName);

            //解析XML字符串。
            ION.Engine.XMLParser p = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(p != null);

            ION.Engine.XMLNode node = p.Parse(str);
            ION.Engine.XMLNode item = null;

            foreach (object tree in (node["LAND_LEVEL_TREE"]) as ION.Engine.XMLNodeList)
            {
                item = tree as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);

                foreach (object lv in (item["LEVEL"]) as ION.Engine.XMLNodeList)
                {
                    item = lv as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    // Assigned before the level is parsed, so a load that fails on this level
                    // leaves LimitLevel at the failing index.
                    m_uLimitLevel = Convert.ToInt32(item["@INDEX"]);

                    CLandLevel land = new CLandLevel();
                    ION.Rule.CDebugRule.Assert(land != null);

                    // ReadData runs before ReadUnit, and the duplicate check comes last, so a
                    // repeated level index is caught only after both of its child lists parse.
                    if (ReadData(item["PROPERTY"] as ION.Engine.XMLNodeList, land) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    if (ReadUnit(item["UNIT"] as ION.Engine.XMLNodeList, land) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    if (m_mapData.ContainsKey(m_uLimitLevel)) return ION.Rule.CDebugRule.ErrorReturn(false);
                    m_mapData.Add(m_uLimitLevel, land);
                }
            }
            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// Asserts that a higher level exists, then returns the next number without checking that
        /// the map holds it. With LimitLevel 10, NextLevel(9) gives 10 and NextLevel(10) fails the
        /// assertion.
        /// </summary>
        public int NextLevel(int uLevel)
        {
            ION.Rule.CDebugRule.Assert(uLevel < m_uLimitLevel);
            return uLevel = uLevel + 1;
        }

        /// <summary>
        /// On a miss this returns false and leaves rLandLevel unchanged.
        /// </summary>
        public bool LookupData(int uLevel, ref CLandLevel rLandLevel)
        {
            if (!m_mapData.ContainsKey(uLevel)) return false;
            rLandLevel = m_mapData[uLevel] as CLandLevel;
            return true;
        }

        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CLandLevel rLandLevel)
        {
            ION.Engine.XMLNode item = null;
            string strName = string.Empty;
            ION.Rule.PROPERTY_TYPE eType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object prop in rNodeList)
            {
                item = prop as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);
                strName = item["@NAME"] as string;
                eType = (ION.Rule.PROPERTY_TYPE)Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_XP:
                        rLandLevel.Xp = Convert.ToInt32(item["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_EP:
                        rLandLevel.Ep = Convert.ToInt32(item["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_MISSION:
                        /* Not Support! */
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_BLOCK:
                        rLandLevel.BlockNumber = Convert.ToInt32(item["@NUMBER"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_AVATAR:
                        rLandLevel.AvatarNumber = Convert.ToInt32(item["@NUMBER"] as string);
                        break;
                    default: return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }

        protected bool ReadUnit(ION.Engine.XMLNodeList rNodeList, CLandLevel rLandLevel)
        {
            if (rNodeList != null)
            {
                ION.Engine.XMLNode item = null;
                string str = string.Empty;
                ION.Rule.UNIT_ROLE_TYPE eType = ION.Rule.UNIT_ROLE_TYPE.URT_UNKNOWN;
                int num = 0;

                foreach (object prop in rNodeList)
                {
                    item = prop as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    str = item["@ROLE"] as string;

                    eType = (ION.Rule.UNIT_ROLE_TYPE)Enum.Parse(typeof(ION.Rule.UNIT_ROLE_TYPE), str);

                    num = Convert.ToInt32(item["@NUMBER"] as string);

                    if (rLandLevel.AddUnit(eType, num) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                }
            }

            return true;
        }
    }

    #endregion
}
