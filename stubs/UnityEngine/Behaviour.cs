// The Unity stand-in: UnityEngine.Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    /// <summary>
    /// Setting enabled to a new value hands the change to Engine.SyncBehaviour.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Running;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.SyncBehaviour(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Running; }
        }
    }
}
