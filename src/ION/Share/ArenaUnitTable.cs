using System;
using System.Collections;
using System.Collections.Generic;
using ION.Engine;
using ION.Rule;

namespace ION.Share {

/// <summary>
/// 시리즈 정보 클래스 구현
/// </summary>
public class CArenaUnit
{
    private uint m_idxItem;									// 아이템 인덱스
	/// <summary>
	/// Keeps one entry per PROP_AREA property, in file order; duplicates are not removed.
	/// </summary>
	private List<uint> m_ltArea = new List<uint>();			// 구역 인덱스 목록
	
    /// <summary>
    /// 아이템 인덱스
    /// </summary>
	public uint ItemIndex
	{
		get { return m_idxItem; }
		set { m_idxItem = value; }
	}
	
	/// <summary>
	/// 구역 인덱스 목록
	/// </summary>
	public List<uint> AreaList
	{
		get { return m_ltArea; }
	}
}

/// <summary>
/// 시리즈 테이블 클래스 구현
/// </summary>
public class CArenaUnitTable : ITable {
	private Hashtable m_mapData = new Hashtable();        // 시리즈 정보 테이블

	public CArenaUnitTable() 
	{
	}

	/// 키 집합
	public ICollection Keys
	{
		get{ return m_mapData.Keys; }
	}

	/// 값 집합
	public ICollection Values
	{
		get{ return m_mapData.Values; }
	}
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

		XMLNode rArenaUnitDataRoot = null;
		foreach(XMLNode rArenaData in rDataRoot["ARENA_UNIT_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rArenaUnitDataRoot = rArenaData as XMLNode;
			CDebugRule.Assert(rArenaUnitDataRoot != null);
			
			foreach(XMLNode rSeriesNode in rArenaUnitDataRoot["SERIES"] as XMLNodeList)
			{
				
				// 시리즈 루트 노드 설정
				rArenaUnitDataRoot = rSeriesNode as XMLNode;
				CDebugRule.Assert(rArenaUnitDataRoot != null);
				
                // 시리즈 번호 추출
                uint idxSeries = System.Convert.ToUInt32(rArenaUnitDataRoot["@INDEX"]);
				
				// 시리즈 클래스 생성
				CArenaUnit rArenaUnit = new CArenaUnit();
				CDebugRule.Assert(rArenaUnit != null);

				// 시리즈 속성 추출
				if (!ReadData(rArenaUnitDataRoot["PROPERTY"] as XMLNodeList, rArenaUnit)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 시리즈 번호 중복 확인
				if (m_mapData.ContainsKey(idxSeries)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 시리즈 데이터에 추가
				m_mapData.Add(idxSeries, rArenaUnit);
			}
		}

		return true;
	}

	/// <summary>
	/// XML테이블에 저장
	/// </summary>
	public bool Save(string strFileName) 
	{
		return CDebugRule.ErrorReturn(strFileName, false);
	}

	/// <summary>
	/// 시리즈 정보 추출
	/// </summary>
	public bool LookupData(uint idxSeries, ref CArenaUnit rArenaUnit) 
	{
		// 시리즈 인덱스 확인
		if (!m_mapData.ContainsKey(idxSeries)) {
			return false;
		}

		// 시리즈 클래스 반환
		rArenaUnit = m_mapData[idxSeries] as CArenaUnit;

		return true;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// Protected Functions
	////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// XML에서 시리즈 속성을 읽어옴
	/// </summary>
	protected bool ReadData(XMLNodeList rNodeList, CArenaUnit rArenaUnit) 
	{
		// XML 노드 정의
		XMLNode rNode = null;
		
		string strName = string.Empty;								// 속성 문자열
		PROPERTY_TYPE ePropName = PROPERTY_TYPE.PROP_UNKNOWN;		// 속성 이름
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 시리즈 속성 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 속성 문자열 추출
			strName = rNode["@NAME"] as string;
			// Enum.Parse throws on a missing or unknown NAME rather than reaching the default
			// case.
			ePropName = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
			
			// 속성별 처리
			switch(ePropName) 
			{
                // 아이템 속성
                case PROPERTY_TYPE.PROP_ITEM:
                    // Several PROP_ITEM properties overwrite each other, so the last one wins.
                    rArenaUnit.ItemIndex = System.Convert.ToUInt32(rNode["@INDEX"] as string);
                    break;
				// 구역 속성
				case PROPERTY_TYPE.PROP_AREA:
					uint idxArea = System.Convert.ToUInt32(rNode["@INDEX"] as string);
					rArenaUnit.AreaList.Add(idxArea);
					break;
				
				// A known enum value that this table does not handle fails the load.
				default:
					return CDebugRule.ErrorReturn(strName, false);
			}
		}
		
		return true;
	}

	/// <summary>
	/// 시리즈 종류 정보 추출
	/// </summary>
	public bool LookupSeries(uint idxArea, ref List<uint> rListSeries) 
	{
        foreach (DictionaryEntry entry in m_mapData)
        {
            CArenaUnit rArenaUnit = entry.Value as CArenaUnit;
            if (rArenaUnit.AreaList.IndexOf(idxArea) != -1) {
                // The cast unboxes the key, which works because keys are always stored as uint.
                rListSeries.Add((uint)entry.Key);
            }
        }

		return true;
	}
}

}
