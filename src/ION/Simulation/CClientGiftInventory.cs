using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// The items a note carries as gifts.
    /// </summary>
    public class CClientGiftInventory : CClientSimulationInventory
    {
        public CClientGiftInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            CDebugRule.Assert(rObjectIdentity.Object == 16u);
        }

        /// <summary>
        /// The gift has been taken out of the note: it leaves the inventory.
        /// </summary>
        public bool TakeItem(CSimulationIdentity rItemIdentity)
        {
            return DeleteContent(rItemIdentity);
        }
    }
}
