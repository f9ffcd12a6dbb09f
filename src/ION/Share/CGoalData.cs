/*
 * Holds the GOAL_TYPE of one goal, set from a PROP_GOAL property by CGoalDataTable.
 */
namespace ION.Share
{
    /// <summary>
    /// 목표에 대한 설명입니다.
    /// </summary>
    public class CGoalData
    {
        ION.Rule.GOAL_TYPE m_eGoalType;

        public CGoalData()
        {
        }
        public ION.Rule.GOAL_TYPE GoalType
        {
            set { m_eGoalType = value; }
            get { return m_eGoalType; }
        }
    }
}
