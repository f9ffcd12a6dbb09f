using System;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share {

/// <summary>
/// 엑터 정보 클래스 구현
/// </summary>
public class CActorText
{
    public string Name = null;			// 캐릭터 명칭
	public string Weapon = null;		// 무기 명칭
    public string Ability = null;  	   	// 능력 명칭
    public uint Skill;    			   	// 스킬 명칭
    public string Description = null;  	// 캐릭터 설명
	public string Upgrade = null;	   	// 업그레이드 설명
	public string Recruit = null;		// 모집 설명
	public string EmptyMission = null;
	/// <summary>
	/// Talk lists gather every matching node, so a character can have several speech lines.
	/// </summary>
	public List<string> ListTalk = new List<string>();
	public List<string> ListFriendTalk = new List<string>();		// 우정 말풍선
	public List<string> ListRecruitTalk = new List<string>();		// 모으기 말풍선
	public List<string> ListLevelUp = new List<string>();			// 레벨업 말풍선
	public uint RecruitIcon;			// 모집 아이콘
	public uint ClassIcon;				// 타입 아이콘
	public string RevivalTalk = null;	// 부활말
}

/// <summary>
/// 엑터 테이블 클래스 구현
/// </summary>
public class CActorTextTable 
	: ITable 
{
	/// <summary>
	/// Keyed by boxed uint kind indices; Keys exposes them unsorted.
	/// </summary>
	private Hashtable m_mapData = new Hashtable();        // 시리즈 액터 데이터 테이블

	public CActorTextTable() 
	{
	}

	/// 키 집합
	public ICollection Keys
	{
		get{ return m_mapData.Keys; }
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

		XMLNode rKindDataRoot = null;
		foreach(XMLNode rKindData in rDataRoot["ACTOR_TEXT_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rKindDataRoot = rKindData as XMLNode;
			CDebugRule.Assert(rKindDataRoot != null);
			
			foreach(XMLNode rKindNode in rKindDataRoot["KIND"] as XMLNodeList)
			{
				// 액터 종류 루트 노드 설정
				rKindDataRoot = rKindNode as XMLNode;
				CDebugRule.Assert(rKindDataRoot != null);
				
                // 액터 인덱스 추출
                uint idxKind = System.Convert.ToUInt32(rKindDataRoot["@INDEX"]);
				
				// 액터 클래스 생성
				CActorText rActorText = new CActorText();
				CDebugRule.Assert(rActorText != null);

		#region 기본 정보
				// One buffer is shared by all single-value fields; a present tag with null text
				// can carry over the previous field's value.
				string str = string.Empty;
		
				if (ReadString(rKindDataRoot["NAME"] as XMLNodeList, ref str )) {
					rActorText.Name = str;
				}
				if (ReadString(rKindDataRoot["WEAPON"] as XMLNodeList, ref str)) {
					rActorText.Weapon = str;
				}
				if (ReadString(rKindDataRoot["ABILITY"] as XMLNodeList, ref str)) {
					rActorText.Ability = str;
				}
				// SKILL is stored as a number, despite the field comment calling it a name.
				if (ReadString(rKindDataRoot["SKILL"] as XMLNodeList, ref str)) {
					rActorText.Skill = System.Convert.ToUInt32(str);
				}
				if (ReadString(rKindDataRoot["DESCRIPTION"] as XMLNodeList, ref str)) {
					// Turns a literal backslash-n from the XML into a real line break. NAME,
					// WEAPON and ABILITY are not converted this way.
					rActorText.Description = str.Replace("\\n", "\n");
				}
				if (ReadString(rKindDataRoot["UPGRADE"] as XMLNodeList, ref str)) {
					rActorText.Upgrade = str.Replace("\\n", "\n");
				}
				if (ReadString(rKindDataRoot["RECRUIT"] as XMLNodeList, ref str)) {
					rActorText.Recruit = str.Replace("\\n", "\n");
				}
				if (ReadString(rKindDataRoot["EMPTY_MISSION"] as XMLNodeList, ref str)) {
					rActorText.EmptyMission = str.Replace("\\n", "\n");
				}
				// Missing tags leave these lists empty rather than null. The ref is only there to
				// match the list overload.
				ReadString(rKindDataRoot["TALK"] as XMLNodeList, ref rActorText.ListTalk);
				ReadString(rKindDataRoot["FRIEND_TALK"] as XMLNodeList , ref rActorText.ListFriendTalk);
				ReadString(rKindDataRoot["RECRUIT_TALK"] as XMLNodeList , ref rActorText.ListRecruitTalk);
				ReadString(rKindDataRoot["LEVEL_UP"] as XMLNodeList , ref rActorText.ListLevelUp);
				if (ReadString(rKindDataRoot["RECRUIT_ICON"] as XMLNodeList, ref str)) {
					rActorText.RecruitIcon = System.Convert.ToUInt32(str);
				}
				if (ReadString(rKindDataRoot["CLASS_ICON"] as XMLNodeList, ref str)) {
					rActorText.ClassIcon = System.Convert.ToUInt32(str);
				}
				if (ReadString(rKindDataRoot["REVIVAL"] as XMLNodeList, ref str)) {
					rActorText.RevivalTalk = str.Replace("\\n", "\n");
				}
		#endregion

				// 시리즈 액터 종류 인덱스 중복 확인
				if (m_mapData.ContainsKey(idxKind)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 액터데이터 추가
				m_mapData.Add(idxKind, rActorText);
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
	/// 시리즈 액터 종류 정보 추출
	/// </summary>
	public bool LookupData(uint idxKind, ref CActorText rActorText) 
	{
		// 액터 종류 인덱스 확인
		if (!m_mapData.ContainsKey(idxKind)) {
			return false;
		}

		// 액터 종류 클래스 반환
		rActorText = m_mapData[idxKind] as CActorText;

		return true;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// Protected Functions
	////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// XML에서 종류 명칭을 읽어옴
	/// </summary>
	protected bool ReadName(XMLNodeList rNodeList, CActorText rActorText) 
	{
		// XML 노드 정의
		XMLNode rNode = null;
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 액터 종류 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			rActorText.Name = rNode["_text"] as string;
		}
		
		return true;
	}

	/// <summary>
	/// XML에서 종류 설명을 읽어옴
	/// </summary>
	protected bool ReadDescription(XMLNodeList rNodeList, CActorText rActorText) 
	{
		if(rNodeList != null) {
			// XML 노드 정의
			XMLNode rNode = null;
			
			foreach(XMLNode rProperty in rNodeList) 
			{
				// 액터 종류 노드 변환
				rNode = rProperty as XMLNode;
				CDebugRule.Assert(rNode != null);
				
				// 문자열 읽기
				rActorText.Description = rNode["_text"] as string;
			}
		}
		
		return true;
	}

	/// <summary>
	/// If the tag is repeated, the last node's text wins; returns false only when the tag is
	/// absent.
	/// </summary>
	protected bool ReadString(XMLNodeList rNodeList, ref string retString ) 
	{
		if(rNodeList == null) {
			return false;
		}
		// XML 노드 정의
		XMLNode rNode = null;
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 액터 종류 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			retString = rNode["_text"] as string;
		}
		
		return true;
	}
	
	/// <summary>
	/// Appends to the list and does not clear it, so calling it twice duplicates the entries.
	/// </summary>
	protected bool ReadString(XMLNodeList rNodeList, ref List<string> listStr ) 
	{
		if(rNodeList == null) {
			return false;
		}
		// XML 노드 정의
		XMLNode rNode = null;
		
		foreach(XMLNode rProperty in rNodeList) 
		{
			// 액터 종류 노드 변환
			rNode = rProperty as XMLNode;
			CDebugRule.Assert(rNode != null);
			
			// 문자열 읽기
			string strText = rNode["_text"] as string;
			
			// multi text 지원
			listStr.Add(strText);
		}
		
		return true;
	}
}

}
