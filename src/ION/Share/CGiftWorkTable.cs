/*
 * Loads gift price bands from XML into a list kept in file order. Load reads each FT node under
 * GIFT_WORK_TREE, taking MIN and MAX from attributes and the cost from a PROP_PRICE_BUY property
 * through ReadData. LookupData returns the first band whose inclusive range contains a total, and
 * ListItor exposes the list for callers that walk every band.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
    /// <summary>
    /// 선물 작업량(돈)을 관리하는 테이블입니다.
    /// </summary>
    public class CGiftWorkTable : ITable
    {
        /// <summary>
        /// Kept in file order so the first matching band wins; a repeated Load appends a second
        /// copy behind the first.
        /// </summary>
        private List<CGiftWork> m_ltData = new List<CGiftWork>();

        public CGiftWorkTable()
        {
        }

        /// <summary>
        /// 데이터 목록의 반복자를 얻습니다.
        /// </summary>
        public List<CGiftWork>.Enumerator ListItor
        {
            // Each get returns a new List<T>.Enumerator, which is a struct, so callers must keep
            // it in a local before calling MoveNext; adding to the list, as Load does, makes an
            // enumerator taken earlier throw on its next MoveNext.
            get { return m_ltData.GetEnumerator(); }
        }

        /// <summary>
        /// 테이블의 내용을 파일에서 읽어옵니다.
        /// </summary>
        public bool Load(string strFileName)
        {
            string strXMLData = ION.Rule.CPathRule.ReadText(strFileName);

            ION.Engine.XMLParser rXMLParser = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(rXMLParser != null);
            ION.Engine.XMLNode rNodeRoot = rXMLParser.Parse(strXMLData);

            ION.Engine.XMLNode rCurNode = null;
            foreach (System.Object itorNodeList in rNodeRoot["GIFT_WORK_TREE"] as ION.Engine.XMLNodeList)
            {
                rCurNode = itorNodeList as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);

                foreach (System.Object itorNode in rCurNode["FT"] as ION.Engine.XMLNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    CGiftWork rGiftWork = new CGiftWork();
                    ION.Rule.CDebugRule.Assert(rGiftWork != null);

                    // A null MIN or MAX converts to 0; non-numeric text throws from
                    // Convert.ToInt32, which Load does not catch.
                    rGiftWork.Min = System.Convert.ToInt32(rCurNode["@MIN"]);
                    rGiftWork.Max = System.Convert.ToInt32(rCurNode["@MAX"]);

                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rGiftWork))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    // Bands parsed before a failing FT node remain in the list when Load returns
                    // early.
                    m_ltData.Add(rGiftWork);
                }
            }
            return true;
        }
        /// <summary>
        /// 테이블의 내용을 파일에 저장합니다.
        /// </summary>
        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }


        /// <summary>
        /// Scans in file order with inclusive bounds; with bands 1..5 and 6..10, a total of 6 picks
        /// the second band, and a total outside every band returns false without touching
        /// rGiftWork.
        /// </summary>
        public bool LookupData(int nTotal, ref CGiftWork rGiftWork)
        {
            foreach (CGiftWork itorItem in m_ltData)
            {
                if (nTotal >= itorItem.Min && nTotal <= itorItem.Max)
                {
                    rGiftWork = itorItem;
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Only PROP_PRICE_BUY is handled; a band with no PROPERTY nodes keeps a null ExpensePrice,
        /// and a different valid name stops the read through ErrorReturn.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGiftWork rGiftWork)
        {
            ION.Engine.XMLNode rCurNode = null;
            string strName = System.String.Empty;
            ION.Rule.PROPERTY_TYPE ePropType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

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
                            int nGoldPrice = System.Convert.ToInt32(rCurNode["@GOLD"] as string);
                            int nGemPrice = System.Convert.ToInt32(rCurNode["@GEM"] as string);
                            // Gem is passed first and gold second to the CMoneyBundle constructor;
                            // a missing attribute counts as 0.
                            rGiftWork.ExpensePrice = new ION.Rule.CMoneyBundle(nGemPrice, nGoldPrice);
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
