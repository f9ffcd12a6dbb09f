/*
 * Handles friend and follower messages from the server on the client. Each public handler decodes
 * a DTOC_ message from the instruction operand, brings the friend or follower inventory of the
 * current land in line with it, and then notifies SimulationComponent. A failed Load or note send
 * returns false through CDebugRule.ErrorReturn; other failed inventory or notification steps throw
 * CSimulationException with the handler name and a step code. Disown, Post and Reward throw when
 * the account is not already a friend. Profile and Request messages add a friend when it is
 * missing.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
	public class CFriendHandler : CDomainHandler
	{
		public CFriendHandler()
			: base()
		{ }

		/// <summary>
		/// Accounts already in the friend inventory are skipped, and each other result goes to
		/// SimulationComponent.OnFriendSearch. For example, three results with one existing friend
		/// give two calls. Only an empty result array goes to OnFriendSearchFail, so results that
		/// were all skipped report nothing.
		/// </summary>
		public bool OnFriendSearch(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_SEARCH yMessage = new DTOC_FRIEND_SEARCH(rInstruction.Operand);

			// 执行
			LIST_FRIEND_DATA[] aFriend = yMessage.aFriend;

			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);

			// 是否有搜索结果
			if (aFriend.Length > 0)
			{
				// 遍历朋友
				for (int nIndex = 0; nIndex < aFriend.Length; ++nIndex)
				{
					// 标识
					CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND,
						aFriend[nIndex].pkAccount);
					CDebugRule.Assert(rIdentity != null);

					// 如果存在就不理了
					if (rOwner.FriendInventory.IsExistContent(rIdentity))
						continue;

					// 搜索成功
					if (!SimulationComponent.OnFriendSearch(aFriend[nIndex]))
					{
						throw new CSimulationException("CFriendHandler::OnFriendSearch", 1);
					}
				}
			}
			else
			{
				// 搜索失败
				if (!SimulationComponent.OnFriendSearchFail())
				{
					throw new CSimulationException("CFriendHandler::OnFriendSearch", 2);
				}
			}
			
			return true;
		}

		/// <summary>
		/// Reports at most five recommendations, skipping the player's own account and existing
		/// friends. For example, with eight entries where the first is self and the second is
		/// already a friend, entries three to seven are reported and the loop then stops.
		/// </summary>
		public bool OnFriendRecommend(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_RECOMMEND yMessage = new DTOC_FRIEND_RECOMMEND(rInstruction.Operand);

			// 执行
			LIST_FRIEND_DATA[] aFriend = yMessage.aFriend;

			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);
			int nCount = 0;

			// 遍历朋友
			for (int nIndex = 0; nIndex < aFriend.Length; ++nIndex)
			{
				// 不能添加自己为朋友
				if (ClientOption.AccountKey == aFriend[nIndex].pkAccount)
					continue;
					
				// 标识
				CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND,
					aFriend[nIndex].pkAccount);
				CDebugRule.Assert(rIdentity != null);

				// 如果存在就不理了
				if (rOwner.FriendInventory.IsExistContent(rIdentity))
					continue;

				// 推荐成功
				if (!SimulationComponent.OnFriendRecommend(aFriend[nIndex]))
				{
					throw new CSimulationException("CFriendHandler::OnFriendRecommend");
				}

				// The counter grows only after a successful report, so skipped entries don't use
				// up the limit of five.
				if (++nCount >= 5)
					break;
			}
			
			return true;
		}

		/// <summary>
		/// Looks up the friend, or creates it through the object factory. Only an entry not yet in
		/// the inventory is filled from the message and added. An existing friend is reported as it
		/// stands and is not refreshed from the profile data.
		/// </summary>
		public bool OnFriendProfile(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_PROFILE yMessage = new DTOC_FRIEND_PROFILE(rInstruction.Operand);

			// 执行
			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);

			// 标识
			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND, yMessage.pkAccount);
			CDebugRule.Assert(rIdentity != null);

			// 查找
			CClientFriend rFriend = null;

			// 查找
			if (!rOwner.FriendInventory.LookupContent<CClientFriend>(rIdentity, out rFriend))
			{
				// 创建
				rFriend = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientFriend;
				CDebugRule.Assert(rFriend != null);
			}

			// 不在自己的列表里需要构造
			if (!rOwner.FriendInventory.IsExistContent(rIdentity))
			{
				// 创建流
				CFriendStream rStream = new CFriendStream();
				CDebugRule.Assert(rStream != null);

				// 流初始化
				rStream.pkAccount = yMessage.pkAccount;
				rStream.strUser = yMessage.strUser;
				rStream.strNickname = yMessage.strNickname;
				rStream.strCountry = yMessage.strCountry;
				rStream.strMacAddress = yMessage.strMacAddress;
				// The sort type is fixed to FST_AVATAR for entries built here, whatever the
				// message holds.
				rStream.eSortType = FRIEND_SORT_TYPE.FST_AVATAR;
				rStream.eStateType = yMessage.eStateType;
				rStream.uLevel = yMessage.nLevel;
				rStream.cPlatform = yMessage.cPlatform;
				rStream.cGender = yMessage.cGender;
				rStream.bGuest = yMessage.bGuest;
				// Gift and visit times start 24 hours after Timer.Now rather than coming from the
				// message.
				rStream.dtGift = Timer.Now.AddHours(24);
				rStream.dtVisit = Timer.Now.AddHours(24);

				// 装载对象
				if (!rFriend.Load(rStream))
					return CDebugRule.ErrorReturn<bool>(false);

				// 添加到好友列表
				if (!rOwner.FriendInventory.AddContent(rFriend))
				{
					throw new CSimulationException("CFriendHandler::OnFriendProfile", 1);
				}
			}

			// 资料结果
			if (!SimulationComponent.OnFriendProfile(rFriend))
			{
				throw new CSimulationException("CFriendHandler::OnFriendProfile", 2);
			}

			return true;
		}

		/// <summary>
		/// Uses the same lookup-or-create-and-load path as OnFriendProfile. After that,
		/// SimulationComponent.OnFriendRequest is told, and mission progress is recorded.
		/// </summary>
		public bool OnFriendRequest(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_REQUEST yMessage = new DTOC_FRIEND_REQUEST(rInstruction.Operand);

			// 执行
			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);

			// 朋友标识
			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND, yMessage.pkAccount);
			CDebugRule.Assert(rIdentity != null);

			// 查找
			CClientFriend rFriend = null;

			// 查找
			if (!rOwner.FriendInventory.LookupContent<CClientFriend>(rIdentity, out rFriend))
			{
				// 创建
				rFriend = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientFriend;
				CDebugRule.Assert(rFriend != null);
			}

			// 不在自己的列表里需要构造
			if (!rOwner.FriendInventory.IsExistContent(rIdentity))
			{
				// 创建流
				CFriendStream rStream = new CFriendStream();
				CDebugRule.Assert(rStream != null);

				// 流初始化
				rStream.pkAccount = yMessage.pkAccount;
				rStream.strUser = yMessage.strUser;
				rStream.strNickname = yMessage.strNickname;
				rStream.strCountry = yMessage.strCountry;
				rStream.strMacAddress = yMessage.strMacAddress;
				// As in OnFriendProfile, the sort type is fixed to FST_AVATAR for entries built
				// here.
				rStream.eSortType = FRIEND_SORT_TYPE.FST_AVATAR;
				rStream.eStateType = yMessage.eStateType;
				rStream.uLevel = yMessage.nLevel;
				rStream.cPlatform = yMessage.cPlatform;
				rStream.cGender = yMessage.cGender;
				rStream.bGuest = yMessage.bGuest;
				// Gift and visit times start 24 hours after Timer.Now rather than coming from the
				// message.
				rStream.dtGift = Timer.Now.AddHours(24);
				rStream.dtVisit = Timer.Now.AddHours(24);

				// 装载对象
				if (!rFriend.Load(rStream))
					return CDebugRule.ErrorReturn<bool>(false);
				
				// 不在列表中需要先添加进去
				if (!rOwner.FriendInventory.AddContent(rFriend))
				{
					throw new CSimulationException("CFriendHandler::OnFriendRequest", 1);
				}
			}

			// 请求添加
			if (!SimulationComponent.OnFriendRequest(rFriend))
			{
				throw new CSimulationException("CFriendHandler::OnFriendRequest", 3);
			}

			// 添加好友
			if (!rOwner.MissionInventory.PerformFriendAdd())
			{
				throw new CSimulationException("CFriendHandler::OnFriendRequest", 4);
			}

			return true;
		}

		/// <summary>
		/// The friend must already be in the inventory, or step 1 throws.
		/// </summary>
		public bool OnFriendDisown(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_DISOWN yMessage = new DTOC_FRIEND_DISOWN(rInstruction.Operand);

			// 执行
			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);

			// 朋友标识
			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND, yMessage.pkAccount);
			CDebugRule.Assert(rIdentity != null);

			// 查找
			CClientFriend rFriend = null;

			// 查找
			if (!rOwner.FriendInventory.LookupContent<CClientFriend>(rIdentity, out rFriend))
			{
				throw new CSimulationException("CFriendHandler::OnFriendDisown", 1);
			}

			// 脱离
			rFriend.Disown();

			// 删除
			string strNickname = rFriend.Nickname;
			if (!rOwner.FriendInventory.DeleteContent(rIdentity))
			{
				throw new CSimulationException("CFriendHandler::OnFriendDisown", 2);
			}

			// 请求脱离
			if (!SimulationComponent.OnFriendDisown(strNickname))
			{
				throw new CSimulationException("CFriendHandler::OnFriendDisown", 3);
			}

			return true;
		}

		/// <summary>
		/// Refreshes the gift countdown, sends a note carrying the message's item and amount as
		/// gold, and then reports the gift.
		/// </summary>
		public bool OnFriendPost(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_POST yMessage = new DTOC_FRIEND_POST(rInstruction.Operand);

			// 执行
			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);

			// 朋友标识
			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND, yMessage.pkAccount);
			CDebugRule.Assert(rIdentity != null);

			// 查找
			CClientFriend rFriend = null;

			// 查找
			if (!rOwner.FriendInventory.LookupContent<CClientFriend>(rIdentity, out rFriend))
			{
				throw new CSimulationException("CFriendHandler::OnFriendPost", 1);
			}

			// 刷新好友赠礼倒计时
			rFriend.RefreshGift(Timer, yMessage.nCountdown);

			// 发送便笺
			if (!SimulationComponent.SendNotePost(yMessage.pkAccount, yMessage.strUser,
				yMessage.strWriter, yMessage.strMessage, yMessage.idxItem, MONEY_TYPE.MONEY_GOLD, yMessage.nNumber))
				return CDebugRule.ErrorReturn<bool>(false);

			// 赠送好友
			if (!SimulationComponent.OnFriendPost(rFriend))
			{
				throw new CSimulationException("CFriendHandler::OnFriendPost", 2);
			}

			return true;
		}

		/// <summary>
		/// Unlike the other handlers, this one reads SimulationComponent.Home instead of Land, and
		/// looks the friend up in that inventory.
		/// </summary>
		public bool OnFriendReward(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_REWARD yMessage = new DTOC_FRIEND_REWARD(rInstruction.Operand);

			// 执行
			CClientLand rOwner = SimulationComponent.Home;
			CDebugRule.Assert(rOwner != null);

			// 朋友标识
			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FRIEND, yMessage.pkAccount);
			CDebugRule.Assert(rIdentity != null);

			// 查找
			CClientFriend rFriend = null;

			// 查找
			if (!rOwner.FriendInventory.LookupContent<CClientFriend>(rIdentity, out rFriend))
			{
				throw new CSimulationException("CFriendHandler::OnFriendReward", 1);
			}

			// 刷新好友访问倒计时
			rFriend.RefreshVisit(Timer, yMessage.nCountdown);

			// 增加能量点
			int nDeltaEp = yMessage.sEp.uCurrent - rOwner.Ep.Current;
			CDebugRule.Assert(nDeltaEp >= 0);
			rOwner.Ep.SetPoint(yMessage.sEp);

			// 增加金钱
			int nDeltaGem = rOwner.Money.OffsetGem(yMessage.sMoney.uGem);
			CDebugRule.Assert(nDeltaGem >= 0);
			int nDeltaGold = rOwner.Money.OffsetGold(yMessage.sMoney.uGold);
			CDebugRule.Assert(nDeltaGold >= 0);
			// SetMoney runs after both offsets, so the notification gets the gem and gold deltas
			// together with the new totals.
			rOwner.Money.SetMoney(yMessage.sMoney);

			// 访问好友
			if (!SimulationComponent.OnFriendReward(nDeltaEp, nDeltaGem, nDeltaGold))
			{
				throw new CSimulationException("CFriendHandler::OnFriendReward", 2);
			}

			return true;
		}

		/// <summary>
		/// Touches no inventory. It builds a LAND identity from the avatar key and this client's
		/// shard key, then passes it with the host and port from the message.
		/// </summary>
		public bool OnFriendNavigate(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_NAVIGATE yMessage = new DTOC_FRIEND_NAVIGATE(rInstruction.Operand);

			// 执行
			LIST_ADDRESS_DATA rAddress = yMessage.sAddressData;
			ushort cShard = ClientOption.ShardKey;

			// 标识
			CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.LAND,
				yMessage.pkAvatar, cShard);
			CDebugRule.Assert(rIdentity != null);

			// 前往好友家园
			if (!SimulationComponent.OnFriendNavigate(rIdentity, rAddress.strHost, rAddress.nPort))
			{
				throw new CSimulationException("CFriendHandler::OnFriendNavigate", 1);
			}

			return true;
		}
		
		/// <summary>
		/// Forwards the user and image link unchanged.
		/// </summary>
		public bool OnFriendImage(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FRIEND_IMAGE yMessage = new DTOC_FRIEND_IMAGE(rInstruction.Operand);

			// 执行
			if (!SimulationComponent.OnFriendImage(yMessage.strUser, yMessage.strImageLink))
			{
				throw new CSimulationException("CFriendHandler::OnFriendImage", 1);
			}

			return true;
		}

		/// <summary>
		/// Adds any follower in the list that is not already in the follower inventory. Existing
		/// followers are not refreshed, none are removed, and SimulationComponent is not notified.
		/// </summary>
		public bool OnFollowerList(CDocumentReader rInstruction)
		{
			// 解包
			DTOC_FOLLOWER_LIST yMessage = new DTOC_FOLLOWER_LIST(rInstruction.Operand);

			// 执行
			LIST_FOLLOWER_DATA[] aFollower = yMessage.aFollower;
			CClientLand rOwner = SimulationComponent.Land;
			CDebugRule.Assert(rOwner != null);
			// Each lookup writes rFollower through out, so a value from one iteration never
			// carries into the next.
			CClientFollower rFollower = null;

			// 遍历
			for (int nIndex = 0; nIndex < aFollower.Length; nIndex++)
			{
				// 标识
				CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.FOLLOWER,
					aFollower[nIndex].pkAccount);
				CDebugRule.Assert(rIdentity != null);

				// 查找
				if (!rOwner.FollowerInventory.LookupContent<CClientFollower>(rIdentity, out rFollower))
				{
					// 创建
					rFollower = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientFollower;
					CDebugRule.Assert(rFollower != null);
					// Owner is set only on a newly created follower; one found by lookup keeps its
					// owner.
					rFollower.Owner = rOwner.Self;
				}

				// 不在列表里需要构造
				if (!rOwner.FollowerInventory.IsExistContent(rIdentity))
				{
					// 创建流
					CFollowerStream rStream = new CFollowerStream();
					CDebugRule.Assert(rStream != null);

					// 流初始化
					rStream.pkAccount = aFollower[nIndex].pkAccount;
					rStream.strUser = aFollower[nIndex].strUser;
					rStream.strNickname = aFollower[nIndex].strNickname;
					rStream.strCountry = aFollower[nIndex].strCountry;
					rStream.strMacAddress = aFollower[nIndex].strMacAddress;
					rStream.uLevel = aFollower[nIndex].nLevel;
					rStream.uCp = aFollower[nIndex].nCp;
					rStream.cPlatform = aFollower[nIndex].cPlatform;
					rStream.cGender = aFollower[nIndex].cGender;
					rStream.bGuest = aFollower[nIndex].bGuest;

					// 装载对象
					if (!rFollower.Load(rStream))
						return CDebugRule.ErrorReturn<bool>(false);

					// 添加粉丝
					if (!rOwner.FollowerInventory.AddContent(rFollower))
					{
						throw new CSimulationException("CEntryHandler::OnFollowerLoad", 1);
					}
				}
			}

			return true;
		}
	}

}
