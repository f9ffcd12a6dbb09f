/*
 * Turns JSON replies about missions and shop purchases into structs. Each constructor copies named
 * fields from an ION.Engine.JsonDocument and builds arrays of missions, goals and items by walking
 * nested JSON arrays. Mission entries share one nested pattern, in which an aGoal array, optional
 * in the list readers, becomes LIST_GOAL_DATA entries. Item entries always get a five-slot aSocket
 * array. Every array walk stops at the first entry with no keys and replaces that array with an
 * empty one, while other arrays in the same reply are kept. Amounts come from nested Money, Xp and
 * Ep objects.
 */
namespace ION.Rule
{
	/// <summary>
	/// Mission list reply whose root is the array of missions.
	/// </summary>
	public struct DTOC_MISSION_LOAD
	{
		public LIST_MISSION_DATA[] aMission;

		public DTOC_MISSION_LOAD( ION.Engine.JsonDocument rDocument )
		{
			// Array length comes from the root list count, so an empty reply gives a zero-length
			// array without entering the loop.
			this.aMission = new LIST_MISSION_DATA[rDocument.list.Count];
			ION.Engine.JsonDocument rMission = null;
			for ( int i = 0; i < this.aMission.Length; i++ )
			{
				rMission = rDocument[i];
				CDebugRule.Assert( rMission != null );
				if ( rMission.keys.Count <= 0 )
				{
					this.aMission = new LIST_MISSION_DATA[0];
					// This uses break rather than return, but nothing follows the loop, so the
					// effect is the same: the whole mission array is empty once any entry has no
					// keys.
					break;
				}
				this.aMission[i].pkMission = ( uint )rMission.GetField("pkMission").n;
				this.aMission[i].pkAvatar = ( uint )rMission.GetField("pkAvatar").n;
				this.aMission[i].idxMission = ( uint )rMission.GetField("idxMission").n;
				// A mission without an aGoal field keeps aGoal as null, the default for the array
				// member, rather than an empty array. Both null and zero length can therefore
				// reach callers.
				if ( !rMission.HasField("aGoal") )
				{
					continue;
				}
				ION.Engine.JsonDocument rGoal = rMission.GetField("aGoal");
				this.aMission[i].aGoal = new LIST_GOAL_DATA[rGoal.list.Count];
				ION.Engine.JsonDocument rGoalEntry = null;
				// Goal slots are sized from the aGoal list count and filled in order, so JSON
				// position j maps to array index j.
				for ( int j = 0; j < this.aMission[i].aGoal.Length; j++ ) 
				{
					rGoalEntry = rGoal[j];
					CDebugRule.Assert( rGoalEntry != null );
					// A keyless goal empties only this mission's goal array, and the outer loop
					// goes on with the next mission. For example, goals [{...},{}] leave this
					// mission with zero goals while other missions keep theirs.
					if ( rGoalEntry.keys.Count <= 0 )
					{
						this.aMission[i].aGoal = new LIST_GOAL_DATA[0];
						break;
					}
					this.aMission[i].aGoal[j].idxGoal = ( uint )rGoalEntry.GetField("idxGoal").n;
					this.aMission[i].aGoal[j].nStep = ( int )rGoalEntry.GetField("nStep").n;
					this.aMission[i].aGoal[j].bComplete = rGoalEntry.GetField("bComplete").b;
				}
			}
		}
	}

	/// <summary>
	/// Single mission at the root. Unlike the list readers, aGoal is read without a HasField check.
	/// </summary>
	public struct DTOC_MISSION_ACQUIRE
	{
		public uint pkMission;
		public uint pkAvatar;
		public uint idxMission;
		public LIST_GOAL_DATA[] aGoal;

		public DTOC_MISSION_ACQUIRE( ION.Engine.JsonDocument rDocument )
		{
			this.pkMission = ( uint )rDocument.GetField("pkMission").n;
			this.pkAvatar = ( uint )rDocument.GetField("pkAvatar").n;
			this.idxMission = ( uint )rDocument.GetField("idxMission").n;
			ION.Engine.JsonDocument rGoal = rDocument.GetField("aGoal");
			// With an empty aGoal list the result is a zero-length array, never null.
			this.aGoal = new LIST_GOAL_DATA[rGoal.list.Count];
			ION.Engine.JsonDocument rGoalEntry = null;
			for ( int i = 0; i < this.aGoal.Length; i++ ) 
			{
				rGoalEntry = rGoal[i];
				CDebugRule.Assert( rGoalEntry != null );
				if ( rGoalEntry.keys.Count <= 0 )
				{
					this.aGoal = new LIST_GOAL_DATA[0];
					break;
				}
				this.aGoal[i].idxGoal = ( uint )rGoalEntry.GetField("idxGoal").n;
				this.aGoal[i].nStep = ( int )rGoalEntry.GetField("nStep").n;
				this.aGoal[i].bComplete = rGoalEntry.GetField("bComplete").b;
			}
		}
	}

	/// <summary>
	/// Discard reply carries only the mission key.
	/// </summary>
	public struct DTOC_MISSION_DISCARD
	{
		public uint pkMission;

