/*
 * Note structs encode a land index, a land index with a requested count, or a message with
 * account, user and writer, each through the fresh-document Encode that overwrites rOperand. Only
 * MAIL converts text: it runs strWriter and strMessage through CUtilityRule.EncodeString and
 * stores the results back in the struct.
 */
using ION.Engine;

namespace ION.Rule
{
	internal struct CTOD_NOTE_LOAD				// 불러오기
	{
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"				, pkLand);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_NOTE_LIST				// 받은쪽지
	{
		public uint			pkLand;				// 대륙 인덱스
		/// <summary>
		/// nNumber is signed and forwarded with no bound applied.
		/// </summary>
		public int			nNumber;			// 요청 수

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"				, pkLand);
			JD.AddField ("nNumber"				, nNumber);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_NOTE_MAIL				// 메일보내기
	{
		public uint			pkAccount;			// 계정 인덱스
		public string		strUser;			// 사용자
		public string		strWriter;			// 작성자
		public string		strMessage;			// 메세지

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAccount"			, pkAccount);
			// strUser is added as given, unlike the two converted fields below.
			JD.AddField ("strUser"				, strUser);
			strWriter	= CUtilityRule.EncodeString (strWriter);
			JD.AddField ("strWriter"			, strWriter);
			strMessage	= CUtilityRule.EncodeString (strMessage);
			JD.AddField ("strMessage"			, strMessage);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
