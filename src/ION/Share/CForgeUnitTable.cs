/*
 * Loads the forge material table from an XML file into a two-level lookup, from grade type to step
 * to a CForgeUnit holding an FP value. Load walks each FORGE_UNIT_TREE node and its GRADE
 * children. It creates a CForgeUnitGrade the first time a grade type appears and adds that step's
 * unit to it, after ReadData has filled the unit from its PROPERTY nodes. The grade-only
 * LookupData returns that per-grade container, and the grade-and-step overload goes through it to
 * the unit, so lookups find nothing until Load has run.
 */
namespace ION.Share
{
    /// <summary>
    /// 대장간 재료 데이터 테이블입니다.
    /// </summary>
    public class CForgeUnitTable : ITable
    {
        /// <summary>
        /// Keys are boxed GRADE_TYPE values and values are CForgeUnitGrade containers; the map is
        /// never cleared, so a second Load merges into the grades already present instead of
        /// replacing them.
        /// </summary>
        System.Collections.Hashtable        m_mapData = new System.Collections.Hashtable();


        public CForgeUnitTable()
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
            foreach (System.Object itorNodeList in rNodeRoot["FORGE_UNIT_TREE"] as ION.Engine.XMLNodeList)
            {
                rCurNode = itorNodeList as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);
                // The GRADE list is taken from the tree node before rCurNode is reassigned to each
                // grade node, so reusing the variable does not disturb either loop.
                foreach (System.Object itorNode in rCurNode["GRADE"] as ION.Engine.XMLNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    // 등급 얻기
                    ION.Rule.GRADE_TYPE     eGradeType;
                    // Enum.Parse throws if @TYPE is null or not a GRADE_TYPE name; Load does not
                    // catch this, so the exception escapes with any earlier grades already stored.
                    eGradeType = (ION.Rule.GRADE_TYPE)(System.Enum.Parse(typeof(ION.Rule.GRADE_TYPE), (rCurNode["@TYPE"]) as string));

                    CForgeUnitGrade         rUnitGrade = null;
                    // Several GRADE nodes with the same TYPE but different STEP values share one
                    // container, because a grade found here is reused instead of recreated.
                    if (!LookupData(eGradeType, ref rUnitGrade))
                    {
                        rUnitGrade = new CForgeUnitGrade();
                        ION.Rule.CDebugRule.Assert(rUnitGrade != null);

                        if (m_mapData.ContainsKey(eGradeType))
                        {
                            return ION.Rule.CDebugRule.ErrorReturn(false);
                        }

                        m_mapData.Add(eGradeType, rUnitGrade);
                    }


                    // 이미 있는 단계면 XML 에러
                    uint                    idxStep = System.Convert.ToUInt32(rCurNode["@STEP"]);
                    
                    // 단계 및 데이터 얻어 오기
                    CForgeUnit              rForgeUnit = new CForgeUnit();
                    ION.Rule.CDebugRule.Assert(rForgeUnit != null);
                    // The unit is read completely before it is added, so a PROPERTY failure adds
                    // nothing for this step, while grades and steps stored earlier stay in the
                    // table.
                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rForgeUnit))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    // idxStep came from Convert.ToUInt32 on the @STEP value, which gives 0 for
                    // null and throws for negative or non-numeric text; a false from AddData ends
                    // the whole load here.
                    if (!rUnitGrade.AddData(idxStep, rForgeUnit))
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
            // Save only passes the file name to CDebugRule.ErrorReturn and returns its result; no
            // file is written.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }
        /// <summary>
        /// Returns false and leaves rUnitGrade unchanged when the grade was never loaded; the key
        /// is the boxed enum, so the match is by enum value.
        /// </summary>
        public bool LookupData(ION.Rule.GRADE_TYPE eGradeType, ref CForgeUnitGrade rUnitGrade)
        {
            if (!m_mapData.ContainsKey(eGradeType))
            {
                return false;
            }
            rUnitGrade = m_mapData[eGradeType] as CForgeUnitGrade;
            return true;
        }
        /// <summary>
        /// Both lookups must succeed; a missing grade or step returns false, and rForgeUnit is set
        /// only by the inner step lookup.
        /// </summary>
        public bool LookupData(ION.Rule.GRADE_TYPE eGradeType, uint idxStep, ref CForgeUnit rForgeUnit)
        {
            CForgeUnitGrade     rUnitGrade = null;
            if (!LookupData(eGradeType, ref rUnitGrade))
            {
                return false;
            }
            if (!rUnitGrade.LookupData(idxStep, ref rForgeUnit))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fills rForgeUnit from PROPERTY nodes, accepting only PROP_FP; any other valid
        /// PROPERTY_TYPE name goes to ErrorReturn and stops the read. Unlike the loaders in the
        /// other tables, Enum.Parse failures on a null or unknown name are caught here.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CForgeUnit rForgeUnit)
        {
            try
            {
                string                      strName = System.String.Empty;
                ION.Engine.XMLNode          rCurNode = null;
                ION.Rule.PROPERTY_TYPE      ePropType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

                foreach (System.Object itorNode in rNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    strName = rCurNode["@NAME"] as string;
                    ePropType = (ION.Rule.PROPERTY_TYPE)(System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strName));

                    switch (ePropType)
                    {
                        case ION.Rule.PROPERTY_TYPE.PROP_FP:
                            // Convert.ToInt32 of a null string gives 0, so a missing @VALUE leaves
                            // Fp at 0; non-numeric text raises FormatException, which the catch
                            // blocks below do not handle.
                            rForgeUnit.Fp = System.Convert.ToInt32(rCurNode["@VALUE"] as string);
                            break;
                        default:
                            return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                    }

                }
            }
            catch (System.ArgumentNullException NullException)
            {
                // ArgumentNullException has to be caught before ArgumentException because it
                // derives from it; both report the offending parameter name.
                return ION.Rule.CDebugRule.ErrorReturn(NullException.ParamName, false);
            }
            catch (System.ArgumentException ArgumentException)
            {
                return ION.Rule.CDebugRule.ErrorReturn(ArgumentException.ParamName, false);
            }
            
            return true;
        }
    }
}
