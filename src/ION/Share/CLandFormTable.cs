/*
 * Loads land form definitions from XML into a hashtable keyed by each KIND's INDEX. For every KIND
 * under LAND_FORM_TREE, Load builds one CLandForm and fills it in a fixed order: ReadData sets the
 * level from PROPERTY, ReadTile appends block indexes from TILE, and ReadUnit appends placed units
 * from ITEM. A reader failure or a repeated INDEX stops the load with false, and the entries
 * already added stay. LookupData hands back the stored object itself, so changes made by a caller
 * affect the table.
 */
using System.Collections;
using System.Collections.Generic;

using ION.Rule;
using ION.Engine;
using System;
using ION.Math;

namespace ION.Share
{
    /// <summary>
    /// One ITEM entry of a land form, holding its INDEX, its X/Y/Z location and its ROTATE value.
    /// </summary>
    public class CUnitForm
    {
        private uint m_idxItem;
        private UNIT_ROTATE_TYPE m_eRotateType;
        private CPoint3d m_pt3dLocation = new CPoint3d();

	    public CUnitForm()
	    {
	    }

        public uint ItemIndex
        {
            get { return m_idxItem; }
            set { m_idxItem = value; }
        }
        /// <summary>
        /// There is no setter: the point is created along with the object, and ReadUnit writes into
        /// it through Set.
        /// </summary>
        public CPoint3d Location
        {
            get { return m_pt3dLocation; }
        }
        public UNIT_ROTATE_TYPE RotateType
        {
            get { return m_eRotateType; }
            set { m_eRotateType = value; }
        }
    }

    public class CLandForm
    {
        private int m_uLevel;
        /// <summary>
        /// Block indexes are kept in TILE document order, duplicates included.
        /// </summary>
        private List<uint> m_ltBlock = new List<uint>();
        private List<CUnitForm> m_ltUnit = new List<CUnitForm>();

        public CLandForm()
        {
        }

        public List<uint> BlockList
        {
            get { return m_ltBlock; }
        }

        public List<CUnitForm> UnitList 
        {
            get { return m_ltUnit; }
        }

        public int Level
        {
            get { return m_uLevel; }
            set { m_uLevel = value;  }
        }
    }

    public class CLandFormTable:ITable   
    {
        private Hashtable m_mapData = new Hashtable();

        public CLandFormTable()
	    {
	    }

        public bool Load(string strFileName)
        {
            string tXML = CPathRule.ReadText(strFileName);

            XMLParser tParser = new XMLParser();
            CDebugRule.Assert(tParser != null);

            XMLNode tRoot = tParser.Parse(tXML);
            XMLNode tNode = null;

            foreach (XMLNode n1 in (tRoot["LAND_FORM_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                foreach (XMLNode n2 in (tNode["KIND"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);

                    uint strIndex = Convert.ToUInt32(tNode["@INDEX"]);
                    CLandForm tLandForm = new CLandForm();
                    CDebugRule.Assert(tLandForm != null);

                    // All three child lists must be present, because each reader iterates its list
                    // without a null check.
                    if (ReadData(tNode["PROPERTY"] as XMLNodeList, tLandForm) == false)     return CDebugRule.ErrorReturn<bool>(false);
                    if (ReadTile(tNode["TILE"] as XMLNodeList, tLandForm) == false)         return CDebugRule.ErrorReturn<bool>(false);
                    if (ReadUnit(tNode["ITEM"] as XMLNodeList, tLandForm) == false)         return CDebugRule.ErrorReturn<bool>(false);

                    if (m_mapData.ContainsKey(strIndex) == true)  return CDebugRule.ErrorReturn<bool>(false);
                    m_mapData.Add(strIndex, tLandForm);                    
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }

        /// <summary>
        /// When idxKind is absent this returns false and leaves rLandForm unchanged.
        /// </summary>
        public bool LookupData(uint idxKind, ref CLandForm rLandForm)
        {
            if (m_mapData.ContainsKey(idxKind) == false)        return false;

            rLandForm = m_mapData[idxKind] as CLandForm;
            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CLandForm rLandForm)
        {
            XMLNode tNode = null;

            string strType = string.Empty;
            PROPERTY_TYPE type = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode n in rNodeList)
            {
                tNode = n as XMLNode;
                CDebugRule.Assert(tNode != null);

                strType = tNode["@NAME"] as string;
                // Enum.Parse throws on a NAME that is not a PROPERTY_TYPE member, while a valid
                // member other than PROP_LEVEL fails through the default case. If several
                // PROP_LEVEL entries appear, the last one sets Level.
                type = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strType);                
                switch (type)
                {
                    case PROPERTY_TYPE.PROP_LEVEL:  rLandForm.Level= Convert.ToInt32(tNode["@VALUE"] as string);   break;

                    default:                        return CDebugRule.ErrorReturn<bool>(strType, false);
                }
            }

            return true;
        }
        protected bool ReadTile(XMLNodeList rNodeList, CLandForm rLandForm)
        {
            XMLNode tNode = null;

            foreach (XMLNode a in rNodeList)
            {
                tNode = a as XMLNode;
                CDebugRule.Assert(tNode != null);

                // A non-numeric or negative INDEX makes Convert.ToUInt32 throw rather than return
                // false.
                uint uIndex = Convert.ToUInt32(tNode["@INDEX"] as string);
                rLandForm.BlockList.Add(uIndex);
            }

            return true;
        }
        protected bool ReadUnit(XMLNodeList rNodeList, CLandForm rLandForm)
        {
            XMLNode tNode = null;

            foreach (XMLNode n in rNodeList)
            {
                tNode = n as XMLNode;
                CDebugRule.Assert(tNode != null);

                CUnitForm tUnitForm = new CUnitForm();
                CDebugRule.Assert(tUnitForm != null);

                tUnitForm.ItemIndex = Convert.ToUInt32(tNode["@INDEX"] as string);

                // Invariant culture makes "1.5" parse the same way on machines whose locale uses a
                // comma as the decimal separator.
                float fX = Convert.ToSingle(tNode["@X"] as string, System.Globalization.CultureInfo.InvariantCulture);
                float fY = Convert.ToSingle(tNode["@Y"] as string, System.Globalization.CultureInfo.InvariantCulture);
                float fZ = Convert.ToSingle(tNode["@Z"] as string, System.Globalization.CultureInfo.InvariantCulture);
                tUnitForm.Location.Set(fX, fY, fZ);

                // ROTATE is matched by UNIT_ROTATE_TYPE member name; Enum.Parse also accepts a
                // numeric string.
                tUnitForm.RotateType = (UNIT_ROTATE_TYPE)Enum.Parse(typeof(UNIT_ROTATE_TYPE), tNode["@ROTATE"] as string);

                rLandForm.UnitList.Add(tUnitForm);
            }

            return true;
        }
    }
}
