/*
 * Applies mission documents from the server to the current land: acquiring, discarding, goal
 * progress, results, rewards and acceleration. Each handler parses a DTOC_* struct from
 * rInstruction.Operand, reads or changes the land's MissionInventory and also, for rewards, its
 * item inventory, money and growth, then notifies SimulationComponent. The step order matters,
 * because callbacks see the inventory as it stands at their point in the sequence. Inventory and
 * notification failures throw CSimulationException with a step number, while object Load failures
 * and send failures return ErrorReturn(false). Work done before such a failure is not rolled back.
 * Result and reward documents end by passing their follow-up mission list to AcquireMission.
 */
using System;
using System.Collections.Generic;

using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
	public class CMissionHandler : CDomainHandler
	{
		public CMissionHandler()
		{
		}

		/// <summary>
		/// The mission is built through ObjectFactory, loaded with its index and the owning avatar
		/// identity (keyed with the client shard key), registered and announced. Its goals are
		/// created and attached only after OnMissionAdd has run.
		/// </summary>
		public Boolean OnMissionAcquire(CDocumentReader rInstruction)
		{
			// 데이터 파스
			DTOC_MISSION_ACQUIRE sAcquire = new DTOC_MISSION_ACQUIRE(rInstruction.Operand);
			LIST_GOAL_DATA[] aGoal = sAcquire.aGoal;

			CClientLand pLand = SimulationComponent.Land;
			CDebugRule.Assert(pLand != null);

			// 미션 생성
			CSimulationIdentity sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, sAcquire.pkMission);
			CDebugRule.Assert(sidMission != null);

			CMissionStream rMissionStream = new CMissionStream();
			CDebugRule.Assert(rMissionStream != null);

			rMissionStream.idxMission = sAcquire.idxMission;
			rMissionStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.T_AVATAR, sAcquire.pkAvatar, ClientOption.ShardKey);

			CClientMission pMission = SimulationComponent.ObjectFactory.CreateObject(sidMission) as CClientMission;
			CDebugRule.Assert(pMission != null);

			// A Load failure here returns before registration, so nothing has been added to the
			// land yet.
			if (pMission.Load(rMissionStream) == false)
			{
				return CDebugRule.ErrorReturn(false);
			}

			// 미션 등록
			if (pLand.MissionInventory.AddContent(pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionAcquire", 1);
			}

			// 변경 통지
			if (SimulationComponent.OnMissionAdd(pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionAcquire", 2);
			}

			// 목표 생성
			for (Int32 i = 0; i < aGoal.Length; i++)
			{
				CSimulationIdentity sidGoal = new CSimulationIdentity(SOB_TYPE.GOAL, aGoal[i].idxGoal);
				CDebugRule.Assert(sidGoal != null);

				CGoalStream rGoalStream = new CGoalStream();
				CDebugRule.Assert(rGoalStream != null);

				rGoalStream.nStep = aGoal[i].nStep;
				rGoalStream.bComplete = aGoal[i].bComplete;

				CClientGoal pGoal = SimulationComponent.ObjectFactory.CreateObject(sidGoal) as CClientGoal;
				CDebugRule.Assert(pGoal != null);

				// A goal Load failure returns false after the mission is already registered and
				// announced, and any goals attached before it stay attached.
				if (pGoal.Load(rGoalStream) == false)
				{
					return CDebugRule.ErrorReturn(false);
				}

				// 목표 등록
				if (pMission.GoalInventory.AddContent(pGoal) == false)
				{
					throw new CSimulationException("CMissionHandler::OnMissionAcquire", 3);
				}
			}

			// 미션 상태 추가
			if (pLand.Mission() == false)
			{
				return CDebugRule.ErrorReturn(false);
			}

			// 미션 획득 통지 - UI 갱신 발생(파티클 작동)
			if (SimulationComponent.OnMissionAcquire(pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionAcquire", 4);
			}


			return true;
		}

		public Boolean OnMissionDiscard(CDocumentReader rInstruction)
		{
			// 데이터 파스
			DTOC_MISSION_DISCARD sDiscard = new DTOC_MISSION_DISCARD(rInstruction.Operand);

			CClientLand pLand = SimulationComponent.Land;
			CDebugRule.Assert(pLand != null);

			CSimulationIdentity sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, sDiscard.pkMission);
			CDebugRule.Assert(sidMission != null);


			// 변경 통지
			if (SimulationComponent.OnMissionDiscard(sidMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionDiscard", 1);
			}

			// 미션 삭제
			if (pLand.MissionInventory.DeleteContent(sidMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionDiscard", 2);
			}


			return true;
		}

		/// <summary>
		/// Both the mission and its goal must already exist locally; a missing one throws code 1 or
		/// 2.
		/// </summary>
		public Boolean OnMissionGoal(CDocumentReader rInstruction)
		{
			// 데이터 파스
			DTOC_MISSION_GOAL sGoal = new DTOC_MISSION_GOAL(rInstruction.Operand);

			CClientLand pLand = SimulationComponent.Land;
			CDebugRule.Assert(pLand != null);

			// 미션 선택
			CSimulationIdentity sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, sGoal.pkMission);
			CDebugRule.Assert(sidMission != null);

			CClientMission pMission = null;
			if (pLand.MissionInventory.LookupContent(sidMission, out pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionGoal", 1);
			}

			// 목표 선택
			CSimulationIdentity sidGoal = new CSimulationIdentity(SOB_TYPE.GOAL, sGoal.idxGoal);
			CDebugRule.Assert(sidGoal != null);

			CClientGoal pGoal = null;
			if (pMission.GoalInventory.LookupContent(sidGoal, out pGoal) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionGoal", 2);
			}

			// 발전 단계
			if (pGoal.Step > sGoal.nStep)
			{
				String strMessage = String.Format("CMissionHandler::OnMissionGoal(idxGoal : {0}, nStep : {1} > {2}) warning!", sGoal.idxGoal, pGoal.Step, sGoal.nStep);
				CDebugRule.Log(LOG_TYPE.INFORMATION, strMessage);
			}
			else
			{
				pGoal.Step = sGoal.nStep;
			}

			// 완료 여부
			pGoal.IsComplete = sGoal.bComplete;

			// 변경 통지
			if (SimulationComponent.OnMissionGoal(pMission, pGoal) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionGoal", 3);
			}
			return true;
		}

		public Boolean OnMissionResult(CDocumentReader rInstruction)
		{
			// 관련 문서 내부 분석
			DTOC_MISSION_RESULT sResult = new DTOC_MISSION_RESULT(rInstruction.Operand);
			LIST_MISSION_DATA[] aMission = sResult.aMission;

			UInt16 nShardKey = ClientOption.ShardKey;

			// 현재 랜드 획득
			CClientLand pLand = SimulationComponent.Land;
			CDebugRule.Assert(pLand != null);

			// With no current area the whole result is skipped through SkipError, before any
			// mission state changes.
			if (SimulationComponent.IsExistArea() == false)
			{
				return SkipError();
			}

			// 미션을 찾는다.
			CSimulationIdentity sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, sResult.pkMission);
			CDebugRule.Assert(sidMission != null);

			// 변경 통지(이펙트 재생)
			if (SimulationComponent.OnMissionReward(sidMission, 0, 0) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionResult", 1);
			}

			// 미션을 찾는다.
			CClientMission pMission = null;
			if (pLand.MissionInventory.LookupContent(sidMission, out pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionResult", 2);
			}

			// 다음 퀘스트 인덱스만 임시 보관한다.
			UInt32 nextMissionIndex = pMission.MissionIndex;

			// 미션 삭제
			if (pLand.MissionInventory.DeleteContent(sidMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionResult", 3);
			}

			// 변경 통지 - 보상 실시
			if (SimulationComponent.OnMissionDelete() == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionResult", 4);
			}


			CClientAvatar pHero = SimulationComponent.Hero;
			CDebugRule.Assert(pHero != null);


			if (SimulationComponent.SendMissionReward(pHero, sidMission, nextMissionIndex) == false)
			{
				return CDebugRule.ErrorReturn(false);
			}

			// A reload request goes out for each follow-up entry before AcquireMission registers
			// them locally. A failed send returns false with the finished mission already deleted.
			for (Int32 i = 0; i < aMission.Length; i++)
			{
				sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, aMission[i].pkMission);
				CDebugRule.Assert(sidMission != null);

				if (SimulationComponent.SendMissionReload(pHero, sidMission, aMission[i].idxMission) == false)
				{
					return CDebugRule.ErrorReturn(false);
				}
			}

			if (AcquireMission(pLand, aMission, nShardKey) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionResult", 6);
			}

			return true;
		}

		/// <summary>
		/// The reward is applied in a fixed order: growth, money, reward items, effect
		/// notification, removal of the finished mission, follow-up missions, and finally the
		/// growth notification.
		/// </summary>
		public Boolean OnMissionReward(CDocumentReader rInstruction)
		{
			// 관련 문서 내부 분석
			DTOC_MISSION_REWARD sReward = new DTOC_MISSION_REWARD(rInstruction.Operand);

			LIST_ITEM_DATA[] aItem = sReward.aItem;
			LIST_MISSION_DATA[] aMission = sReward.aMission;

			UInt16 nShardKey = ClientOption.ShardKey;

			// 현재 랜드 획득
			CClientLand pLand = SimulationComponent.Land;
			CDebugRule.Assert(pLand != null);

			// 아바타 성장
			if (sReward.bResult == true)
			{
				if (pLand.Grow(Timer, sReward.nLevel, sReward.sXp, sReward.sEp) == false)
				{
					throw new CSimulationException("CMissionHandler::OnMissionReward", 1);
				}
			}
			else
			{
				// 레벨만 보정해준다.
				pLand.Xp.SetPoint(sReward.sXp);
				pLand.Ep.SetPoint(sReward.sEp);
			}

			// 아바타 화폐
			Int32 nGold = pLand.Money.OffsetGold(sReward.sMoney.uGold);
			CDebugRule.Assert(nGold >= 0);
			Int32 nShell = pLand.Money.OffsetGem(sReward.sMoney.uGem);
			CDebugRule.Assert(nShell >= 0);

			// 변경 통지(아바타, 이펙트, 퀵슬롯, UI)
			if (SimulationComponent.OnLandEffect(nShell, nGold) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionReward", 2);
			}

			// 화폐 적용
			pLand.Money.SetMoney(sReward.sMoney);

			// 보상 아이템 생성
			CClientItem pItem = null;
			for (Int32 i = 0; i < aItem.Length; i++)
			{
				CSimulationIdentity sidItem = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, nShardKey);
				CDebugRule.Assert(sidItem != null);

				// Land에 MissionItem 내용 추가
				if (pLand.MissionInventory.PerformItemGain(aItem[i].idxItem, aItem[i].nLevel, aItem[i].nNumber) == false)
				{
					return CDebugRule.ErrorReturn(false);
				}

				// For an item already held, only material and utility sorts are accepted, and
				// their count is overwritten with the incoming total rather than added to. Any
				// other sort aborts the whole reward, leaving the remaining items unprocessed.
				if (pLand.ItemInventory.LookupContent(sidItem, out pItem) == true)
				{
					// 우선적으로 보상 업데이트
					switch(pItem.SortType)
                    {
                        case ITEM_SORT_TYPE.IST_MATERIAL: // 원자재는 힙타입이므로, 무조건 갱신해줘야한다.
                        case ITEM_SORT_TYPE.IST_UTILITY:
                            pItem.Number = aItem[i].nNumber;
                            break;
                        default:
                            return CDebugRule.ErrorReturn(pItem.SortType.ToString(), false);
                    }

                    // 튜토리얼 적용을 위해 누적 여부와 상관없이 혹시, 튜토리얼에 필요한 아이템이 있다면, 강제로 가능하도록 바인딩작업을 해준다.
                    SimulationComponent.OnTutorialItemGain(pItem);
				}
				else
				{
					// An item not held yet is built from a stream that copies its index, cause,
					// level, sockets and count. It is then loaded and added, and like an existing
					// item it is offered to the tutorial binding.
					CItemStream rItemStream = new CItemStream();
					CDebugRule.Assert(rItemStream != null);

					rItemStream.idxItem = aItem[i].idxItem;
					rItemStream.eCauseType = aItem[i].eCauseType;
					rItemStream.uLevel = aItem[i].nLevel;
					rItemStream.ltSocket = new List<UInt32>(aItem[i].aSocket);
					rItemStream.nNumber = aItem[i].nNumber;

					pItem = SimulationComponent.ObjectFactory.CreateObject(sidItem) as CClientItem;
					CDebugRule.Assert(pItem != null);

					if (pItem.Load(rItemStream) == false)
					{
						return CDebugRule.ErrorReturn(false);
					}

					if (pLand.ItemInventory.AddContent(pItem) == false)
					{
						throw new CSimulationException("CMissionHandler::OnMissionReward", 4);
					}
					
                    // 튜토리얼 적용을 위해 누적 여부와 상관없이 혹시, 튜토리얼에 필요한 아이템이 있다면, 강제로 가능하도록 바인딩작업을 해준다.
                    SimulationComponent.OnTutorialItemGain(pItem);
				}

			}

			// 미션을 찾는다.
			CSimulationIdentity sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, sReward.pkMission);
			CDebugRule.Assert(sidMission != null);

			// 변경 통지(이펙트 재생)
			if (SimulationComponent.OnMissionReward(sidMission, nGold, nShell) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionReward", 5);
			}

			// 미션을 찾는다.
			CClientMission pMission = null;
			// The mission is looked up after its reward effect has played, and a missing mission
			// throws code 6.
			if (pLand.MissionInventory.LookupContent(sidMission, out pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionReward", 6);
			}

			CSimulationIdentity sidAvatar = pMission.AvatarIdentity;

			// 미션 삭제
			if (pLand.MissionInventory.DeleteContent(sidMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionReward", 7);
			}
			// 변경 통지
			if (SimulationComponent.OnMissionDelete() == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionReward", 8);
			}

			if (AcquireMission(pLand, aMission, nShardKey) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionReward", 9);
			}


			// 성장 미션 성공인 경우만...
			if (sReward.bResult == true)
			{
				if (SimulationComponent.OnLandGrow(sReward.bResult) == false)
				{
					throw new CSimulationException("CMissionHandler::OnMissionReward", 10);
				}
			}

			return true;
		}

		/// <summary>
		/// The money from the document is applied before the mission is looked up, so it stays
		/// applied even if the lookup throws. CompleteGoal then marks every goal of the mission
		/// complete before OnMissionComplete is notified.
		/// </summary>
		public Boolean OnMissionAccelerate(CDocumentReader rInstruction)
		{
			// 관련 문서 내부 분석
			DTOC_MISSION_ACCELERATE sAccelerate = new DTOC_MISSION_ACCELERATE(rInstruction.Operand);

			// 현재 랜드 획득
			CClientLand pLand = SimulationComponent.Land;
			CDebugRule.Assert(pLand != null);

			// 재화 내용 적용
			pLand.Money.SetMoney(sAccelerate.sMoney);

			// 미션 획득
			CSimulationIdentity sidMission = new CSimulationIdentity(SOB_TYPE.MISSION, sAccelerate.pkMission);
			CDebugRule.Assert(sidMission != null);

			CClientMission pMission = null;
			if (pLand.MissionInventory.LookupContent(sidMission, out pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionComplete", 1);
			}

			// 모든 목표를 완료 상태 변경
			if (pMission.GoalInventory.CompleteGoal() == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionComplete", 2);
			}

			// 변경 통지
			if (SimulationComponent.OnMissionComplete(pMission) == false)
			{
				throw new CSimulationException("CMissionHandler::OnMissionComplete", 3);
			}

			return true;
		}
	}
}
