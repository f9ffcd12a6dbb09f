using System;

namespace ION.Simulation
{
	// <Summary>
	// 미션 (CClientMission) - 클라이언트
	// </Summary>
	public class CClientMission : CSimulationEntity
	{
		#region 멤버 변수
		private CClientGoalInventory _goalInventory = null;

		/// <summary>
		/// The key into the mission data and mission reward tables.
		/// </summary>
		private System.UInt32 _idxMission = 0;
		/// <summary>
		/// The avatar this mission belongs to. MatchAvatar compares against it.
		/// </summary>
		private CSimulationIdentity _avatarIdentity = null;

		/// <summary>
		/// Loaded from the shared mission table by index. It stays null before Load and after Save.
		/// </summary>
		private ION.Share.CMissionData _missionData = null;

		/// <summary>
		/// This is true only between MatchAvatar and the next Perform call. It gates
		/// avatar-targeted goals in IsTarget.
		/// </summary>
		private System.Boolean _perform = false;
		private System.Boolean _new = false;
		#endregion // 멤버 변수
		/// <summary>
		/// Set once in the constructor. Used to report each advanced goal to the server.
		/// </summary>
		private CClientSimulationComponent _simulationComponent = null;
		protected ION.Share.CClientShareComponent ShareComponent => ION.Share.CClientShareComponent.Instance;
		protected CClientSimulationComponent SimulationComponent => _simulationComponent;

		#region 프로퍼티
		// Goal Inventory
		public CClientGoalInventory GoalInventory
		{
			get { return _goalInventory; }

			set
			{
				_goalInventory = value;

				// The inventory's owner is set whenever it is assigned. A null assignment fails
				// here, and every Perform method and IsComplete assume an inventory is set.
				_goalInventory.Owner = Self;
			}
			
		}

		// Mission Index
		public System.UInt32 MissionIndex
		{
			get { return _idxMission; }
			protected set { _idxMission = value; }
		}

		// Avatar Identity
		public CSimulationIdentity AvatarIdentity
		{
			get { return _avatarIdentity; }
			protected set { _avatarIdentity = value; }
		}

		// Mission Type
		public ION.Rule.MISSION_TYPE MissionType => _missionData.MissionType;

		// Target Type
		public ION.Rule.TARGET_TYPE TargetType => _missionData.TargetType;


		// Perform
		public System.Boolean IsPerform
		{
			get { return _perform; }

			set { _perform = value; }
		}

		public System.Boolean IsNew
		{
			get { return _new; }

			set { _new = value; }
		}
		#endregion // 프로퍼티
		
		#region 함수
		// 생성자
		public CClientMission(
			CSimulationIdentity rObjectIdentity,
			CClientSimulationComponent rSimulationComponent
			) : base(rObjectIdentity)
		{
			// Only identities of the mission object type may build this entity.
			ION.Rule.CDebugRule.Assert(rObjectIdentity.Type == ION.Rule.SOB_TYPE.MISSION);

			_simulationComponent = rSimulationComponent;
            // A simulation component is required. Every Perform method sends goal progress through
            // it.
            ION.Rule.CDebugRule.Assert(!(_simulationComponent == null));
        }

		#region 로드 & 세이브
		// <공용 함수>
		// 로드
		public override System.Boolean Load(ISimulationStream rStream)
		{
			// 부모 처리
			if (base.Load(rStream) == false)
				return ION.Rule.CDebugRule.ErrorReturn(false);


			// Stream Casting
			var rMissionStream = rStream as CMissionStream;
            // Load expects a CMissionStream. Any other stream type fails this assertion.
            ION.Rule.CDebugRule.Assert(!(rMissionStream == null));


			// Mission Index
			MissionIndex = rMissionStream.idxMission;

			// Avatar Identity
			AvatarIdentity = rMissionStream.kAvatarIdentity;


			// Component 검색
			ION.Share.CMissionDataTable rMissionDataTable = null;
			// Mission data comes from the shared table, not from the stream. Only the index
			// travels in the stream, so the table must be loaded before any mission.
			if (ShareComponent.LookupTable(ION.Rule.TABLE_TYPE.MISSION_DATA, ref rMissionDataTable) == false)
				return ION.Rule.CDebugRule.ErrorReturn(false);


			// Mission Data 검색 
			if (rMissionDataTable.LookupData(MissionIndex, ref _missionData) == false)
				return ION.Rule.CDebugRule.ErrorReturn(false);


			return true;
		}

