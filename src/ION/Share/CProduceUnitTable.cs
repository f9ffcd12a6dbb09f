/*
 * Describes producible units and loads them from XML into a table keyed by unit index. Load walks
 * PRODUCE_UNIT_TREE and each UNIT in it, and sets the style from the optional STYLE attribute.
 * ReadData then turns the unit's PROPERTY elements into its list of work indices. A unit is stored
 * only after its properties parse and its index proves new; either failure makes Load return
 * false, with earlier units kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
	public class CProduceUnit
	{
		/// <summary>
		/// The XML STYLE attribute must spell one of these names exactly, such as EQUIP_ITEM, or
		/// give its numeric value.
		/// </summary>
		public enum STYLE
		{
			POSION = 0,
			EQUIP_ITEM = 1
		}

		#region - Construction -
		
		/// <summary>
		/// Work indices in file order; duplicates are kept.
		/// </summary>
		List<uint> m_ltWork = new List<uint>();
		/// <summary>
		/// Stays POSION when a UNIT has no STYLE attribute.
		/// </summary>
		STYLE m_eStyle = STYLE.POSION;

		#endregion

		public CProduceUnit()
		{

		}

		#region - member functions -
		/// <summary>
		/// Returns the list itself with no setter, so ReadData adds to it in place.
		/// </summary>
		public List<uint> WorkList
		{
			get
			{
				return m_ltWork;
			}
		}
		
		public STYLE ProduceStyle
		{
			get
			{
				return m_eStyle;
			}
			set
			{
				m_eStyle = value;
			}
		}

		
		#endregion
	};

	public class CProduceUnitTable : ITable
	{
        #region - member variables -

        Hashtable m_mapData = new Hashtable();
        
        #endregion
		
        #region - Construction -

        public CProduceUnitTable()
        {
           
        }
        #endregion

        #region - member functions -

        public bool Load(string strFileName)
        {
			string strText = ION.Rule.CPathRule.ReadText(strFileName);

			ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(cXMLParser != null);

			ION.Engine.XMLNode cParentNode = cXMLParser.Parse(strText);
			ION.Engine.XMLNode cNode = null;
			
			//---------- 정보 파싱
			foreach (ION.Engine.XMLNode childChildNode in cParentNode[ "PRODUCE_UNIT_TREE" ] as ION.Engine.XMLNodeList)
			{
				cNode = childChildNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert( cNode != null );

				foreach (ION.Engine.XMLNode child2ChildNode in cNode[ "UNIT" ] as ION.Engine.XMLNodeList)
				{
					cNode = child2ChildNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(cNode != null);

					uint uIndex = Convert.ToUInt32(cNode[ "@INDEX" ]);
					CProduceUnit cProduceData = new CProduceUnit();
					ION.Rule.CDebugRule.Assert(cProduceData != null);

					object element = cNode["@STYLE"];
					if (element != null)
					{
						string strStyle = element as String;
						cProduceData.ProduceStyle = (CProduceUnit.STYLE)Enum.Parse(typeof(CProduceUnit.STYLE), strStyle);
					}

					// Properties are read before the duplicate check, so a repeated index is
					// rejected only after its properties parse.
					if (!ReadData(cNode["PROPERTY"] as ION.Engine.XMLNodeList, cProduceData))
					{
						return ION.Rule.CDebugRule.ErrorReturn<bool>(false);
					}

					if (m_mapData.ContainsKey(uIndex))
					{
						return ION.Rule.CDebugRule.ErrorReturn<bool>(false);
					}

					m_mapData.Add(uIndex, cProduceData);
				}
			}

            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        public bool LookupData(uint idxItem, ref CProduceUnit rProduceUnit)
        {
            if (!m_mapData.ContainsKey(idxItem))
            {
				return false;
            }
            rProduceUnit = m_mapData[idxItem] as CProduceUnit;
            return true;
        }

        /// <summary>
        /// A missing PROPERTY list is accepted and leaves WorkList empty.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CProduceUnit rProduceData)
        {
            if (rNodeList != null)
            {
                ION.Engine.XMLNode childNode = null;
                string strPropertyName = String.Empty;
                ION.Rule.PROPERTY_TYPE ePropertyType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

                foreach (ION.Engine.XMLNode childChildNode in rNodeList)
                {
                    childNode = childChildNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(childNode != null);

                    strPropertyName = childNode["@NAME"] as String;

                    // A NAME not defined in PROPERTY_TYPE makes Enum.Parse throw instead of
                    // returning false.
                    ePropertyType = (ION.Rule.PROPERTY_TYPE)Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strPropertyName);

                    switch (ePropertyType)
                    {
                        // Example: NAME PROP_WORK with INDEX 12 appends 12 to WorkList.
                        case ION.Rule.PROPERTY_TYPE.PROP_WORK:
                            uint idxWork = 0;
                            idxWork = Convert.ToUInt32(childNode["@INDEX"] as string);
							rProduceData.WorkList.Add(idxWork);
                            break;
                        // Any other property type that does parse is rejected, and Load then
                        // returns false.
                        default:

                            return ION.Rule.CDebugRule.ErrorReturn<bool>(strPropertyName, false);
                    }
                }
            }

            return true;
        }
        #endregion

	};
};
