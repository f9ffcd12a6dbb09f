namespace ION.Engine
{
    /// <summary>
    /// Base of the link layer, which sits on the network component.
    /// </summary>
    public class CBaseLinkComponent : CBaseDecorator
    {
        public CBaseLinkComponent()
        {
        }

        /// <summary>
        /// Called once a frame by the facade; the base has nothing to update.
        /// </summary>
        public virtual bool Update(CShareTimer rTimer)
        {
            return true;
        }
    }
}
