/*
 * Chooses a skill by chance from tables keyed by a UInt32 kind index. Each kind's CSkillBag holds
 * ordered CSkillStep entries; each step covers a ratio range (Min, Max] and holds an ordered list
 * of CSkillUse entries, each carrying a skill index, level and percent. CSkillBag.GenerateRandom
 * turns a current and maximum value into a ratio and offers it to each step in turn. A step whose
 * range contains the ratio rolls for its skills in order. CSkillBagTable loads the bags from XML,
 * and CSkillBundleIterator flattens one bag into its distinct index and level pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// 스킬 사용 시 알맞은 스킬 선택을 위한
    /// </summary>
    public class CSkillUse : CSkillBundle
    {
        // 멤버 변수
        private int m_nPercent;
        /// <summary>
        /// Index and level go to the CSkillBundle base; the percent stays here and is compared
        /// against a roll of 1 to 99.
        /// </summary>
        public CSkillUse(UInt32 idxSkill, int uLevel, int nPercent)
            : base(idxSkill, uLevel)
        {
            m_nPercent = nPercent;
        }

        public int Percent
        {
            set { m_nPercent = value; }
            get { return m_nPercent; }
        }
    }

    /// <summary>
    /// 레이팅 별 해당되는 스킬 구조
    /// </summary>
    public class CSkillStep
    {
        // 멤버 변수
        private float m_fMin;
        private float m_fMax;
        private List<CSkillUse> m_ltSkill = new List<CSkillUse>();

        /// <summary>
        /// Each step owns its own generator, created together with the step.
        /// </summary>
        private System.Random m_rRandom = new System.Random();
        public CSkillStep()
        {
        }

        public List<CSkillUse> SkillList
        {
            get { return m_ltSkill; }
        }

        // 데이터 연결
        public float Min
        {
            set { m_fMin = value; }
            get { return m_fMin; }
        }
        public float Max
        {
            set { m_fMax = value; }
            get { return m_fMax; }
        }

        /// <summary>
        /// Returns false and leaves rSelect untouched when the ratio is outside the range or every
        /// roll misses.
        /// </summary>
        public bool GenerateRandom(float fRating, ref CSkillUse rSelect)
        {
            // The range excludes Min and includes Max. With Min 0.5 and Max 1.0, a ratio of 0.5 is
            // rejected and 1.0 is accepted.
            if (Min < fRating && fRating <= Max)
            {
                foreach (CSkillUse rData in SkillList)
                {
                    // Next(1, 100) returns 1 through 99 because its upper bound is exclusive; a
                    // fresh roll is made for each skill.
                    int uRandom = m_rRandom.Next(1, 100); 
                    // A Percent of 99 or more always wins, 0 or less never does, and 30 wins 30
                    // times in 99. Earlier skills get the first chance, so a later skill is tried
                    // only after every earlier one has missed.
                    if (rData.Percent >= uRandom)
                    {
                        rSelect = rData;
                        return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 상황 별 필요한 스킬을 선택을 위한 구조
    /// </summary>
    public class CSkillBag
    {
        // 멤버 변수
        private List<CSkillStep> m_ltStep = new List<CSkillStep>();
        public CSkillBag()
        {
        }

        public List<CSkillStep> StepList
        {
            get { return m_ltStep; }
        }
        public bool GenerateRandom(int uCurrent, int uMaximum, ref CSkillUse rSelect)
        {
            // For example, 30 of 100 gives 0.3. A maximum of 0 gives infinity for a positive
            // current and NaN for a current of 0; NaN fails every range test, so nothing is
            // chosen.
            float fRating = (float)uCurrent / (float)uMaximum;
            // Steps are tried in list order, which is file order. When a step's range fits but all
            // its rolls miss, later steps whose ranges also contain the ratio still get a turn.
            foreach (CSkillStep rData in StepList)
            {
                if (rData.GenerateRandom(fRating, ref rSelect))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 스킬 사용을 위한 종류 모음 테이블
    /// </summary>
    public class CSkillBagTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();		// <UINT32, CSkillBag>

        public CSkillBagTable()
        {
        }

        /// <summary>
        /// A missing kind yields an empty iterator instead of null, so callers can always read
        /// Size.
        /// </summary>
        public CSkillBundleIterator Iterator(UInt32 idxKind)
        {
            CSkillBag rSkillBag = null;
            if (false == LookupData(idxKind, ref rSkillBag))
            {
                return new CSkillBundleIterator();
            }
            return new CSkillBundleIterator(rSkillBag);
        }

        //-----------------------------------------------------------------------
        // IRESTable method
        //-----------------------------------------------------------------------
        public bool Load(string strFileName)
        {
            string strDocument = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(null != rParser);
            XMLNode rData = rParser.Parse(strDocument);

            XMLNode rNode = null;

            // read tree
            foreach (object obj in (rData["SKILL_BAG_TREE"] as XMLNodeList))
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);
                foreach (object child in (rNode["KIND"] as XMLNodeList))
                {
                    rNode = child as XMLNode;
                    CDebugRule.Assert(null != rNode);

                    // This INDEX is the kind index that LookupData and Iterator take; a null value
                    // converts to 0.
                    UInt32 idxSkill = System.Convert.ToUInt32(rNode["@INDEX"]);
                    CSkillBag rSkillBag = new CSkillBag();
                    CDebugRule.Assert(null != rSkillBag);

                    // The bag is read before the duplicate check. A repeated INDEX fails the load,
                    // and bags already stored remain.
                    if (false == ReadData(rNode["STEP"] as XMLNodeList, rSkillBag))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    if (false != m_mapData.ContainsKey(idxSkill))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    m_mapData.Add(idxSkill, rSkillBag);
                }
            }
            return true;
        }
        //-----------------------------------------------------------------------
        // SAVE
        //-----------------------------------------------------------------------
        public bool Save(string strFileName)
        {
            // Always logs the file name as an error and returns false.
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }
        //-----------------------------------------------------------------------
        // LookupData
        //-----------------------------------------------------------------------
        public bool LookupData(UInt32 idxKind, ref CSkillBag rSkillBag)
        {
            // On a miss the ref argument is left as the caller passed it.
            if (false == m_mapData.ContainsKey(idxKind))
            {
                return false;
            }

            rSkillBag = m_mapData[idxKind] as CSkillBag;
            return true;
        }
        //-----------------------------------------------------------------------
        // Protected
        //-----------------------------------------------------------------------
        protected bool ReadData(XMLNodeList rNodeList, CSkillBag rData)
        {
            XMLNode rNode = null;

            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);
                // Steps are appended in document order, which sets the order in which
                // GenerateRandom tries them.
                CSkillStep rStep = new CSkillStep();
                CDebugRule.Assert(null != rStep);
                // Bounds are read with the invariant culture, so a period is always the decimal
                // separator.
                rStep.Min = System.Convert.ToSingle(rNode["@MIN"] as string, System.Globalization.CultureInfo.InvariantCulture);
                rStep.Max = System.Convert.ToSingle(rNode["@MAX"] as string, System.Globalization.CultureInfo.InvariantCulture);
                if (false == ReadSkill(rNode["SKILL"] as XMLNodeList, rStep))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
                rData.StepList.Add(rStep);
            }
            return true;
        }
        //-----------------------------------------------------------------------
        // Protected
        //-----------------------------------------------------------------------
        protected bool ReadSkill(XMLNodeList rNodeList, CSkillStep rData)
        {
            XMLNode rNode = null;
            UInt32 idxSkill = 0;
            // These starting values are overwritten for every SKILL node, so they are not
            // defaults. Convert gives 0 for a null string, so a missing LEVEL yields level 0 and a
            // missing PERCENT yields a skill that is never picked.
            int uLevel = 1;
            int nPercent = 0;
            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);

                idxSkill = System.Convert.ToUInt32(rNode["@INDEX"] as string);
                uLevel = System.Convert.ToInt32(rNode["@LEVEL"] as string);
                nPercent = System.Convert.ToInt32(rNode["@PERCENT"] as string);

                rData.SkillList.Add(new CSkillUse(idxSkill, uLevel, nPercent));
            }
            // Always true; bad numbers surface only as exceptions from Convert.
            return true;
        }
    }

    /// <summary>
    /// 스킬을 순서대로 추출할 수 있는 구조
    /// </summary>
    public class CSkillBundleIterator
    {
        // 멤버 변수
        private List<CSkillUse> m_ltData = new List<CSkillUse>();
        public CSkillBundleIterator()
        {
        }
        /// <summary>
        /// Skills are gathered step by step in list order. The first entry for a given index and
        /// level is kept, with its Percent, and later duplicates are dropped; the same index at
        /// another level is kept as a separate entry.
        /// </summary>
        public CSkillBundleIterator(CSkillBag rData)
        {
            foreach (CSkillStep rStep in rData.StepList)
            {
                foreach (CSkillUse rSkill in rStep.SkillList)
                {
                    if (false == IsExistData(rSkill))
                    {
                        m_ltData.Add(rSkill);
                    }
                }
            }
        }
        public List<CSkillUse> SkillList
        {
            get { return m_ltData; }
        }
        public int Size
        {
            get { return m_ltData.Count; }
        }
        /// <summary>
        /// Scans every entry gathered so far, so building the list takes time that grows with the
        /// square of the skill count.
        /// </summary>
        protected bool IsExistData(CSkillUse rData)
        {
            foreach (CSkillUse rSkill in SkillList)
            {
                if (rData.SkillIndex == rSkill.SkillIndex &&
                    rData.Level == rSkill.Level)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