		public DTOC_MISSION_DISCARD( ION.Engine.JsonDocument rDocument )
		{
			this.pkMission = ( uint )rDocument.GetField("pkMission").n;
		}
	}

	/// <summary>
	/// Progress update for one goal of one mission, with flat fields only.
	/// </summary>
	public struct DTOC_MISSION_GOAL
	{
		public uint pkMission;
		public uint idxGoal;
		public int nStep;
		public bool bComplete;

		public DTOC_MISSION_GOAL( ION.Engine.JsonDocument rDocument )
		{
			this.pkMission = ( uint )rDocument.GetField("pkMission").n;
			this.idxGoal = ( uint )rDocument.GetField("idxGoal").n;
			this.nStep = ( int )rDocument.GetField("nStep").n;
			this.bComplete = rDocument.GetField("bComplete").b;
		}
	}

	/// <summary>
	/// Reads only the mission key and the nested Money object's gem and gold counts.
	/// </summary>
	public struct DTOC_MISSION_ACCELERATE
	{
		public uint pkMission;
		public PRICE_MONEY sMoney;

		public DTOC_MISSION_ACCELERATE( ION.Engine.JsonDocument rDocument )
		{
			this.pkMission = ( uint )rDocument.GetField("pkMission").n;
			this.sMoney.uGem = ( int )rDocument.GetField("Money").GetField("nGem").n;
			this.sMoney.uGold = ( int )rDocument.GetField("Money").GetField("nGold").n;
		}
	}

	/// <summary>
	/// Reads the mission key, then a nested aMission array parsed the same way as
	/// DTOC_MISSION_LOAD, including the null aGoal case.
	/// </summary>
	public struct DTOC_MISSION_RESULT
	{
		public uint pkMission;
		public LIST_MISSION_DATA[] aMission;

		public DTOC_MISSION_RESULT( ION.Engine.JsonDocument rDocument )
		{
			this.pkMission = ( uint )rDocument.GetField("pkMission").n;
			ION.Engine.JsonDocument rMission = rDocument.GetField("aMission");
			this.aMission = new LIST_MISSION_DATA[rMission.list.Count];
			ION.Engine.JsonDocument rMissionEntry = null;
			for ( int i = 0; i < this.aMission.Length; i++ )
			{
				rMissionEntry = rMission[i];
				CDebugRule.Assert( rMissionEntry != null );
				if ( rMissionEntry.keys.Count <= 0 )
				{
					this.aMission = new LIST_MISSION_DATA[0];
					break;
				}
				this.aMission[i].pkMission = ( uint )rMissionEntry.GetField("pkMission").n;
				this.aMission[i].pkAvatar = ( uint )rMissionEntry.GetField("pkAvatar").n;
				this.aMission[i].idxMission = ( uint )rMissionEntry.GetField("idxMission").n;
				if ( !rMissionEntry.HasField("aGoal") )
				{
					continue;
				}
				ION.Engine.JsonDocument rGoal = rMissionEntry.GetField("aGoal");
				this.aMission[i].aGoal = new LIST_GOAL_DATA[rGoal.list.Count];
				ION.Engine.JsonDocument rGoalEntry = null;
				for ( int j = 0; j < this.aMission[i].aGoal.Length; j++ ) 
				{
					rGoalEntry = rGoal[j];
					CDebugRule.Assert( rGoalEntry != null );
					if ( rGoalEntry.keys.Count <= 0 )
					{
						this.aMission[i].aGoal = new LIST_GOAL_DATA[0];
						break;
					}
					this.aMission[i].aGoal[j].idxGoal = ( uint )rGoalEntry.GetField("idxGoal").n;
					this.aMission[i].aGoal[j].nStep = ( int )rGoalEntry.GetField("nStep").n;
					this.aMission[i].aGoal[j].bComplete = rGoalEntry.GetField("bComplete").b;
				}
			}
		}
	}

	/// <summary>
	/// Reward reply combining flat values, nested Xp, Ep and Money objects, and two arrays. aItem
	/// is parsed before aMission, and each array has its own empty-on-keyless rule.
	/// </summary>
	public struct DTOC_MISSION_REWARD
	{
		public uint pkMission;
		public int nLevel;
		public LIMIT_POINT sXp;
		public LIMIT_POINT sEp;
		public PRICE_MONEY sMoney;
		public LIST_ITEM_DATA[] aItem;
		public LIST_MISSION_DATA[] aMission;
		public int nXp;
		public bool bResult;

