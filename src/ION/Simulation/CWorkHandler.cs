namespace ION.Simulation {
	using ION.Engine;
	using ION.Rule;
	using ION.Share;
	using System.Collections.Generic;
	using CSimulationManager = ION.Simulation.CClientObjectFactory;

	public class CWorkHandler : CDomainHandler {
		#region Operation
		/// <summary>
		/// Applies the server's charge for a production job, consumes the paid items, then asks the
		/// server to start the job. The job itself is created only when the produce reply arrives.
		/// </summary>
		public bool	OnWorkCost(CDocumentReader rInstruction) {
			// The reply carries absolute values for points, money and item counts, not deltas, so
			// every field here overwrites local state.
			DTOC_WORK_COST	dData = new DTOC_WORK_COST(rInstruction.Operand);
			CLAND_MONEY		sMoney = dData.sMoney;
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			uint			pkUnit = dData.pkUnit;
			byte 			idxWork = dData.idxWork;
			CSimulationIdentity	kIdentity = null;
			ushort			usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand		kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Ep.Current = dData.nEp;
			kLand.Money.SetMoney(sMoney);
			// >> Paying
			CClientItem		kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				// Every paid item must already be held locally. A missing one means client and
				// server disagree, so the handler throws instead of skipping it.
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkCost", 1);
				}
				// The number is the count left after paying. A count of zero or less means the
				// stack was used up and leaves the inventory.
				kItem.Number	= aItem[i].nNumber;
				if(0 >= kItem.Number) {
					if(false == kLand.ItemInventory.DeleteContent(kIdentity)) {
						throw new CSimulationException("CWorkHandler::OnWorkCost", 2);
					}
				}
			}
			// << Processing
			kIdentity = new CSimulationIdentity(SOB_TYPE.UNIT, pkUnit);
			CDebugRule.Assert(null != kIdentity);
			if(false == SimulationComponent.OnWorkCost(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkCost", 3);
			}
			// The produce request goes out only after the cost is applied locally. A failed send
			// returns false but keeps the payment already applied.
			if(false == SimulationComponent.SendWorkProduce(kIdentity, idxWork)) {
				return CDebugRule.ErrorReturn(false);
			}
			return true;
		}
		/// <summary>
		/// Creates the production job the server accepted and registers it in the land's work
		/// inventory.
		/// </summary>
		public bool	OnWorkProduce(CDocumentReader rInstruction) {
			DTOC_WORK_PRODUCE	dData = new DTOC_WORK_PRODUCE(rInstruction.Operand);
			byte			idxWork = dData.idxWork;
			uint			pkWork = dData.pkWork;
			uint			pkUnit = dData.pkUnit;
			CSimulationManager	rManager = SimulationComponent.ObjectFactory;
			CSimulationIdentity	kIdentity = null;
			ushort			usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand		kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			CWorkDataTable	kWorkTable = null;
			// The end time comes from the local work table, so the idxWork the server sends must
			// exist in this client's table.
			if(false == ShareComponent.LookupTable<CWorkDataTable>(TABLE_TYPE.WORK_DATA, ref kWorkTable)) {
				return CDebugRule.ErrorReturn(false);
			}
			CWorkData		wdWork = null;
			if(false == kWorkTable.LookupData(idxWork, ref wdWork)) {
				return CDebugRule.ErrorReturn(false);
			}
			// << Create
			kIdentity = new CSimulationIdentity(SOB_TYPE.WORK, pkWork);
			CDebugRule.Assert(null != kIdentity);
			CWorkStream		kStream = new CWorkStream();
			CDebugRule.Assert(null != kStream);
			kStream.idxWork			= idxWork;
			kStream.kUnitIdentity	= new CSimulationIdentity(SOB_TYPE.UNIT, pkUnit);
			// A production job has no avatar of its own, so the avatar identity uses key 0 with
			// the shard key. Compare OnWorkTrain, which uses the real avatar.
			kStream.kAvatarIdentity	= new CSimulationIdentity(SOB_TYPE.AVATAR, 0, usShardKey);
			// The target time is computed locally from the current timer plus the table's
			// investment span. For example, a 30-minute span started at 12:00 targets 12:30.
			kStream.dtTarget		= Timer.Now.Add(wdWork.InvestmentSpan);
			CClientWork		kWork = rManager.CreateObject(kIdentity) as CClientWork;
			CDebugRule.Assert(null != kWork);
			if(false == kWork.Load(kStream)) {
				return CDebugRule.ErrorReturn(false);
			}
			// The job is updated once against the timer before it enters the inventory, so its
			// remaining time is current when first shown.
			if(false == kWork.Update(Timer)) {
				throw new CSimulationException("CWorkHandler::OnWorkProduce", 1);
			}
			if(false == kLand.WorkInventory.RequestWork(kWork)) {
				throw new CSimulationException("CWorkHandler::OnWorkProduce", 2);
			}
			if(false == SimulationComponent.OnWorkProduce(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkProduce", 3);
			}
			return true;
		}
		/// <summary>
		/// Applies a harvest. It grants items, applies growth or points, applies money, removes the
		/// job, restarts repeating jobs and grants missions on level-up.
		/// </summary>
		public bool	OnWorkHarvest(CDocumentReader rInstruction) {
			DTOC_WORK_HARVEST	dData = new DTOC_WORK_HARVEST(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			uint				nXp = dData.nXp;
			uint				pkWork = dData.pkWork;
			byte				nLevel = dData.nLevel;
			CSPOINT				sXp = dData.sXp;
			CSPOINT				sEp = dData.sEp;
			LIST_ITEM_DATA[]	aItem = dData.aItem;
			LIST_MISSION_DATA[]	aMission = dData.aMission;
			bool				bResult = dData.bResult;
			CSimulationManager	rManager = SimulationComponent.ObjectFactory;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kIdentity = new CSimulationIdentity(SOB_TYPE.WORK, pkWork);
			CDebugRule.Assert(null != kIdentity);
			CClientWork			kWork = null;
			// A harvest for a job no longer held locally is skipped rather than treated as fatal,
			// so a repeated or late reply does no harm.
			if(false == kLand.WorkInventory.LookupContent<CClientWork>(kIdentity, out kWork)) {
				return SkipError();
			}
			// << Item
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				CSimulationIdentity	kItemIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kItemIdentity);
				// TutoiralMission
				if(false == kLand.MissionInventory.PerformItemGain(aItem[i].idxItem, aItem[i].nLevel, aItem[i].nNumber)) {
					return CDebugRule.ErrorReturn(false);
				}
				// An existing stack only takes the new count. Only material and utility items may
				// stack, and any other kind already held fails the reply.
				if(true == kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, out kItem)) {
					switch(kItem.SortType) {
					case ITEM_SORT_TYPE.IST_MATERIAL: case ITEM_SORT_TYPE.IST_UTILITY:
						kItem.Number	= aItem[i].nNumber;
						break;
					default:
						return CDebugRule.ErrorReturn(kItem.SortType.ToString(), false);
					}
					SimulationComponent.OnTutorialItemGain(kItem);
				}
				else {
					CItemStream		kStream	= new CItemStream();
					CDebugRule.Assert(null != kStream);
					kStream.idxItem		= aItem[i].idxItem;
					kStream.eCauseType	= aItem[i].eCauseType;
					kStream.uLevel		= aItem[i].nLevel;
					// << Enchant
					kStream.ltSocket	= new List<uint>(aItem[i].aSocket);
					kStream.nNumber		= aItem[i].nNumber;
					kItem				= rManager.CreateObject(kItemIdentity) as CClientItem;
					CDebugRule.Assert(null != kItem);
					if(false == kItem.Load(kStream)) {
						return CDebugRule.ErrorReturn(false);
					}
					if(false == kLand.ItemInventory.AddContent(kItem)) {
						throw new CSimulationException("CWorkHandler::OnWorkHarvest", 2);
					}
					SimulationComponent.OnTutorialItemGain(kItem);
				}
			}
			// Level, Xp, Ep
			if(true == bResult) {
				if(false == kLand.Grow(Timer, nLevel, sXp, sEp)) {
					throw new CSimulationException("CWorkHandler::OnWorkHarvest", 3);
				}
			}
			else {
				kLand.Xp.SetPoint(sXp);
				kLand.Ep.SetPoint(sEp);
			}
			// Money
			int					nGold = kLand.Money.OffsetGold(sMoney.uGold);
			// A harvest is expected only to add money, so a negative offset is flagged in debug
			// builds.
			CDebugRule.Assert(0 <= nGold);
			int					nGem = kLand.Money.OffsetGem(sMoney.uGem);
			CDebugRule.Assert(0 <= nGem);
			// The view shows the gain effect from the offsets before the new totals are written.
			if(false == SimulationComponent.OnLandEffect(nGem, nGold)) {
				throw new CSimulationException("CWorkHandler::OnWorkHarvest", 4);
			}
			kLand.Money.SetMoney(sMoney);
			// Finish
			if(false == SimulationComponent.OnWorkHarvest(kIdentity, nXp, nGold, nGem)) {
				throw new CSimulationException("CWorkHandler::OnWorkHarvest", 6);
			}
			// The sort type is read before ReceiveWork takes the job out of the inventory. The
			// later switch and mission step rely on this saved value.
			WORK_SORT_TYPE		eSortType = kWork.SortType;
			if(false == kLand.WorkInventory.ReceiveWork(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkHarvest", 7);
			}
			// << Recycle
			switch(eSortType) {
			case WORK_SORT_TYPE.WST_CROP: case WORK_SORT_TYPE.WST_PROFITS:
				// kWork is still referenced here after ReceiveWork, so it must still hold its unit
				// identity.
				CSimulationIdentity	kUnitIdentity = kWork.UnitIdentity;
				if(false == SimulationComponent.SendWorkRecycle(kIdentity, kUnitIdentity)) {
					return CDebugRule.ErrorReturn(false);
				}
				break;
			case WORK_SORT_TYPE.WST_FARMING:
				// Do Nothing
				break;
			}
			// Perform Mission
			if(false == kLand.MissionInventory.PerformWorkHarvest(eSortType)) {
				return CDebugRule.ErrorReturn(false);
			}
			// << Mission
			if(true == bResult) {
				if(false == AcquireMission(kLand, aMission, usShardKey)) {
					throw new CSimulationException("CWorkHandler::OnWorkHarvest", 8);
				}
				if(false == SimulationComponent.OnLandGrow(bResult)) {
					throw new CSimulationException("CWorkHandler::OnWorkHarvest", 9);
				}
			}
			return true;
		}
		/// <summary>
		/// Applies the charge for training an avatar on a unit, then asks the server to start the
		/// training job.
		/// </summary>
		public bool	OnWorkJoin(CDocumentReader rInstruction) {
			DTOC_WORK_JOIN		dData = new DTOC_WORK_JOIN(rInstruction.Operand);
			byte				idxWork = dData.idxWork;
			uint				pkUnit = dData.pkUnit;
			uint				pkAvatar = dData.pkAvatar;
			CLAND_MONEY			sMoney = dData.sMoney;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand		kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			// Ep and money are set before the view callback, so the view reads the charged values.
			kLand.Ep.Current = dData.nEp;
			kLand.Money.SetMoney(sMoney);
			// << Processing
			if(false == SimulationComponent.OnWorkJoin()) {
				throw new CSimulationException("CWorkHandler::OnWorkJoin");
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.UNIT, pkUnit);
			CDebugRule.Assert(null != kIdentity);
			CSimulationIdentity	kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, usShardKey);
			CDebugRule.Assert(null != kAvatarIdentity);
			if(false == SimulationComponent.SendWorkTrain(kIdentity, kAvatarIdentity, idxWork)) {
				return CDebugRule.ErrorReturn(false);
			}
			return true;
		}
		/// <summary>
		/// Creates the training job for an avatar, the same way OnWorkProduce does, and then marks
		/// the avatar as busy with that kind of work.
		/// </summary>
		public bool	OnWorkTrain(CDocumentReader rInstruction) {
			DTOC_WORK_TRAIN		dData = new DTOC_WORK_TRAIN(rInstruction.Operand);
			byte				idxWork = dData.idxWork;
			uint				pkWork = dData.pkWork;
			uint				pkUnit = dData.pkUnit;
			uint				pkAvatar = dData.pkAvatar;
			CSimulationManager	rManager = SimulationComponent.ObjectFactory;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			CSimulationIdentity	kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, usShardKey);
			CDebugRule.Assert(null != kAvatarIdentity);
			CWorkDataTable		kWorkTable = null;
			if(false == ShareComponent.LookupTable<CWorkDataTable>(TABLE_TYPE.WORK_DATA, ref kWorkTable)) {
				return CDebugRule.ErrorReturn(false);
			}
			CWorkData			wdWork = null;
			if(false == kWorkTable.LookupData(idxWork, ref wdWork)) {
				return CDebugRule.ErrorReturn(false);
			}
			// << Create
			kIdentity = new CSimulationIdentity(SOB_TYPE.WORK, pkWork);
			CDebugRule.Assert(null != kIdentity);
			CWorkStream			kStream = new CWorkStream();
			CDebugRule.Assert(null != kStream);
			kStream.idxWork			= idxWork;
			kStream.kUnitIdentity	= new CSimulationIdentity(SOB_TYPE.UNIT, pkUnit);
			kStream.kAvatarIdentity	= new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, usShardKey);
			kStream.dtTarget		= Timer.Now.Add(wdWork.InvestmentSpan);
			CClientWork			kWork = rManager.CreateObject(kIdentity) as CClientWork;
			CDebugRule.Assert(null != kWork);
			if(false == kWork.Load(kStream)) {
				return CDebugRule.ErrorReturn(false);
			}
			if(false == kWork.Update(Timer)) {
				throw new CSimulationException("CWorkHandler::OnWorkTrain", 1);
			}
			// Unlike production, a failed registration here returns false and does not throw.
			if(false == kLand.WorkInventory.RequestWork(kWork)) {
				return CDebugRule.ErrorReturn(false);
			}
			// << Processing
			if(false == SimulationComponent.OnWorkTrain(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkTrain", 2);
			}
			CClientAvatar		kAvatar = null;
			if(false == kLand.AvatarInventory.LookupContent<CClientAvatar>(
				kAvatarIdentity, out kAvatar)) {
				throw new CSimulationException("CWorkHandler::OnWorkTrain", 3);
			}
			// The avatar's state is keyed by the table's sort type for this work, not by anything
			// carried in the reply.
			WORK_SORT_TYPE		eSortType = wdWork.SortType;
			if(false == kAvatar.State(eSortType, true)) {
				throw new CSimulationException("CWorkHandler::OnWorkTrain", 4);
			}
			return true;
		}
		/// <summary>
		/// Ends a training job. It applies missions, skill levels, avatar level, xp and points, and
		/// then frees the job.
		/// </summary>
		public bool	OnWorkWithdraw(CDocumentReader rInstruction) {
			DTOC_WORK_WITHDRAW	dData = new DTOC_WORK_WITHDRAW(rInstruction.Operand);
			uint				pkAvatar = dData.pkAvatar;
			ushort				nLevel = dData.nLevel;
			CSPOINT				sXp = dData.sXp;
			LIST_SKILL_DATA[]	aSkill = dData.aSkill;
			CSPOINT				sEp = dData.sEp;
			CSPOINT				sHp = dData.sHp;
			CSPOINT				sMp = dData.sMp;
			LIST_MISSION_DATA[]	aMission = dData.aMission;
			uint				pkWork = dData.pkWork;
			bool				bResult = dData.bResult;
			CSimulationManager	rManager = SimulationComponent.ObjectFactory;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			// Land ep is written before the avatar lookup, so it stays applied even if the lookup
			// throws.
			kLand.Ep.SetPoint(sEp);
			CSimulationIdentity	kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, usShardKey);
			CDebugRule.Assert(null != kAvatarIdentity);
			CClientAvatar		kAvatar = null;
			if(false == kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, out kAvatar)) {
				throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 1);
			}
			// << Mission
			if(true == bResult) {
				for(int i = 0; i < aMission.Length; ++i) {
					kIdentity = new CSimulationIdentity(SOB_TYPE.MISSION, aMission[i].pkMission);
					CDebugRule.Assert(null != kIdentity);
					CMissionStream	kStream = new CMissionStream();
					CDebugRule.Assert(null != kStream);
					kStream.idxMission		= aMission[i].idxMission;
					kStream.kAvatarIdentity	= new CSimulationIdentity(SOB_TYPE.AVATAR, aMission[i].pkAvatar, usShardKey);
					CClientMission	kMission= rManager.CreateObject(kIdentity) as CClientMission;
					CDebugRule.Assert(null != kMission);
					if(false == kMission.Load(kStream)) {
						return CDebugRule.ErrorReturn(false);
					}
					if(false == kLand.MissionInventory.AddContent(kMission)) {
						throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 2);
					}
					if(false == SimulationComponent.OnMissionAdd(kMission)) {
						throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 3);
					}
					LIST_GOAL_DATA[]	aGoal = aMission[i].aGoal;
					for(int j = 0; j < aGoal.Length; ++j) {
						// Goals are keyed by their goal index, not by a server key.
						kIdentity = new CSimulationIdentity(SOB_TYPE.GOAL, aGoal[j].idxGoal);
						CDebugRule.Assert(null != kIdentity);
						CGoalStream	kGoalStream = new CGoalStream();
						CDebugRule.Assert(null != kGoalStream);
						kGoalStream.nStep		= aGoal[j].nStep;
						kGoalStream.bComplete	= aGoal[j].bComplete;
						CClientGoal	kGoal = rManager.CreateObject(kIdentity) as CClientGoal;
						CDebugRule.Assert(null != kGoal);
						if(false == kGoal.Load(kGoalStream)) {
							return CDebugRule.ErrorReturn(false);
						}
						if(false == kMission.GoalInventory.AddContent(kGoal)) {
							throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 4);
						}
					}
				}
			}
			// << Processing
			for(int i = 0; i < aSkill.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.SKILL, aSkill[i].pkSkill);
				CDebugRule.Assert(null != kIdentity);
				CClientSkill	kSkill = null;
				if(false == kAvatar.SkillInventory.LookupContent<CClientSkill>(
					kIdentity, out kSkill)) {
					throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 5);
				}
				// The server's skill key and skill index must agree with the local skill. A
				// mismatch throws rather than updating the wrong skill.
				if(kSkill.SkillIndex != aSkill[i].idxSkill) {
					throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 6);
				}
				kSkill.Level = aSkill[i].nLevel;
				if(false == kLand.MissionInventory.PerformSkillGrow(kAvatarIdentity, kSkill.SkillIndex, kSkill.Level)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			kAvatar.Level = nLevel;
			kAvatar.Xp.SetPoint(sXp);
			// The avatar is put back to its idle state after training, before its points are
			// applied.
			if(false == kAvatar.State(true)) {
				throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 7);
			}
			// << Point
			if(true == bResult) {
				if(false == FillAvatar(kAvatar, sHp, sMp)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			else {
				if(false == BoundAvatar(kAvatar, sHp.uCurrent, sMp.uCurrent)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			// << Finish
			CSimulationIdentity kWorkIdentity = new CSimulationIdentity(SOB_TYPE.WORK, pkWork);
			CDebugRule.Assert(null != kWorkIdentity);
			// The view is told before the job leaves the inventory, so it can still find the job
			// by its identity.
			if(false == SimulationComponent.OnWorkWithdraw(kWorkIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 8);
			}
			if(false == kLand.WorkInventory.ReceiveWork(kWorkIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 9);
			}
			if(true == bResult) {
				if(false == SimulationComponent.OnAvatarGrow(kAvatar, bResult)) {
					throw new CSimulationException("CWorkHandler::OnWorkWithdraw", 10);
				}
				if(false == kLand.MissionInventory.PerformAvatarGrow(kAvatarIdentity, kAvatar.KindIndex, kAvatar.Level)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			return true;
		}
		/// <summary>
		/// Applies an enchant. It consumes materials, then re-levels and re-sockets an equipment
		/// item that may be in the land inventory or equipped on an avatar.
		/// </summary>
		public bool OnWorkEnchant(CDocumentReader rInstruction) {
			DTOC_WORK_ENCHANT	dData = new DTOC_WORK_ENCHANT(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			uint				pkItem = dData.pkItem;
			ushort				nLevel = dData.nLevel;
			List<uint>			ltSocket = new List<uint>(dData.aSocket);
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkEnchant", 1);
				}
				kItem.Number	= aItem[i].nNumber;
				// A material count of zero or less removes the stack, as in OnWorkCost.
				if(0 >= kItem.Number) {
					if(false == kLand.ItemInventory.DeleteContent(kIdentity)) {
						throw new CSimulationException("CWorkHandler::OnWorkEnchant", 2);
					}
				}
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			kItem = null;
			CClientAvatar	kAvatar = null;
			// The target is looked up in the land inventory first, then in each avatar's equipment
			// slots. A non-null kAvatar afterwards means the item is equipped.
			if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
				foreach(CClientAvatar ca in kLand.AvatarInventory.IterateContent()) {
					if(true == ca.SlotInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
						kAvatar = ca;
						break;
					}
				}
			}
			if(null == kItem) {
				throw new CSimulationException("CWorkHandler::OnWorkEnchant", 3);
			}
			// Only equipment can be enchanted. Any other sort fails the reply after the materials
			// are already consumed.
			switch(kItem.SortType) {
			case ITEM_SORT_TYPE.IST_EQUIPMENT:
				break;
			default:
				throw new CSimulationException("CWorkHandler::OnWorkEnchant", 4);
			}
			// The bundle is built before Enchant, so it keeps the old index, level and count. The
			// view compares it with the changed item.
			CItemBundle	itBundle = new CItemBundle(kItem.ItemIndex, kItem.Level, kItem.Number);
			kItem.Enchant(nLevel, ltSocket);
			if(null != kAvatar) {
				if(false == SimulationComponent.OnEquipItemEnchant(kAvatar, kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkEnchant", 5);
				}
				// Enchant missions count only for equipped items, by the avatar and the slot type.
				if(false == kLand.MissionInventory.PerformItemEnchant(kAvatar.Self, kItem.SlotType)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			// << Finish
			if(false == SimulationComponent.OnWorkEnchant(itBundle, kItem)) {
				throw new CSimulationException("CWorkHandler::OnWorkEnchant", 5);
			}
			return true;
		}
		/// <summary>
		/// Follows the OnWorkEnchant flow, but the view is told before the equip update and no
		/// mission progress is reported.
		/// </summary>
		public bool OnWorkIntensify(CDocumentReader rInstruction) {
			DTOC_WORK_INTENSIFY	dData = new DTOC_WORK_INTENSIFY(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			uint				pkItem = dData.pkItem;
			ushort				nLevel = dData.nLevel;
			List<uint>			ltSocket = new List<uint>(dData.aSocket);
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkIntensify", 1);
				}
				kItem.Number	= aItem[i].nNumber;
				if(0 >= kItem.Number) {
					if(false == kLand.ItemInventory.DeleteContent(kIdentity)) {
						throw new CSimulationException("CWorkHandler::OnWorkIntensify", 2);
					}
				}
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			kItem = null;
			CClientAvatar	kAvatar = null;
			if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
				foreach(CClientAvatar ca in kLand.AvatarInventory.IterateContent()) {
					if(true == ca.SlotInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
						kAvatar = ca;
						break;
					}
				}
			}
			if(null == kItem) {
				throw new CSimulationException("CWorkHandler::OnWorkIntensify", 3);
			}
			switch(kItem.SortType) {
			case ITEM_SORT_TYPE.IST_EQUIPMENT:
				break;
			default:
				throw new CSimulationException("CWorkHandler::OnWorkIntensify", 4);
			}
			CItemBundle	itBundle = new CItemBundle(kItem.ItemIndex, kItem.Level, kItem.Number);
			kItem.Enchant(nLevel, ltSocket);
			if(false == SimulationComponent.OnWorkEnchant(itBundle, kItem)) {
				throw new CSimulationException("CWorkHandler::OnWorkIntensify", 4);
			}
			if(null != kAvatar) {
				if(false == SimulationComponent.OnEquipItemEnchant(kAvatar, kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkIntensify", 5);
				}
			}
			return true;
		}
		/// <summary>
		/// A reinforce consumes no item materials. Only money and the target item change.
		/// </summary>
		public bool	OnWorkReinforce(CDocumentReader rInstruction) {
			DTOC_WORK_REINFORCE	dData = new DTOC_WORK_REINFORCE(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			uint				pkItem = dData.pkItem;
			ushort				nLevel = dData.nLevel;
			List<uint>			ltSocket = new List<uint>(dData.aSocket);
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			CClientItem			kItem = null;
			CClientAvatar		kAvatar = null;
			if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
				foreach(CClientAvatar ca in kLand.AvatarInventory.IterateContent()) {
					if(true == ca.SlotInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
						kAvatar = ca;
						break;
					}
				}
			}
			if(null == kItem) {
				throw new CSimulationException("CWorkHandler::OnWorkReinforce", 1);
			}
			switch(kItem.SortType) {
			case ITEM_SORT_TYPE.IST_EQUIPMENT:
				break;
			default:
				throw new CSimulationException("CWorkHandler::OnWorkReinforce", 2);
			}
			CItemBundle	itBundle = new CItemBundle(kItem.ItemIndex, kItem.Level, kItem.Number);
			kItem.Enchant(nLevel, ltSocket);
			if(false == SimulationComponent.OnWorkEnchant(itBundle, kItem)) {
				throw new CSimulationException("CWorkHandler::OnWorkIntensify", 3);
			}
			return true;
		}
		/// <summary>
		/// Rewrites an item's sockets after consuming single-count items.
		/// </summary>
		public bool OnWorkForge(CDocumentReader rInstruction) {
			DTOC_WORK_FORGE		dData = new DTOC_WORK_FORGE(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			uint				pkItem = dData.pkItem;
			List<uint>			ltSocket = new List<uint>(dData.aSocket);
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			kIdentity = null;
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkForge", 1);
				}
				// Each consumed item must have a count of exactly 1. PullItem then takes that one
				// item out of the inventory.
				if(1 != aItem[i].nNumber) {
					throw new CSimulationException("CWorkHandler::OnWorkForge", 2);
				}
				if(false == kLand.ItemInventory.PullItem(kIdentity)) {
					throw new CSimulationException("CWorkHandler::OnWorkForge", 3);
				}
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			CClientAvatar	kAvatar = null;
			if(false == FindItem(kIdentity, ref kItem, ref kAvatar)) {
				throw new CSimulationException("CWorkHandler::OnWorkForge", 4);
			}
			// An item that already has more than 5 sockets fails before its socket list is
			// replaced.
			if(5 < kItem.SocketList.Count) {
				throw new CSimulationException("CWorkHandler::OnWorkForge", 5);
			}
			// The socket list is replaced with the reply's list, not merged with it.
			kItem.SocketList.Clear();
			kItem.SocketList.AddRange(ltSocket);
			// An equipped item changes the wearer's stats, so the avatar is re-worn to refresh
			// them.
			if(null != kAvatar) {
				if(false == WearAvatar(kAvatar)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			// << Finish
			if(false == SimulationComponent.OnWorkForge(kItem)) {
				throw new CSimulationException("CWorkHandler::OnWorkForge", 6);
			}
			return true;
		}
		/// <summary>
		/// Consumes single-count items and adds the gift item the server created.
		/// </summary>
		public bool OnWorkGift(CDocumentReader rInstruction) {
			DTOC_WORK_GIFT		dData = new DTOC_WORK_GIFT(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			CLAND_FORM			sGift = dData.sGift;
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			CSimulationManager	rManager = SimulationComponent.ObjectFactory;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			kIdentity = null;
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkGift", 1);
				}
				if(1 != aItem[i].nNumber) {
					throw new CSimulationException("CWorkHandler::OnWorkGift", 2);
				}
				if(false == kLand.ItemInventory.PullItem(kIdentity)) {
					throw new CSimulationException("CWorkHandler::OnWorkGift", 3);
				}
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, sGift.pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			CItemStream kStream = new CItemStream();
			CDebugRule.Assert(null != kStream);
			kStream.idxItem			= sGift.idxItem;
			kStream.eCauseType		= sGift.eCauseType;
			kStream.uLevel			= sGift.nLevel;
			kStream.ltSocket		= new List<uint>(sGift.aSocket);
			kStream.nNumber			= sGift.nNumber;
			kItem = rManager.CreateObject(kIdentity) as CClientItem;
			CDebugRule.Assert(null != kItem);
			if(false == kItem.Load(kStream)) {
				return CDebugRule.ErrorReturn(false);
			}
			if(false == kLand.ItemInventory.AddContent(kItem)) {
				return CDebugRule.ErrorReturn(false);
			}
			// << Finish
			if(false == SimulationComponent.OnWorkGift(kItem)) {
				throw new CSimulationException("CWorkHandler::OnWorkGift", 5);
			}
			return true;
		}
		/// <summary>
		/// Consumes single-count items and adds the extracted item. Mission progress is reported
		/// land-wide and then once per avatar.
		/// </summary>
		public bool OnWorkExtract(CDocumentReader rInstruction) {
			DTOC_WORK_EXTRACT	dData = new DTOC_WORK_EXTRACT(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			CLAND_FORM			sExtract = dData.sExtract;
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			CSimulationManager	rManager = SimulationComponent.ObjectFactory;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			// The gem check must come before SetMoney, while stored gems still hold the old
			// amount. It tells the view whether the extract changed gems.
			bool				bGemOffset = 0 < kLand.Money.OffsetGem(sMoney.uGem);
			kLand.Money.SetMoney(sMoney);
			kIdentity = null;
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkExtract", 1);
				}
				if(1 != aItem[i].nNumber) {
					throw new CSimulationException("CWorkHandler::OnWorkExtract", 2);
				}
				if(false == kLand.ItemInventory.PullItem(kIdentity)) {
					throw new CSimulationException("CWorkHandler::OnWorkExtract", 3);
				}
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, sExtract.pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			CItemStream kStream = new CItemStream();
			CDebugRule.Assert(null != kStream);
			kStream.idxItem			= sExtract.idxItem;
			kStream.eCauseType		= sExtract.eCauseType;
			kStream.uLevel			= sExtract.nLevel;
			kStream.ltSocket		= new List<uint>(sExtract.aSocket);
			kStream.nNumber			= sExtract.nNumber;
			kItem = rManager.CreateObject(kIdentity) as CClientItem;
			CDebugRule.Assert(null != kItem);
			if(false == kItem.Load(kStream)) {
				return CDebugRule.ErrorReturn(false);
			}
			if(false == kLand.ItemInventory.AddContent(kItem)) {
				return CDebugRule.ErrorReturn(false);
			}
			// << Finish
			if(false == SimulationComponent.OnWorkExtract(kItem, bGemOffset)) {
				throw new CSimulationException("CWorkHandler::OnWorkExtract", 4);
			}
			// The slot type is read from the new item, not from the consumed items.
			EQUIP_TYPE				eSlotType = kItem.SlotType;
			if(false == kLand.MissionInventory.PerformWorkExtract(eSlotType)) {
				return CDebugRule.ErrorReturn(false);
			}
			foreach(CClientAvatar ca in kLand.AvatarInventory.IterateContent()) {
				if(false == kLand.MissionInventory.PerformWorkExtract(ca.Self, eSlotType)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			return true;
		}
		/// <summary>
		/// Consumes single-count items and changes the target item's index. Level and count must
		/// already match the reply.
		/// </summary>
		public bool OnWorkUpgrade(CDocumentReader rInstruction) {
			DTOC_WORK_UPGRADE	dData = new DTOC_WORK_UPGRADE(rInstruction.Operand);
			CLAND_MONEY			sMoney = dData.sMoney;
			CLAND_FORM			sUpgrade = dData.sUpgrade;
			LIST_ITEM_FORM[]	aItem = dData.aItem;
			CSimulationIdentity	kIdentity = null;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Check
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			kIdentity = null;
			CClientItem			kItem = null;
			for(int i = 0; i < aItem.Length; ++i) {
				kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, usShardKey);
				CDebugRule.Assert(null != kIdentity);
				if(false == kLand.ItemInventory.LookupContent<CClientItem>(kIdentity, out kItem)) {
					throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 1);
				}
				if(1 != aItem[i].nNumber) {
					throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 2);
				}
				if(false == kLand.ItemInventory.PullItem(kIdentity)) {
					throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 3);
				}
			}
			kIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, sUpgrade.pkItem, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			CClientAvatar		kAvatar = null;
			if(false == FindItem(kIdentity, ref kItem, ref kAvatar)) {
				throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 4);
			}
			// An upgrade keeps level and count, so a mismatch means local state diverged and the
			// handler throws.
			if(kItem.Level != sUpgrade.nLevel) {
				throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 6);
			}
			if(kItem.Number != sUpgrade.nNumber) {
				throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 7);
			}
			kItem.Upgrade(sUpgrade.idxItem);
			if(null != kAvatar) {
				if(false == WearAvatar(kAvatar)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			// << Finish
			if(false == SimulationComponent.OnWorkUpgrade(kItem)) {
				throw new CSimulationException("CWorkHandler::OnWorkUpgrade", 8);
			}
			EQUIP_TYPE	eSlotType = kItem.SlotType;
			if(false == kLand.MissionInventory.PerformWorkUpgrade(eSlotType)) {
				return CDebugRule.ErrorReturn(false);
			}
			// An equipped upgraded item is re-equipped in the view after the mission step.
			if(null != kAvatar) {
				SimulationComponent.OnItemReEquip(kAvatar, kItem);
			}
			foreach(CClientAvatar ca in kLand.AvatarInventory.IterateContent()) {
				if(false == kLand.MissionInventory.PerformWorkUpgrade(ca.Self, eSlotType)) {
					return CDebugRule.ErrorReturn(false);
				}
			}
			return true;
		}
		/// <summary>
		/// Passes the area index, the secret flag and the server address to the view. No land state
		/// changes here.
		/// </summary>
		public bool OnWorkNavigate(CDocumentReader rInstruction) {
			DTOC_WORK_NAVIGATE	dData = new DTOC_WORK_NAVIGATE(rInstruction.Operand);
			byte				idxArea = dData.idxArea;
			bool				bSecret = dData.bSecret;
			uint				pkAvatar = dData.pkAvatar;
			LIST_ADDRESS_DATA	sAddressData = dData.sAddressData;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Process
			CSimulationIdentity	kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, usShardKey);
			CDebugRule.Assert(null != kAvatarIdentity);
			if(false == SimulationComponent.OnWorkNavigate(kAvatarIdentity, idxArea, bSecret, sAddressData.strHost, sAddressData.nPort)) {
				throw new CSimulationException("CWorkHandler::OnWorkNavigate");
			}
			return true;
		}
		/// <summary>
		/// Applies the revival charge, then shortens the avatar's countdown to the value the server
		/// sent.
		/// </summary>
		public bool OnWorkRevival(CDocumentReader rInstruction) {
			DTOC_WORK_REVIVAL	dData = new DTOC_WORK_REVIVAL(rInstruction.Operand);
			uint				pkAvatar = dData.pkAvatar;
			uint				nCountdown = dData.nCountdown;
			ushort				usShardKey = ClientOption.ShardKey;
			// << Process
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Ep.Current = dData.nEp;
			kLand.Money.SetMoney(dData.sMoney);
			CSimulationIdentity	kIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, usShardKey);
			CDebugRule.Assert(null != kIdentity);
			if(false == kLand.AvatarInventory.AccelerateAvatar(kIdentity, nCountdown)) {
				throw new CSimulationException("CWorkHandler::OnWorkRevival", 1);
			}
			if(false == SimulationComponent.OnAvatarAccelerate(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkRevival", 2);
			}
			return true;
		}
		/// <summary>
		/// The view is told before the job leaves the inventory, as in withdraw.
		/// </summary>
		public bool OnWorkErase(CDocumentReader rInstruction) {
			DTOC_WORK_ERASE	dData = new DTOC_WORK_ERASE(rInstruction.Operand);
			uint			pkWork = dData.pkWork;
			CSimulationIdentity kIdentity = new CSimulationIdentity(SOB_TYPE.WORK, pkWork);
			CDebugRule.Assert(null != kIdentity);
			if(false == SimulationComponent.OnWorkErase(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkErase", 1);
			}
			CClientLand		kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			if(false == kLand.WorkInventory.ReceiveWork(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkErase", 2);
			}
			return true;
		}
		/// <summary>
		/// Money is set first, then the job's countdown is replaced with the server's value.
		/// </summary>
		public bool OnWorkAccelerate(CDocumentReader rInstruction) {
			DTOC_WORK_ACCELERATE dData = new DTOC_WORK_ACCELERATE(rInstruction.Operand);
			uint				pkWork = dData.pkWork;
			uint				nCountdown = dData.nCountdown;
			CLAND_MONEY			sMoney = dData.sMoney;
			CClientLand			kLand = SimulationComponent.Land;
			CDebugRule.Assert(null != kLand);
			kLand.Money.SetMoney(sMoney);
			CSimulationIdentity	kIdentity = new CSimulationIdentity(SOB_TYPE.WORK, pkWork);
			CDebugRule.Assert(null != kIdentity);
			if(false == kLand.WorkInventory.AccelerateWork(kIdentity, nCountdown)) {
				throw new CSimulationException("CWorkHandler::OnWorkAccelerate", 1);
			}
			if(false == SimulationComponent.OnWorkAccelerate(kIdentity)) {
				throw new CSimulationException("CWorkHandler::OnWorkAccelerate", 2);
			}
			return true;
		}
		#endregion
		#region Initialization & Termination
		public			CWorkHandler() { }
		#endregion
	}
}
