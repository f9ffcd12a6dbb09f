/*
 * Loads icon sprite and atlas names from an XML table into a map keyed by icon index. Load reads
 * each ICON under ICON_LIST_TREE into a CIcon, and LookupData or the Data property read that map
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	//-------------------------------------------------------------------------------------------------
	//CIcon
	//-------------------------------------------------------------------------------------------------	
	public class CIcon
	{
		private uint idxIcon;
		
		private string m_spriteName;
		private string m_atlasName;
		public bool IsUseBundle;

		public CIcon() { }
		
		//--------------------------------------------------------------------------CIcon::IconIndex
		public uint IconIndex
		{
			set { idxIcon = value; }
			get { return idxIcon; }
		} // CIcon::IconIndex
		
		//--------------------------------------------------------------------------CIcon::SpriteName
		public string SpriteName
		{
			get { return m_spriteName; }
			set { m_spriteName = value; }
		} // CIcon::SpriteName
		
		//--------------------------------------------------------------------------CIcon::AtlasName
		public string AtlasName
		{
			get { return m_atlasName; }
			set { m_atlasName = value; }
		} // CIcon::AtlasName
		
	} // CIcon
	
	//-------------------------------------------------------------------------------------------------
	//CIconListTable
	//-------------------------------------------------------------------------------------------------	
	public class CIconListTable : ITable
	{
		private Hashtable m_mapData = new Hashtable();

		public CIconListTable() { }
		
		//--------------------------------------------------------------CIconListTable::Data
		public Hashtable Data
		{
			// Exposes the live map, so callers can add or remove icons directly.
			get { return m_mapData; }
		} // CIconListTable::Data
		
		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			
			XMLParser rXMLParser = new XMLParser();
			CDebugRule.Assert(rXMLParser != null);
			
			XMLNode rRootNode = rXMLParser.Parse(strText);
			XMLNode rNode = null;
			XMLNode rMonsNode = null;
			
			foreach (object Root in rRootNode["ICON_LIST_TREE"] as XMLNodeList)
			{
				rNode = Root as XMLNode;
				CDebugRule.Assert(rNode != null);
				
				// 재귀적으로 한수준씩 데이터 읽음
				foreach (object rMonstorList in rNode["ICON"] as XMLNodeList)
				{
					rMonsNode = rMonstorList as XMLNode;
					CDebugRule.Assert(rMonsNode != null);
					
					uint idxIcon = System.Convert.ToUInt32(rMonsNode["@INDEX"]);
					
					// Load never sets IconIndex, so it stays 0; the index exists only as the map
					// key.
					CIcon rIcon = new CIcon();
					// Convert.ToString turns a null attribute value into an empty string rather
					// than null.
					rIcon.SpriteName = System.Convert.ToString(rMonsNode["@SPRITENAME"]);
					rIcon.AtlasName = System.Convert.ToString(rMonsNode["@ATLASNAME"]);				
					
					// asset bundle tag
					// Load AtlasFile From Resource Table , Must Use Direct Load from Asset Bundle Or Prefab File 
					object val = rMonsNode["@USE_BUNDLE"];
					if(val != null)
					{
						// bool.Parse accepts True or False in any letter case and throws
						// FormatException on anything else.
						rIcon.IsUseBundle = bool.Parse( val as string );
					}
					
					
					CDebugRule.Assert(rIcon != null);
					// Unlike the other tables, there is no ContainsKey check here, so a repeated
					// @INDEX makes Hashtable.Add throw ArgumentException.
					m_mapData.Add( idxIcon, rIcon );	
				}
			}
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// On a miss it returns false and leaves rIcon unchanged.
		/// </summary>
		public bool LookupData( uint idxIcon, ref CIcon rIcon )
		{
			// 해당 아이템이 없습니다?
			if( !m_mapData.ContainsKey( idxIcon) )
				return false;
			
			rIcon = m_mapData[ idxIcon ] as CIcon;

			return true;
		}
	} // CIconListTable
} // ION.Share
