/*
 * Turns cheat-command replies, given as parsed JSON documents, into plain structs for land level
 * and experience, money, avatar stats, avatar class, item lists and item sockets. Each constructor
 * reads named fields from its document and truncates the numbers into int, uint or enum fields.
 * The Xp, Hp and Mp objects each supply a maximum and a current value. In item lists, one element
 * with no keys empties the whole list.
 */
namespace ION.Rule {
	#region Struct
	public struct DTOC_CHEAT_LAND {
		public int				nLevel;
		public LIMIT_POINT		sXp;
		public	DTOC_CHEAT_LAND(ION.Engine.JsonDocument rDocument) {
			nLevel				= (int)rDocument.GetField("nLevel").n;
			// Xp is nested, so both its values are looked up inside the Xp object rather than on
			// the top level of the document.
			sXp.uMaximum		= (int)rDocument.GetField("Xp").GetField("nMaximum").n;
			sXp.uCurrent		= (int)rDocument.GetField("Xp").GetField("nCurrent").n;
		}
	};

	public struct DTOC_CHEAT_MONEY {
		public PRICE_MONEY	sMoney;
		public DTOC_CHEAT_MONEY(ION.Engine.JsonDocument rDocument) {
			sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
		}
	};

	public struct DTOC_CHEAT_AVATAR {
		public uint				pkAvatar;
		public int				nLevel;
		public LIMIT_POINT		sXp;
		public LIMIT_POINT		sHp;
		public LIMIT_POINT		sMp;
		public	DTOC_CHEAT_AVATAR(ION.Engine.JsonDocument rDocument) {
			pkAvatar			= (uint)rDocument.GetField("pkAvatar").n;
			nLevel				= (int)rDocument.GetField("nLevel").n;
			sXp.uMaximum		= (int)rDocument.GetField("Xp").GetField("nMaximum").n;
			sXp.uCurrent		= (int)rDocument.GetField("Xp").GetField("nCurrent").n;
			sHp.uMaximum		= (int)rDocument.GetField("Hp").GetField("nMaximum").n;
			sHp.uCurrent		= (int)rDocument.GetField("Hp").GetField("nCurrent").n;
			sMp.uMaximum		= (int)rDocument.GetField("Mp").GetField("nMaximum").n;
			sMp.uCurrent		= (int)rDocument.GetField("Mp").GetField("nCurrent").n;
		}
	};

	public struct DTOC_CHEAT_CLASS {
		public uint				pkAvatar;
		public uint				idxKind;
		public	DTOC_CHEAT_CLASS(ION.Engine.JsonDocument rDocument) {
			pkAvatar			= (uint)rDocument.GetField("pkAvatar").n;
			idxKind				= (uint)rDocument.GetField("idxKind").n;
		}
	};

	public struct DTOC_CHEAT_ITEM {
		public LIST_ITEM_DATA[]	aItem;
		public	DTOC_CHEAT_ITEM(ION.Engine.JsonDocument rDocument) {
			// Item List
			ION.Engine.JsonDocument rItems = rDocument.GetField("aItem");
			// The array is sized from the JSON list count, so index i of aItem matches entry i of
			// the list.
			aItem = new LIST_ITEM_DATA[rItems.list.Count];
			ION.Engine.JsonDocument rDocItem = null;
			for(int i=0; i<aItem.Length; i++) {
				rDocItem = rItems[i];
				CDebugRule.Assert(rDocItem != null);

				// One keyless entry anywhere drops every item, including those already parsed
				// before it, and ends the constructor at once.
				if(rDocItem.keys.Count <= 0) {
					aItem = new LIST_ITEM_DATA[0];
					return;
				}

				aItem[i].pkItem			= (uint)rDocItem.GetField("pkItem").n;
				aItem[i].idxItem		= (uint)rDocItem.GetField("idxItem").n;
				aItem[i].eCauseType		= (CAUSE_TYPE)rDocItem.GetField("eCauseType").n;
				aItem[i].nLevel			= (int)rDocItem.GetField("nLevel").n;
				aItem[i].nNumber		= (int)rDocItem.GetField("nNumber").n;

				ION.Engine.JsonDocument _aSocket = rDocItem["aSocket"];
				// Each item always gets exactly five sockets, read from positions 0 to 4 of its
				// aSocket array. Each position is asserted to exist before its number is read.
				aItem[i].aSocket = new uint[5];
				ION.Engine.JsonDocument _Slot = null;
				for(int j=0; j<aItem[i].aSocket.Length; j++) {
					_Slot = _aSocket[j];
					CDebugRule.Assert(_Slot != null);

					aItem[i].aSocket[j] = (uint)_Slot.n;
				}
			}
		}
	};

	internal struct DTOC_CHEAT_SOCKET {
		public uint				pkItem;
		public uint[]			aSocket;
		public DTOC_CHEAT_SOCKET(ION.Engine.JsonDocument rDocument) {
			pkItem				= (uint)rDocument.GetField("pkItem").n;

			ION.Engine.JsonDocument rSocket = rDocument["aSocket"];
			// Unlike the item list above, the socket count here follows the JSON array, so three
			// entries give a three-element aSocket.
			aSocket = new uint[rSocket.list.Count];
			ION.Engine.JsonDocument rSocketItem = null;
			for(int i=0; i<aSocket.Length; i++) {
				rSocketItem = rSocket[i];
				CDebugRule.Assert(rSocketItem != null);

				// Each socket value is the entry's number cast to uint.
				aSocket[i] = (uint)rSocketItem.n;
			}
		}
	};
	#endregion
}
