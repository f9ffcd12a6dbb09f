/*
 * Defines request structs, each with public fields set by the caller and an Encode method. Encode
 * writes those fields into a new ION.Engine.JsonDocument under keys equal to the field names and
 * returns the document text through rOperand. Every Encode returns true. Fields with an e prefix
 * are held as int and added as numbers, and cPlatform is added as its one-character string.
 * CTOD_ACCOUNT_KAKAO, CTOD_ACCOUNT_LOAD and CTOD_LAND_ENTER first run strNickname through
 * CUtilityRule.EncodeString and store the result back in the struct; the others add their strings
 * as given. The structs have no access modifier, so they are internal to the assembly.
 */
using ION.Rule;

namespace ION.Rule
{
	///////////////////////////////////////////////////////////////////////////////
	// Socket Launching
	///////////////////////////////////////////////////////////////////////////////

	struct CTOD_ACCOUNT_KAKAO
	{
		#region Property

		public int eLocalizationType;

		public int eMarketType;

		public char cPlatform;

		public string strMacAddress;

		public string strNickname;

		public string strUser;

		public string strImageLink;

		public string strClient;

		public string strToken;

		public string strVersion;

		#endregion

		#region Operation

		/// <summary>
		/// Adds ten fields. strNickname is encoded before it is added, and the encoded text
		/// replaces the field, so calling Encode twice on the same variable encodes the nickname
		/// twice. Encode on a copy leaves the original untouched.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "eLocalizationType", eLocalizationType );
			rDocument.AddField( "eMarketType", eMarketType );
			rDocument.AddField( "cPlatform", cPlatform.ToString() );
			rDocument.AddField( "strMacAddress", strMacAddress );

			strNickname = CUtilityRule.EncodeString( strNickname );
			rDocument.AddField( "strNickname", strNickname );

