/*
 * Builds structs from parsed JSON replies about friends and followers. Each constructor takes an
 * ION.Engine.JsonDocument and copies named fields into its own members, or into an array of
 * LIST_FRIEND_DATA or LIST_FOLLOWER_DATA entries. The list readers size their array from the
 * document's list count and fill it in index order. They end with an empty array as soon as an
 * entry has no keys. Search and recommend replies carry fewer fields than the load reply, so those
 * readers fill the missing members with fixed values. No state is shared between the structs, and
 * each is filled once, in its constructor.
 */
namespace ION.Rule
{
	/// <summary>
	/// Friend list reply. The root document itself is the JSON array of friend objects, one per
	/// element.
	/// </summary>
	public struct DTOC_FRIEND_LOAD
	{
		public LIST_FRIEND_DATA[] aFriend;
		
		public DTOC_FRIEND_LOAD( ION.Engine.JsonDocument rDocument )
		{
			// One slot per root element. With an empty list the array has length zero and the loop
			// body never runs.
			this.aFriend = new LIST_FRIEND_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rFriend = null;
			for ( int i = 0; i < this.aFriend.Length; i++ )
			{
				rFriend = rDocument[i];
				CDebugRule.Assert( rFriend != null );
				// An entry with no keys throws away every friend parsed so far: the array is
				// replaced by an empty one and the constructor returns, so callers get either all
				// entries or none. For example, with three elements where the second is {}, the
				// result is an empty array, not one friend.
				if ( rFriend.keys.Count <= 0 )
				{
					this.aFriend = new LIST_FRIEND_DATA[0];
					return;
				}
				this.aFriend[i].pkAccount = ( uint )rFriend.GetField("pkAccount").n;
				this.aFriend[i].strUser = rFriend.GetField("szUser").str;
				this.aFriend[i].strNickname = rFriend.GetField("szNickname").str;
				// The raw szNickname text is kept only until CConvertRule.ToUnicode replaces it.
				// The other strings are stored as read.
				this.aFriend[i].strNickname = CConvertRule.ToUnicode( this.aFriend[i].strNickname );
				this.aFriend[i].strCountry = rFriend.GetField("szCountry").str;
				this.aFriend[i].strMacAddress = rFriend.GetField("szMacAddress").str;
				// The number is narrowed to int before the enum cast, so any integer is accepted
				// even when FRIEND_STATE_TYPE has no member with that value.
				this.aFriend[i].eStateType = ( FRIEND_STATE_TYPE )( int )rFriend.GetField("eStateType").n;
				this.aFriend[i].nLevel = ( int )rFriend.GetField("nLevel").n;
				this.aFriend[i].nCp = ( int )rFriend.GetField("nCp").n;
				this.aFriend[i].nGift = ( int )rFriend.GetField("nGift").n;
				this.aFriend[i].nVisit = ( int )rFriend.GetField("nVisit").n;
				// Only the first character of cPlatform and cGender is kept. An empty string here
				// throws IndexOutOfRangeException.
				this.aFriend[i].cPlatform = rFriend.GetField("cPlatform").str[0];
				this.aFriend[i].cGender = rFriend.GetField("cGender").str[0];
				this.aFriend[i].bGuest = rFriend.GetField("bGuest").b;
			}
		}
	}

	/// <summary>
	/// Search reply. It has the same root-array layout and all-or-nothing rule as DTOC_FRIEND_LOAD,
	/// but its entries carry no MAC address, gift, visit or platform fields.
	/// </summary>
	public struct DTOC_FRIEND_SEARCH
	{
		public LIST_FRIEND_DATA[] aFriend;
		
