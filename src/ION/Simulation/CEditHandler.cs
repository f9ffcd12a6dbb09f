/*
 * Applies the server's replies about the player's land and its units to the local client state.
 * Each public handler decodes its operand into a reply struct and takes the land from
 * SimulationComponent. It then updates money, points, items, units or missions and raises the
 * matching SimulationComponent callback so other code can react. Several handlers overwrite money
 * with the server's totals through SetMoney; where an effect needs amounts, OffsetGem and
 * OffsetGold are called with those totals first. A failed inventory step or callback throws
 * CSimulationException tagged with the handler name and a step number. Failed table lookups, loads
 * and mission checks instead return false through CDebugRule.ErrorReturn.
 */
namespace ION.Simulation
{
	using System.Collections.Generic;
	using ION.Math;
	using ION.Rule;
	using ION.Share;
	using ION.Engine;

	public class CEditHandler : CDomainHandler
	{
		#region initial field
		public CEditHandler( ) : base() { }
		#endregion

		#region method case
		/// <summary>
		/// Sets the land's current Ep to the server's value, schedules the next change and raises
		/// OnLandCharge; a false result from that callback is treated as fatal and throws.
		/// </summary>
		public bool OnLandCharge( CDocumentReader rInstruction )
		{
			DTOC_LAND_CHARGE rMessage = new DTOC_LAND_CHARGE(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			rLand.Ep.Current = rMessage.nEp;

			// The countdown is in seconds from the local timer: at 12:00:00 with nCountdown 90,
			// ChangeTime becomes 12:01:30.
			rLand.ChangeTime = this.Timer.Now.AddSeconds(rMessage.nCountdown);
			if (!SimulationComponent.OnLandCharge.Invoke()) { throw new CSimulationException("CEditHandler::OnLandCharge"); }

			return true;
		}

		/// <summary>
		/// Adds a purchased block to the land and advances the block-count mission check.
		/// </summary>
		public bool OnLandExtend( CDocumentReader rInstruction )
		{
			DTOC_LAND_EXTEND rMessage = new DTOC_LAND_EXTEND(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			// Money is overwritten before the duplicate check, so the server's balance is applied
			// even when the block is rejected below.
			rLand.Money.SetMoney(rMessage.sMoney);
			// A block index already in BlockList is reported as WORK_INVALID with RECONFIRM. The
			// handler returns that callback's result and skips the add, the extend callback and
			// the mission check.
			if (rLand.BlockList.Contains(rMessage.idxBlock))
				return SimulationComponent.OnDomainMessage.Invoke(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.RECONFIRM);
			
			rLand.BlockList.Add(rMessage.idxBlock);

			if (!SimulationComponent.OnLandExtend.Invoke(rMessage.idxBlock)) { throw new CSimulationException("CEditHandler::OnLandExtend", 2); }
			// The mission check receives the count after the add: a land holding 3 blocks passes 4
			// here.
			if (!rLand.MissionInventory.PerformBlockCheck(rLand.BlockList.Count)) { return CDebugRule.ErrorReturn(false); }

			return true;
		}

		/// <summary>
		/// Grants a list of reward items, applies the new money totals with an effect, and stores
		/// the next daily index. A failure partway through returns or throws after the earlier
		/// items have already been applied.
		/// </summary>
		public bool OnLandReward( CDocumentReader rInstruction )
		{
			DTOC_LAND_REWARD rMessage = new DTOC_LAND_REWARD(rInstruction.Operand);
			LIST_ITEM_DATA[] aItem = rMessage.aItem;
			ushort usShardKey = ClientOption.ShardKey;
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			CClientItem rItem = null;

			for (int i = 0; i < aItem.Length; i++)
			{
				// Item identities carry the shard key, while the unit identities built elsewhere
				// in this class do not.
				CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert((rIdentity != null));

				// Mission progress is recorded before the inventory is touched, so a false result
				// here leaves this item out of the inventory.
				if (!rLand.MissionInventory.PerformItemGain(aItem[i].idxItem, aItem[i].nLevel, aItem[i].nNumber)) { return CDebugRule.ErrorReturn(false); }

				// For an item already held, only material and utility sorts are accepted. Their
				// Number is replaced by nNumber, not increased by it, so the message carries the
				// resulting count. Any other sort returns false.
				if (rLand.ItemInventory.LookupContent<CClientItem>(rIdentity, ref rItem))
				{
					switch (rItem.SortType)
					{
						case ITEM_SORT_TYPE.IST_MATERIAL: case ITEM_SORT_TYPE.IST_UTILITY: rItem.Number = aItem[i].nNumber; break;
						default: return CDebugRule.ErrorReturn(rItem.SortType.ToString(), false);
					}
					SimulationComponent.OnTutorialItemGain.Invoke(rItem);
				}
				else
				{
					// An item not yet held is built from a stream. The socket array is copied into
					// a new list, and the object is created by the factory, loaded and added.
					CItemStream rItemStream = new CItemStream();
					CDebugRule.Assert((rItemStream != null));

					rItemStream.idxItem = aItem[i].idxItem;
					rItemStream.eCauseType = aItem[i].eCauseType;
					rItemStream.uLevel = aItem[i].nLevel;
					rItemStream.ltSocket = new List<uint>(aItem[i].aSocket);
					rItemStream.nNumber = aItem[i].nNumber;

					rItem = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientItem;
					CDebugRule.Assert((rItem != null));

					if (!rItem.Load(rItemStream)) { return CDebugRule.ErrorReturn(false); }

					if (!rLand.ItemInventory.AddContent(rItem)) { throw new CSimulationException("CEditHandler::OnLandReward", 2); }

					SimulationComponent.OnTutorialItemGain.Invoke(rItem);
				}
			}

			// Both offsets are taken from the message totals before SetMoney at the end replaces
			// the balance; they are asserted non-negative and passed to OnLandEffect.
			int gem = rLand.Money.OffsetGem(rMessage.sMoney.uGem);
			CDebugRule.Assert((gem >= 0));

			int gold = rLand.Money.OffsetGold(rMessage.sMoney.uGold);
			CDebugRule.Assert((gold >= 0));

			if (!SimulationComponent.OnLandEffect.Invoke(gem, gold)) { throw new CSimulationException("CEditHandler::OnLandReward", 2); }

			rLand.Money.SetMoney(rMessage.sMoney);
			// The callback receives the daily index still stored from before this reward. The new
			// idxDaily is saved only after the callback succeeds, so a failure keeps the old
			// index.
			if (!SimulationComponent.OnLandReward.Invoke(ClientOption.DailyIndex)) { return CDebugRule.ErrorReturn(false); }

			ClientOption.DailyIndex = rMessage.idxDaily;
			return true;
		}

		/// <summary>
		/// Grants the missions listed in the message through AcquireMission; any failure there
		/// throws.
		/// </summary>
		public bool OnLandGrow( CDocumentReader rInstruction )
		{
			DTOC_LAND_GROW rMessage = new DTOC_LAND_GROW(rInstruction.Operand);
			LIST_MISSION_DATA[] aMission = rMessage.aMission;
			ushort usShardKey = ClientOption.ShardKey;
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			if (!this.AcquireMission(rLand, aMission, usShardKey)) { throw new CSimulationException("CEditHandler::OnLandGrow"); }

			return true;
		}

		/// <summary>
		/// Places a unit bought from the shop. The unit table supplies InstallSpan for the state
		/// time; a missing table or entry returns false before any state changes.
		/// </summary>
		public bool OnUnitBuild( CDocumentReader rInstruction )
		{
			DTOC_UNIT_BUILD rMessage = new DTOC_UNIT_BUILD(rInstruction.Operand);
			CUnitItemTable rUnitItemTable = null;
			if (!ShareComponent.LookupTable<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable)) { return CDebugRule.ErrorReturn(false); }

			CUnitItem rUnit = null;
			if (!rUnitItemTable.LookupData(rMessage.idxItem, ref rUnit)) { return CDebugRule.ErrorReturn(false); }

			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			// The offsets are computed before SetMoney and are handed unchecked to
			// OnUnitBuildByShop after the unit is in place.
			int gem = rLand.Money.OffsetGem(rMessage.sMoney.uGem);
			int gold = rLand.Money.OffsetGold(rMessage.sMoney.uGold);

			rLand.Money.SetMoney(rMessage.sMoney);

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CUnitStream rUnitStream = new CUnitStream();
			CDebugRule.Assert((rUnitStream != null));

			rUnitStream.idxItem = rMessage.idxItem;
			// The new unit starts in UST_PLACE with bReward set. Its state time is now plus
			// InstallSpan, so a 30-minute span at 10:00 gives 10:30.
			rUnitStream.eStateType = UNIT_STATE_TYPE.UST_PLACE;
			rUnitStream.uLevel = rMessage.nLevel;
			rUnitStream.pt3dLocation = new CPoint3d(rMessage.pt3dLocation);
			rUnitStream.eRotateType = rMessage.eRotateType;
			rUnitStream.dtState = this.Timer.Now.Add(rUnit.InstallSpan);
			rUnitStream.bReward = true;

			CClientUnit rProduct = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientUnit;
			CDebugRule.Assert((rProduct != null));
			if (!rProduct.Load(rUnitStream)) { return CDebugRule.ErrorReturn(false); }

			// Update runs against the timer before the unit enters the inventory. AddUnit then
			// files it as UST_BUILDING, whatever state the stream gave.
			if (!rProduct.Update(this.Timer, false)) { throw new CSimulationException("CEditHandler::OnUnitBuild", 1); }

			if (!rLand.UnitInventory.AddUnit(rProduct, UNIT_STATE_TYPE.UST_BUILDING)) { throw new CSimulationException("CEditHandler::OnUnitBuild", 2); }

			if (!SimulationComponent.OnUnitBuildByShop.Invoke(rProduct, rMessage.nKey, gem, gold)) { throw new CSimulationException("CEditHandler::OnUnitBuild", 3); }

			// Complete is called last, after the shop callback has seen the unit.
			if (!rProduct.Complete()) { throw new CSimulationException("CEditHandler::OnUnitBuild", 4); }

			return true;
		}

		/// <summary>
		/// Removes a unit and credits the gold the server reports for it; the effect passes zero
		/// gem.
		/// </summary>
		public bool OnUnitDemolish( CDocumentReader rInstruction )
		{
			DTOC_UNIT_DEMOLISH rMessage = new DTOC_UNIT_DEMOLISH(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			int gold = rLand.Money.OffsetGold(rMessage.sMoney.uGold);
			CDebugRule.Assert((gold >= 0));

			if (!SimulationComponent.OnLandEffect.Invoke(0, gold)) { throw new CSimulationException("CEditHandler::OnUnitDemolish", 1); }

			rLand.Money.SetMoney(rMessage.sMoney);

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			// The demolish callback is raised before DeleteUnit, while the unit can still be found
			// in the inventory.
			if (!SimulationComponent.OnUnitDemolish.Invoke(rIdentity, gold)) { throw new CSimulationException("CEditHandler::OnUnitDemolish", 2); }

			if (!rLand.UnitInventory.DeleteUnit(rIdentity)) { throw new CSimulationException("CEditHandler::OnUnitDemolish", 3); }

			return true;
		}

		/// <summary>
		/// Overwrites money, then repairs the unit found by identity using the timer and the
		/// message's item index; a missing unit throws step 1.
		/// </summary>
		public bool OnUnitRepair( CDocumentReader rInstruction )
		{
			DTOC_UNIT_REPAIR rMessage = new DTOC_UNIT_REPAIR(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			rLand.Money.SetMoney(rMessage.sMoney);

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CClientUnit rUnit = null;
			if (!rLand.UnitInventory.LookupContent<CClientUnit>(rIdentity, ref rUnit)) { throw new CSimulationException("CEditHandler::OnUnitRepair", 1); }
			if(!rUnit.Repair(this.Timer, rMessage.idxItem)) { throw new CSimulationException("CEditHandler::OnUnitRepair", 2); }
			return true;
		}

		/// <summary>
		/// Upgrades a placed unit, completes it, raises OnUnitUpgrade and then advances the upgrade
		/// mission.
		/// </summary>
		public bool OnUnitUpgrade( CDocumentReader rInstruction )
		{
			DTOC_UNIT_UPGRADE rMessage = new DTOC_UNIT_UPGRADE(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CClientUnit rContent = null;
			if (!rLand.UnitInventory.LookupContent<CClientUnit>(rIdentity, ref rContent)) { throw new CSimulationException("CEditHandler::OnUnitUpgrade", 1); }

			if (!rContent.Upgrade(rMessage.idxItem, rMessage.nLevel)) { throw new CSimulationException("CEditHandler::OnUnitUpgrade", 2); }
			if (!rContent.Complete()) { throw new CSimulationException("CEditHandler::OnUnitUpgrade", 3); }
			if (!SimulationComponent.OnUnitUpgrade.Invoke(rContent)) { throw new CSimulationException("CEditHandler::OnUnitUpgrade", 4); }

			// Role and level are read after Upgrade, so the mission check sees the new level.
			UNIT_ROLE_TYPE eRoleType = rContent.RoleType;
			int uLevel = rContent.Level;

			if (!rLand.MissionInventory.PerformUnitUpgrade(eRoleType, uLevel)) { return CDebugRule.ErrorReturn(false); }

			return true;
		}

		/// <summary>
		/// Overwrites money, then lets the unit inventory recharge the unit with the given state
		/// and countdown before raising OnUnitCharge.
		/// </summary>
		public bool OnUnitCharge( CDocumentReader rInstruction )
		{
			DTOC_UNIT_CHARGE rMessage = new DTOC_UNIT_CHARGE(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			rLand.Money.SetMoney(rMessage.sMoney);

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CClientUnit rContent = null;
			if (!rLand.UnitInventory.LookupContent<CClientUnit>(rIdentity, ref rContent)) { throw new CSimulationException("CEditHandler::OnUnitCharge", 2); }
			if (!rLand.UnitInventory.ChargeUnit(this.Timer, rContent, rMessage.eStateType, rMessage.nCountdown)) { throw new CSimulationException("CEditHandler::OnUnitCharge", 3); }
			if (!SimulationComponent.OnUnitCharge.Invoke(rContent)) { throw new CSimulationException("CEditHandler::OnUnitCharge", 4); }

			return true;
		}

		/// <summary>
		/// Collects a unit's output. It updates land points, money, the unit's state and missions,
		/// and on a level-up it grants new missions.
		/// </summary>
		public bool OnUnitReward( CDocumentReader rInstruction )
		{
			DTOC_UNIT_REWARD rMessage = new DTOC_UNIT_REWARD(rInstruction.Operand);
			LIST_MISSION_DATA[] aMission = rMessage.aMission;
			ushort usShardKey = ClientOption.ShardKey;
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			// When bResult is true, the land grows to nLevel with the new Xp and Ep; otherwise
			// only Xp and Ep are set and the level stays.
			if (rMessage.bResult)
				{ if (!rLand.Grow(this.Timer, rMessage.nLevel, rMessage.sXp, rMessage.sEp)) { throw new CSimulationException("CEditHandler::OnUnitReward", 1); } }
			else
			{
				rLand.Xp.SetPoint(rMessage.sXp);
				rLand.Ep.SetPoint(rMessage.sEp);
			}

			// Offsets are taken before SetMoney, as in the other reward paths, and feed both
			// OnLandEffect and OnUnitReward.
			int gem = rLand.Money.OffsetGem(rMessage.sMoney.uGem);
			CDebugRule.Assert((gem >= 0));
			int gold = rLand.Money.OffsetGold(rMessage.sMoney.uGold);
			CDebugRule.Assert((gold >= 0));

			if (!SimulationComponent.OnLandEffect.Invoke(gem, gold)) { throw new CSimulationException("CEditHandler::OnUnitReward", 2); }

			rLand.Money.SetMoney(rMessage.sMoney);

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CClientUnit rContent = null;
			if (!rLand.UnitInventory.LookupContent<CClientUnit>(rIdentity, ref rContent)) { throw new CSimulationException("CEditHandler::OnUnitReward", 3); }
			if (!rLand.UnitInventory.UpdateUnit(this.Timer, rContent, rMessage.eStateType, rMessage.nCountdown)) { throw new CSimulationException("CEditHandler::OnUnitReward", 4); }
			if (!SimulationComponent.OnUnitReward.Invoke(rContent, rMessage.nXp, gem, gold)) { throw new CSimulationException("CEditHandler::OnUnitReward", 5); }

			// Crop and profit units also send a work link for the unit; other roles skip it.
			switch (rContent.RoleType)
			{
				case UNIT_ROLE_TYPE.URT_CROP: case UNIT_ROLE_TYPE.URT_PROFITS: if (!SimulationComponent.SendWorkLink(rIdentity)) { return CDebugRule.ErrorReturn(false); } break;
			}

			// The unit's group is looked up by its item index so that PerformUnitSetup can count
			// it; a missing group throws step 6.
			uint pkItem = rContent.ItemIndex;
			int uGroup = 0;
			if (!rLand.UnitInventory.LookupGroup(pkItem, ref uGroup)) { throw new CSimulationException("CEditHandler::OnUnitReward", 6); }
			if (!rLand.MissionInventory.PerformUnitSetup(pkItem, uGroup)) { return CDebugRule.ErrorReturn(false); }

			// Missions are granted and OnLandGrow is raised only on a level-up, so the flag passed
			// to the callback is true whenever it is called.
			if (rMessage.bResult)
			{
				if (!this.AcquireMission(rLand, aMission, usShardKey)) { throw new CSimulationException("CEditHandler::OnUnitReward", 7); }
				if (!SimulationComponent.OnLandGrow.Invoke(rMessage.bResult)) { throw new CSimulationException("CEditHandler::OnUnitReward", 8); }
			}

			return true;
		}

		/// <summary>
		/// Moves a placed unit to a new rotation and a copy of the sent location, then raises
		/// OnUnitRelocate.
		/// </summary>
		public bool OnUnitRelocate( CDocumentReader rInstruction )
		{
			DTOC_UNIT_RELOCATE rMessage = new DTOC_UNIT_RELOCATE(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CClientUnit rContent = null;
			if (!rLand.UnitInventory.LookupContent<CClientUnit>(rIdentity, ref rContent)) { throw new CSimulationException("CEditHandler::OnUnitRelocate", 1); }

			rContent.Relocate(rMessage.eRotateType, new CPoint3d(rMessage.pt3dLocation));

			if (!SimulationComponent.OnUnitRelocate.Invoke()) { throw new CSimulationException("CEditHandler::OnUnitRelocate", 2); }

			return true;
		}

		/// <summary>
		/// Takes a unit off the land and returns it to the item inventory as a new item.
		/// </summary>
		public bool OnUnitRecall( CDocumentReader rInstruction )
		{
			DTOC_UNIT_RECALL rMessage = new DTOC_UNIT_RECALL(rInstruction.Operand);
			ushort usShardKey = ClientOption.ShardKey;
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			CSimulationIdentity rUnitIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rUnitIdentity != null));

			// The recall callback runs before DeleteUnit, while the unit is still present.
			if (!SimulationComponent.OnUnitRecall.Invoke(rUnitIdentity)) { throw new CSimulationException("CEditHandler::OnUnitRecall", 1); }

			if (!rLand.UnitInventory.DeleteUnit(rUnitIdentity)) { throw new CSimulationException("CEditHandler::OnUnitRecall", 2); }

			CSimulationIdentity rItemIdentity = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, rMessage.pkItem, usShardKey);
			CDebugRule.Assert((rItemIdentity != null));
			// An item with the same identity already in the inventory throws step 3. This happens
			// after the unit has been deleted.
			if (rLand.ItemInventory.IsExistContent(rItemIdentity)) { throw new CSimulationException("CEditHandler::OnUnitRecall", 3); }

			CItemStream rItemStream = new CItemStream();
			CDebugRule.Assert((rItemStream != null));

			rItemStream.idxItem = rMessage.idxItem;
			rItemStream.eCauseType = rMessage.eCauseType;
			rItemStream.uLevel = rMessage.nLevel;
			rItemStream.nNumber = rMessage.nNumber;
			// Sockets are generated on the stream rather than read from the message.
			rItemStream.GenerateSocket();

			CClientItem rItem = SimulationComponent.ObjectFactory.CreateObject(rItemIdentity) as CClientItem;
			CDebugRule.Assert((rItem != null));
			if (!rItem.Load(rItemStream)) { return CDebugRule.ErrorReturn(false); }

			if (!rLand.ItemInventory.AddContent(rItem)) { throw new CSimulationException("CEditHandler::OnUnitRecall", 4); }

			return true;
		}

		/// <summary>
		/// Places a unit from an item held in the inventory. The item is pulled first, then the
		/// unit is built with the state and countdown the server sends.
		/// </summary>
		public bool OnUnitRebuild( CDocumentReader rInstruction )
		{
			DTOC_UNIT_REBUILD rMessage = new DTOC_UNIT_REBUILD(rInstruction.Operand);
			ushort usShardKey = ClientOption.ShardKey;
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			CSimulationIdentity rItemIdentity = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, rMessage.pkItem, usShardKey);
			CDebugRule.Assert((rItemIdentity != null));

			if (!rLand.ItemInventory.PullItem(rItemIdentity, false)) { throw new CSimulationException("CEditHandler::OnUnitRebuild", 3); }

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			CUnitStream rUnitStream = new CUnitStream();
			CDebugRule.Assert((rUnitStream != null));

			rUnitStream.idxItem = rMessage.idxItem;
			rUnitStream.eStateType = rMessage.eStateType;
			rUnitStream.uLevel = rMessage.nLevel;
			rUnitStream.pt3dLocation = new CPoint3d(rMessage.pt3dLocation);
			rUnitStream.eRotateType = rMessage.eRotateType;
			// At 10:00:00 with nCountdown 60, the state time becomes 10:01:00. bReward is false,
			// unlike a shop build.
			rUnitStream.dtState = this.Timer.Now.AddSeconds(rMessage.nCountdown);
			rUnitStream.bReward = false;

			CClientUnit rContent = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientUnit;
			CDebugRule.Assert((rContent != null));
			if (!rContent.Load(rUnitStream)) { return CDebugRule.ErrorReturn(false); }

			if (!rContent.Update(this.Timer, false)) { throw new CSimulationException("CEditHandler::OnUnitRebuild", 1); }
			// The unit is filed under its own state after Update, whereas OnUnitBuild always uses
			// UST_BUILDING.
			if (!rLand.UnitInventory.AddUnit(rContent, rContent.StateType)) { throw new CSimulationException("CEditHandler::OnUnitRebuild", 2); }

			if (!SimulationComponent.OnUnitBuildByEdit.Invoke(rContent, rMessage.nKey)) { throw new CSimulationException("CEditHandler::OnUnitRebuild", 4); }

			// As in OnUnitReward, crop and profit units send a work link; other roles skip it.
			switch (rContent.RoleType)
			{
				case UNIT_ROLE_TYPE.URT_CROP: case UNIT_ROLE_TYPE.URT_PROFITS: if (!SimulationComponent.SendWorkLink(rIdentity)) { return CDebugRule.ErrorReturn(false); } break;
			}

			return true;
		}

		/// <summary>
		/// Overwrites money, then shortens the unit's timer through AccelerateUnit using the server
		/// countdown before raising OnUnitAccelerate.
		/// </summary>
		public bool OnUnitAccelerate( CDocumentReader rInstruction )
		{
			DTOC_UNIT_ACCELERATE rMessage = new DTOC_UNIT_ACCELERATE(rInstruction.Operand);
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert((rLand != null));

			rLand.Money.SetMoney(rMessage.sMoney);

			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.SOT_UNIT, rMessage.pkUnit);
			CDebugRule.Assert((rIdentity != null));

			if (!rLand.UnitInventory.AccelerateUnit(rIdentity, rMessage.nCountdown)) { throw new CSimulationException("CEditHandler::OnUnitAccelerate", 1); }
			if (!SimulationComponent.OnUnitAccelerate.Invoke(rIdentity)) { throw new CSimulationException("CEditHandler::OnUnitAccelerate", 2); }

			return true;
		}
		#endregion
	}
}
