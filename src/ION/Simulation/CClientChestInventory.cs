/*
 * Inventory for the chest content slot; it adds nothing to the base inventory beyond asserting on
 * construction that its identity's object number is the chest slot.
 */
using ION.Rule;
using ION.Share;
using ION.Math;
using ION.Engine;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientChestInventory : CClientSimulationInventory
    {
        #region ( Creation & Termination )

        public CClientChestInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.CHEST);
        }

        #endregion
    }
}
