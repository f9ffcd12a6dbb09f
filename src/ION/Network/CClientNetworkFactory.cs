/*
 * Attaches a shared component to a network component by making it the network component's
 * Component. CClientNetworkComponent.StartUp starts it first and ShutDown stops it last, so this
 * must run before StartUp. Both arguments are asserted non-null.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Network
{
	public class CClientNetworkFactory : CBaseObject
	{
        #region ////////// < Public > //////////

        #region ////////// < Constructor&Destructor > //////////
        public CClientNetworkFactory()
		{
		}
        #endregion

        #region ////////// < OPERATION > //////////
        public bool Connect(CClientNetworkComponent rNetworkComponent, IComponent rShareComponent)
		{
			CDebugRule.Assert(rNetworkComponent != null);
			CDebugRule.Assert(rShareComponent != null);

			// 네트워크 컴포넌트의 공유 연결
			rNetworkComponent.Component			= rShareComponent;

			return true;
		}
        #endregion
        #endregion
    }
}
