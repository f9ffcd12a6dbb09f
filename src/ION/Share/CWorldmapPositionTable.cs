/*
 * Reads world map markers from an XML document into a list kept in file order. Load visits each
 * OBJECT under every WORLDMAP_POSITION_TREE, creates a CWorldmapPosition and lets ReadData set its
 * fields from the PROPERTY children by their NAME attribute. Enumer then walks the loaded records;
 * nothing indexes or deduplicates them.
 */
using System;
using System.Collections;
using System.Globalization;

using UnityEngine;

using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CWorldmapPositionTable : ITable
    {
        /// <summary>
        /// Holds CWorldmapPosition objects; each Load appends, so loading twice lists every marker
        /// twice.
        /// </summary>
        ArrayList m_arrayData = new ArrayList();

        public IEnumerator Enumer
        {
            // Each get returns a fresh enumerator, which is invalidated if Load adds entries while
            // it is in use.
            get { return m_arrayData.GetEnumerator(); }
        }

        //----------------------------------------------------------------------
        public bool Load(string strFileName)
        {
            string strSource = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(null != rParser, "");

            XMLNode rRootNode = rParser.Parse(strSource);

            XMLNode rNode = null;
            XMLNodeList rDataNodelist = null;
            foreach (XMLNode rTreeNode in rRootNode["WORLDMAP_POSITION_TREE"] as XMLNodeList)
            {
                rNode = rTreeNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                rDataNodelist = rNode["OBJECT"] as XMLNodeList;
                // A tree without OBJECT children is skipped, but if an OBJECT's PROPERTY lookup
                // yields null, ReadData's foreach throws.
                if (null != rDataNodelist)
                {
                    foreach (XMLNode rDataNode in rDataNodelist)
                    {
                        rNode = rDataNode as XMLNode;
                        CDebugRule.Assert(null != rNode, "");

                        CWorldmapPosition rData = new CWorldmapPosition();
                        CDebugRule.Assert(null != rData, "");

                        if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, rData))
                        {
                            return CDebugRule.ErrorReturn<bool>(false);
                        }

                        m_arrayData.Add(rData);
                    }
                }
            }
            return true;
        }
        //----------------------------------------------------------------------
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        //----------------------------------------------------------------------
        protected bool ReadData(XMLNodeList rNodeList, CWorldmapPosition rWorldmapPosition)
        {
            XMLNode rNode = null;
            string strType = string.Empty;
            foreach (XMLNode rDataNode in rNodeList)
            {
                rNode = rDataNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                strType = rNode["@NAME"] as string;

                // Unknown NAME values fall to default and are ignored; a repeated NAME overwrites
                // the earlier value, so POS_X given twice keeps the second.
                switch (strType)
                {
                    // Positions are parsed with the invariant culture, so a decimal point is read
                    // the same under every locale.
                    case "POS_X": rWorldmapPosition.fPosX = Convert.ToSingle(rNode["@VALUE"] as string, CultureInfo.InvariantCulture); break;
                    case "POS_Y": rWorldmapPosition.fPosY = Convert.ToSingle(rNode["@VALUE"] as string, CultureInfo.InvariantCulture); break;
                    // Enum.Parse is case-sensitive here and throws on a name the enum lacks or on
                    // a null value.
                    case "TYPE": rWorldmapPosition.eType = (WORLDMAP_POSITION_TYPE)Enum.Parse(typeof(WORLDMAP_POSITION_TYPE), rNode["@VALUE"] as string); break;
                    // INDEX and ICON use the current culture, which changes nothing for plain
                    // integers; a null VALUE converts to 0, and ICON throws on a negative number.
                    case "INDEX": rWorldmapPosition.nIndex = Convert.ToInt32(rNode["@VALUE"] as string); break;
                    case "ICON": rWorldmapPosition.idxIcon = Convert.ToUInt32(rNode["@VALUE"] as string); break;
                    default: break;
                }
            }
            return true;
        }
        //----------------------------------------------------------------------

    }// end of class CWorldmapPositionTable : ITable //
}