		public DTOC_MISSION_REWARD( ION.Engine.JsonDocument rDocument )
		{
			this.pkMission = ( uint )rDocument.GetField("pkMission").n;
			this.nLevel = ( int )rDocument.GetField("nLevel").n;
			// Xp and Ep are each looked up from the root once per field, and both values go into
			// the matching LIMIT_POINT member.
			this.sXp.uMaximum = ( int )rDocument.GetField("Xp").GetField("nMaximum").n;
			this.sXp.uCurrent = ( int )rDocument.GetField("Xp").GetField("nCurrent").n;
			this.sEp.uMaximum = ( int )rDocument.GetField("Ep").GetField("nMaximum").n;
			this.sEp.uCurrent = ( int )rDocument.GetField("Ep").GetField("nCurrent").n;
			this.sMoney.uGem = ( int )rDocument.GetField("Money").GetField("nGem").n;
			this.sMoney.uGold = ( int )rDocument.GetField("Money").GetField("nGold").n;
			this.nXp = ( int )rDocument.GetField("nXp").n;
			this.bResult = rDocument.GetField("bResult").b;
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
					// Here break matters: a keyless item empties aItem, but parsing continues with
					// aMission below. The reply can therefore have no items and still a full
					// mission list.
					break;
				}
				this.aItem[i].pkItem = ( uint )rItemEntry.GetField("pkItem").n;
				this.aItem[i].idxItem = ( uint )rItemEntry.GetField("idxItem").n;
				this.aItem[i].eCauseType = ( CAUSE_TYPE )( int )rItemEntry.GetField("eCauseType").n;
				this.aItem[i].nLevel = ( int )rItemEntry.GetField("nLevel").n;
				this.aItem[i].nNumber = ( int )rItemEntry.GetField("nNumber").n;
				// aSocket is looked up with the indexer rather than GetField. The loop reads
				// positions 0 to 4 and does not check the JSON array's length.
				ION.Engine.JsonDocument rSocket = rItemEntry[ "aSocket" ];
				this.aItem[i].aSocket = new uint[5];
				ION.Engine.JsonDocument rSocketItem = null;
				for ( int j = 0; j < this.aItem[i].aSocket.Length; j++ )
				{
					rSocketItem = rSocket[j];
					CDebugRule.Assert( rSocketItem != null );
					// Each socket element is read directly as a number, with no nested fields.
					this.aItem[i].aSocket[j] = ( uint )rSocketItem.n;
				}
			}
			ION.Engine.JsonDocument rMission = rDocument.GetField("aMission");
			this.aMission = new LIST_MISSION_DATA[rMission.list.Count];
			ION.Engine.JsonDocument rMissionEntry = null;
			for ( int i = 0; i < this.aMission.Length; i++ )
			{
				rMissionEntry = rMission[i];
				CDebugRule.Assert( rMissionEntry != null );
				if ( rMissionEntry.keys.Count <= 0 )
				{
					this.aMission = new LIST_MISSION_DATA[0];
					break;
				}
				this.aMission[i].pkMission = ( uint )rMissionEntry.GetField("pkMission").n;
				this.aMission[i].pkAvatar = ( uint )rMissionEntry.GetField("pkAvatar").n;
				this.aMission[i].idxMission = ( uint )rMissionEntry.GetField("idxMission").n;
				if ( !rMissionEntry.HasField("aGoal") )
				{
					continue;
				}
				ION.Engine.JsonDocument rGoal = rMissionEntry.GetField("aGoal");
				this.aMission[i].aGoal = new LIST_GOAL_DATA[rGoal.list.Count];
				ION.Engine.JsonDocument rGoalEntry = null;
				for ( int j = 0; j < this.aMission[i].aGoal.Length; j++ ) 
				{
					rGoalEntry = rGoal[j];
					CDebugRule.Assert( rGoalEntry != null );
					if ( rGoalEntry.keys.Count <= 0 )
					{
						this.aMission[i].aGoal = new LIST_GOAL_DATA[0];
						break;
					}
					this.aMission[i].aGoal[j].idxGoal = ( uint )rGoalEntry.GetField("idxGoal").n;
					this.aMission[i].aGoal[j].nStep = ( int )rGoalEntry.GetField("nStep").n;
					this.aMission[i].aGoal[j].bComplete = rGoalEntry.GetField("bComplete").b;
				}
			}
		}
	}

	/// <summary>
	/// Purchase reply: Money counts plus the bought items, parsed with the same five-socket item
	/// pattern as DTOC_MISSION_REWARD.
	/// </summary>
	public struct DTOC_SHOP_BUY
	{
		public PRICE_MONEY sMoney;
		public LIST_ITEM_DATA[] aItem;

		public DTOC_SHOP_BUY( ION.Engine.JsonDocument rDocument )
		{
			this.sMoney.uGem = ( int )rDocument.GetField("Money").GetField("nGem").n;
			this.sMoney.uGold = ( int )rDocument.GetField("Money").GetField("nGold").n;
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
					break;
				}
				this.aItem[i].pkItem = ( uint )rItemEntry.GetField("pkItem").n;
				this.aItem[i].idxItem = ( uint )rItemEntry.GetField("idxItem").n;
				this.aItem[i].eCauseType = ( CAUSE_TYPE )( int )rItemEntry.GetField("eCauseType").n;
				this.aItem[i].nLevel = ( int )rItemEntry.GetField("nLevel").n;
				this.aItem[i].nNumber = ( int )rItemEntry.GetField("nNumber").n;
				ION.Engine.JsonDocument rSocket = rItemEntry[ "aSocket" ];
				// The socket array is allocated before reading, so each parsed item ends with five
				// slots, and every slot is assigned in the loop.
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
}
