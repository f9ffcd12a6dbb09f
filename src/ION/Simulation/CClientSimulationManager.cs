/*
 * Holds one simulation component reference for a manager: Connect stores it and then asserts it is
 * non-null, Disconnect clears it, and the protected accessor returns null outside that span.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Simulation {
    public class CClientSimulationManager : CBaseObject {

        private CClientSimulationComponent m_rSimulationComponent;

        public CClientSimulationManager() :
            base() {
        }

        // Accessor : Component
        protected CClientSimulationComponent SimulationComponent {
            get {
                return m_rSimulationComponent;
            }
        }

        // Method : Function
        public virtual bool Connect(CClientSimulationComponent rSimulationComponent) {
            m_rSimulationComponent = rSimulationComponent;

            CDebugRule.Assert(!(null == m_rSimulationComponent));
            
            // Connect returns true whatever was passed.
            return true;
        }

        public virtual void Disconnect() {
            m_rSimulationComponent = null;
        }
    }
}
