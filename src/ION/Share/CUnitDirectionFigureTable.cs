/*
 * Builds a map from figure index to a CDirectionFigures. Each entry holds an optional default and
 * one data string per UNIT_ROTATE_TYPE slot of m_DirectionData. Because the map is static, every
 * instance reads and fills the same data. Loading a second time, even through a new instance,
 * meets the earlier indexes and stops with an error. FindData needs at least one constructed
 * instance, since it goes through m_This.
 */
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// Direction models of unit figures (Table/UnitDirectionFigureTree). Like CFigureTable the map
    /// is static and the most recently built instance serves FindData.
    /// </summary>
    public class CUnitDirectionFigureTable : ITable
    {
        public CUnitDirectionFigureTable()
        {
            // Each construction takes over m_This, though all instances see the same static map.
            m_This = this;
        }

        /// <summary>
        /// This map is shared by all instances and never cleared.
        /// </summary>
        static private Dictionary<uint, CDirectionFigures> m_mapData = new Dictionary<uint, CDirectionFigures>();
        static private CUnitDirectionFigureTable m_This = null;

        public bool Load(string strFileName)
        {
            string strSource = CPathRule.ReadText(strFileName);
            XMLParser Parser = new XMLParser();
            CDebugRule.Assert(Parser != null);

            XMLNode RootNode = Parser.Parse(strSource);

            foreach (object MainNode in ((XMLNodeList)RootNode["UNIT_DIRECTION_FIGURE_TREE"]))
            {
                XMLNode TreeNode = MainNode as XMLNode;
                CDebugRule.Assert(TreeNode != null);

                foreach (object Node in ((XMLNodeList)TreeNode["FIGURE"]))
                {
                    XMLNode FigureNode = Node as XMLNode;
                    CDebugRule.Assert(FigureNode != null);

                    // A missing INDEX converts to figure 0.
                    uint idxFigure = Convert.ToUInt32(FigureNode["@INDEX"]);
                    CDirectionFigures rFigures = new CDirectionFigures();

                    string strDefault = FigureNode["@DEFAULT"] as string;
                    // An empty DEFAULT counts as absent and leaves m_DefaultData as
                    // CDirectionFigures sets it.
                    if (!string.IsNullOrEmpty(strDefault))
                    {
                        rFigures.m_DefaultData = strDefault;
                    }

                    XMLNodeList DirectionList = FigureNode["DIRECTION"] as XMLNodeList;
                    if (DirectionList != null)
                    {
                        foreach (object DirectionObject in DirectionList)
                        {
                            XMLNode DirectionNode = DirectionObject as XMLNode;
                            // Enum.Parse throws on a missing or unknown TYPE, so the load does not
                            // return false here.
                            UNIT_ROTATE_TYPE eRotate = (UNIT_ROTATE_TYPE)Enum.Parse(typeof(UNIT_ROTATE_TYPE), DirectionNode["@TYPE"] as string);
                            // A member whose value falls below 0 or at or past the array length
                            // ends the load with an error instead of an index exception.
                            if ((int)eRotate < 0 || (int)eRotate >= rFigures.m_DirectionData.Length)
                            {
                                return CDebugRule.ErrorReturn("CUnitDirectionFigureTable Error " + idxFigure + " has direction " + eRotate, false);
                            }
                            // A repeated direction type overwrites the earlier one; a missing DATA
                            // stores null.
                            rFigures.m_DirectionData[(int)eRotate] = DirectionNode["@DATA"] as string;
                        }
                    }

                    // The check runs after the entry is built, so the first figure of an index
                    // wins and the duplicate is dropped as the load stops.
                    if (m_mapData.ContainsKey(idxFigure))
                    {
                        return CDebugRule.ErrorReturn("CUnitDirectionFigureTable Error " + idxFigure + " is Already Exist!!", false);
                    }
                    m_mapData.Add(idxFigure, rFigures);
                }
            }
            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// Null for a figure the table does not name.
        /// </summary>
        public CDirectionFigures LookUpData(uint idxFigure)
        {
            CDirectionFigures rFigures = null;
            m_mapData.TryGetValue(idxFigure, out rFigures);
            return rFigures;
        }

        public static CDirectionFigures FindData(uint idxFigure)
        {
            // Throws a NullReferenceException if no instance has been constructed yet.
            return m_This.LookUpData(idxFigure);
        }
    }
}
