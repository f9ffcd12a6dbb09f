namespace ION.Engine
{
    /// <summary>
    /// Base of the network layer, which sits on the share component.
    /// </summary>
    public class CBaseNetworkComponent : CBaseDecorator
    {
        public CBaseNetworkComponent()
        {
        }

        public virtual bool Update(CShareTimer rTimer)
        {
            return true;
        }
    }
}