		public DTOC_FRIEND_SEARCH( ION.Engine.JsonDocument rDocument )
		{
			this.aFriend = new LIST_FRIEND_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rFriend = null;
			for ( int i = 0; i < this.aFriend.Length; i++ )
			{
				rFriend = rDocument[i];
				CDebugRule.Assert( rFriend != null );
				if ( rFriend.keys.Count <= 0 )
				{
					this.aFriend = new LIST_FRIEND_DATA[0];
					return;
				}
				this.aFriend[i].pkAccount = ( uint )rFriend.GetField("pkAccount").n;
				this.aFriend[i].strUser = rFriend.GetField("szUser").str;
				this.aFriend[i].strNickname = rFriend.GetField("szNickname").str;
				this.aFriend[i].strNickname = CConvertRule.ToUnicode( this.aFriend[i].strNickname );
				this.aFriend[i].strCountry = rFriend.GetField("szCountry").str;
				// Members the search reply lacks get fixed values instead of being read: an empty
				// MAC address, zero gifts and visits, and platform 'U'.
				this.aFriend[i].strMacAddress = string.Empty;
				this.aFriend[i].eStateType = ( FRIEND_STATE_TYPE )( int )rFriend.GetField("eStateType").n;
				this.aFriend[i].nLevel = ( int )rFriend.GetField("nLevel").n;
				this.aFriend[i].nCp = ( int )rFriend.GetField("nCp").n;
				this.aFriend[i].nGift = 0;
				this.aFriend[i].nVisit = 0;
				this.aFriend[i].cPlatform = 'U';
				this.aFriend[i].cGender = rFriend.GetField("cGender").str[0];
				this.aFriend[i].bGuest = rFriend.GetField("bGuest").b;
			}
		}
	}

	/// <summary>
	/// Recommendation reply, parsed exactly like DTOC_FRIEND_SEARCH, including the fixed values for
	/// MAC address, gift, visit and platform.
	/// </summary>
	public struct DTOC_FRIEND_RECOMMEND
	{
		public LIST_FRIEND_DATA[] aFriend;
		
		public DTOC_FRIEND_RECOMMEND( ION.Engine.JsonDocument rDocument )
		{
			this.aFriend = new LIST_FRIEND_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rFriend = null;
			for ( int i = 0; i < this.aFriend.Length; i++ )
			{
				rFriend = rDocument[i];
				CDebugRule.Assert( rFriend != null );
				if ( rFriend.keys.Count <= 0 )
				{
					this.aFriend = new LIST_FRIEND_DATA[0];
					return;
				}
				this.aFriend[i].pkAccount = ( uint )rFriend.GetField("pkAccount").n;
				this.aFriend[i].strUser = rFriend.GetField("szUser").str;
				this.aFriend[i].strNickname = rFriend.GetField("szNickname").str;
				this.aFriend[i].strNickname = CConvertRule.ToUnicode( this.aFriend[i].strNickname );
				this.aFriend[i].strCountry = rFriend.GetField("szCountry").str;
				this.aFriend[i].strMacAddress = string.Empty;
				this.aFriend[i].eStateType = ( FRIEND_STATE_TYPE )( int )rFriend.GetField("eStateType").n;
				this.aFriend[i].nLevel = ( int )rFriend.GetField("nLevel").n;
				this.aFriend[i].nCp = ( int )rFriend.GetField("nCp").n;
				this.aFriend[i].nGift = 0;
				this.aFriend[i].nVisit = 0;
				this.aFriend[i].cPlatform = 'U';
				this.aFriend[i].cGender = rFriend.GetField("cGender").str[0];
				this.aFriend[i].bGuest = rFriend.GetField("bGuest").b;
			}
		}
	}

	/// <summary>
	/// A single friend object at the document root. It uses the same field names as a load entry,
	/// minus nCp, nGift and nVisit.
	/// </summary>
	public struct DTOC_FRIEND_REQUEST
	{
		public uint pkAccount;
		public string strUser;
		public string strNickname;
		public string strCountry;
		public string strMacAddress;
		public FRIEND_STATE_TYPE eStateType;
		public int nLevel;
		public char cPlatform;
		public char cGender;
		public bool bGuest;

