/*
 * Loads the forge work table, which gives a price per grade and step, from an XML file into
 * grade-keyed CForgeWorkGrade containers. Load walks each FORGE_WORK_TREE node and its GRADE
 * children. It creates a container on a grade's first appearance, fills a CForgeWork through
 * ReadData, then adds it under its STEP. LookupData by grade returns the container, and the
 * grade-and-step overload chains into CForgeWorkGrade.LookupData for the single entry. Entries
 * stored before a failure remain, because Load returns early without undoing them.
 */
using System;

namespace ION.Share
{
    /// <summary>
    /// 대장간의 단위 작업량 입니다.
    /// </summary>
    public class CForgeWorkTable : ITable
    {
        /// <summary>
        /// Boxed GRADE_TYPE keys to CForgeWorkGrade values; nothing clears it, so loading the same
        /// file twice fails on the first repeated step.
        /// </summary>
        System.Collections.Hashtable        m_mapData = new System.Collections.Hashtable();

        public CForgeWorkTable()
        {
        }
        /// <summary>
        /// 테이블의 내용을 파일에서 읽어옵니다.
        /// </summary>
        public bool Load(string strFileName)
        {
            string          strXMLData = ION.Rule.CPathRule.ReadText(strFileName);

            ION.Engine.XMLParser    rXMLParser = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(rXMLParser != null);
            ION.Engine.XMLNode      rNodeRoot = rXMLParser.Parse(strXMLData);

            ION.Engine.XMLNode  rCurNode = null;
            foreach (System.Object itorNodeList in rNodeRoot["FORGE_WORK_TREE"] as ION.Engine.XMLNodeList)
            {
                rCurNode = itorNodeList as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);
                // The GRADE list is captured before rCurNode is reassigned inside the loop, so the
                // shared variable does not cut the iteration short.
                foreach (System.Object itorNode in rCurNode["GRADE"] as ION.Engine.XMLNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    // 등급 얻기
                    ION.Rule.GRADE_TYPE     eGradeType;
                    // A null or unknown @TYPE makes Enum.Parse throw, and the exception leaves
                    // Load unhandled.
                    eGradeType = (ION.Rule.GRADE_TYPE)(System.Enum.Parse(typeof(ION.Rule.GRADE_TYPE), (rCurNode["@TYPE"]) as string));

                    CForgeWorkGrade         rWorkGrade = null;
                    // A grade already in the map is reused, so GRADE nodes that repeat a TYPE add
                    // steps to the same container.
                    if (!LookupData(eGradeType, ref rWorkGrade))
                    {
                        rWorkGrade = new CForgeWorkGrade();
                        ION.Rule.CDebugRule.Assert(rWorkGrade != null);

                        if (m_mapData.ContainsKey(eGradeType))
                        {
                            return ION.Rule.CDebugRule.ErrorReturn(false);
                        }

                        m_mapData.Add(eGradeType, rWorkGrade);
                    }

                    // 이미 있는 단계면 XML 에러
                    uint                    idxStep = System.Convert.ToUInt32(rCurNode["@STEP"]);
                    
                    // 단계 및 데이터 얻어 오기
                    CForgeWork              rForgeWork = new CForgeWork();
                    ION.Rule.CDebugRule.Assert(rForgeWork != null);
                    // ReadData throws instead of returning false on bad names or numbers, because
                    // it has no try block; only an unhandled property name returns false here.
                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rForgeWork))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    // CForgeWorkGrade.AddData returns false for a repeated step, for example two
                    // GRADE nodes with the same TYPE and STEP 1, and that ends the load.
                    if (!rWorkGrade.AddData(idxStep, rForgeWork))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }
                }
            }


            return true;
        }
        /// <summary>
        /// 테이블의 내용을 파일에 저장합니다.
        /// </summary>
        public bool Save(string strFileName)
        {
            // Save passes the file name to CDebugRule.ErrorReturn and returns its result without
            // writing anything.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }
    

        /// <summary>
        /// Gives false and leaves rWorkGrade unchanged when the grade was never loaded.
        /// </summary>
        public bool LookupData(ION.Rule.GRADE_TYPE eGradeType, ref CForgeWorkGrade rWorkGrade)
        {
            if (!m_mapData.ContainsKey(eGradeType))
            {
                return false;
            }
            rWorkGrade = m_mapData[eGradeType] as CForgeWorkGrade;
            return true;
        }
        /// <summary>
        /// Fails on either a missing grade or a missing step; rForgeWork is assigned only when both
        /// are found.
        /// </summary>
        public bool LookupData(ION.Rule.GRADE_TYPE eGradeType, uint idxStep, ref CForgeWork rForgeWork)
        {
            CForgeWorkGrade     rWorkGrade = null;
            if (!LookupData(eGradeType, ref rWorkGrade))
            {
                return false;
            }
            if (!rWorkGrade.LookupData(idxStep, ref rForgeWork))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only PROP_PRICE_BUY is accepted; any other valid PROPERTY_TYPE name goes to ErrorReturn,
        /// while an invalid or null name throws from Enum.Parse.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CForgeWork rForgeWork)
        {
            ION.Engine.XMLNode      rCurNode = null;
            string                  strName = System.String.Empty;
            ION.Rule.PROPERTY_TYPE  ePropType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (System.Object itorNode in rNodeList)
            {
                rCurNode = itorNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);

                strName = rCurNode["@NAME"] as string;
                ePropType = (ION.Rule.PROPERTY_TYPE)(System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strName));

                switch (ePropType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_PRICE_BUY:
                        {
                            // A missing GOLD or GEM attribute converts from null to 0, while
                            // non-numeric text throws FormatException.
                            int         nGoldPrice = System.Convert.ToInt32(rCurNode["@GOLD"] as string);
                            int         nGemPrice = System.Convert.ToInt32(rCurNode["@GEM"] as string);
                            // The gem amount is passed first and the gold amount second, opposite
                            // to the order they are read; if several PROP_PRICE_BUY entries
                            // appear, the last one wins.
                            rForgeWork.ExpensePrice = new ION.Rule.CMoneyBundle(nGemPrice, nGoldPrice);
                        }
                        break;
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }
    }

}
