/*
 * Holds one client presentation component for subclasses. Connect stores the given component,
 * asserts it is not null and returns true. Disconnect clears it, and subclasses read it through
 * the protected PresentationComponent property.
 */
#region

using ION.Rule;

#endregion

namespace ION.Presentation
{
    public class CPresentationManager
    {
        private CClientPresentationComponent m_rPresentationComponent = null;


        #region Property

        protected CClientPresentationComponent PresentationComponent
        {
            get { return m_rPresentationComponent; }
        }

        #endregion

        #region Method

        public CPresentationManager()
        {
        }

        public virtual bool Connect(CClientPresentationComponent rPresentationComponent)
        {
            m_rPresentationComponent = rPresentationComponent;

            CDebugRule.Assert(m_rPresentationComponent != null);

            return (true);
        }

        public virtual void Disconnect()
        {
            m_rPresentationComponent = null;
        }

        #endregion
    }
}
