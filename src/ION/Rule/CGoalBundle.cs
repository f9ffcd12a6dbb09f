/*
 * Pairs a goal index with a goal type. The parameterless constructor starts at index 0 with
 * GOAL_UNKNOWN, and both values can be reassigned through their properties.
 */
namespace ION.Rule
{
    public class CGoalBundle
    {
        public CGoalBundle()
        {
            m_idxGoal = 0;
            m_eGoalType = GOAL_TYPE.GOAL_UNKNOWN;
        }
        
        public CGoalBundle( uint idxGoal, GOAL_TYPE eGoalType )
        {
            m_idxGoal = idxGoal;
            m_eGoalType = eGoalType;
        }

        /// <summary> 목표물 인덱스 </summary>
		private uint m_idxGoal;
		public uint GoalIndex { get { return m_idxGoal; } set { m_idxGoal = value; } }
        
		/// <summary> 목표물 종류 </summary>
		private GOAL_TYPE m_eGoalType;
		public GOAL_TYPE GoalType { get { return m_eGoalType; } set { m_eGoalType = value; } }
    };
}
