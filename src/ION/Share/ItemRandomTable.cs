/*
 * Loads groups of item indexes from an XML tree and picks one item at random on request. Load
 * reads every GROUP under ITEM_RANDOM_TREE, has ReadData collect the INDEX values of its ITEM rows
 * into a CItemRandom, and stores that object in a Hashtable under the group's INDEX. LookupData
 * fetches a group, and its RandomIndex property draws one entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CItemRandom
	{
		List<uint> m_ItemList;
		
		public CItemRandom() { }
		
		public List<uint>	ItemList
		{
			get { return m_ItemList; }
			set { m_ItemList = value;}
		}
		
		public uint RandomIndex
		{
			// UnityEngine.Random.Range with int bounds excludes the upper bound, so with 3 items
			// the index is 0, 1 or 2 with equal chance. Repeating an item in a group raises its
			// odds: two of three entries give it 2/3. An empty list makes the indexer throw.
			get { return ItemList[UnityEngine.Random.Range(0,ItemList.Count)]; }
		}
	}

	public class CItemRandomTable : ITable
	{
		Hashtable m_mapData = new Hashtable();

		public CItemRandomTable()
		{

		}

		public bool Load(string strFileName)
		{
			string			strData = CPathRule.ReadText(strFileName);
			XMLParser		Parser = new XMLParser();
			CDebugRule.Assert(Parser != null);
			XMLNode RootNode	= Parser.Parse(strData);

			XMLNode ChildNode = null;
			foreach (XMLNode row in (RootNode["ITEM_RANDOM_TREE"] as XMLNodeList) ) {
				ChildNode = row as XMLNode;
				CDebugRule.Assert(ChildNode != null);
				foreach (XMLNode row2 in (ChildNode["GROUP"] as XMLNodeList) ) {
					ChildNode = row2 as XMLNode;
					CDebugRule.Assert(ChildNode != null);
		
					uint unIndex	= Convert.ToUInt32( ChildNode["@INDEX"] );
					
					CItemRandom rItemRandom = new CItemRandom();
					CDebugRule.Assert(rItemRandom != null);
					if (!ReadData(ChildNode["ITEM"] as XMLNodeList,rItemRandom) )
					{
						return CDebugRule.ErrorReturn<bool>(false);
					}
		
					if (m_mapData.ContainsKey(unIndex))
					{
						// A repeated group INDEX stops Load with false, and groups read before it
						// stay in the map.
						return CDebugRule.ErrorReturn<bool>(false);
					}
		
					m_mapData.Add(unIndex, rItemRandom);
				}
			}
			CDebugRule.Log(LOG_TYPE.DEBUG,"ItemRandomTable Loading Finish!! Count : "+m_mapData.Count);
			
			return true;
		}

		public	bool	Save(string strFileName)
		{
			return CDebugRule.ErrorReturn<bool>( strFileName, false );
		}


		public bool LookupData(uint idxGroup,ref CItemRandom rItemRandom) 
		{
			if( !m_mapData.ContainsKey(idxGroup) ) { return false; }
			rItemRandom = m_mapData[idxGroup] as CItemRandom;
			return true;
		}


		protected bool ReadData(XMLNodeList rNodeList, CItemRandom rItemRandom)
		{
			XMLNode node = null;

			// Always replaces the list, so a group's items come only from its own ITEM rows.
			// uint.Parse throws on a missing or non-numeric INDEX instead of giving 0.
			rItemRandom.ItemList	= new List<uint>();
			foreach (XMLNode row in rNodeList)
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				string t			= node["@INDEX"] as string;
				rItemRandom.ItemList.Add(uint.Parse(t));
			}

			return true;
		}

	}
}
