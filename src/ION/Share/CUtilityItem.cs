using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// CUtilityItem class
	/// </summary>
	public class CUtilityItem
	{
		#region Variable

		// 유틸리티 타입
		private UTILITY_TYPE m_eUtilityType;

		// EP 소모량
		private int m_uEp;

		#endregion

		#region Default

		/// <summary>
		/// CUtilityItem()
		/// 생성자
		/// </summary>
		public CUtilityItem()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// UTILITY_TYPE UtilityType
		/// 유틸리티 타입을 설정/얻는다
		/// </summary>
		public UTILITY_TYPE UtilityType
		{
			get
			{
				return ( m_eUtilityType );
			}
			set
			{
				m_eUtilityType = value;
			}
		}

		/// <summary>
		/// int Ep
		/// EP 소모량을 설정/얻는다
		/// </summary>
		public int Ep
		{
			// Ep is stored as a signed int; nothing here stops a negative value read from the
			// file.
			get
			{
				return ( m_uEp );
			}
			set
			{
				m_uEp = value;
			}
		}

		#endregion
	} // end class CUtilityItem
} // end namespace
