/*
 * Loads weapon enchant effect paths from XML, grouped by apply type and keyed by level within each
 * group. Load reads every APPLY_TYPE under each ENCHANT_EFFECT node into a CLevelEnchantEffects of
 * level-to-path entries, then adds the finished group to the table. FindEnChantEffect picks the
 * group by apply type and hands off to TryFindLevelEffect, which returns the path of the first
 * level at or above the one asked for.
 */
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    ////////////////////////////////////////////////////////////////////////////
    // WeaponEnchantTable.cs
    //!***************************************************************************
    //! @date    2013/03/27 15:30
    //!***************************************************************************    
    public class CLevelEnchantEffects
    {
        /// <summary>
        /// Maps a level to an effect path. Because Dictionary.Add throws on a key already present,
        /// Add throws on a repeated level.
        /// </summary>
        private Dictionary<int, string> m_mapData = new Dictionary<int, string>();

        public void Add(int nLevel, string path)
        {
            m_mapData.Add(nLevel, path);
        }

        public string TryFindLevelEffect(int nLevel)
        {
            // A level of zero or below, or an empty group, gives an empty string.
            if (nLevel > 0)
            {

                if (m_mapData.Count > 0)
                {
                    string prevPath = string.Empty;

                    // Entries are checked in the dictionary's enumeration order. The first key at
                    // or above nLevel wins, and if none qualifies the last visited path is
                    // returned. If the entries come out as 1, 5, 10, level 3 gives the path for 5
                    // and level 12 gives the path for 10.
                    foreach (var keyValue in m_mapData)
                    {
                        if (keyValue.Key >= nLevel) return keyValue.Value;
                        prevPath = keyValue.Value;
                    }

                    return prevPath; //가장 마지막 레벨이겠지.

                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches the exact level only and returns an empty string on a miss. Unlike
        /// TryFindLevelEffect, it has no fallback to a nearby level.
        /// </summary>
        public string Find(int nLevel)
        {
            if (m_mapData.ContainsKey(nLevel))
            {
                return m_mapData[nLevel];
            }

            return string.Empty;
        }
    }

    //! 정의 : Enchant effect 테이블 Class
    //***************************************************************************
    public class CWeaponEnChantEffectTable : ITable
    {
        // 멤버변수
        //=======================================================================
        private Dictionary<APPLY_TYPE, CLevelEnchantEffects> m_mapData = new Dictionary<APPLY_TYPE, CLevelEnchantEffects>();
        
        //! @desc 생성자
        //=======================================================================
        public CWeaponEnChantEffectTable()
        {
        }
        //! @desc Load Table
        //=======================================================================
        public bool Load(string strFileName)
        {
            string strXmlData = CPathRule.ReadText(strFileName);
            
            XMLParser parser = new XMLParser();
            CDebugRule.Assert(parser != null);
            
            XMLNode rMainNode = parser.Parse(strXmlData);
            
            XMLNode rNode = null;
            XMLNodeList rNodeList = rMainNode["ENCHANT_EFFECT"] as XMLNodeList;

            // The APPLY_TYPE list for each node is fetched before its loop starts, so reusing
            // rNode below does not disturb the iteration.
            foreach (XMLNode enchant in rNodeList)
            {
                rNode = enchant;
                CDebugRule.Assert(rNode != null);

                foreach (XMLNode applyTypeGroup in rNode["APPLY_TYPE"] as XMLNodeList)
                {
                    rNode = applyTypeGroup;
                    CDebugRule.Assert(rNode != null);

                    APPLY_TYPE eApplyType = APPLY_TYPE.APPLY_UNKNOWN;

                    string strApplyType = rNode["@NAME"] as string;
                    // Enum.Parse throws if NAME is not an APPLY_TYPE member.
                    eApplyType = (APPLY_TYPE)Enum.Parse(typeof(APPLY_TYPE), strApplyType);

                    // A repeated APPLY_TYPE name fails Load, leaving earlier groups in the table.
                    if (m_mapData.ContainsKey(eApplyType))
                        return CDebugRule.ErrorReturn(eApplyType + " Type Already Exist!! (CWeaponEnChantEffectTable) ", false);

                    CLevelEnchantEffects rTable = new CLevelEnchantEffects();

                    foreach (XMLNode rPropNode in rNode["PROPERTY"] as XMLNodeList)
                    {
                        XMLNode rProp = rPropNode;
                        CDebugRule.Assert(rProp != null);

                        string strPropName = rProp["@NAME"] as string;
                        PROPERTY_TYPE ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strPropName);

                        switch (ePropType)
                        {
                            case PROPERTY_TYPE.PROP_LEVEL:
                                // int.Parse throws on a missing or non-numeric VALUE, and a
                                // repeated level in one group throws from Dictionary.Add inside
                                // rTable.Add.
                                int nLevel = int.Parse(rProp["@VALUE"] as string);
                                string path = rProp["@PATH"] as string;

                                rTable.Add(nLevel, path); 

                                break;

                            default:
                                return CDebugRule.ErrorReturn(strPropName, false);
                        }
                    }

                    // The group is added only after all its properties are read, so a failing
                    // property never leaves a partial group in the table.
                    m_mapData.Add(eApplyType, rTable);
                }
            }

            return true;
        }
        //! @desc Save : 여기서는 할 일이 없다.
        //=======================================================================
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }
        //! @do implement interface
        //=======================================================================
        public string FindEnChantEffect(APPLY_TYPE eApplyType, int nLevel)
        {
            // An unknown apply type gives an empty string, the same result as a known type with no
            // matching level.
            if( m_mapData.ContainsKey(eApplyType) )
                return m_mapData[eApplyType].TryFindLevelEffect(nLevel);

            return string.Empty;
        }
    };
}
