/*
 * Loads per-work growth rewards from an XML table and serves them by work index. Load reads each
 * WORK node under GROW_REWARD_TREE. ReadData then fills one CGrowReward from its PROPERTY children
 * by matching each @NAME to a PROPERTY_TYPE. A reward carries four integer amounts and at most one
 * skill bundle.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	//---------------------------------------------------------------------------------------------
	//CGrowReward
	//---------------------------------------------------------------------------------------------
	public class CGrowReward
	{
		// member variable
		private int m_uEp;
		private int m_uXp;
		private int m_uHp;
		private int m_uMp;
		/// <summary>
		/// Stays null until a PROP_SKILL property is read, and holds only one bundle.
		/// </summary>
		private CSkillBundle m_rSkillBundle;

		public CGrowReward() { }
		
		//--------------------------------------------------------CGrowReward::Ep
		public int Ep
		{
			set { m_uEp = value; }
			get { return m_uEp; }

		} // CGrowReward::Ep

		//--------------------------------------------------------CGrowReward::Xp
		public int Xp
		{
			set { m_uXp = value; }
			get { return m_uXp; }
			
		} // CGrowReward::Xp

		//--------------------------------------------------------CGrowReward::Hp
		public int Hp
		{
			set { m_uHp = value; }
			get { return m_uHp; }
			
		} // CGrowReward::Hp

		//--------------------------------------------------------CGrowReward::Mp
		public int Mp
		{
			set { m_uMp = value; }
			get { return m_uMp; }
			
		} // CGrowReward::Mp

		//--------------------------------------------------------CGrowReward::SkillBundle
		public CSkillBundle SkillBundle
		{
			set { m_rSkillBundle = value; }
			get { return m_rSkillBundle; }
			
		} // CGrowReward::SkillBundle
		
	} // CGrowReward

	//---------------------------------------------------------------------------------------------
	//CGrowRewardTable
	//---------------------------------------------------------------------------------------------
	public class CGrowRewardTable : ITable
	{
		/// <summary>
		/// Maps a boxed uint work index to a CGrowReward; LookupData's uint parameter boxes the
		/// same way, so the keys match.
		/// </summary>
		private Hashtable	m_mapData = new Hashtable();

		public CGrowRewardTable() { }
		
		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			
			XMLParser rXMLParser = new XMLParser();
			CDebugRule.Assert(rXMLParser != null);
			
			XMLNode rRootNode = rXMLParser.Parse(strText);
			XMLNode rNode = null;
			XMLNode rWorkNode = null;
			
			foreach (object Root in rRootNode["GROW_REWARD_TREE"] as XMLNodeList)
			{
				rNode = Root as XMLNode;
				CDebugRule.Assert(rNode != null);
				
				foreach (object rWorkList in rNode["WORK"] as XMLNodeList)
				{
					rWorkNode = rWorkList as XMLNode;
					CDebugRule.Assert(rWorkNode != null);
					
					// A non-numeric or negative @INDEX makes Convert.ToUInt32 throw, which ends
					// Load with an exception instead of false.
					uint idxWork = System.Convert.ToUInt32(rWorkNode["@INDEX"]);

					CGrowReward rGrowReward = new CGrowReward();
					CDebugRule.Assert(rGrowReward != null);
					
					// The reward is read in full before the duplicate check, so a repeated index
					// is reported only after its properties parse; entries added earlier stay in
					// the map.
					if( !ReadData( rWorkNode["PROPERTY"] as XMLNodeList, rGrowReward ) )
						return CDebugRule.ErrorReturn( false );

					// 한번만 로딩해야한다면 반복로딩 이므로 에러리턴
					if( m_mapData.ContainsKey(idxWork) )
						return CDebugRule.ErrorReturn( false );
					
					m_mapData.Add( idxWork, rGrowReward );	
				}
			}
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// On a miss it returns false and leaves rGrowReward unchanged.
		/// </summary>
		public bool LookupData( uint idxWork, ref CGrowReward rGrowReward )
		{
			// 해당 보상구간이 없으면 
			if( !m_mapData.ContainsKey( idxWork) )
				return false;

			rGrowReward = m_mapData[ idxWork ] as CGrowReward;

			return true;
		}
		
		/// <summary>
		/// The list must not be null. Each PROPERTY sets one field, so a repeated name overwrites
		/// the earlier value, and a name that never appears leaves its field at 0 or null.
		/// </summary>
		protected bool ReadData( XMLNodeList rNodeList, CGrowReward rGrowReward )
		{
			// attribute
			XMLNode rSubNode = null;
			
			// attribute
			string strNodeName = string.Empty;
			PROPERTY_TYPE eNodeName = PROPERTY_TYPE.PROP_UNKNOWN;
			
			foreach( object rProperty in rNodeList )
			{
				rSubNode = rProperty as XMLNode;
				CDebugRule.Assert(rSubNode != null);
				
				strNodeName = rSubNode[ "@NAME" ] as string ;
				eNodeName = ( PROPERTY_TYPE ) System.Enum.Parse(
					typeof( PROPERTY_TYPE ), strNodeName );

				switch( eNodeName )
				{
				case PROPERTY_TYPE.PROP_EP:
					// The four amounts are signed ints read from @VALUE; a null value gives 0, and
					// text such as "abc" throws FormatException.
					rGrowReward.Ep = System.Convert.ToInt32( rSubNode["@VALUE"] as string );
					break;
				case PROPERTY_TYPE.PROP_XP:
					rGrowReward.Xp = System.Convert.ToInt32( rSubNode["@VALUE"] as string );
					break;
				case PROPERTY_TYPE.PROP_HP:
					rGrowReward.Hp = System.Convert.ToInt32( rSubNode["@VALUE"] as string );
					break;
				case PROPERTY_TYPE.PROP_MP:
					rGrowReward.Mp = System.Convert.ToInt32( rSubNode["@VALUE"] as string );
					break;
				case PROPERTY_TYPE.PROP_SKILL:
					{
						uint idxSkill = System.Convert.ToUInt32( rSubNode["@INDEX"] as string );
						int uSkill = System.Convert.ToInt32( rSubNode["@LEVEL"] as string );
						// A second PROP_SKILL replaces the bundle made by the first; for example,
						// skills 10 then 12 leave only skill 12.
						rGrowReward.SkillBundle = new CSkillBundle(idxSkill, uSkill);
					}
					break;
				
				// A known property type with no case here fails the whole Load and reports its
				// name.
				default:
					return CDebugRule.ErrorReturn( strNodeName, false );
				}
			}
			
			return true;
		}
	} // CGrowRewardTable
} // ION.Share