		public DTOC_FRIEND_REQUEST( ION.Engine.JsonDocument rDocument )
		{
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
			this.strUser = rDocument.GetField("szUser").str;
			this.strNickname = rDocument.GetField("szNickname").str;
			this.strNickname = CConvertRule.ToUnicode( this.strNickname );
			this.strCountry = rDocument.GetField("szCountry").str;
			this.strMacAddress = rDocument.GetField("szMacAddress").str;
			this.eStateType = ( FRIEND_STATE_TYPE )( int )rDocument.GetField("eStateType").n;
			this.nLevel = ( int )rDocument.GetField("nLevel").n;
			this.cPlatform = rDocument.GetField("cPlatform").str[0];
			this.cGender = rDocument.GetField("cGender").str[0];
			this.bGuest = rDocument.GetField("bGuest").b;
		}
	}
	
	/// <summary>
	/// Same single-object fields as DTOC_FRIEND_REQUEST, plus the bInterest flag.
	/// </summary>
	public struct DTOC_FRIEND_PROFILE
	{
		public uint pkAccount;
		public string strUser;
		public string strNickname;
		public string strCountry;
		public string strMacAddress;
		public FRIEND_STATE_TYPE eStateType;
		public int nLevel;
		public char cPlatform;
		public char cGender;
		public bool bGuest;
		public bool bInterest;
		
		public DTOC_FRIEND_PROFILE( ION.Engine.JsonDocument rDocument )
		{
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
			this.strUser = rDocument.GetField("szUser").str;
			this.strNickname = rDocument.GetField("szNickname").str;
			this.strNickname = CConvertRule.ToUnicode( this.strNickname );
			this.strCountry = rDocument.GetField("szCountry").str;
			this.strMacAddress = rDocument.GetField("szMacAddress").str;
			this.eStateType = ( FRIEND_STATE_TYPE )( int )rDocument.GetField("eStateType").n;
			this.nLevel = ( int )rDocument.GetField("nLevel").n;
			this.cPlatform = rDocument.GetField("cPlatform").str[0];
			this.cGender = rDocument.GetField("cGender").str[0];
			this.bGuest = rDocument.GetField("bGuest").b;
			this.bInterest = rDocument.GetField("bInterest").b;
		}
	}

	/// <summary>
	/// Disown reply carries only the account key, as DTOC_FRIEND_VISIT does.
	/// </summary>
	public struct DTOC_FRIEND_DISOWN
	{
		public uint pkAccount;

		public DTOC_FRIEND_DISOWN( ION.Engine.JsonDocument rDocument )
		{
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
		}
	}

	/// <summary>
	/// Post reply: szWriter and szMessage both go through CConvertRule.ToUnicode, while szUser is
	/// stored as read.
	/// </summary>
	public struct DTOC_FRIEND_POST
	{
		public uint pkAccount;
		public string strUser;
		public string strWriter;
		public string strMessage;
		public uint idxItem;
		public int nNumber;
		public int nCountdown;

		public DTOC_FRIEND_POST( ION.Engine.JsonDocument rDocument )
		{
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
			this.strUser = rDocument.GetField("szUser").str;
			this.strWriter = rDocument.GetField("szWriter").str;
			this.strWriter = CConvertRule.ToUnicode( this.strWriter );
			this.strMessage = rDocument.GetField("szMessage").str;
			this.strMessage = CConvertRule.ToUnicode( this.strMessage );
			this.idxItem = ( uint )rDocument.GetField("idxItem").n;
			this.nNumber = ( int )rDocument.GetField("nNumber").n;
			this.nCountdown = ( int )rDocument.GetField("nCountdown").n;
		}
	}

	public struct DTOC_FRIEND_VISIT
	{
		public uint pkAccount;

		public DTOC_FRIEND_VISIT( ION.Engine.JsonDocument rDocument )
		{
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
		}
	}
	
	/// <summary>
	/// Reward reply with two nested objects. Ep supplies nMaximum and nCurrent, which land in
	/// sEp.uMaximum and sEp.uCurrent. Money supplies nGem and nGold for sMoney.uGem and
	/// sMoney.uGold.
	/// </summary>
	public struct DTOC_FRIEND_REWARD
	{
		public uint pkLand;
		public uint pkAccount;
		public int nCountdown;
		public LIMIT_POINT sEp;
		public PRICE_MONEY sMoney;

