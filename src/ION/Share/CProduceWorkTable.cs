/*
 * Describes production works and loads them from XML into a table keyed by work index. Load walks
 * PRODUCE_WORK_TREE and each WORK in it. ReadData fills a CProduceWork from the WORK's PROPERTY
 * elements: a level, an EP value and any number of item bundles. A work is stored only when every
 * property has a supported type and its index is new. Otherwise Load returns false, keeping the
 * works added before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
	public class CProduceWork
	{
		#region - Construction -
		
		/// <summary>
		/// Level and Ep stay 0 when the matching property is absent; a later PROP_LEVEL or PROP_EP
		/// overwrites an earlier one.
		/// </summary>
		int m_uLevel = 0;
		int m_uEp = 0;

		/// <summary>
		/// Item bundles in file order; the ItemList getter hands out this same list, which ReadData
		/// appends to.
		/// </summary>
		List<ION.Rule.CItemBundle> m_ltItem = new List<ION.Rule.CItemBundle>();

		#endregion

		public CProduceWork()
		{

		}

		#region - member functions -
		public int Level
		{
			get
			{
				return m_uLevel;
			}
			set
			{
				m_uLevel = value;
			}
		}

		public int Ep
		{
			get
			{
				return m_uEp;
			}
			set
			{
				m_uEp = value;
			}
		}

		public List<ION.Rule.CItemBundle> ItemList
		{
			get
			{
				return m_ltItem;
			}
		}
		#endregion
	};

	public class CProduceWorkTable : ITable
	{
        #region - member variables -

        Hashtable m_mapData = new Hashtable();
        
        #endregion
		
        #region - Construction -

        public CProduceWorkTable()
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
			foreach (ION.Engine.XMLNode childChildNode in cParentNode[ "PRODUCE_WORK_TREE" ] as ION.Engine.XMLNodeList)
			{
				cNode = childChildNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert( cNode != null );

				foreach (ION.Engine.XMLNode child2ChildNode in cNode[ "WORK" ] as ION.Engine.XMLNodeList)
				{
					// Reassigning cNode does not affect this loop, since the WORK list was fetched
					// once when the foreach began.
					cNode = child2ChildNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(cNode != null);

					uint uIndex = Convert.ToUInt32(cNode["@INDEX"]);
					CProduceWork cProduceData = new CProduceWork();
					ION.Rule.CDebugRule.Assert(cProduceData != null);

					// Properties are parsed before the duplicate index check.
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

        public bool LookupData(uint idxWork, ref CProduceWork rProduceWork)
        {
            if (!m_mapData.ContainsKey(idxWork))
            {
				return false;
            }
            rProduceWork = m_mapData[idxWork] as CProduceWork;
            return true;
        }

        /// <summary>
        /// A null list, meaning the WORK has no PROPERTY elements, returns true and leaves the work
        /// at its defaults.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CProduceWork rProduceWork)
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

                    // A name outside PROPERTY_TYPE makes Enum.Parse throw rather than return
                    // false.
                    ePropertyType = (ION.Rule.PROPERTY_TYPE)Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strPropertyName);

                    switch (ePropertyType)
                    {
						case ION.Rule.PROPERTY_TYPE.PROP_LEVEL:
							// Convert.ToInt32 turns a missing VALUE, read as null, into 0 and
							// throws on non-numeric text.
							rProduceWork.Level =Convert.ToInt32( childNode[ "@VALUE" ] as string );
							break;
						case ION.Rule.PROPERTY_TYPE.PROP_EP:
							rProduceWork.Ep = Convert.ToInt32(childNode["@VALUE"] as string);
							break;
						case ION.Rule.PROPERTY_TYPE.PROP_ITEM:
							// Example: NAME PROP_ITEM with INDEX 501 and NUMBER 3 appends a bundle
							// of item 501 with count 3.
							uint idxItem = Convert.ToUInt32(childNode["@INDEX"] as string);
							int nNumber = Convert.ToInt32(childNode["@NUMBER"] as string);

							ION.Rule.CItemBundle cItemBundle = new ION.Rule.CItemBundle(idxItem, nNumber);
							ION.Rule.CDebugRule.Assert(cItemBundle != null);
							rProduceWork.ItemList.Add(cItemBundle);
							break;
						// Any other parsed type makes ReadData return false, which Load turns into
						// failure.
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
