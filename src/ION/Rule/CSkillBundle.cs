/*
 * Pairs a skill index with a level; the default constructor starts the index at 0 but the level at
 * 1.
 */
using System;

namespace ION.Rule
{
	public class CSkillBundle
	{
		// Member Variables
		private UInt32 m_idxSkill;
		private int    m_uLevel;

		// Constructor
		public CSkillBundle()
		{
			m_idxSkill = 0;
			m_uLevel = 1;
		}

		public CSkillBundle(UInt32 idxSkill, int uLevel)
		{
			m_idxSkill = idxSkill;
			m_uLevel = uLevel;
		}

		// Property
		public UInt32 SkillIndex
		{
			set { m_idxSkill = value; }
			get { return m_idxSkill; }
		}

		public int Level
		{
			set { m_uLevel = value; }
			get { return m_uLevel; }
		}
	}
}
