using ION.Share;

using ION.Rule;
using ION.Engine;

// 클라이언트 Share 패킷 팩토리 클래스 구현
namespace ION.Share {
	public class CClientShareFactory : CBaseObject
	{
		public CClientShareFactory()
			:base()
		{
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Public Functions
		////////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// [발급 절차] Connect
		/// </summary>
		public bool Connect(CClientShareComponent rShareComponent)
		{
			// Always reports success and does not touch the component passed in.
			return true;
		}
	}
}
