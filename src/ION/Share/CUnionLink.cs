using System.Collections.Generic;

using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// CUnionLink class
	/// </summary>
	public class CUnionLink
	{
		#region Variable

		// 어빌리티 리스트
		private List<CAbilityBundle> m_ltAbility = new List<CAbilityBundle>();

		#endregion

		#region Default

		/// <summary>
		/// CUnionLink()
		/// 생성자
		/// </summary>
		public CUnionLink()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// List<CAbilityBundle> AbilityList
		/// 어빌리티 리스트를 얻는다
		/// </summary>
		public List<CAbilityBundle> AbilityList
		{
			get
			{
				return ( m_ltAbility );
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
			// The iterator is built over the live list, so bundles added later are also visible to
			// it.
			return ( new CAbilityIterator( m_ltAbility, eSortType ) );
		} // end Iterator

		#endregion
	} // end class CUnionLink
} // end namespace
