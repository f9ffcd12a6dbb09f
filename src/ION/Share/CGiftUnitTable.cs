/*
 * Loads gift entries from XML into a list kept in file order and picks an entry by range. Load
 * reads each FT node under GIFT_UNIT_TREE, taking MIN and MAX as attributes and the item index
 * from PROPERTY nodes through ReadData. LookupData then returns the first entry whose range holds
 * the given total. No check stops ranges from overlapping or leaving gaps.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
    /// <summary>
    /// 선물 데이터를 관리하는 테이블입니다.
    /// </summary>
    public class CGiftUnitTable : ITable
    {
        /// <summary>
        /// Order matters, because LookupData stops at the first match; repeated Loads append
        /// instead of replacing, so earlier entries keep priority.
        /// </summary>
        private List<CGiftUnit> m_ltData = new List<CGiftUnit>();

        public CGiftUnitTable()
        {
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
            foreach (System.Object itorNodeList in rNodeRoot["GIFT_UNIT_TREE"] as ION.Engine.XMLNodeList)
            {
                rCurNode = itorNodeList as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);

                foreach (System.Object itorNode in rCurNode["FT"] as ION.Engine.XMLNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    CGiftUnit rGiftUnit = new CGiftUnit();
                    ION.Rule.CDebugRule.Assert(rGiftUnit != null);

                    // Convert.ToInt32 turns a null attribute into 0, so an FT without MIN or MAX
                    // gets a bound of 0.
                    rGiftUnit.Min = System.Convert.ToInt32(rCurNode["@MIN"]);
                    rGiftUnit.Max = System.Convert.ToInt32(rCurNode["@MAX"]);

                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rGiftUnit))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    // The entry is appended only after ReadData succeeds, but entries from earlier
                    // FT nodes stay even if a later one fails.
                    m_ltData.Add(rGiftUnit);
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
        /// Linear scan with both bounds inclusive; with ranges 0..9 then 10..19, a total of 10
        /// returns the second entry, 9 returns the first, and 20 returns false with rGiftUnit
        /// unchanged.
        /// </summary>
        public bool LookupData(int nTotal, ref CGiftUnit rGiftUnit)
        {
            foreach (CGiftUnit itorItem in m_ltData)
            {
                if (nTotal >= itorItem.Min && nTotal <= itorItem.Max)
                {
                    rGiftUnit = itorItem;
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Accepts only PROP_ITEM, read from the INDEX attribute; another valid name goes to
        /// ErrorReturn, and a null or unknown name throws from Enum.Parse.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGiftUnit rGiftUnit)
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
                    case ION.Rule.PROPERTY_TYPE.PROP_ITEM:
                        // A null INDEX gives 0, and negative or non-numeric text throws from
                        // Convert.ToUInt32.
                        rGiftUnit.ItemIndex = System.Convert.ToUInt32(rCurNode["@INDEX"] as string);
                        break;
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }
    }
}
