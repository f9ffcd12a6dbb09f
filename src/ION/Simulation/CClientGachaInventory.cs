/*
 * Adds nothing to the base simulation inventory except a check of the identity it is built with.
 */
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// The items dropped in an area.
    /// </summary>
    public class CClientGachaInventory : CClientSimulationInventory
    {
        public CClientGachaInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            // Any identity whose Object field is not 20 fails this debug assertion.
            CDebugRule.Assert(rObjectIdentity.Object == 20u);
        }
    }
}
