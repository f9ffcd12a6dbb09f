/*
 * Abstract base for simulation objects that holds the object's own identity, an optional owner
 * identity, a snapshot index and a loaded flag. Load sets the flag. Save runs Sweep and then
 * clears the flag.
 */
namespace ION.Simulation
{
    public abstract class CSimulationObject : ISimulationObject
    {
        public delegate void SimulatonObjectDestroyDelegate();
        /// <summary>
        /// Invoked and cleared by Sweep, so each subscription fires at most once.
        /// </summary>
        public SimulatonObjectDestroyDelegate OnDestroySimulObject;

        CSimulationIdentity m_rSelfIdentity;
        CSimulationIdentity m_rOwnerIdentity;
        int m_idxSnapshot;
        bool m_bLoad;

        public CSimulationObject(CSimulationIdentity rObjectIdentity)
        {
            m_rSelfIdentity = rObjectIdentity;
        }

        public int Snapshot
        {
            get { return m_idxSnapshot; }
            set { m_idxSnapshot = value; }
        }

        public CSimulationIdentity Self
        {
            get { return m_rSelfIdentity; }
        }

        public CSimulationIdentity Owner
        {
            get { return m_rOwnerIdentity; }
            set { m_rOwnerIdentity = value; }
        }

        public bool IsLoad
        {
            get { return m_bLoad; }
        }

        public virtual bool Load(ISimulationStream rStream)
        {
            m_bLoad = true;
            return true;
        }

        public virtual void Save()
        {
            Sweep();
            m_bLoad = false;
        }

        public virtual void Sweep()
        {
            // Nulling the delegate after the call means a second Sweep fires nothing unless
            // handlers are added again.
            if(OnDestroySimulObject != null)
            {
                OnDestroySimulObject();
                OnDestroySimulObject = null;
            }
            Snapshot = 0;
        }
    }
}
