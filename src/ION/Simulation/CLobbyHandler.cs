/*
 * Decodes lobby server messages from a CEventReader into typed operand structs and passes their
 * fields to matching SimulationComponent callbacks. Accept and ping messages also update the lobby
 * connection's CNetworkHandler, which they find through the client network singleton's socket
 * manager. The list-based area handlers forward their entries one at a time and throw
 * CSimulationException at the first one the simulation rejects, so any entries before it stay
 * applied. Most failures throw; a rejected version and a failed lobby message instead return the
 * callback's result.
 */
using System;
using System.Collections.Generic;

using ION.Rule;
using ION.Network;
using ION.Engine;

namespace ION.Simulation
{
	public class CLobbyHandler : CZoneHandler
	{
		public CLobbyHandler()
		{
		}

		/// <summary>
		/// Reads the shared client network instance on every access, so each handler uses whatever
		/// socket manager is current at that moment.
		/// </summary>
		protected CClientNetworkComponent NetworkComponent
		{
			get
			{
				return CClientNetworkComponent.Instance;
			}
		}

		/// <summary>
		/// The version is checked before the lobby handler is touched. A rejected client therefore
		/// leaves the connection state unchanged and gets the notice callback's return value
		/// instead of an exception.
		/// </summary>
		public Boolean OnLobbyAccept(CEventReader rInstruction)
		{
			LTOC_CLIENT_ACCEPT sAccept = new LTOC_CLIENT_ACCEPT();
			rInstruction.GetOperand(ref sAccept);

			// Only version codes greater than this constant are rejected; an equal or lower code
			// goes on to the connection setup.
			if (sAccept.nVersionCode > 43470211)
			{
				return SimulationComponent.OnLobbyMessage(SYSTEM_MESSAGE_TYPE.VERSION_INVAILD, SYSTEM_PROCESS_TYPE.NOTICE);
			}

			CNetworkHandler pHandler = null;
			// A missing lobby handler means no lobby socket is registered, and this is treated as
			// fatal with code 2.
			if (NetworkComponent.SocketManager.LookupHandler(DAEMON_TYPE.LOBBY, ref pHandler) == false)
			{
				throw new CSimulationException("CLobbyHandler::OnLobbyAccept", 2);
			}
			// These three updates run before SimulationComponent.OnLobbyAccept, so that callback
			// already sees the reserve-connect flag, the server-issued magic index and cleared
			// ping timing.
			pHandler.IsReserveConnect = true;
			pHandler.MagicIndex = sAccept.idxMagic;
			pHandler.ClearPingTime();

			if (SimulationComponent.OnLobbyAccept() == false)
			{
				throw new CSimulationException("CLobbyHandler::OnLobbyAccept", 1);
			}
			return true;
		}

		public Boolean OnLobbyPing(CEventReader rInstruction)
		{
			LTOC_CLIENT_PING sPing = new LTOC_CLIENT_PING();
			rInstruction.GetOperand(ref sPing);

			CNetworkHandler pHandler = null;
			if (NetworkComponent.SocketManager.LookupHandler(DAEMON_TYPE.LOBBY, ref pHandler) == false)
			{
				throw new CSimulationException("CLobbyHandler::OnLobbyPing");
			}
			// The tick echoed by the server goes to the lobby handler's delay measurement, and the
			// outstanding ping count is then reset.
			pHandler.UpdateDelayTime(sPing.lTick);
			pHandler.ClearPingCount();
			return true;
		}

		public Boolean OnLobbyMessage(CEventReader rInstruction)
		{
			LTOC_CLIENT_MESSAGE sMessage = new LTOC_CLIENT_MESSAGE();
			rInstruction.GetOperand(ref sMessage);

			// Unlike the other handlers, a rejected message is reported through ErrorReturn(false)
			// rather than thrown.
			if (SimulationComponent.OnLobbyMessage(sMessage.eMessageType, sMessage.eProcessType) == false)
			{
				return CDebugRule.ErrorReturn(false);
			}
			return true;
		}

		public Boolean OnAreaVerify(CEventReader rInstruction)
		{
			// This message has no operand; only the simulation's verify step runs.
			if (SimulationComponent.OnAreaVerify() == false)
			{
				throw new CSimulationException("CLobbyHandler::OnAreaVerify");
			}
			return true;
		}

