using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// CSocketLink class
	/// </summary>
	public class CSocketLink
	{
		#region Variable

		// 어빌리티 인덱스
		private uint m_idxAbility;
		// 어빌리티 분류 타입
		private ABILITY_SORT_TYPE m_eSortType;

		// 피드백 타입
		private FEEDBACK_TYPE m_eFeedbackType;
		// 스킬 대상자 타입
		private SKILL_ACTOR_TYPE m_eTargetType;

		// 계급 타입
		private RANK_TYPE m_eRankType;

		// 확률값
		private int m_nProbability;

		// Hp 제한값
		private float m_fHpRate;

		// 자신
		private bool m_bSelf;

		#endregion

		#region Default

		/// <summary>
		/// CSocketLink()
		/// 생성자
		/// </summary>
		public CSocketLink()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// uint AbilityIndex
		/// 소켓에 장착되는 어빌리티 인덱스값을 설정/얻는다
		/// </summary>
		public uint AbilityIndex
		{
			get
			{
				return ( m_idxAbility );
			}
			set
			{
				m_idxAbility = value;
			}
		}

		/// <summary>
		/// ABILITY_SORT_TYPE SortType
		/// 어빌리티 분류 타입을 설정/얻는다
		/// </summary>
		public ABILITY_SORT_TYPE SortType
		{
			get
			{
				return ( m_eSortType );
			}
			set
			{
				m_eSortType = value;
			}
		}

		/// <summary>
		/// FEEDBACK_TYPE FeedbackType
		/// 피드백 타입을 설정/얻는다
		/// </summary>
		public FEEDBACK_TYPE FeedbackType
		{
			get
			{
				return ( m_eFeedbackType );
			}
			set
			{
				m_eFeedbackType = value;
			}
		}

		/// <summary>
		/// SKILL_ACTOR_TYPE TargetType
		/// 스킬 대상자 타입을 설정/얻는다
		/// </summary>
		public SKILL_ACTOR_TYPE TargetType
		{
			get
			{
				return ( m_eTargetType );
			}
			set
			{
				m_eTargetType = value;
			}
		}

		/// <summary>
		/// RANK_TYPE RankType
		/// 계급 타입을 설정/얻는다
		/// </summary>
		public RANK_TYPE RankType
		{
			get
			{
				return ( m_eRankType );
			}
			set
			{
				m_eRankType = value;
			}
		}

		/// <summary>
		/// int Probability
		/// 확률값을 설정/얻는다
		/// </summary>
		public int Probability
		{
			get
			{
				return ( m_nProbability );
			}
			set
			{
				m_nProbability = value;
			}
		}

		/// <summary>
		/// float HpRate
		/// Hp 제한값을 설정/얻는다
		/// </summary>
		public float HpRate
		{
			get
			{
				return ( m_fHpRate );
			}
			set
			{
				m_fHpRate = value;
			}
		}

		/// <summary>
		/// bool IsSelf
		/// 자신이냐?
		/// </summary>
		public bool IsSelf
		{
			get
			{
				return ( m_bSelf );
			}
			set
			{
				m_bSelf = value;
			}
		}

		#endregion

		#region Function

		/// <summary>
		/// CAbilityIterator Iterator(ABILITY_SORT_TYPE)
		/// 반복자를 얻는다
		/// </summary>
		/// <param name="eSortType"></param>
		/// <returns></returns>
		public CAbilityIterator Iterator( ABILITY_SORT_TYPE eSortType )
		{
			// A link holds one ability; asking for any other sort type yields an iterator built
			// with no ability.
			if( SortType != eSortType )
				return ( new CAbilityIterator() );

			return ( new CAbilityIterator( AbilityIndex ) );
		} // end Iterator

		#endregion
	} // end class CSocketLink
} // end namespace
