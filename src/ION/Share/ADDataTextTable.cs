using UnityEngine;

using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share {
// AD속성 정보 클래스 구현
public class CADDataText
{
	public CADDataText()
	{
	}

	// 광고명
	public string Name = null;						

	// 안내멘트
	public string Description = null;				

	// 아이콘 은 작음
	public uint IconSmall;							

	// 아이콘 은 큼
	public uint IconBig;							

	// 이동을 원하는 어플마켓 주소정보
	public string Url = null;						
}

// AD속성 테이블 클래스 구현
public class CADDataTextTable : ITable {
	/// <summary>
	/// Holds entries in file order; every AD node is kept, since no index is read and nothing is
	/// checked for duplicates.
	/// </summary>
	private ArrayList m_arrayData = new ArrayList();

	// 광고 랜덤 정보
	private System.Random m_rRandom = new System.Random();

	public CADDataTextTable() 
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

		XMLNode rADDataRoot = null;
		// Every AD_DATA_TEXT_TREE root is read, so entries from several roots end up in the same
		// list.
		foreach(XMLNode rADData in rDataRoot["AD_DATA_TEXT_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rADDataRoot = rADData as XMLNode;
			CDebugRule.Assert(rADDataRoot != null);
			
			foreach(XMLNode rADNode in rADDataRoot["AD"] as XMLNodeList)
			{
				// AD속성 루트 노드 설정
				rADDataRoot = rADNode as XMLNode;
				CDebugRule.Assert(rADDataRoot != null);

				// AD속성 클래스 생성
				CADDataText rADDataText = new CADDataText();
				CDebugRule.Assert(rADDataText != null);

				// The same buffer is reused across fields, so a present tag with no text can leave
				// the previous field's value in place.
				string strData = string.Empty;
				if (ReadString(rADDataRoot["NAME"] as XMLNodeList, ref strData)) {
					rADDataText.Name = strData;
				}

				if (ReadString(rADDataRoot["DESCRIPTION"] as XMLNodeList, ref strData)) {
					rADDataText.Description = strData;
				}

				// uint.Parse throws on an empty, negative or non-numeric icon value, which aborts
				// the whole load.
				if (ReadString(rADDataRoot["ICON_BIG"] as XMLNodeList, ref strData)) {
					rADDataText.IconBig = uint.Parse(strData);
				}

				if (ReadString(rADDataRoot["ICON_SMALL"] as XMLNodeList, ref strData)) {
					rADDataText.IconSmall = uint.Parse(strData);
				}

				// Only the Android address is read into Url.
				if (ReadString(rADDataRoot["URL_ANDROID"] as XMLNodeList, ref strData)) {
					rADDataText.Url = strData;
				}

				// AD속성 데이터 추가
				m_arrayData.Add(rADDataText);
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
	/// AD 속성 추출
	/// </summary>
	public bool LookupRandomData(ref CADDataText rADDataText) 
	{
		// 데이터 행 수 추출
		int iCount = m_arrayData.Count;
		
		// 데이터가 없는 경우
		if (iCount == 0) {
			return false;
		}

		// 난수 생성
		int iRandom = UnityEngine.Random.Range(0, iCount);

		rADDataText = m_arrayData[iRandom] as CADDataText;

		return true;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// Protected Functions
	////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// XML에서 문자열을 읽어옴
	/// </summary>
	protected bool ReadString(XMLNodeList rNodeList, ref string retString) 
	{
		// A missing tag yields false so the caller keeps the field's default.
		if(rNodeList == null) {
			return false;
		} 
		// XML 노드 정의
		XMLNode rNode = null;
		
		// When a tag appears more than once, the last occurrence wins.
		foreach(XMLNode rProperty in rNodeList) 
		{
			// AD속성 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			retString = rNode["_text"] as string;
		}
		
		return true;
	}
}

}
