using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share {

/// <summary>
/// 구역 정보 클래스 구현
/// </summary>
public class CAreaText
{
   	public string Name				// 구역 명칭
	{
		get { return m_strName; }
		set { m_strName = value; }
	}
    private string m_strName = null;
    
   	public string Description		// 구역 설명
	{
		get { return m_strDescription; }
		set { m_strDescription = value; }
	}
    private string m_strDescription = null;

	public uint idxIcon;
}

/// <summary>
/// 구역 테이블 클래스 구현
/// </summary>
public class CAreaTextTable 
	: ITable 
{
	/// <summary>
	/// Keyed by boxed uint area indices.
	/// </summary>
	private Hashtable m_mapData = new Hashtable();        // 구역 정보 테이블

	public CAreaTextTable() 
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

		XMLNode rAreaDataRoot = null;
		foreach(XMLNode rAreaData in rDataRoot["AREA_TEXT_TREE"] as XMLNodeList) 
		{
			// 구역 데이터 루트 노드 설정
			rAreaDataRoot = rAreaData as XMLNode;
			CDebugRule.Assert(rAreaDataRoot != null);
			
			foreach(XMLNode rProperty in rAreaDataRoot["AREA"] as XMLNodeList)
			{
				// 구역 속성 루트 노드 설정
				rAreaDataRoot = rProperty as XMLNode;
				CDebugRule.Assert(rAreaDataRoot != null);
				
                // 구역 인덱스 추출
                uint idxArea = System.Convert.ToUInt32(rAreaDataRoot["@INDEX"]);
				
				// 구역 클래스 생성
				CAreaText rAreaText = new CAreaText();
				CDebugRule.Assert(rAreaText != null);

				#region 기본 정보
				string str = string.Empty;
		
				if (ReadString(rAreaDataRoot["NAME"] as XMLNodeList, ref str)) {
					// Area names also get backslash-n converted to line breaks, unlike actor
					// names.
					rAreaText.Name = str.Replace("\\n", "\n");
				}
				if (ReadString(rAreaDataRoot["DESCRIPTION"] as XMLNodeList, ref str )) {
					rAreaText.Description = str.Replace("\\n", "\n");
				}
				// An ICON value that is missing leaves idxIcon at 0; a non-numeric value throws.
				if(ReadString(rAreaDataRoot["ICON"] as XMLNodeList, ref str ) ) {
					rAreaText.idxIcon = System.Convert.ToUInt32(str);
				}
				#endregion

				// 구역 인덱스 중복 확인
				if (m_mapData.ContainsKey(idxArea)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 구역 데이터에 추가
				m_mapData.Add(idxArea, rAreaText);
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
	/// 구역 종류 정보 추출
	/// </summary>
	public bool LookupData(uint idxArea, ref CAreaText rAreaText) 
	{
		// 구역 인덱스 확인
		if (!m_mapData.ContainsKey(idxArea)) {
			return false;
		}

		// 구역 클래스 반환
		rAreaText = m_mapData[idxArea] as CAreaText;

		return true;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// Protected Functions
	////////////////////////////////////////////////////////////////////////////////

	protected bool ReadString(XMLNodeList rNodeList, ref string retString ) 
	{
		// Null means the tag is absent, and the caller keeps its default.
		if(rNodeList == null) {
			return false;
		}
		// XML 노드 정의
		XMLNode rNode = null;
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 구역 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			retString = rNode["_text"] as string;
		}
		
		return true;
	}
}

}
