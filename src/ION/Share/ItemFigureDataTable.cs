/*
 * Maps each figure index to the list of model parts that make up that figure, read from an XML
 * tree. Load walks every FIGURE under ITEM_FIGURE_DATA_TREE and has ReadData turn its PARTS rows
 * into PartsInfo entries, one per part type, each built from the PATH and ATTACH_NODE attributes.
 * It stores that list under the figure's INDEX attribute. After a load without duplicate figures,
 * the instance is stored in the static This, and FindData returns a stored list or null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Share
{
	public class PartsInfo
	{
		public CFigurePart	m_FigureParts = new CFigurePart();
		public CharacterFigurePartsType	m_ePartsType;
	};
	public class CItemFigureDataTable : ITable
	{
		/// <summary>
		/// Set only at the end of a Load that finishes without a duplicate figure index. It keeps
		/// its previous value if Load returns early.
		/// </summary>
		public static CItemFigureDataTable This = null;
		private Dictionary<uint, List<PartsInfo> > m_mapData = new Dictionary<uint, List<PartsInfo> >();
		
		public CItemFigureDataTable()
		{

		}

		public bool	Load(string strFileName)
		{
			string strData = CPathRule.ReadText(strFileName);
			XMLParser Parser = new XMLParser();
			CDebugRule.Assert(Parser != null);
			XMLNode RootNode = Parser.Parse( strData );

			XMLNode ChildNode = null;
			foreach (XMLNode row in (RootNode["ITEM_FIGURE_DATA_TREE"] as XMLNodeList)) 
			{
				ChildNode = row as XMLNode;
				CDebugRule.Assert(ChildNode != null);
				foreach (XMLNode row2 in (ChildNode["FIGURE"] as XMLNodeList)) 
				{
					ChildNode = row2 as XMLNode;
					CDebugRule.Assert(ChildNode != null);

					uint unFigureID_			= Convert.ToUInt32( ChildNode["@INDEX"] );
					List<PartsInfo> partsInfos = new List<PartsInfo>();
					CDebugRule.Assert(partsInfos != null);
					ReadData((ChildNode["PARTS"] as XMLNodeList), ref partsInfos);
					
					// A repeated INDEX aborts the whole load with false, and figures read before
					// it stay in the map.
					if (m_mapData.ContainsKey(unFigureID_))
					{
						return   CDebugRule.ErrorReturn<bool>(
							"CItemFigureDataTable Load Error. Dupulicate FIGURE_INDEX : "+unFigureID_,false);
					}
					m_mapData.Add(unFigureID_, partsInfos);
				}
			}
			CItemFigureDataTable.This = this;
			return true;
		}
		
		protected bool ReadData(XMLNodeList rNodeList, ref List<PartsInfo> rPartInfos )
		{
			XMLNode node = null;

			string t= string.Empty;
			CharacterFigurePartsType type = CharacterFigurePartsType.TYPE_UNKNOWN;
			foreach (XMLNode row in rNodeList) 
			{
				node = row as XMLNode;
				CDebugRule.Assert(node != null);

				t = node ["@TYPE"] as string;
				// Enum.Parse is case-sensitive and throws on a missing TYPE attribute or on a name
				// that is not in CharacterFigurePartsType.
				type = (CharacterFigurePartsType)Enum.Parse (typeof(CharacterFigurePartsType), t); 

				// Dupukicate check
				CharacterFigurePartsType debugType = CharacterFigurePartsType.TYPE_UNKNOWN;
				// Linear scan of the parts already kept for this figure, so the first row of a
				// given type wins and later rows of that type are logged and skipped. TYPE_UNKNOWN
				// doubles as the not-found marker, so repeated TYPE_UNKNOWN rows pass this check
				// and are all added.
				foreach(var testRefineInfo in rPartInfos)
				{
					if( testRefineInfo.m_ePartsType == type )
					{
						debugType = type;
						break;
					}
				}
				if( debugType != CharacterFigurePartsType.TYPE_UNKNOWN)
				{ 
					CDebugRule.Error("PARTS Dupulicate !!!! : "+debugType); 
					continue;
				}
				PartsInfo refPartsInfo = new PartsInfo();
				refPartsInfo.m_ePartsType = type;
				refPartsInfo.m_FigureParts = new CFigurePart(
					node [ "@PATH" ] as string ,
					node [ "@ATTACH_NODE" ] as string 
					);
				rPartInfos.Add(refPartsInfo);
			}
			return true;
		}
		
		public bool	Save(string strFileName)
		{
			return CDebugRule.ErrorReturn<bool>( strFileName, false );
		}
		public List<PartsInfo> FindData(uint figureID) 
		{
			if (m_mapData.ContainsKey(figureID))
			{
				// Returns the stored list itself, so changes the caller makes to it alter the
				// table.
				return m_mapData[figureID];
			}
			return null;
		}
    }
}
