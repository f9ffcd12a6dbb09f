/*
 * Links a simulation component to another component by storing the link in its Component property
 * after asserting both are non-null; Connect always returns true.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Simulation {
    public class CClientSimulationFactory : CBaseObject {

        public CClientSimulationFactory() :
            base() {
        }

        // Method : Function
        public bool Connect(CClientSimulationComponent rSimulationComponent, IComponent rLinkComponent) {
            CDebugRule.Assert(false == (null == rSimulationComponent));
            CDebugRule.Assert(false == (null == rLinkComponent));

            rSimulationComponent.Component = rLinkComponent;

            return true;
        }
    }
}
