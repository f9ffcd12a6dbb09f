/*
 * Encodes one account index under pkAccount into rOperand, replacing its earlier value, and always
 * returns true.
 */
using ION.Engine;

namespace ION.Rule
{
	internal struct CTOD_FOLLOWER_LIST
	{
		public uint			pkAccount;				// 계정 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAccount"				, pkAccount);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
