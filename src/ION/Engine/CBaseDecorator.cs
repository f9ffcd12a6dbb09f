namespace ION.Engine
{
    /// <summary>
    /// A component that wraps the component below it. The base methods do no work of their own;
    /// each subclass decides when to call down to Component.
    /// </summary>
    public class CBaseDecorator : CBaseObject, IComponent
    {
        private IComponent m_rComponent = null;

        public CBaseDecorator()
        {
        }

        /// <summary>
        /// The wrapped component, set by the layer's factory before StartUp.
        /// </summary>
        public IComponent Component
        {
            get { return m_rComponent; }
            set { m_rComponent = value; }
        }

        public virtual bool StartUp()
        {
            return true;
        }

        public virtual void ShutDown()
        {
        }

        public virtual bool Execute(CInstruction rInstruction)
        {
            return true;
        }
    }
}