		// 세이브
		public override void Save()
		{
			// Mission Data
			_missionData = null;

			// 부모 처리
			base.Save();
		}

		// 스트링
		public override String ToString()
		{
			// This reads MissionType, so it needs a successful Load first.
			String kString = $"{MissionIndex} : {MissionType}"; 


			// 반환
			return kString;
		}
		#endregion // 로드 & 세이브

		#region 일반 함수
		// <공용 함수>
		// Friend - Invite 수행
		public Boolean PerformFriendInvite()
		{
			// This iterates only the goals of this one goal type. Goals of other types are left
			// untouched.
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_FRIEND_INVITE);


			// 리스트 검색
			foreach(var rGoal in rGoalIterator.GoalList)
			{
				// IsTarget depends only on the mission, not on the goal. For an avatar mission
				// where MatchAvatar gave false, every goal is skipped and nothing is sent.
				if (IsTarget(TargetType) == false)
					continue;

				
				// 수행
				if (rGoal.PerformFriendInvite())
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					// Only the first goal that reports progress is sent and advanced. One event
					// never moves two goals of the same type at once.
					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}
		
		// Friend - Add 수행
		public Boolean PerformFriendAdd()
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_FRIEND_ADD);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformFriendAdd())
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Friend - Visit 수행
		public Boolean PerformFriendVisit()
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_FRIEND_VISIT);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformFriendVisit())
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Guest - Sign 수행
		public Boolean PerformGuestBook()
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_GUEST_BOOK);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformGuestBook())
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Guest - Visit 수행
		public Boolean PerformGuestVisit()
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_GUEST_VISIT);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformGuestVisit())
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Unit - Setup 수행
		public Boolean PerformUnitSetup(System.UInt32 idxItem, System.Int32 nNumber)
		{
			// The item index and count go to the goal unchanged. The goal decides whether they
			// match and how far it moves.
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_UNIT_SETUP);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformUnitSetup(idxItem, nNumber))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Unit - Upgrade 수행
		public Boolean PerformUnitUpgrade(ION.Rule.UNIT_ROLE_TYPE eRoleType, System.Int32 uLevel)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_UNIT_UPGRADE);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformUnitUpgrade(eRoleType, uLevel))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}
		
		/// <summary>
		/// Unit gain goals are advanced by sort type and count.
		/// </summary>
		public Boolean PerformUnitGain(ION.Rule.UNIT_SORT_TYPE eSortType, System.Int32 nNumber)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_UNIT_GAIN);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformUnitGain(eSortType, nNumber))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Work - Start 수행
		public Boolean PerformWorkStart(ION.Rule.TARGET_TYPE eTargetType, System.UInt32 idxWork)
		{
			// From here on, each method takes the caller's target type and checks it against the
			// mission first, then IsTarget.
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_WORK_START);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				// The caller's target type must equal the mission's own target type. A land event
				// never advances an avatar mission, and an avatar event never advances a land
				// mission.
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformWorkStart(idxWork))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Work - End 수행
		public Boolean PerformWorkEnd(ION.Rule.TARGET_TYPE eTargetType, System.UInt32 idxWork)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_WORK_END);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformWorkEnd(idxWork))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Work - Harvest 수행
		public Boolean PerformWorkHarvest(ION.Rule.TARGET_TYPE eTargetType, ION.Rule.WORK_SORT_TYPE eSortType)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_WORK_HARVEST);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformWorkHarvest(eSortType))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Work - Extract 수행
		public Boolean PerformWorkExtract(ION.Rule.TARGET_TYPE eTargetType, ION.Rule.EQUIP_TYPE eSlotType)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_WORK_EXTRACT);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformWorkExtract(eSlotType))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Work - Upgrade 수행
		public Boolean PerformWorkUpgrade(ION.Rule.TARGET_TYPE eTargetType, ION.Rule.EQUIP_TYPE eSlotType)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_WORK_UPGRADE);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformWorkUpgrade(eSlotType))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Work - Accelerate 수행
		public Boolean PerformWorkAccelerate(ION.Rule.TARGET_TYPE eTargetType, System.UInt32 idxWork)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_WORK_ACCELERATE);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformWorkAccelerate(idxWork))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}



		// Item - Gain
		public Boolean PerformItemGain
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxItem,
		System.Int32 uLevel,
		System.Int32 nNumber
		)
		{
			// Item index, level and count are passed to the goal unchanged. Matching and progress
			// are decided there.
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_GAIN);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemGain(idxItem, uLevel, nNumber))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Item - Buy 수행
		public Boolean PerformItemBuy
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxItem,
		System.Int32 nNumber
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_BUY);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemBuy(idxItem, nNumber))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Item - Sell 수행
		public Boolean PerformItemSell
		(
		System.UInt32 idxItem,
		System.Int32 nNumber
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_SELL);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				// Item sell takes no target type from the caller and uses the mission's own. It is
				// gated only by IsTarget, like the friend and guest events.
				if (IsTarget(TargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemSell(idxItem, nNumber))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Item - Level 수행
		public Boolean PerformItemLevel
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxItem,
		System.Int32 uLevel
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_LEVEL);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemLevel(idxItem, uLevel))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Item - Enchant 수행
		public Boolean PerformItemEnchant
		(
		ION.Rule.TARGET_TYPE eTargetType,
		ION.Rule.EQUIP_TYPE eSlotType
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_ENCHANT);


			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemEnchant(eSlotType))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Item - Equip 수행
		public Boolean PerformItemEquip
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxItem
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_EQUIP);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemEquip(idxItem))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Item - Unseal 수행
		public Boolean PerformItemUnseal
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxItem
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_ITEM_UNSEAL);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformItemUnseal(idxItem))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}
		
		
		// Avatar - Gain
		public Boolean PerformAvatarGain
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_AVATAR_GAIN);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformAvatarGain(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Avatar - Grow
		public Boolean PerformAvatarGrow
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind,
		System.Int32 uLevel
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_AVATAR_GROW);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformAvatarGrow(idxKind, uLevel))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Skill - Grow
		public Boolean PerformSkillGrow
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxSkill,
		System.Int32 uLevel
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_SKILL_GROW);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformSkillGrow(idxSkill, uLevel))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Avatar - Travel
		public Boolean PerformAvatarTravel
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxArea
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_AVATAR_TRAVEL);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformAvatarTravel(idxArea))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Dungeon - Clear
		public Boolean PerformDungeonClear
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxDungen,
		System.UInt32 idxRoom
		)
		{
			// Both the dungeon index and the room index are passed to the goal, which decides
			// whether this clear counts.
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_DUNGEON_CLEAR);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformDungeonClear(idxDungen, idxRoom))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Mob - Hunting
		public Boolean PerformMobHunting
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_MOB_HUNTING);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformMobHunting(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Mob - Hitting
		public Boolean PerformMobHitting
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_MOB_HITTING);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformMobHitting(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Area - Hunting
		public Boolean PerformAreaHunting
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxArea
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_AREA_HUNTING);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformAreaHunting(idxArea))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Block
		public Boolean PerformBlockCheck(System.Int32 nNumber)
		{
			// Block checks skip both the target type test and IsTarget. Every block-check goal is
			// tried regardless of the mission's target or IsPerform.
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_BLOCK_CHECK);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				// 수행
				if (rGoal.PerformBlockCheck(nNumber))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Status
		public Boolean PerformStatusCheck
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_STATUS_CHECK);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformStatusCheck(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Skill - Check
		public Boolean PerformSkillCheck
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_SKILL_CHECK);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformSkillCheck(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Skill - Use
		public Boolean PerformSkillUse
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxSkill
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_SKILL_USE);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformSkillUse(idxSkill))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// Dialog - Talk
		public Boolean PerformAvatarTalk
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_AVATAR_TALK);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformAvatarTalk(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Dialog - Hunting
		public Boolean PerformAvatarHunting
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_AVATAR_HUNTING);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformAvatarHunting(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}

		// Dialog - Targeting
		public Boolean PerformMobTargeting
		(
		ION.Rule.TARGET_TYPE eTargetType,
		System.UInt32 idxKind
		)
		{
			var rGoalIterator = GoalInventory.Iterator(ION.Rule.GOAL_TYPE.GOAL_MOB_TARGETING);
			
			
			// 리스트 검색
			foreach (var rGoal in rGoalIterator.GoalList)
			{
				if (eTargetType != TargetType)
					continue;

				// 다시 검색
				if(IsTarget(eTargetType) == false)
					continue;


				// 수행
				if (rGoal.PerformMobTargeting(idxKind))
				{
					// Network
					if (SimulationComponent.SendMissionGoal(Self, rGoal.GoalIndex, rGoal.Step) == false)
						return ION.Rule.CDebugRule.ErrorReturn(false);

					break;
				}
			}


			// PERFORM_*** 성공시 IsPerform 은 항상 false 를 리턴한다..
			IsPerform = false;
			return true;
		}


		// <공용 함수>
		// Avatar 비교
		public void MatchAvatar(CSimulationIdentity rAvatarIdentity)
		{
            // The caller must pass a non-null identity. The comparison is made against the avatar
            // loaded from the mission stream.
            ION.Rule.CDebugRule.Assert(!(rAvatarIdentity== null));

			// This sets the flag that IsTarget reads for avatar targets. AvatarIdentity comes from
			// Load, so Load must have succeeded before this call.
			IsPerform = AvatarIdentity.IsSame(rAvatarIdentity);
		}

		// 완료된 여부
		public Boolean IsComplete()
		{
			// Goal 리스트
			foreach (CClientGoal rGoal in GoalInventory.IterateContent())
			{
				if (rGoal.IsComplete == false)
					return false;
			}


			return true;
		}

		// Mission 링크 연결 여부
		public Boolean IsExistLink(System.UInt32 idxMission)
		{
			// 나 자신 
			if (idxMission == MissionIndex)
				return true;


			// Component 검색
			ION.Share.CMissionRewardTable rMissionRewardTable = null;
			// If the reward table is missing, an error is logged and the mission reads as not
			// linked.
			if (ShareComponent.LookupTable(ION.Rule.TABLE_TYPE.MISSION_REWARD, ref rMissionRewardTable) == false)
				return ION.Rule.CDebugRule.ErrorReturn(false);


			// 연결이 되어있는 리스트 
			var rMissionLinkIterator = rMissionRewardTable.Iterator(MissionIndex);


			// 리스트 참조
			foreach (var idxLinkMission in rMissionLinkIterator.LinkList)
			{
				// The first match ends the search. Duplicate entries in the link list make no
				// difference.
				if (idxMission == idxLinkMission)
					return true;
			}


			// Also reached when the link list is empty.
			return false;
		}


		// <내부 함수>
		// Target 타입
		protected Boolean IsTarget(ION.Rule.TARGET_TYPE eTargetType)
		{
			// Only land and avatar targets are handled. Any other target type logs an error and
			// returns false, so a mission with such a target never advances a goal.
			switch (eTargetType)
			{
				// Land-targeted missions do not depend on IsPerform, so no MatchAvatar call is
				// needed for them.
				case ION.Rule.TARGET_TYPE.TARGET_LAND:		return true; 
				// Avatar-targeted missions count only while IsPerform is true. MatchAvatar sets
				// it, and every Perform method clears it again. So MatchAvatar must run before
				// each Perform call, or avatar goals are skipped.
				case ION.Rule.TARGET_TYPE.TARGET_AVATAR:	return IsPerform;
			}
			

			// Error
			return ION.Rule.CDebugRule.ErrorReturn(false);
		}
		#endregion // 일반 함수
		#endregion // 함수
	}
}
