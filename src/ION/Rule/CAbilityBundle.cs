/*
 * Pairs an ability index with a sort type, and builds a plain list of ability indices from such
 * pairs. CAbilityIterator either wraps a single index or keeps, in input order, the indices of the
 * bundles whose SortType equals the requested one, and AbilityList and Size both read that one
 * list.
 */
using System;
using ION.Rule;

namespace ION.Rule
{
	public class CAbilityBundle
	{
		// Member variables
		private UInt32 m_idxAbility;
		private ABILITY_SORT_TYPE m_eSortType;

		// Constructor
		public CAbilityBundle()
		{
			m_idxAbility = 0;
			// A default bundle has index 0 and the unknown sort type, so a filter keeps it only
			// when BST_UNKNOWN is asked for.
			m_eSortType = ABILITY_SORT_TYPE.BST_UNKNOWN;
		}

		public CAbilityBundle(UInt32 idxAbility, ABILITY_SORT_TYPE eSortType)
		{
			m_idxAbility = idxAbility;
			m_eSortType = eSortType;
		}

		// Property
		public UInt32 AbilityIndex
		{
			set { m_idxAbility = value; }
			get { return m_idxAbility; }
		}

		public ABILITY_SORT_TYPE SortType
		{
			set { m_eSortType = value; }
			get { return m_eSortType; }
		}
	}

	public class CAbilityIterator
	{
		// Member variables
		private System.Collections.Generic.List<UInt32> m_ltAbility = new System.Collections.Generic.List<UInt32>();


		// Constructor
		public CAbilityIterator() { }

		public CAbilityIterator(UInt32 idxAbility)
		{
			m_ltAbility.Add(idxAbility);
		}

		public CAbilityIterator(System.Collections.Generic.List<CAbilityBundle> ltAbility, ABILITY_SORT_TYPE eSortType)
		{
			foreach (CAbilityBundle rBundle in ltAbility)
			{
				// Bundles of another sort type are skipped; an empty input or no match leaves the
				// list empty and Size at 0.
				if (eSortType == rBundle.SortType)
				{
					m_ltAbility.Add(rBundle.AbilityIndex);
				}
			}
		}


		// Property
		public System.Collections.Generic.List<UInt32> AbilityList
		{
			// Hands out the internal list itself, so adding or removing through it changes Size.
			get { return m_ltAbility; }
		}

		public int Size
		{
			get { return m_ltAbility.Count; }
		}
	}
}