		public Boolean OnAreaChannel(CEventReader rInstruction)
		{
			List<LTOC_AREA_CHANNEL> lstChannel = new List<LTOC_AREA_CHANNEL>();
			// An empty channel list forwards nothing and returns true.
			rInstruction.GetOperand<LTOC_AREA_CHANNEL>(ref lstChannel);

			foreach (LTOC_AREA_CHANNEL sChannel in lstChannel)
			{
				CSimulationIdentity sidArea = new CSimulationIdentity(sChannel.idArea);
				CDebugRule.Assert(sidArea != null);

				// Each channel's address is narrowed from dwAddress to Int32 before it is
				// forwarded, as in the friend, ready and join handlers.
				if (SimulationComponent.OnAreaChannel(sidArea, sChannel.idxArea, sChannel.idxChannel, sChannel.nNumber, (Int32)sChannel.dwAddress, sChannel.idxPort) == false)
				{
					throw new CSimulationException("CLobbyHandler::OnAreaChannel");
				}
			}
			return true;
		}

		public Boolean OnAreaFriend(CEventReader rInstruction)
		{
			List<LTOC_AREA_FRIEND> lstFriend = new List<LTOC_AREA_FRIEND>();
			rInstruction.GetOperand<LTOC_AREA_FRIEND>(ref lstFriend);

			foreach (LTOC_AREA_FRIEND sFriend in lstFriend)
			{
				CSimulationIdentity sidArea = new CSimulationIdentity(sFriend.idArea);
				CDebugRule.Assert(sidArea != null);

				// A friend entry carries the account key, seat, kind, level and endpoint; the
				// first entry the simulation rejects aborts the rest.
				if (SimulationComponent.OnAreaFriend(sFriend.pkAccount, sidArea, sFriend.idxArea, sFriend.nSeat, sFriend.idxKind, sFriend.uLevel, (Int32)sFriend.dwAddress, sFriend.idxPort) == false)
				{
					throw new CSimulationException("CLobbyHandler::OnAreaFriend");
				}
			}
			return true;
		}

		public Boolean OnAreaSearch(CEventReader rInstruction)
		{
			List<LTOC_AREA_SEARCH> lstSearch = new List<LTOC_AREA_SEARCH>();
			rInstruction.GetOperand<LTOC_AREA_SEARCH>(ref lstSearch);

			foreach (LTOC_AREA_SEARCH sSearch in lstSearch)
			{
				CSimulationIdentity sidArea = new CSimulationIdentity(sSearch.idArea);
				CDebugRule.Assert(sidArea != null);

				if (SimulationComponent.OnAreaSearch(sidArea, sSearch.strNickname, sSearch.idxKind, sSearch.uLevel) == false)
				{
					throw new CSimulationException("CLobbyHandler::OnAreaSearch");
				}
			}
			return true;
		}

		public Boolean OnAreaReady(CEventReader rInstruction)
		{
			LTOC_AREA_READY sReady = new LTOC_AREA_READY();
			rInstruction.GetOperand(ref sReady);

			CSimulationIdentity sidAvatar = new CSimulationIdentity(sReady.idAvatar);
			CDebugRule.Assert(sidAvatar != null);

			// A single ready record gives the avatar identity, area and channel indexes, endpoint
			// and secret flag.
			if (SimulationComponent.OnAreaReady(sidAvatar, sReady.idxArea, sReady.idxChannel, (Int32)sReady.dwAddress, sReady.idxPort, sReady.bSecret) == false)
			{
				throw new CSimulationException("CLobbyHandler::OnAreaReady");
			}
			return true;
		}

		public Boolean OnAreaJoin(CEventReader rInstruction)
		{
			LTOC_AREA_JOIN sJoin = new LTOC_AREA_JOIN();
			rInstruction.GetOperand(ref sJoin);

			CSimulationIdentity sidAvatar = new CSimulationIdentity(sJoin.idAvatar);
			CDebugRule.Assert(sidAvatar != null);

			CSimulationIdentity sidArea = new CSimulationIdentity(sJoin.idArea);
			CDebugRule.Assert(sidArea != null);

			// A join record needs two identities, the joining avatar and the target area, which
			// are built separately from their raw ids.
			if (SimulationComponent.OnAreaJoin(sidAvatar, sidArea, (Int32)sJoin.dwAddress, sJoin.idxPort) == false)
			{
				throw new CSimulationException("CLobbyHandler::OnAreaJoin");
			}
			return true;
		}
	}
}
