/*
 * Attaches a network component to a link component by making it the link component's Component.
 * CClientLinkComponent.StartUp and ShutDown later start and stop it, so this must run before
 * StartUp. Both arguments are asserted non-null.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Link
{
	public class CClientLinkFactory : CBaseObject
	{
        #region ////////// < Public > //////////

        #region ////////// < Constructor&Destructor > //////////
        public CClientLinkFactory()
		{
		}
        #endregion

        #region ////////// < OPERATION > //////////
        public bool Connect(CClientLinkComponent rLinkComponent, IComponent rNetworkComponent)
		{
			CDebugRule.Assert(rLinkComponent != null);
			CDebugRule.Assert(rNetworkComponent != null);

			// 링크 컴포넌트의 네트워크 연결
			rLinkComponent.Component			= rNetworkComponent;

			return true;
		}
        #endregion
        #endregion
    }
}
