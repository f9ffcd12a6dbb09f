/*
 * Loads growth goals from an XML table into three maps, one for each goal kind: avatar gain,
 * avatar level and skill level. Load reads each GOAL under GROW_GOAL_TREE and chooses the kind
 * from its @TYPE. It then fills the matching goal object with the reader method for that kind,
 * which walks the goal's PROPERTY children. Each Lookup method reads only its own map, so a goal
 * must be looked up with the method for its type, and only after Load.
 */
using UnityEngine;
using System.Collections;
using System;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	//---------------------------------------------------------------------------------------------
	//CAvatarGainGoal
	//---------------------------------------------------------------------------------------------
	public class CAvatarGainGoal
	{
		private uint m_idxSeries;

		public CAvatarGainGoal() { }

		//--------------------------------------------------------CAvatarGainGoal::SeriesIndex
		public uint SeriesIndex
		{
			set { m_idxSeries = value; }
			get { return m_idxSeries; }

		} // CAvatarGainGoal::SeriesIndex
		
	} // CAvatarGainGoal
	
	//---------------------------------------------------------------------------------------------
	//CAvatarGrowGoal
	//---------------------------------------------------------------------------------------------
	public class CAvatarGrowGoal
	{
		private uint m_idxSeries;
		private int m_uLevel;

		public CAvatarGrowGoal() { }
		
		//--------------------------------------------------------CAvatarGrowGoal::SeriesIndex
		public uint SeriesIndex
		{
			set { m_idxSeries = value; }
			get { return m_idxSeries; }
			
		} // CAvatarGrowGoal::SeriesIndex
		
		//--------------------------------------------------------CAvatarGrowGoal::Level
		public int Level
		{
			set { m_uLevel = value; }
			get { return m_uLevel; }
			
		} // CAvatarGrowGoal::Level
		
	} // CAvatarGrowGoal
	
	//---------------------------------------------------------------------------------------------
	//CSkillGrowGoal
	//---------------------------------------------------------------------------------------------
	public class CSkillGrowGoal
	{
		private uint m_idxSkill;
		private int m_uLevel;
		
		public CSkillGrowGoal() { }
		
		//--------------------------------------------------------CSkillGrowGoal::SkillIndex
		public uint SkillIndex
		{
			set { m_idxSkill = value; }
			get { return m_idxSkill; }
			
		} // CSkillGrowGoal::SkillIndex
		
		//--------------------------------------------------------CSkillGrowGoal::Level
		public int Level
		{
			set { m_uLevel = value; }
			get { return m_uLevel; }
			
		} // CSkillGrowGoal::Level
		
	} // CSkillGrowGoal
	
	//---------------------------------------------------------------------------------------------
	//CGrowGoalTable
	//---------------------------------------------------------------------------------------------
	public class CGrowGoalTable : ITable
	{
		/// <summary>
		/// All three maps use the same boxed uint goal index, but each checks for duplicates only
		/// within itself, so one index may appear in more than one map when its entries have
		/// different types.
		/// </summary>
		private Hashtable	m_mapAvatarGain = new Hashtable();
		private Hashtable	m_mapAvatarGrow = new Hashtable();
		private Hashtable	m_mapSkillGrow = new Hashtable();
		
		public CGrowGoalTable() { }

		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			
			XMLParser rXMLParser = new XMLParser();
			CDebugRule.Assert(rXMLParser != null);
			
			XMLNode rRootNode = rXMLParser.Parse(strText);
			XMLNode rNode = null;
			XMLNode rGoalNode = null;
			
			foreach (object Root in rRootNode["GROW_GOAL_TREE"] as XMLNodeList)
			{
				rNode = Root as XMLNode;
				CDebugRule.Assert(rNode != null);
				
				foreach (object rGoalList in rNode["GOAL"] as XMLNodeList)
				{
					rGoalNode = rGoalList as XMLNode;
					CDebugRule.Assert(rGoalNode != null);
					
					// Convert.ToUInt32 throws on a negative or non-numeric index, and Enum.Parse
					// throws on a @TYPE that is not a GOAL_TYPE name, so bad data ends Load with
					// an exception rather than false.
					uint idxGoal = Convert.ToUInt32(rGoalNode["@INDEX"]);
					GOAL_TYPE eGoalType = (GOAL_TYPE)System.Enum.Parse(typeof(GOAL_TYPE), rGoalNode["@TYPE"] as string );
					
					// Each case builds its goal, fills it, rejects a repeated index and only then
					// adds it; any false return leaves goals added earlier in place.
					switch( eGoalType )
					{
					case GOAL_TYPE.GOAL_AVATAR_GAIN:
						{
							CAvatarGainGoal rGoal = new CAvatarGainGoal();
							CDebugRule.Assert(rGoal != null);

							if( !ReadAvatarGainGoal( rGoalNode["PROPERTY"] as XMLNodeList, rGoal ) )
								return CDebugRule.ErrorReturn( false );

							// 한번만 로딩해야한다면 반복로딩 이므로 에러리턴
							if( m_mapAvatarGain.ContainsKey(idxGoal) )
								return CDebugRule.ErrorReturn( false );
								
							m_mapAvatarGain.Add( idxGoal, rGoal );

						}
						break;
					
					case GOAL_TYPE.GOAL_AVATAR_GROW:
						{
							CAvatarGrowGoal rGoal = new CAvatarGrowGoal();
							CDebugRule.Assert(rGoal != null);
							
							if( !ReadAvatarLevelGoal( rGoalNode["PROPERTY"] as XMLNodeList, rGoal ) )
								return CDebugRule.ErrorReturn( false );
							
							// 한번만 로딩해야한다면 반복로딩 이므로 에러리턴
							if( m_mapAvatarGrow.ContainsKey(idxGoal) )
								return CDebugRule.ErrorReturn( false );
							
							m_mapAvatarGrow.Add( idxGoal, rGoal );	
						}
						break;
					case GOAL_TYPE.GOAL_SKILL_GROW:
						{
							CSkillGrowGoal rGoal = new CSkillGrowGoal();
							CDebugRule.Assert(rGoal != null);
							
							if( !ReadSkillLevelGoal( rGoalNode["PROPERTY"] as XMLNodeList, rGoal ) )
								return CDebugRule.ErrorReturn( false );
							
							// 한번만 로딩해야한다면 반복로딩 이므로 에러리턴
							if( m_mapSkillGrow.ContainsKey(idxGoal) )
								return CDebugRule.ErrorReturn( false );
							
							m_mapSkillGrow.Add( idxGoal, rGoal );
							
						}
						break;
					default:
						// A GOAL_TYPE name that parses but has no case here fails Load, and the
						// type name is passed to ErrorReturn.
						return CDebugRule.ErrorReturn( eGoalType.ToString(), false );
					}
				}
			}
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn( strFileName, false );
		}

		/// <summary>
		/// All three Lookup methods share one rule: on a miss they return false and leave the ref
		/// argument as the caller passed it.
		/// </summary>
		public bool LookupAvatarGain( uint idxGoal, ref CAvatarGainGoal rGrowGoal )
		{
			// 해당 잡이 없으면 넢어간당
			if( !m_mapAvatarGain.ContainsKey( idxGoal) )
				return false;

			rGrowGoal = m_mapAvatarGain[ idxGoal ] as CAvatarGainGoal;

			return true;
		}

		public bool LookupAvatarGrow( uint idxGoal, ref CAvatarGrowGoal rGrowGoal )
		{
			// 해당 잡이 없으면 넢어간당
			if( !m_mapAvatarGrow.ContainsKey( idxGoal) )
				return false;
			
			rGrowGoal = m_mapAvatarGrow[ idxGoal ] as CAvatarGrowGoal;
			
			return true;
		}

		public bool LookupSkillGrow( uint idxGoal, ref CSkillGrowGoal rSkillGoal )
		{
			// 해당 잡이 없으면 넢어간당
			if( !m_mapSkillGrow.ContainsKey( idxGoal) )
				return false;
			
			rSkillGoal = m_mapSkillGrow[ idxGoal ] as CSkillGrowGoal;
			
			return true;
		}
		
		/// <summary>
		/// The list must not be null, since foreach would throw. Only PROP_SERIES is accepted: any
		/// other PROPERTY_TYPE name fails the read, and a name outside the enum makes Enum.Parse
		/// throw. With several PROP_SERIES nodes the last one sets the index, and with none the
		/// goal keeps series 0.
		/// </summary>
		protected bool ReadAvatarGainGoal( XMLNodeList rNodeList, CAvatarGainGoal rGrowGoal )
		{
			// attribute
			XMLNode rSubNode = null;
			
			// attribute
			string strNodeName = string.Empty;
			PROPERTY_TYPE eNodeName = PROPERTY_TYPE.PROP_UNKNOWN;
			
			foreach( object rNode in rNodeList )
			{
				rSubNode = rNode as XMLNode;
				CDebugRule.Assert(rSubNode != null);
				
				strNodeName = rSubNode[ "@NAME" ] as string ;
				eNodeName = ( PROPERTY_TYPE ) System.Enum.Parse(
					typeof( PROPERTY_TYPE ), strNodeName );

				switch( eNodeName )
				{
				case PROPERTY_TYPE.PROP_SERIES:
					// Convert.ToUInt32 returns 0 for a null string, so a null attribute value
					// gives series 0 instead of an error.
					rGrowGoal.SeriesIndex = Convert.ToUInt32( rSubNode["@INDEX"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn( strNodeName, false );
				}
			}
			
			return true;
		}

		/// <summary>
		/// Follows the same rules as ReadAvatarGainGoal, except that a single PROP_SERIES node
		/// carries both the series and the level.
		/// </summary>
		protected bool ReadAvatarLevelGoal( XMLNodeList rNodeList, CAvatarGrowGoal rGrowGoal )
		{
			// attribute
			XMLNode rSubNode = null;
			
			// attribute
			string strNodeName = string.Empty;
			PROPERTY_TYPE eNodeName = PROPERTY_TYPE.PROP_UNKNOWN;
			
			foreach( object rNode in rNodeList )
			{
				rSubNode = rNode as XMLNode;
				CDebugRule.Assert(rSubNode != null);
				
				strNodeName = rSubNode[ "@NAME" ] as string ;
				eNodeName = ( PROPERTY_TYPE ) System.Enum.Parse(
					typeof( PROPERTY_TYPE ), strNodeName );

				switch( eNodeName )
				{
				case PROPERTY_TYPE.PROP_SERIES:
						rGrowGoal.SeriesIndex = Convert.ToUInt32( rSubNode["@INDEX"] as string );
						// Level is parsed as a signed int, so a negative value loads without
						// error; for example "-1" gives -1.
						rGrowGoal.Level = Convert.ToInt32( rSubNode["@LEVEL"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn( strNodeName, false );
				}
			}
			
			return true;
		}

		/// <summary>
		/// Accepts only PROP_SKILL nodes, each carrying a skill index and a level; any other
		/// property fails the read, and the last PROP_SKILL node wins.
		/// </summary>
		protected bool ReadSkillLevelGoal( XMLNodeList rNodeList, CSkillGrowGoal rSkillGoal )
		{
			// attribute
			XMLNode rSubNode = null;
			
			// attribute
			string strNodeName = string.Empty;
			PROPERTY_TYPE eNodeName = PROPERTY_TYPE.PROP_UNKNOWN;
			
			foreach( object rNode in rNodeList )
			{
				rSubNode = rNode as XMLNode;
				CDebugRule.Assert(rSubNode != null);
				
				strNodeName = rSubNode[ "@NAME" ] as string ;
				eNodeName = ( PROPERTY_TYPE ) System.Enum.Parse(
					typeof( PROPERTY_TYPE ), strNodeName );
				
				switch( eNodeName )
				{
				case PROPERTY_TYPE.PROP_SKILL:
					rSkillGoal.SkillIndex = Convert.ToUInt32( rSubNode["@INDEX"] as string );
					rSkillGoal.Level = Convert.ToInt32( rSubNode["@LEVEL"] as string );
					break;
				default:
					return CDebugRule.ErrorReturn( strNodeName, false );
				}
			}
			
			return true;
		}
	} // CGrowGoalTable
} // ION.Share
