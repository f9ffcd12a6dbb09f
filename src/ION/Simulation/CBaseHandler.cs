/*
 * Gives handlers access to client-wide singletons (options, share component, timer) and one
 * per-handler simulation component reference. Connect sets that reference, Disconnect clears it,
 * and SimulationComponent returns null before Connect and after Disconnect.
 */
using ION.Share;
using ION.Engine;
using ION.Rule;

namespace ION.Simulation {
    public class CBaseHandler : CBaseObject {

        // Member Data : WeakPointer
        private CClientSimulationComponent m_rSimulationComponent;

        public CBaseHandler() :
            base() {
        }

        // Accessor : Component
        protected CClientOption ClientOption {
            get {
                return CClientOption.Instance;
            }
        }

        protected CClientShareComponent ShareComponent {
            get {
                return CClientShareComponent.Instance;
            }
        }

        protected CClientSimulationComponent SimulationComponent {
            get {
                return m_rSimulationComponent;
            }
        }

        protected CShareTimer Timer {
            get {
                return CShareTimer.Instance;
            }
        }

        // Method : Function
        public virtual bool Connect(CClientSimulationComponent rSimulationComponent) {
            m_rSimulationComponent = rSimulationComponent;

            // The reference is stored before this check, so a null argument still overwrites the
            // field, and Connect returns true in every case.
            CDebugRule.Assert(false == (null == m_rSimulationComponent));
            
            return true;
        }

        public virtual void Disconnect() {
            m_rSimulationComponent = null;
        }
    }
}
