/*
 * Loads per-ability effect definitions from an XML table into a dictionary keyed by ability index,
 * and publishes the table through the static This field for FindData lookups. Each ABILITY element
 * under the tree root yields one Data holding a duration effect, which may carry icon and mask
 * indices, and a one-shot effect. This stays null until a Load call completes.
 */
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share {
public class AbilityEffectDataTable : ITable
{
	public class Data
	{
		/// 하나만 발동되는 이팩트입
		public NodeFxUnit m_OneshotEffect = null;
		/// 지속되는 이팩트입니다.
		public NodeFxUnit m_DurationEffect = null;

		public Data()
		{
			
		}
	}

	private Dictionary<uint, Data> m_mapData = new Dictionary<uint, Data>();

	public AbilityEffectDataTable() 
	{
	}
	public static AbilityEffectDataTable This = null;
	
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
		foreach(XMLNode rSeriesData in rDataRoot["ABILITY_EFFECT_DATA_TREE"] as XMLNodeList) 
		{
			// 데이터 루트 노드 설정
			rAbilityDataRoot = rSeriesData as XMLNode;
			CDebugRule.Assert(rAbilityDataRoot != null);
			
			foreach(XMLNode rSeriesNode in rAbilityDataRoot["ABILITY"] as XMLNodeList)
			{
				// 능력 루트 노드 설정
				rAbilityDataRoot = rSeriesNode as XMLNode;
				CDebugRule.Assert(rAbilityDataRoot != null);
				
				// 능력 번호 추출

				uint idxAbility = System.Convert.ToUInt32(rAbilityDataRoot["@INDEX"]);
				
				// 능력 번호가 중복됬는지 확인
				if(m_mapData.ContainsKey(idxAbility))
				{
					// A duplicate index keeps the first entry; the later ABILITY element is logged
					// and skipped rather than failing the load.
					CDebugRule.Error("AbilityEffectDataTable idxAbility Duplicated!!!! : " + idxAbility);
					continue;
				}
				
				// 인스턴스 생성			
				Data retData = new Data();
				// Several DURATION elements are accepted, but each one replaces m_DurationEffect,
				// so only the last is kept; with none, the field stays null.
				XMLNodeList rDropNode = rAbilityDataRoot["DURATION"] as XMLNodeList;
				if ( rDropNode != null ) 
				{
					// 드롭 이팩트 사운드
					foreach( XMLNode node in rDropNode)
					{
						XMLNode rPropertyNode = node as XMLNode;
						string nodeName = rPropertyNode["@NODE"] as string;				
						string effectName = rPropertyNode["@EFFECT"] as string;
						string soundName = rPropertyNode["@SOUND"] as string;
						//add icon
						uint iconIndex = 0;
						uint maskIndex = 0;

						// ICON and MASK are optional; a missing or empty attribute leaves that
						// index at 0, e.g. ICON="12" with no MASK gives icon 12, mask 0.
						string strIndex = rPropertyNode["@ICON"] as string;
						if(!string.IsNullOrEmpty(strIndex))
						{
							iconIndex = System.Convert.ToUInt32(strIndex);
						}
						strIndex = rPropertyNode["@MASK"] as string;

						if(!string.IsNullOrEmpty(strIndex))
						{
							maskIndex = System.Convert.ToUInt32(strIndex);
						}
						retData.m_DurationEffect = new NodeFxUnit(nodeName, effectName, soundName,iconIndex ,maskIndex);
					}
				}
				
				// ONESHOT follows the same last-one-wins rule but carries no icon or mask.
				rDropNode = rAbilityDataRoot["ONESHOT"] as XMLNodeList;
				if ( rDropNode != null ) 
				{
					// 드롭 이팩트 사운드
					foreach( XMLNode node in rDropNode)
					{
						XMLNode rPropertyNode = node as XMLNode;
						string nodeName = rPropertyNode["@NODE"] as string;				
						string effectName = rPropertyNode["@EFFECT"] as string;
						string soundName = rPropertyNode["@SOUND"] as string;
						
						retData.m_OneshotEffect = new NodeFxUnit(nodeName, effectName, soundName);
					}
				}
				
				m_mapData.Add(idxAbility, retData);
			}
		}

		// Set only after every element has been added, so This is not published partway through a
		// load.
		AbilityEffectDataTable.This = this;
		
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

	/// <summary>
	/// Returns null for an unknown index, so callers must check the result.
	/// </summary>
	public Data FindData(uint key)
	{
		if(m_mapData.ContainsKey(key))
		{
			return m_mapData[key];
		}
		return null;
	}
}

}
