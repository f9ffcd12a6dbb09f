/*
 * Holds a mission's goals in a simulation inventory, hands out goal iterators over its content by
 * goal type, and can mark every held goal complete.
 */
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// The goals of a mission.
    /// </summary>
    public class CClientGoalInventory : CClientSimulationInventory
    {
        public CClientGoalInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            CDebugRule.Assert(rObjectIdentity.Object == 15u);
        }

        public CGoalIterator Iterator(GOAL_TYPE eGoalType)
        {
            return new CGoalIterator(IterateContent(), eGoalType);
        }

        /// <summary>
        /// Marks every goal of the mission complete.
        /// </summary>
        public bool CompleteGoal()
        {
            // The foreach casts each content object to CClientGoal, so any non-goal object here
            // throws InvalidCastException.
            foreach (CClientGoal pGoal in IterateContent())
            {
                pGoal.IsComplete = true;
            }
            // Returns true even when the inventory holds no goals.
            return true;
        }
    }
}
