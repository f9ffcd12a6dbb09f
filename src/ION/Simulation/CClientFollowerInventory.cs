/*
 * Inventory for the follower content slot; it adds nothing to the base inventory beyond asserting
 * on construction that its identity's object number is the follower slot.
 */
using ION.Rule;
using ION.Share;
using ION.Math;
using ION.Engine;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientFollowerInventory : CClientSimulationInventory
    {
        #region ( Creation & Termination )

        public CClientFollowerInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.FOLLOWER);
        }

        #endregion
    }
}
