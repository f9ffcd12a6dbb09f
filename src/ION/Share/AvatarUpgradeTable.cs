using System;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share {

/// <summary>
/// 아바타 업그레이드 정보 클래스 구현
/// </summary>
public class CAvatarUpgrade
{
    private uint m_idxSeries;
    /// <summary>
    /// Signed fields despite the u prefix, read with ToInt32, so negative values parse.
    /// </summary>
    private int m_uLevel;
	private int m_uEp;
    private TimeSpan m_rInvestmentSpan;
	
    public uint SeriesIndex
    {
        get { return m_idxSeries; }
        set { m_idxSeries = value; }
    }
    
    public int Level
    {
        get { return m_uLevel; }
        set { m_uLevel = value; }
    }

	public int Ep 
	{
		get { return m_uEp; }
		set { m_uEp = value; }
	}
	
    public TimeSpan InvestmentSpan
    {
        get { return m_rInvestmentSpan; }
        set { m_rInvestmentSpan = value; }
    }
}

/// <summary>
/// 아바타 업그레이드 테이블 클래스 구현
/// </summary>
public class CAvatarUpgradeTable : ITable {
	private Hashtable m_mapData = new Hashtable();        // 업그레이드 정보 테이블

	public CAvatarUpgradeTable() 
	{
	}

	/// 반복자 생성
	public CAvatarUpgradeIterator Iterator()
	{
		// Takes a key-sorted copy made at call time; entries loaded later are not reflected.
		return new CAvatarUpgradeIterator(m_mapData);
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

		XMLNode rUpgradeDataRoot = null;
		foreach(XMLNode rKindData in rDataRoot["AVATAR_UPGRADE_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rUpgradeDataRoot = rKindData as XMLNode;
			CDebugRule.Assert(rUpgradeDataRoot != null);
			
			foreach(XMLNode rKindNode in rUpgradeDataRoot["KIND"] as XMLNodeList)
			{
				// 액터 종류 루트 노드 설정
				rUpgradeDataRoot = rKindNode as XMLNode;
				CDebugRule.Assert(rUpgradeDataRoot != null);
				
                // 액터 종류 번호 추출
                uint idxKind = System.Convert.ToUInt32(rUpgradeDataRoot["@INDEX"]);
				
				// 액터 종류 클래스 생성
				CAvatarUpgrade rUpgrade = new CAvatarUpgrade();
				CDebugRule.Assert(rUpgrade != null);

				// 시리즈 액터 종류 속성 추출
				if (!ReadData(rUpgradeDataRoot["PROPERTY"] as XMLNodeList, rUpgrade)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 액터 종류 번호 중복 확인
				if (m_mapData.ContainsKey(idxKind)) {
					return CDebugRule.ErrorReturn(false);
				}

				// 액터 종류 데이터에 추가
				m_mapData.Add(idxKind, rUpgrade);
			}
		}

		return true;
	}

	public bool Save(string strFileName) 
	{
		return CDebugRule.ErrorReturn(strFileName, false);
	}

	public bool LookupData(uint idxKind, ref CAvatarUpgrade rAvatarUpgrade) 
	{
		if (!m_mapData.ContainsKey(idxKind)) {
			return false;
		}

		rAvatarUpgrade = m_mapData[idxKind] as CAvatarUpgrade;

		return true;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// Protected Functions
	////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// XML에서 시리즈 종류 속성을 읽어옴
	/// </summary>
	protected bool ReadData(XMLNodeList rNodeList, CAvatarUpgrade rAvatarUpgrade) 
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
			// Throws on a NAME that is not a member of PROPERTY_TYPE.
			ePropName = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
			
			// 속성별 처리
			switch(ePropName) 
			{
                // 시리즈 속성
                case PROPERTY_TYPE.PROP_SERIES:
                    rAvatarUpgrade.SeriesIndex = System.Convert.ToUInt32(rNode["@INDEX"] as string);
                    break;
				
                // 레벨 속성
                case PROPERTY_TYPE.PROP_LEVEL:
					rAvatarUpgrade.Level = System.Convert.ToInt32(rNode["@VALUE"] as string);
                    break;
				
				// EP 속성
				case PROPERTY_TYPE.PROP_EP:
					rAvatarUpgrade.Ep = System.Convert.ToInt32(rNode["@VALUE"] as string);
					break;

                // 투자 시간
                case PROPERTY_TYPE.PROP_TIME_INVESTMENT:
                    int uHour = System.Convert.ToInt32(rNode["@HOUR"] as string);
					int uMinute = System.Convert.ToInt32(rNode["@MINUTE"] as string);
					// Minutes above 59 carry over, so HOUR 1 and MINUTE 90 give 2 hours 30
					// minutes.
					rAvatarUpgrade.InvestmentSpan = new TimeSpan(uHour,uMinute,0);
                    break;
				
				default:
					return CDebugRule.ErrorReturn(strName, false);
			}
		}
		
		return true;
	}
}


/// <summary>
/// 아바타 업그레이드 테이블 반복자 클래스 구현
/// </summary>
public class CAvatarUpgradeIterator
{
	private List<CAvatarUpgrade> m_ltData = new List<CAvatarUpgrade>();      // 업그레이드 정보 목록
	
	/// <summary>
	/// Hashtable에서 데이터를 채움
	/// </summary>
	public CAvatarUpgradeIterator(Hashtable rData)
	{
		// Sorting
		SortedList sortedData = new SortedList(rData);
		CDebugRule.Assert(sortedData != null);

		// 키 순으로 정렬된 데이터 복사
		foreach(DictionaryEntry entry in sortedData) 
		{
			m_ltData.Add(entry.Value as CAvatarUpgrade);
		}
	}
	
	/// <summary>
	/// 업그레이드 정보 집합
	/// </summary>
	public List<CAvatarUpgrade> DataList
	{
		get { return m_ltData; }
	}
	
	/// <summary>
	/// 업그레이드 데이터 개수
	/// </summary>
	public int Size 
	{
		get{ return m_ltData.Count; }
	}
}

}
