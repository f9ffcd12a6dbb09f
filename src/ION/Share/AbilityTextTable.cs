using System;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share {

// 아바타 속성 정보 클래스 구현
public class CAbilityText
{
    private string m_strName = null;							// 아바타 속성 이름
	private List<string> m_listDescription = new List<string>();		// 아바타 속성 설명
	
    /// <summary>
    /// 아바타 속성 이름
    /// </summary>
	public string Name
	{
		get { return m_strName; }
		set { m_strName = value; }
	}
	
	/// <summary>
	/// 아바타 속성 설명
	/// </summary>
	public List<string> Descriptions
	{
		get { return m_listDescription; }
		set { m_listDescription = value; }
	}
}

// 아바타 속성 테이블 클래스 구현
public class CAbilityTextTable : ITable {
	/// <summary>
	/// Keyed by boxed uint indices, so lookups must pass a uint; an int key would not match.
	/// </summary>
	private Hashtable m_mapData = new Hashtable();

	public CAbilityTextTable() 
	{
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

		XMLNode rAbilityDataRoot = null;
		foreach(XMLNode rAbilityData in rDataRoot["ABILITY_TEXT_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rAbilityDataRoot = rAbilityData as XMLNode;
			CDebugRule.Assert(rAbilityDataRoot != null);
			
			// The outer loop variable is reused for each ABILITY node, which is harmless because
			// the outer foreach has already taken its list.
			foreach(XMLNode rAbilityNode in rAbilityDataRoot["ABILITY"] as XMLNodeList)
			{
				// 아바타 속성 루트 노드 설정
				rAbilityDataRoot = rAbilityNode as XMLNode;
				CDebugRule.Assert(rAbilityDataRoot != null);
				
                // 아바타 속성 번호 추출
				
                uint idxAbility = System.Convert.ToUInt32(rAbilityDataRoot["@INDEX"]);
				
				// 아바타 속성 클래스 생성
				CAbilityText rAbilityText = new CAbilityText();
				CDebugRule.Assert(rAbilityText != null);

				// 이름 읽기
				if (!ReadName(rAbilityDataRoot["NAME"] as XMLNodeList, rAbilityText)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 설명 읽기
				if (!ReadDescription(rAbilityDataRoot["DESCRIPTION"] as XMLNodeList, rAbilityText)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 아바타 속성 인덱스 중복 확인
				if (m_mapData.ContainsKey(idxAbility)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 능력 데이터 추가
				m_mapData.Add(idxAbility, rAbilityText);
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
	/// 아바타 속성 추출
	/// </summary>
	public bool LookupData(uint idxAbility, ref CAbilityText rAbilityText) 
	{
		// 아바타 속성 인덱스 검색
		if (!m_mapData.ContainsKey(idxAbility)) {
			return false;
		}

		// 아바타 속성 반환
		rAbilityText = m_mapData[idxAbility] as CAbilityText;

		return true;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// Protected Functions
	////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// XML에서 이름을 읽어옴
	/// </summary>
	protected bool ReadName(XMLNodeList rNodeList, CAbilityText rAbilityText) 
	{
		// XML 노드 정의
		XMLNode rNode = null;
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 아바타 속성 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			rAbilityText.Name = rNode["_text"] as string;
		}
		
		return true;
	}

	/// <summary>
	/// XML에서 능력 데이터 설명을 읽어옴
	/// </summary>
	protected bool ReadDescription(XMLNodeList rNodeList, CAbilityText rAbilityText) 
	{
		// XML 노드 정의
		XMLNode rNode = null;
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 아바타 속성 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			rAbilityText.Descriptions.Add(rNode["_text"] as string);
		}
		
		return true;
	}
}

}
