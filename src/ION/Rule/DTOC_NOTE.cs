/*
 * Converts JSON replies about notes into structs. The list readers walk a root array of note
 * objects, each carrying an aItem array of items with five socket values. The single-note readers
 * copy flat fields and nested Money amounts. Writer and message text always pass through
 * CConvertRule.ToUnicode after reading. Keyless entries empty the array they belong to: at note
 * level all notes are dropped, and at item level only that note's items.
 */
namespace ION.Rule
{
	/// <summary>
	/// Note list from a load reply. The root document is the array of notes.
	/// </summary>
	public struct DTOC_NOTE_LOAD
	{
		public LIST_NOTE_DATA[] aNote;
		
		public DTOC_NOTE_LOAD( ION.Engine.JsonDocument rDocument )
		{
			// One note per root element. An empty root list leaves a zero-length array.
			this.aNote = new LIST_NOTE_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rNote = null;
			for ( int i = 0; i < this.aNote.Length; i++ )
			{
				rNote = rDocument[i];
				CDebugRule.Assert( rNote != null );
				if ( rNote.keys.Count <= 0 )
				{
					// A keyless note ends parsing with an empty note array. Nothing follows the
					// loop, so this break has the same outcome as the return in DTOC_NOTE_LIST.
					this.aNote = new LIST_NOTE_DATA[0];
					break;
				}
				this.aNote[i].pkNote = ( uint )rNote.GetField("pkNote").n;
				this.aNote[i].strUser = rNote.GetField("szUser").str;
				this.aNote[i].strWriter = rNote.GetField("szWriter").str;
				// The raw szWriter string is overwritten by its converted form, and the same is
				// done for szMessage below.
				this.aNote[i].strWriter = CConvertRule.ToUnicode( this.aNote[i].strWriter );
				this.aNote[i].strMessage = rNote.GetField("szMessage").str;
				this.aNote[i].strMessage = CConvertRule.ToUnicode( this.aNote[i].strMessage );
				this.aNote[i].nCountdown = ( int )rNote.GetField("nCountdown").n;
				// Unlike a mission's aGoal, aItem is read without a HasField check.
				ION.Engine.JsonDocument rItem = rNote.GetField("aItem");
				// Item slots follow the aItem list count, so a note with an empty aItem ends with
				// a zero-length array, not null.
				this.aNote[i].aItem = new LIST_ITEM_DATA[rItem.list.Count];
				ION.Engine.JsonDocument rItemEntry = null;
				for ( int j = 0; j < this.aNote[i].aItem.Length; j++ )
				{
					rItemEntry = rItem[j];
					CDebugRule.Assert( rItemEntry != null );
					if ( rItemEntry.keys.Count <= 0 )
					{
						// A keyless item clears only the current note's items. The note itself and
						// the remaining notes are still read.
						this.aNote[i].aItem = new LIST_ITEM_DATA[0];
						break;
					}
					this.aNote[i].aItem[j].pkItem = ( uint )rItemEntry.GetField("pkItem").n;
					this.aNote[i].aItem[j].idxItem = ( uint )rItemEntry.GetField("idxItem").n;
					this.aNote[i].aItem[j].eCauseType = ( CAUSE_TYPE )( int )rItemEntry.GetField("eCauseType").n;
					this.aNote[i].aItem[j].nLevel = ( int )rItemEntry.GetField("nLevel").n;
					this.aNote[i].aItem[j].nNumber = ( int )rItemEntry.GetField("nNumber").n;
					ION.Engine.JsonDocument rSocket = rItemEntry[ "aSocket" ];
					// Each item gets exactly five socket slots, filled from JSON positions 0 to 4
					// with no check of the JSON array's length.
					this.aNote[i].aItem[j].aSocket = new uint[5];
					ION.Engine.JsonDocument rSocketItem = null;
					for ( int jj = 0; jj < this.aNote[i].aItem[j].aSocket.Length; jj++ )
					{
						rSocketItem = rSocket[jj];
						CDebugRule.Assert( rSocketItem != null );
						this.aNote[i].aItem[j].aSocket[jj] = ( uint )rSocketItem.n;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Parsed the same way as DTOC_NOTE_LOAD. The only difference is return instead of break on a
	/// keyless note, which gives the same result.
	/// </summary>
	public struct DTOC_NOTE_LIST
	{
		public LIST_NOTE_DATA[] aNote;
		
		public DTOC_NOTE_LIST( ION.Engine.JsonDocument rDocument )
		{
			this.aNote = new LIST_NOTE_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rNote = null;
			for ( int i = 0; i < this.aNote.Length; i++ )
			{
				rNote = rDocument[i];
				CDebugRule.Assert( rNote != null );
				if ( rNote.keys.Count <= 0 )
				{
					this.aNote = new LIST_NOTE_DATA[0];
					return;
				}
				this.aNote[i].pkNote = ( uint )rNote.GetField("pkNote").n;
				this.aNote[i].strUser = rNote.GetField("szUser").str;
				this.aNote[i].strWriter = rNote.GetField("szWriter").str;
				this.aNote[i].strWriter = CConvertRule.ToUnicode( this.aNote[i].strWriter );
				this.aNote[i].strMessage = rNote.GetField("szMessage").str;
				this.aNote[i].strMessage = CConvertRule.ToUnicode( this.aNote[i].strMessage );
				this.aNote[i].nCountdown = ( int )rNote.GetField("nCountdown").n;
				ION.Engine.JsonDocument rItem = rNote.GetField("aItem");
				this.aNote[i].aItem = new LIST_ITEM_DATA[rItem.list.Count];
				ION.Engine.JsonDocument rItemEntry = null;
				for ( int j = 0; j < this.aNote[i].aItem.Length; j++ )
				{
					rItemEntry = rItem[j];
					CDebugRule.Assert( rItemEntry != null );
					if ( rItemEntry.keys.Count <= 0 )
					{
						this.aNote[i].aItem = new LIST_ITEM_DATA[0];
						break;
					}
					this.aNote[i].aItem[j].pkItem = ( uint )rItemEntry.GetField("pkItem").n;
					this.aNote[i].aItem[j].idxItem = ( uint )rItemEntry.GetField("idxItem").n;
					this.aNote[i].aItem[j].eCauseType = ( CAUSE_TYPE )( int )rItemEntry.GetField("eCauseType").n;
					this.aNote[i].aItem[j].nLevel = ( int )rItemEntry.GetField("nLevel").n;
					this.aNote[i].aItem[j].nNumber = ( int )rItemEntry.GetField("nNumber").n;
					ION.Engine.JsonDocument rSocket = rItemEntry[ "aSocket" ];
					this.aNote[i].aItem[j].aSocket = new uint[5];
					ION.Engine.JsonDocument rSocketItem = null;
					for ( int jj = 0; jj < this.aNote[i].aItem[j].aSocket.Length; jj++ )
					{
						rSocketItem = rSocket[jj];
						CDebugRule.Assert( rSocketItem != null );
						this.aNote[i].aItem[j].aSocket[jj] = ( uint )rSocketItem.n;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A single note without items. Writer and message are converted, and szUser is kept as read.
	/// </summary>
	public struct DTOC_NOTE_MAIL
	{
		public uint pkNote;
		public string strUser;
		public string strWriter;
		public string strMessage;
		public int nCountdown;
		
		public DTOC_NOTE_MAIL( ION.Engine.JsonDocument rDocument )
		{
			this.pkNote = ( uint )rDocument.GetField("pkNote").n;
			this.strUser = rDocument.GetField("szUser").str;
			this.strWriter = rDocument.GetField("szWriter").str;
			this.strWriter = CConvertRule.ToUnicode( this.strWriter );
			this.strMessage = rDocument.GetField("szMessage").str;
			this.strMessage = CConvertRule.ToUnicode( this.strMessage );
			this.nCountdown = ( int )rDocument.GetField("nCountdown").n;
		}
	}

	/// <summary>
	/// Only the Money object's gem and gold counts are read.
	/// </summary>
	public struct DTOC_NOTE_POST
	{
		public PRICE_MONEY sMoney;

		public DTOC_NOTE_POST( ION.Engine.JsonDocument rDocument )
		{
			this.sMoney.uGem = ( int )rDocument.GetField("Money").GetField("nGem").n;
			this.sMoney.uGold = ( int )rDocument.GetField("Money").GetField("nGold").n;
		}
	}

	/// <summary>
	/// Tear reply carries only the note key.
	/// </summary>
	public struct DTOC_NOTE_TEAR
	{
		public uint pkNote;

		public DTOC_NOTE_TEAR( ION.Engine.JsonDocument rDocument )
		{
			this.pkNote = ( uint )rDocument.GetField("pkNote").n;
		}
	}
	
	/// <summary>
	/// Returns the item and note keys plus a root-level aItem array. A keyless item empties aItem
	/// and ends the constructor, and the two keys stay set because they are read first.
	/// </summary>
	public struct DTOC_NOTE_ITEM
	{
		public uint pkItem;
		public uint pkNote;
		public LIST_ITEM_DATA[] aItem;
		
		public DTOC_NOTE_ITEM( ION.Engine.JsonDocument rDocument )
		{
			this.pkItem = ( uint )rDocument.GetField("pkItem").n;
			this.pkNote = ( uint )rDocument.GetField("pkNote").n;
			ION.Engine.JsonDocument rItem = rDocument.GetField("aItem");
			this.aItem = new LIST_ITEM_DATA[rItem.list.Count];
			ION.Engine.JsonDocument rItemEntry = null;
			for ( int i = 0; i < this.aItem.Length; i++ )
			{
				rItemEntry = rItem[i];
				CDebugRule.Assert( rItemEntry != null );
				if ( rItemEntry.keys.Count <= 0 )
				{
					this.aItem = new LIST_ITEM_DATA[0];
					return;
				}
				this.aItem[i].pkItem = ( uint )rItemEntry.GetField("pkItem").n;
				this.aItem[i].idxItem = ( uint )rItemEntry.GetField("idxItem").n;
				this.aItem[i].eCauseType = ( CAUSE_TYPE )( int )rItemEntry.GetField("eCauseType").n;
				this.aItem[i].nLevel = ( int )rItemEntry.GetField("nLevel").n;
				this.aItem[i].nNumber = ( int )rItemEntry.GetField("nNumber").n;
				// aSocket is fetched through the indexer by name and read as five bare numbers.
				ION.Engine.JsonDocument rSocket = rItemEntry[ "aSocket" ];
				this.aItem[i].aSocket = new uint[5];
				ION.Engine.JsonDocument rSocketItem = null;
				for ( int j = 0; j < this.aItem[i].aSocket.Length; j++ )
				{
					rSocketItem = rSocket[j];
					CDebugRule.Assert( rSocketItem != null );
					this.aItem[i].aSocket[j] = ( uint )rSocketItem.n;
				}
			}
		}
	}
	
	/// <summary>
	/// Energy reply: item and note keys with a single nEp amount read as int.
	/// </summary>
	public struct DTOC_NOTE_ENERGY
	{
		public uint pkItem;
		public uint pkNote;
		public int nEp;

		public DTOC_NOTE_ENERGY( ION.Engine.JsonDocument rDocument )
		{
			this.pkItem = ( uint )rDocument.GetField("pkItem").n;
			this.pkNote = ( uint )rDocument.GetField("pkNote").n;
			this.nEp = ( int )rDocument.GetField("nEp").n;
		}
	}
	
	/// <summary>
	/// Same keys as DTOC_NOTE_ENERGY, but with gem and gold from the nested Money object instead of
	/// an energy amount.
	/// </summary>
	public struct DTOC_NOTE_MONEY
	{
		public uint pkItem;
		public uint pkNote;
		public PRICE_MONEY sMoney;

		public DTOC_NOTE_MONEY( ION.Engine.JsonDocument rDocument )
		{
			this.pkItem = ( uint )rDocument.GetField("pkItem").n;
			this.pkNote = ( uint )rDocument.GetField("pkNote").n;
			this.sMoney.uGem = ( int )rDocument.GetField("Money").GetField("nGem").n;
			this.sMoney.uGold = ( int )rDocument.GetField("Money").GetField("nGold").n;
		}
	}
}
