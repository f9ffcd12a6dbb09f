/*
 * Maps figure indices to data strings read from XML and exposes them through a static lookup. The
 * map and the instance pointer are static, so every CFigureTable shares one dictionary. FindData
 * reads through whichever instance was constructed last, and Load adds to the shared map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class CFigureTable : ITable
    {
        // 生成子 
        public CFigureTable()
        {
            // FindData depends on this assignment. Calling it before any CFigureTable exists
            // dereferences a null m_This and throws.
            m_This = this;
        }

        // 变量成员
        static private Dictionary<uint, string> m_mapData = new Dictionary<uint, string>();
        static private CFigureTable m_This = null;

        // 成员函数
        public bool Load(string strFileName)
        {
            string strSource = CPathRule.ReadText(strFileName);
            XMLParser Parser = new XMLParser();
            CDebugRule.Assert(Parser != null);

            XMLNode RootNode = Parser.Parse(strSource);
            XMLNode SubNode = null;

            foreach (object MainNode in ((XMLNodeList)RootNode["UNIT_FIGURE_TREE"]))
            {
                SubNode = MainNode as XMLNode;
                CDebugRule.Assert(SubNode != null);

                foreach (object Node in ((XMLNodeList)SubNode["FIGURE"]))
                {
                    SubNode = Node as XMLNode;
                    CDebugRule.Assert(SubNode != null);

                    uint idxFigure = Convert.ToUInt32(SubNode["@INDEX"]);
                    string strData = SubNode["@DATA"] as string;

                    // Because the map is static, loading the same file through a second instance
                    // reaches this branch on its first figure.
                    if (m_mapData.ContainsKey(idxFigure))
                    {
                        return CDebugRule.ErrorReturn("CUnitFigureTable Error " + idxFigure + " is Already Exist!!", false);
                    }
                    else
                    {
                        m_mapData.Add(idxFigure, strData);
                    }
                }
            }
            return true;

        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public string LookUpData(uint idxFigure)
        {
            if (!m_mapData.ContainsKey(idxFigure))
            {
                // An unknown index yields an empty string, so a caller cannot tell it apart from a
                // figure whose DATA is empty.
                return string.Empty;
            }

            return m_mapData[idxFigure];
        }

        public static string FindData(uint idxFigure)
        {
            return m_This.LookUpData(idxFigure);

        }
    }
}