			rDocument.AddField( "strUser", strUser );
			rDocument.AddField( "strImageLink", strImageLink );
			rDocument.AddField( "strClient", strClient );
			rDocument.AddField( "strToken", strToken );
			rDocument.AddField( "strVersion", strVersion );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_HUB
	{
		#region Property

		public int eLocalizationType;
		
		public int eMarketType;

		public char cPlatform;

		public string strMacAddress;

		public string strNickname;

		public string strUser;
        
        public bool bGuest;
        
		public string strDevice;
        
		public string strSessionKey;
     
		#endregion

		#region Operation

		/// <summary>
		/// Unlike the KAKAO request, strNickname goes in unencoded and the struct is left
		/// unchanged. bGuest is added as a bool between cPlatform and strMacAddress.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "eLocalizationType", eLocalizationType );
			rDocument.AddField( "eMarketType", eMarketType );
			rDocument.AddField( "cPlatform", cPlatform.ToString() );
			rDocument.AddField( "bGuest", bGuest );
			rDocument.AddField( "strMacAddress", strMacAddress );
			rDocument.AddField( "strNickname", strNickname );
			rDocument.AddField( "strUser", strUser );
			rDocument.AddField( "strDevice", strDevice );
			rDocument.AddField( "strSessionKey", strSessionKey );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_LOAD
	{
		#region Property

		public int eLocalizationType;

		public string strNickname;

		#endregion

		#region Operation

		/// <summary>
		/// Sends only the localization type and nickname; the nickname is written back in encoded
		/// form, as in CTOD_ACCOUNT_KAKAO.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "eLocalizationType", eLocalizationType );

			strNickname = CUtilityRule.EncodeString( strNickname );
			rDocument.AddField( "strNickname", strNickname );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_LOGIN
	{
		#region Property

		public int eLocalizationType;

		public uint pkAccount;

		#endregion

		#region Operation

		/// <summary>
		/// Carries no strings: the int localization type and the uint pkAccount are added as
		/// numbers.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "eLocalizationType", eLocalizationType );
			rDocument.AddField( "pkAccount", pkAccount );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_LOGOUT
	{
		#region Property

		public uint pkAccount;

		#endregion

		#region Operation

		/// <summary>
		/// Single-field document. CTOD_ACCOUNT_DELETE and CTOD_ACCOUNT_EXTENSION produce the same
		/// shape, so the JSON alone does not tell these three requests apart.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_CHANGE
	{
		#region Property

		public uint pkAccount;

		public int eMarketType;

		public string strGuest;

		public string strUser;
        
		public string strDevice;

		#endregion

		#region Operation

		/// <summary>
		/// Five fields with no nickname handling; strGuest, strUser and strDevice are added as
		/// given.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );
			rDocument.AddField( "eMarketType", eMarketType );
			rDocument.AddField( "strGuest", strGuest );
			rDocument.AddField( "strUser", strUser );
			rDocument.AddField( "strDevice", strDevice );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_BIND
	{
		#region Property

		public uint pkAccount;

		public string strUser;

		public string strNickname;

		#endregion

		#region Operation

		/// <summary>
		/// strNickname is added without EncodeString here, unlike in the KAKAO, LOAD and LAND_ENTER
		/// requests.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );
			rDocument.AddField( "strUser", strUser );
			rDocument.AddField( "strNickname", strNickname );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_DELETE
	{
		#region Property

		public uint pkAccount;

		#endregion

		#region Operation

		/// <summary>
		/// Same single pkAccount document as CTOD_ACCOUNT_LOGOUT.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_ACCOUNT_EXTENSION
	{
		#region Property

		public uint pkAccount;

		#endregion

		#region Operation

		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

    struct CTOD_ACCOUNT_RENEWAL
    {
		#region Property

		public int eLocalizationType;
        
		public uint pkAccount;
        
        public bool bReturn;

		#endregion

		#region Operation

		/// <summary>
		/// bReturn is added as a bool after the int and uint fields.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "eLocalizationType", eLocalizationType );
			rDocument.AddField( "pkAccount", pkAccount );
			rDocument.AddField( "bReturn", bReturn );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
    }
    
    struct CTOD_ACCOUNT_MESSAGE
    {
		#region Property

		public uint pkAccount;

		public string strUser;

		public string strMessage;

		#endregion

		#region Operation

		/// <summary>
		/// strMessage is added as given, with no EncodeString step.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );
			rDocument.AddField( "strUser", strUser );
			rDocument.AddField( "strMessage", strMessage );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
    }

	///////////////////////////////////////////////////////////////////////////////
	// Land Handling
	///////////////////////////////////////////////////////////////////////////////

	struct CTOD_LAND_ENTER
	{
		#region Property

		public uint pkAccount;

		public string strNickname;

		#endregion

		#region Operation

		/// <summary>
		/// pkAccount is added first; the nickname is then encoded and written back into the struct,
		/// as in CTOD_ACCOUNT_KAKAO.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );

			strNickname = CUtilityRule.EncodeString( strNickname );
			rDocument.AddField( "strNickname", strNickname );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_LAND_READY
	{
		#region Property

		public uint pkLand;

		#endregion

		#region Operation

		/// <summary>
		/// CTOD_LAND_READY, CTOD_LAND_CHARGE, CTOD_LAND_REWARD and CTOD_UNIT_LOAD all encode only
		/// pkLand, so they give identical JSON for the same land value.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkLand", pkLand );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_LAND_CHARGE
	{
		#region Property

		public uint pkLand;

		#endregion

		#region Operation

		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkLand", pkLand );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_LAND_EXTEND
	{
		#region Property

		public uint pkLand;

		public uint idxItem;

        public uint idxBlock;

		public int eMoneyType;

		#endregion

		#region Operation

		/// <summary>
		/// Four numeric fields. eMoneyType is an int, so the document gets its number, not an enum
		/// name.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkLand", pkLand );
			rDocument.AddField( "idxItem", idxItem );
			rDocument.AddField( "idxBlock", idxBlock );
			rDocument.AddField( "eMoneyType", eMoneyType );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	struct CTOD_LAND_GROW
	{
		#region Property

		public uint pkLand;

        public int nLevel;

		#endregion

		#region Operation

		/// <summary>
		/// nLevel is added as an int alongside pkLand.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkLand", pkLand );
			rDocument.AddField( "nLevel", nLevel );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

    struct CTOD_LAND_REWARD
    {
		#region Property

		public uint pkLand;

		#endregion

		#region Operation

		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkLand", pkLand );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
    }

	struct CTOD_LAND_RETURN
	{
		#region Property

		public uint pkAccount;

		#endregion

		#region Operation

		/// <summary>
		/// Sits with the land requests but carries only pkAccount, so it gives the same JSON as
		/// CTOD_ACCOUNT_LOGOUT.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkAccount", pkAccount );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}

	///////////////////////////////////////////////////////////////////////////////
	// Unit Handling
	///////////////////////////////////////////////////////////////////////////////

	struct CTOD_UNIT_LOAD
	{
		#region Property

		public uint pkLand;

		#endregion

		#region Operation

		/// <summary>
		/// Single pkLand field, matching the output shape of CTOD_LAND_READY.
		/// </summary>
		public bool Encode( ref string rOperand )
		{
			ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
			CDebugRule.Assert( rDocument != null );

			rDocument.AddField( "pkLand", pkLand );

			rOperand = rDocument.ToString();
			return true;
		}

		#endregion
	}
}
