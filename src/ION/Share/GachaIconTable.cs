/*
 * Loads an icon and two animation names for each gacha type from XML into a map keyed by
 * GACHA_TYPE. Load reads each GACHA node under GACHA_ICON_TREE, parses its TYPE, fills a
 * CGachaIcon through ReadData, and rejects a type already stored. LookupData returns that entry or
 * false. ReadData matches property names as plain strings and skips names it does not handle,
 * where the other table loaders fail on them.
 */
using System;

namespace ION.Share
{
    /// <summary>
    /// 뽑기 아이콘
    /// </summary>
    public class CGachaIcon
    {
        /// <summary>
        /// Public fields that ReadData sets directly; any that the XML leaves out stay null, or 0
        /// for idxIcon.
        /// </summary>
        public string aniName_Keep;
        public string aniName_Pull;
        public uint idxIcon;
    }

    public class CGachaIconTable : ITable
    {
        /// <summary>
        /// Boxed GACHA_TYPE keys to CGachaIcon values; it is not cleared between Loads.
        /// </summary>
        private System.Collections.Hashtable m_mapData = new System.Collections.Hashtable();

        public CGachaIconTable()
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
            foreach (System.Object itorNodeList in rNodeRoot["GACHA_ICON_TREE"] as ION.Engine.XMLNodeList)
            {
                rCurNode = itorNodeList as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);
                foreach (System.Object itorNode in rCurNode["GACHA"] as ION.Engine.XMLNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    // 등급 얻기
                    ION.Rule.GACHA_TYPE eGachaType;
                    // A null or unknown @TYPE makes Enum.Parse throw out of Load.
                    eGachaType = (ION.Rule.GACHA_TYPE)(System.Enum.Parse(typeof(ION.Rule.GACHA_TYPE), (rCurNode["@TYPE"]) as string));

                    // 단계 및 데이터 얻어 오기
                    CGachaIcon rGachaIcon = new CGachaIcon();
                    ION.Rule.CDebugRule.Assert(rGachaIcon != null);

                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rGachaIcon))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }
                    // A GACHA_TYPE that is already stored, from this file or an earlier Load, ends
                    // the load after its properties were read; entries added earlier stay.
                    if (m_mapData.ContainsKey(eGachaType))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(eGachaType, rGachaIcon);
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
        /// Returns false and leaves rGachaItem unchanged when the type was never loaded.
        /// </summary>
        public bool LookupData(ION.Rule.GACHA_TYPE eGachaType, ref CGachaIcon rGachaItem)
        {
            if (!m_mapData.ContainsKey(eGachaType))
            {
                return false;
            }
            rGachaItem = m_mapData[eGachaType] as CGachaIcon;
            return true;
        }
        /// <summary>
        /// Never returns false: each PROPERTY node is read by its NAME and VALUE attributes, and a
        /// name that matches none of the cases is ignored.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGachaIcon rGachaIcon)
        {
            ION.Engine.XMLNode rCurNode = null;
            string strName = System.String.Empty;

            foreach (System.Object itorNode in rNodeList)
            {
                rCurNode = itorNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);

                strName = rCurNode["@NAME"] as string;
                string strValue = rCurNode["@VALUE"] as string;

                // Switching on the raw string means a NAME that differs in case or spelling from
                // the cases below falls into default and is silently skipped.
                switch (strName)
                {
                    case "PROP_ANI_NAME_KEEP":
                        rGachaIcon.aniName_Keep = strValue;
                        break;
                    case "PROP_ANI_NAME_PULL":
                        rGachaIcon.aniName_Pull = strValue;
                        break;
                    case "PROP_ICON":
                        // uint.Parse throws for a null, non-numeric or negative VALUE, and the
                        // exception escapes through Load.
                        rGachaIcon.idxIcon = uint.Parse(strValue);
                        break;
                    default:
                        break;
                }
            }
            return true;
        }
    }
}