		public DTOC_FRIEND_REWARD( ION.Engine.JsonDocument rDocument )
		{
			this.pkLand = ( uint )rDocument.GetField("pkLand").n;
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
			this.nCountdown = ( int )rDocument.GetField("nCountdown").n;
			this.sEp.uMaximum = ( int )rDocument.GetField("Ep").GetField("nMaximum").n;
			this.sEp.uCurrent = ( int )rDocument.GetField("Ep").GetField("nCurrent").n;
			this.sMoney.uGem = ( int )rDocument.GetField("Money").GetField("nGem").n;
			this.sMoney.uGold = ( int )rDocument.GetField("Money").GetField("nGold").n;
		}
	}

	public struct DTOC_FRIEND_NAVIGATE
	{
		public uint pkAvatar;
		public LIST_ADDRESS_DATA sAddressData;

		public DTOC_FRIEND_NAVIGATE( ION.Engine.JsonDocument rDocument )
		{
			this.pkAvatar = ( uint )rDocument.GetField("pkAvatar").n;
			// Host and port come from the nested Address object rather than from the root.
			ION.Engine.JsonDocument rAddress = rDocument.GetField("Address");
			this.sAddressData.strHost = rAddress.GetField("strHost").str;
			this.sAddressData.nPort = ( int )rAddress.GetField("nPort").n;
		}
	}
	
	public struct DTOC_FRIEND_IMAGE
	{
		public uint pkAccount;
		public string strUser;
		public string strImageLink;
		
		public DTOC_FRIEND_IMAGE( ION.Engine.JsonDocument rDocument )
		{
			this.pkAccount = ( uint )rDocument.GetField("pkAccount").n;
			this.strUser = rDocument.GetField("szUser").str;
			this.strImageLink = rDocument.GetField("szImageLink").str;
			// Turns JSON-escaped slashes left in the link text into plain ones, so a value read as
			// a\/b\/c.png becomes a/b/c.png.
			this.strImageLink = this.strImageLink.Replace("\\/", "/");
		}
	}

	/// <summary>
	/// Follower list reply. The root array is read like DTOC_FRIEND_LOAD, with the same
	/// all-or-nothing rule on keyless entries, but entries carry no state, gift or visit fields.
	/// </summary>
	public struct DTOC_FOLLOWER_LIST
	{
		public LIST_FOLLOWER_DATA[] aFollower;
		
		public DTOC_FOLLOWER_LIST( ION.Engine.JsonDocument rDocument )
		{
			this.aFollower = new LIST_FOLLOWER_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rFollower = null;
			for ( int i = 0; i < this.aFollower.Length; i++ )
			{
				rFollower = rDocument[i];
				CDebugRule.Assert( rFollower != null );
				if ( rFollower.keys.Count <= 0 )
				{
					this.aFollower = new LIST_FOLLOWER_DATA[0];
					return;
				}
				this.aFollower[i].pkAccount = ( uint )rFollower.GetField("pkAccount").n;
				this.aFollower[i].strUser = rFollower.GetField("szUser").str;
				this.aFollower[i].strNickname = rFollower.GetField("szNickname").str;
				this.aFollower[i].strNickname = CConvertRule.ToUnicode( this.aFollower[i].strNickname );
				this.aFollower[i].strCountry = rFollower.GetField("szCountry").str;
				this.aFollower[i].strMacAddress = rFollower.GetField("szMacAddress").str;
				this.aFollower[i].nLevel = ( int )rFollower.GetField("nLevel").n;
				this.aFollower[i].nCp = ( int )rFollower.GetField("nCp").n;
				this.aFollower[i].cPlatform = rFollower.GetField("cPlatform").str[0];
				this.aFollower[i].cGender = rFollower.GetField("cGender").str[0];
				this.aFollower[i].bGuest = rFollower.GetField("bGuest").b;
			}
		}
	}
}
