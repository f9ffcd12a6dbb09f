/*
 * Loads skill records from an XML script into a Hashtable keyed by each record's uint index and
 * serves lookups by that index. Load reads the file text through CPathRule and parses it. It then
 * walks every SKILL node under each SKILL_DATA_TREE node and has ReadData fill a fresh CSkillData
 * from that node's PROPERTY list before adding it. LookupData and Keys see only what Load has
 * added, and entries added before a failing record stay in the map.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	/// <summary>
	/// CSkillDataTable class
	/// </summary>
	public class CSkillDataTable : ITable
	{
		#region Variable

		// 스킬 데이터 맵
		private Hashtable m_mapData = new Hashtable();

		#endregion

		#region Default

		/// <summary>
		/// CSkillDataTable()
		/// 생성자
		/// </summary>
		public CSkillDataTable()
		{
		}

		#endregion

		#region Borrow key

		/// <summary>
		/// ICollection Keys
		/// 지정한 Table에 대한 키 컬렉션을 얻는다
		/// </summary>
		public ICollection Keys
		{
			get
			{
				// Returns the map's own key collection, whose entries are the boxed uint indexes
				// stored by Load.
				return ( m_mapData.Keys );
			}
		}

		#endregion

		#region ITable

		/// <summary>
		/// bool Load(string)
		/// 지정한 Table을 파일로부터 로딩한다
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public bool Load( string strFileName )
		{
			// make string
			string strScriptFile = CPathRule.ReadText( strFileName );

			// parsing
			XMLParser xmlParser = new XMLParser();
			CDebugRule.Assert( !( xmlParser == null ) );

			XMLNode xmlNode = xmlParser.Parse( strScriptFile );
			XMLNode xmlRefNode = null;

			// The tree list must exist, since foreach over a null list throws.
			foreach( object iter in ( xmlNode["SKILL_DATA_TREE"] as XMLNodeList ) )
			{
				xmlRefNode = iter as XMLNode;
				CDebugRule.Assert( !( xmlRefNode == null ) );

				foreach( object iterInner in ( xmlRefNode["SKILL"] as XMLNodeList ) )
				{
					// Overwriting xmlRefNode is harmless here because the inner foreach already
					// holds the SKILL list it is enumerating.
					xmlRefNode = iterInner as XMLNode;
					CDebugRule.Assert( !( xmlRefNode == null ) );

					// The key must stay a uint: a boxed int never equals a boxed uint in the
					// Hashtable, so LookupData(uint) would miss it.
					uint idxData = Convert.ToUInt32( xmlRefNode["@INDEX"] );

					CSkillData data = new CSkillData();
					CDebugRule.Assert( !( data == null ) );

					// Properties are parsed before the duplicate check, so a duplicate record is
					// fully read and then rejected.
					if( !ReadData( xmlRefNode["PROPERTY"] as XMLNodeList, ref data ) )
					{
						return ( CDebugRule.ErrorReturn<bool>( false ) );
					}

					// A repeated INDEX aborts the whole load instead of replacing the earlier
					// record.
					if( m_mapData.ContainsKey( idxData ) )
					{
						return ( CDebugRule.ErrorReturn<bool>( false ) );
					}

					m_mapData.Add( idxData, data );
				} // end foreach
			} // end foreach

			return ( true );
		}

		/// <summary>
		/// bool Save(string)
		/// 지정한 Table을 파일로 저장한다
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public bool Save( string strFileName )
		{
			return ( CDebugRule.ErrorReturn<bool>( strFileName, false ) );
		}

		#endregion

		#region Function

		/// <summary>
		/// bool LookupData(uint, ref CSkillData)
		/// 스킬 Table에서 해당 스킬에 대한 데이터를 얻는다
		/// </summary>
		/// <param name="idxSkill"></param>
		/// <param name="rDataUint"></param>
		/// <returns></returns>
		public bool LookupData( uint idxSkill, ref CSkillData rDataUint )
		{
			if( !( m_mapData.ContainsKey( idxSkill ) ) )
			{
				return ( false );
			}

			rDataUint = m_mapData[idxSkill] as CSkillData;
			return ( true );
		} // end LookupData

		#endregion // Function

		#region Internal

		/// <summary>
		/// bool ReadData(XMLNodeList, ref CSkillData)
		/// </summary>
		/// <param name="rNodeList"></param>
		/// <param name="rSkillData"></param>
		/// <returns></returns>
		protected bool ReadData( XMLNodeList rNodeList, ref CSkillData rSkillData )
		{
			// A record with no PROPERTY list keeps CSkillData's defaults and still counts as read.
			if( rNodeList == null )
			{
				return ( true );
			}

			XMLNode xmlRefNode = null;

			string strPropName = string.Empty;

			PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

			foreach( object iter in rNodeList )
			{
				xmlRefNode = iter as XMLNode;
				CDebugRule.Assert( !( xmlRefNode == null ) );

				// 속성 명
				strPropName = xmlRefNode["@NAME"] as string;
				// 속성 타입
				ePropType = (PROPERTY_TYPE)Enum.Parse( typeof( PROPERTY_TYPE ), strPropName );

				// A NAME that is not a PROPERTY_TYPE member makes Enum.Parse throw. A member with
				// no case here reaches default and makes Load fail. A property that appears twice
				// keeps its last value.
				switch( ePropType )
				{
					case PROPERTY_TYPE.PROP_SORT_TYPE:
						rSkillData.SortType = (SKILL_SORT_TYPE)Enum.Parse( typeof( SKILL_SORT_TYPE ), xmlRefNode["@VALUE"] as string );
						break;
					// Cooltime is read from the INDEX attribute, not VALUE; a missing one makes
					// UInt32.Parse throw on null.
					case PROPERTY_TYPE.PROP_COOLTIME:
						rSkillData.CooltimeIndex = UInt32.Parse( xmlRefNode["@INDEX"] as string );
						break;
					case PROPERTY_TYPE.PROP_MP:
						rSkillData.CostMp = Int32.Parse( xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_SHAPE_TYPE:
						rSkillData.ShapeType = (SKILL_SHAPE_TYPE)Enum.Parse( typeof( SKILL_SHAPE_TYPE ), xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_ATTACK_COUNT:
						rSkillData.AttackCount = Int32.Parse( xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_DELAY_TIME:
						// Floats use InvariantCulture so that "0.5" parses the same on every
						// machine locale, while the integer parses use the current culture.
						rSkillData.DelayTime = Single.Parse( xmlRefNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture );
						break;
					case PROPERTY_TYPE.PROP_TIME_PERIOD:
						rSkillData.PeriodTime = Single.Parse( xmlRefNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture );
						break;
					case PROPERTY_TYPE.PROP_CASTING_TIME:
						rSkillData.CastingTime = Single.Parse( xmlRefNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture );
						break;
					case PROPERTY_TYPE.PROP_APPLY_RADIUS:
						rSkillData.ApplyRadius = Single.Parse( xmlRefNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture );
						break;
					case PROPERTY_TYPE.PROP_APPLY_COUNT:
						rSkillData.ApplyCount = Int32.Parse( xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_AUTO_SELF_TARGET:
						rSkillData.AutoSelfSelect = Int32.Parse( xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_BULLET_INDEX:
						rSkillData.BulletIndex = UInt32.Parse( xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_ICON:
						// Convert.ToUInt32 turns a missing INDEX (null string) into 0 instead of
						// throwing, unlike the Parse calls above.
						rSkillData.IconIndex = Convert.ToUInt32( xmlRefNode["@INDEX"] as string );
						break;
					case PROPERTY_TYPE.PROP_SKILL_PROP:
						rSkillData.SkillProperty = (SKILL_PROPERTY)Enum.Parse( typeof( SKILL_PROPERTY ), xmlRefNode["@VALUE"] as string );
						break;
					case PROPERTY_TYPE.PROP_TENDENCY_TYPE:
						rSkillData.TendencyType = (TENDENCY_TYPE)Enum.Parse( typeof( TENDENCY_TYPE ), xmlRefNode["@VALUE"] as string );
						break;
					default:
						return ( CDebugRule.ErrorReturn<bool>( strPropName, false ) );
				} // end switch
			} // end foreach

			// Success only means every property name was handled; values such as attack count are
			// not range-checked.
			return ( true );
		} // end ReadData

		#endregion
	} // end class CSkillDataTable
} // end namespace
