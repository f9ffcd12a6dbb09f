/*
 * Loads a set of unit indexes from an XML table so FindData can answer whether a unit index is
 * listed, and publishes the table through the static This field once loading succeeds. Each UNIT
 * element under the tree root contributes its @INDEX, stored as both key and value.
 */
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share {
public class AutoPositionUnitDataTable : ITable 
{
	private Dictionary<uint, uint> m_mapData = new Dictionary<uint, uint>();

	public AutoPositionUnitDataTable() 
	{
	}
	public static AutoPositionUnitDataTable This = null;
	
	/// <summary>
	/// XML테이블을 로드
	/// </summary>
	public bool Load(string strFileName) 
	{
		string strXMLString = CPathRule.ReadText(strFileName);
		
		// XML 파서 생성
		XMLParser rXMLParser = new XMLParser();						
		CDebugRule.Assert(rXMLParser != null);
		
		// XML 파싱
		XMLNode rDataRoot = rXMLParser.Parse(strXMLString);
		
		XMLNode rAutoPosDataRoot = null;
		foreach(XMLNode rAutoPos in rDataRoot["AUTO_POS_UNIT_DATA_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rAutoPosDataRoot = rAutoPos as XMLNode;
			CDebugRule.Assert(rAutoPosDataRoot != null);
			
			foreach(XMLNode rUnitNode in rAutoPosDataRoot["UNIT"] as XMLNodeList)
			{
				// 유닛 루트 노드 설정
				rAutoPosDataRoot = rUnitNode as XMLNode;
				CDebugRule.Assert(rAutoPosDataRoot != null);
				
				// 유닛 번호 추출
				
				uint idxUnit = System.Convert.ToUInt32(rAutoPosDataRoot["@INDEX"]);
				// 유닛 번호가 중복됬는지 확인
				
				if(m_mapData.ContainsKey(idxUnit))
				{
					// A repeated index aborts the load before This is set, so This keeps its
					// previous value and later UNIT elements are not read.
					return CDebugRule.ErrorReturn(false);
				}
				m_mapData.Add(idxUnit , idxUnit);
			}
		}

		AutoPositionUnitDataTable.This = this;
		
		return true;
	}
	
	/// <summary>
	/// XML테이블에 저장
	/// 저장기능 없음.
	/// </summary>
	public bool Save(string strFileName) 
	{
		return CDebugRule.ErrorReturn(strFileName, false);
	}

	public bool FindData(uint key)
	{
		if(m_mapData.ContainsKey(key))
		{
			return true;
		}
		return false;
	}
}

}
