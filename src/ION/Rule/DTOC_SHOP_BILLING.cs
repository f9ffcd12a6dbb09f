/*
 * Builds the shop reply records from parsed JSON documents, with one struct for each kind of
 * reply. Each constructor reads named fields from the document it is given and casts the numbers
 * into int, uint or enum fields. The Gem and Gold pair is read from a nested Money object into
 * PRICE_MONEY. Apart from the document lookups and a debug assertion, the constructors call
 * nothing else and share no state.
 */
namespace ION.Rule {
	#region Struct
	public struct DTOC_SHOP_SELL {
		public PRICE_MONEY	sMoney;
		public LIST_ITEM_FORM[]	aItem;
		public	DTOC_SHOP_SELL(ION.Engine.JsonDocument rDocument) {
			// Money
			sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;

			// Item List
			ION.Engine.JsonDocument rItems = rDocument.GetField("aItem");
			// The array is sized from the JSON list before any element is read, so slot i always
			// matches list entry i.
			aItem = new LIST_ITEM_FORM[rItems.list.Count];
			ION.Engine.JsonDocument rDocItem = null;
			for(int i=0; i<aItem.Length; i++) {
				rDocItem = rItems[i];
				CDebugRule.Assert(rDocItem != null);

				// An element with no keys throws away the whole list, even items already filled
				// in. For entries [A, {}, C], A is filled, index 1 is found empty, and aItem ends
				// with length zero.
				if(rDocItem.keys.Count <= 0) {
					aItem = new LIST_ITEM_FORM[0];
					return;
				}

				// These casts truncate the document's number toward zero, so 3.7 becomes 3.
				aItem[i].pkItem = (uint)rDocItem.GetField("pkItem").n;
				aItem[i].nNumber = (int)rDocItem.GetField("nNumber").n;
			}
		}
	};

	public struct DTOC_SHOP_AUTH {
		public string	strPID;
		public	DTOC_SHOP_AUTH(ION.Engine.JsonDocument rDocument) {
			strPID = rDocument.GetField("strPID").str;
		}
	};

	public struct DTOC_SHOP_CHARGE {
		public PRICE_MONEY	sMoney;
		public int			nEp;
		public	DTOC_SHOP_CHARGE(ION.Engine.JsonDocument rDocument) {
			// Money
			sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;

			// nEp
			nEp = (int)rDocument.GetField("nEp").n;
		}
	};

	public struct DTOC_SHOP_SLOT {
		public PRICE_MONEY	sMoney;
		public int			nSlot;
		public	DTOC_SHOP_SLOT(ION.Engine.JsonDocument rDocument) {
			// Money
			sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;

			// nSlot
			nSlot = (int)rDocument.GetField("nSlot").n;
		}
	};

	public struct DTOC_SHOP_MONEY {
		public PRICE_MONEY	sMoney;
		public uint			idxItem;
		public int			nNumber;
		public DTOC_SHOP_MONEY(ION.Engine.JsonDocument rDocument) {
			// Money
			sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;

			// Data
			idxItem = (uint)rDocument.GetField("idxItem").n;
			nNumber = (int)rDocument.GetField("nNumber").n;
		}
	};

	public struct DTOC_SHOP_PASS {
		public uint			idxItem;
		public MONEY_TYPE	eMoneyType;
		public int			nNumber;
		public	DTOC_SHOP_PASS(ION.Engine.JsonDocument rDocument) {
			idxItem			= (uint)rDocument.GetField("idxItem").n;
			// The number is cast straight to MONEY_TYPE, so a value that matches no named member
			// is still stored without error.
			eMoneyType		= (MONEY_TYPE)rDocument.GetField("eMoneyType").n;
			nNumber			= (int)rDocument.GetField("nNumber").n;
		}
	};
	#endregion
}
