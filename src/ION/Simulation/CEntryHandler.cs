/*
 * Rebuilds the client's view of a land from a chain of server replies, in which each handler turns
 * one reply into client objects and then sends the request for the next part. The chain runs land,
 * friends, units, avatars, works, items, then notes and missions; the last two are requested only
 * when ClientOption.IsAccount is set, and otherwise the chain ends after items. Every handler
 * reads the shared SimulationComponent.Land, and the visit handlers also read
 * SimulationComponent.Home, so Land must already be attached before any load reply after
 * OnLandEnter arrives. Return, visit and ready handlers detach or switch lands and restart the
 * chain through SendLandEnter. Relative server times in seconds become absolute times by adding
 * them to Timer.Now.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using ION;
using ION.Engine;
using ION.Rule;
using ION.Share;
using ION.Math;

using UnityEngine.SceneManagement;
#endregion

namespace ION.Simulation
{
  /// <summary>
  /// Handlers share one failure pattern. A failed parse, table lookup or Load returns through
  /// CDebugRule.ErrorReturn with false. A failed add to an inventory, or a failed
  /// SimulationComponent notification after client state has already changed, throws
  /// CSimulationException tagged with the handler name and a step code.
  /// </summary>
  public class CEntryHandler : CDomainHandler
  {
    public CEntryHandler()
      : base()
    {
    }

    /// <summary>
    /// Attaches the land described by the reply and adds an NPC-sorted friend entry for that land
    /// to its own friend list. It may claim a visit reward on the home land, then asks for the
    /// friend list. This reply starts the load chain, so every later handler depends on AttachLand
    /// having succeeded here.
    /// </summary>
    public bool OnLandEnter(CDocumentReader rInstruction)
    {
      DTOC_LAND_ENTER Instruction = new DTOC_LAND_ENTER(rInstruction.Operand);

      // The same block array is copied into the land stream and also passed on to
      // SimulationComponent.OnLandEnter below.
      UInt32[] aBlock = Instruction.aBlock;

      CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_LAND, Instruction.pkLand);
      CDebugRule.Assert(rIdentity != null);

      CLandStream rLand = new CLandStream();
      CDebugRule.Assert(rLand != null);

      rLand.strUser = Instruction.strUser;
      rLand.strNickname = Instruction.strNickname;
      rLand.idxKind = Instruction.idxKind;
      rLand.idxExploration = Instruction.idxExploration;
      rLand.uLevel = Instruction.nLevel;
      rLand.pXp = new CPointProxy(Instruction.sXp.uMaximum, Instruction.sXp.uCurrent);
      rLand.pEp = new CPointProxy(Instruction.sEp.uMaximum, Instruction.sEp.uCurrent);
      rLand.pCp = new CPointProxy(Instruction.sCp.uMaximum, Instruction.sCp.uCurrent);
      rLand.pMoney = new CMoneyProxy(Instruction.sMoney);
      rLand.nSlot = Instruction.nSlot;
      // The countdown is relative, so a value of 600 puts dtChange ten minutes after the current
      // Timer time.
      rLand.dtChange = Timer.Now.AddSeconds(Instruction.nCountdown);
      rLand.ltBlock = new List<UInt32>(aBlock);

      // Must come before the table lookups and the friend entry, because SimulationComponent.Land
      // read further down is the land attached here.
      if (!SimulationComponent.AttachLand(rIdentity, rLand))
      {
        return CDebugRule.ErrorReturn<Boolean>("OnLandEnter !SimulationComponent.AttachLand(rLand)", false);
      }

      if (!SimulationComponent.OnLandEnter(aBlock))
      {
        return CDebugRule.ErrorReturn<Boolean>("OnLandEnter !SimulationComponent.OnLandEnter(aBlock)", false);
      }

      // Both tables are keyed by the land's kind index. The actor text gives the friend entry its
      // name and the land form gives its level, so a kind missing from either table ends the
      // handler before the friend entry is built.
      CActorTextTable rActorTextTable = null;

      if (!ShareComponent.LookupTable<CActorTextTable>(TABLE_TYPE.ACTOR_TEXT, ref rActorTextTable))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CActorText rActorText = null;

      if (!rActorTextTable.LookupData(Instruction.idxKind, ref rActorText))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CLandFormTable rLandFormTable = null;

      if (!ShareComponent.LookupTable<CLandFormTable>(TABLE_TYPE.LAND_FORM, ref rLandFormTable))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CLandForm rLandForm = null;

      if (!rLandFormTable.LookupData(Instruction.idxKind, ref rLandForm))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      // The identity uses the account key from the reply, while the stream below stores
      // ClientOption.AccountKey. Later lookups by identity, such as in OnNpcVisit, therefore use
      // the reply's key.
      CSimulationIdentity rFriendIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_FRIEND, Instruction.pkAccount);
      CDebugRule.Assert(rFriendIdentity != null);

      CFriendStream rFriend = new CFriendStream();
      CDebugRule.Assert(rFriend != null);

      rFriend.pkAccount = ClientOption.AccountKey;
      rFriend.strUser = String.Empty;
      rFriend.strNickname = rActorText.Name;
      rFriend.strCountry = ClientOption.Country;
      rFriend.strMacAddress = ClientOption.MacAddress;
      rFriend.eSortType = FRIEND_SORT_TYPE.FST_NPC;
      rFriend.eStateType = FRIEND_STATE_TYPE.FS_ADMIT;
      rFriend.uLevel = rLandForm.Level;
      rFriend.cPlatform = ClientOption.Platform;
      rFriend.cGender = ClientOption.Gender;
      rFriend.bGuest = false;
      rFriend.dtGift = Timer.Now;
      rFriend.dtVisit = Timer.Now;

      // The factory result is cast with as, so an identity type that yields another class gives
      // null, and only the assert catches it.
      CClientFriend rSelf = SimulationComponent.ObjectFactory.CreateObject(rFriendIdentity) as CClientFriend;
      CDebugRule.Assert(rSelf != null);

      if (!rSelf.Load(rFriend))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      // Failing to add this entry throws instead of returning false, because the land is already
      // attached at this point.
      if (!rSelfLand.FriendInventory.AddContent(rSelf))
      {
        throw new CSimulationException("CEntryHandler::OnLandEnter");
      }

      // A friend's town: the visit reward is asked for once its land is the one shown.
      CClientLand rHomeLand = SimulationComponent.Home;
      // The reward path runs only when a home land exists, it is a different object from the land
      // just attached, and the home friend list contains the user named in the reply. Entering
      // one's own land, or a land of someone not on the friend list, skips it.
      if (rHomeLand != null && rHomeLand != rSelfLand && rHomeLand.FriendInventory.IsExistUser(Instruction.strUser))
      {
        if (!RewardFriend(rHomeLand, Instruction.strUser, Instruction.strNickname)) return CDebugRule.ErrorReturn<Boolean>(false);
      }

      // The next link of the chain; the reply is handled by OnFriendLoad.
      if (!SimulationComponent.SendFriendLoad())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Merges the friend list from the reply into the current land's friend inventory, then
    /// notifies the component and requests units.
    /// </summary>
    public bool OnFriendLoad(CDocumentReader rInstruction)
    {
      DTOC_FRIEND_LOAD Instruction = new DTOC_FRIEND_LOAD(rInstruction.Operand);

      LIST_FRIEND_DATA[] aFriend = Instruction.aFriend;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      // Reused across iterations; each pass either finds an existing entry or creates a fresh
      // object.
      CClientFriend rFriend = null;

      for (int i = 0; i < aFriend.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_FRIEND, aFriend[i].pkAccount);
        CDebugRule.Assert(rIdentity != null);

        if (!rSelfLand.FriendInventory.LookupContent<CClientFriend>(rIdentity, ref rFriend))
        {
          rFriend = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientFriend;
          CDebugRule.Assert(rFriend != null);
        }

        // Cp is written before the existence check, so friends that are already present get their
        // Cp refreshed even though nothing else about them is reloaded.
        rFriend.Cp = aFriend[i].nCp;

        // True for entries found by the lookup above, so only newly created objects are loaded and
        // added. If the reply lists the same account twice, the second pass finds the first one
        // and only updates its Cp.
        if (!rSelfLand.FriendInventory.IsExistContent(rIdentity))
        {
          CFriendStream rStream = new CFriendStream();
          CDebugRule.Assert(rStream != null);

          rStream.pkAccount = aFriend[i].pkAccount;
          rStream.strUser = aFriend[i].strUser;
          rStream.strNickname = aFriend[i].strNickname;
          rStream.strCountry = aFriend[i].strCountry;
          rStream.strMacAddress = aFriend[i].strMacAddress;
          rStream.eSortType = FRIEND_SORT_TYPE.FST_AVATAR;
          rStream.eStateType = aFriend[i].eStateType;
          rStream.uLevel = aFriend[i].nLevel;
          rStream.cPlatform = aFriend[i].cPlatform;
          rStream.cGender = aFriend[i].cGender;
          rStream.bGuest = aFriend[i].bGuest;
          // nGift and nVisit are seconds from now. For example, nGift 3600 makes dtGift one hour
          // after the current Timer time.
          rStream.dtGift = Timer.Now.AddSeconds(aFriend[i].nGift);
          rStream.dtVisit = Timer.Now.AddSeconds(aFriend[i].nVisit);

          if (!rFriend.Load(rStream))
          {
            return CDebugRule.ErrorReturn<Boolean>(false);
          }

          if (!rSelfLand.FriendInventory.AddContent(rFriend))
          {
            throw new CSimulationException("CEntryHandler::OnFriendLoad", 1);
          }
        }
      }

      if (!SimulationComponent.OnFriendLoadEntry(rSelfLand.FriendInventory))
      {
        throw new CSimulationException("CEntryHandler::OnFriendLoad", 3);
      }

      // The next link of the chain; the reply is handled by OnUnitLoad.
      if (!SimulationComponent.SendUnitLoad())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Builds every unit in the reply, brings each one up to the current time, and files it in the
    /// land's unit inventory, then notifies the component and requests avatars.
    /// </summary>
    public bool OnUnitLoad(CDocumentReader rInstruction)
    {
      DTOC_UNIT_LOAD Instruction = new DTOC_UNIT_LOAD(rInstruction.Operand);

      LIST_UNIT_DATA[] aUnit = Instruction.aUnit;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      for (int i = 0; i < aUnit.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.UNIT, aUnit[i].pkUnit);
        CDebugRule.Assert(rIdentity != null);

        CUnitStream rStream = new CUnitStream();
        CDebugRule.Assert(rStream != null);

        rStream.idxItem = aUnit[i].idxItem;
        rStream.eStateType = aUnit[i].eStateType;
        rStream.uLevel = aUnit[i].nLevel;
        rStream.pt3dLocation = new CPoint3d(aUnit[i].pt3dLocation);
        rStream.eRotateType = aUnit[i].eRotateType;
        rStream.dtState = Timer.Now.AddSeconds(aUnit[i].nCountdown);

        // Runs on the stream before any object exists; a failure stops the handler with the units
        // from earlier iterations already added.
        if (!rStream.SetReward())
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        CClientUnit rUnit = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientUnit;
        CDebugRule.Assert(rUnit != null);

        if (!rUnit.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        // Update runs after Load and before AddUnit, and StateType is read only after Update. The
        // inventory therefore files the unit under whatever state Update left it in once its
        // countdown has been applied.
        if (!rUnit.Update(Timer, false))
        {
          throw new CSimulationException("CEntryHandler::OnUnitLoad", 1);
        }

        if (!rSelfLand.UnitInventory.AddUnit(rUnit, rUnit.StateType))
        {
          throw new CSimulationException("CEntryHandler::OnUnitLoad", 2);
        }
      }

      if (!SimulationComponent.OnUnitLoad(rSelfLand.UnitInventory))
      {
        throw new CSimulationException("CEntryHandler::OnUnitLoad", 3);
      }

      // The next link of the chain; the reply is handled by OnAvatarLoad.
      if (!SimulationComponent.SendAvatarLoad())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Builds each avatar together with its equipped items and skills, spawns and publishes it,
    /// adds it to the land, and then adjusts its hit and mana points. After every avatar is done,
    /// it notifies the component and requests works.
    /// </summary>
    public bool OnAvatarLoad(CDocumentReader rInstruction)
    {
      DTOC_AVATAR_LOAD Instruction = new DTOC_AVATAR_LOAD(rInstruction.Operand);

      LIST_AVATAR_DATA[] aAvatar = Instruction.aAvatar;

      // Avatar and item identities carry this shard key. OnWorkLoad and OnMissionLoad must build
      // avatar identities the same way to refer to these avatars.
      UInt16 idxShard = ClientOption.ShardKey;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      for (int i = 0; i < aAvatar.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, aAvatar[i].pkAvatar, idxShard);
        CDebugRule.Assert(rIdentity != null);

        CAvatarStream rStream = new CAvatarStream();
        CDebugRule.Assert(rStream != null);

        // The stream carries only the nickname and the kind. Every other stat is assigned directly
        // after Load, so the reply's values are the ones left on the avatar whatever Load set.
        rStream.strNickname = ClientOption.Nickname;
        rStream.idxKind = aAvatar[i].idxKind;

        CClientAvatar rAvatar = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientAvatar;
        CDebugRule.Assert(rAvatar != null);

        if (!rAvatar.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        rAvatar.ConditionType = aAvatar[i].eConditionType;
        rAvatar.Level = aAvatar[i].nLevel;
        rAvatar.Xp = new CPointProxy(aAvatar[i].sXp);
        rAvatar.Hp = new CPointProxy(aAvatar[i].sHp);
        rAvatar.Mp = new CPointProxy(aAvatar[i].sMp);
        rAvatar.Lp = new CPointProxy(aAvatar[i].sLp);
        rAvatar.UpgradeProxy = new CUpgradeProxy(aAvatar[i].sUpgrade);
        rAvatar.IsGuest = ClientOption.IsGuest;
        // nCountdown is seconds from now; 0 makes the condition time the current Timer time.
        rAvatar.ConditionTime = Timer.Now.AddSeconds(aAvatar[i].nCountdown);

        LIST_ITEM_DATA[] aItem = aAvatar[i].aItem;

        for (int j = 0; j < aItem.Length; ++j)
        {
          CSimulationIdentity rItemIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[j].pkItem, idxShard);
          CDebugRule.Assert(rItemIdentity != null);

          CItemStream rItemStream = new CItemStream();
          CDebugRule.Assert(rItemStream != null);

          rItemStream.idxItem = aItem[j].idxItem;
          rItemStream.eCauseType = aItem[j].eCauseType;
          rItemStream.uLevel = aItem[j].nLevel;
          rItemStream.ltSocket = new List<UInt32>(aItem[j].aSocket);
          rItemStream.nNumber= aItem[j].nNumber;

          CClientItem rItem = SimulationComponent.ObjectFactory.CreateObject(rItemIdentity) as CClientItem;
          CDebugRule.Assert(rItem != null);

          if (!rItem.Load(rItemStream))
          {
            return CDebugRule.ErrorReturn<Boolean>(false);
          }

          // The item is put into the slot inventory before any union handling, so UniteUnion is
          // called with an item that is already in the avatar's slots.
          if (!rAvatar.SlotInventory.AddContent(rItem))
          {
            throw new CSimulationException("CEntryHandler::OnAvatarLoad", 2);
          }

          // A UnionIndex of 0 means the item takes no part in a union, and UniteUnion is skipped.
          if (rItem.UnionIndex != 0)
          {
            if (!UniteUnion(rAvatar, rItem))
            {
              throw new CSimulationException("CEntryHandler::OnAvatarLoad", 3);
            }
          }
        }

        LIST_SKILL_DATA[] aSkill = aAvatar[i].aSkill;

        for (int j = 0; j < aSkill.Length; ++j)
        {
          CSimulationIdentity rSkillIdentity = new CSimulationIdentity(SOB_TYPE.SKILL, aSkill[j].pkSkill);
          CDebugRule.Assert(rSkillIdentity != null);

          CSkillStream rSkillStream = new CSkillStream();
          CDebugRule.Assert(rSkillStream != null);

          rSkillStream.idxSkill = aSkill[j].idxSkill;
          rSkillStream.uLevel = aSkill[j].nLevel;

          CClientSkill rSkill = SimulationComponent.ObjectFactory.CreateObject(rSkillIdentity) as CClientSkill;
          CDebugRule.Assert(rSkill != null);

          if (!rSkill.Load(rSkillStream))
          {
            return CDebugRule.ErrorReturn<Boolean>(false);
          }

          if (!rAvatar.SkillInventory.AddContent(rSkill))
          {
            throw new CSimulationException("CEntryHandler::OnAvatarLoad", 5);
          }
        }

        // Spawn, Publish and State run in this fixed order, and all of them run before the avatar
        // joins the land's inventory. A failure in any of them throws with the avatar's items and
        // skills already attached to it.
        if (!rAvatar.Spawn())
        {
          throw new CSimulationException("CEntryHandler::OnAvatarLoad", 6);
        }

        if (!rAvatar.Publish())
        {
          throw new CSimulationException("CEntryHandler::OnAvatarLoad", 7);
        }

        if (!rAvatar.State(false))
        {
          throw new CSimulationException("CEntryHandler::OnAvatarLoad", 8);
        }

        if (!rSelfLand.AvatarInventory.AddContent(rAvatar))
        {
          throw new CSimulationException("CEntryHandler::OnAvatarLoad", 9);
        }

        // Runs last, after the avatar is in the inventory, and receives the hit and mana point
        // values from the reply, not the proxies already set on the avatar.
        if (!ReviseAvatar(rAvatar, aAvatar[i].sHp, aAvatar[i].sMp))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }
      }

      if (!SimulationComponent.OnAvatarLoad(rSelfLand.AvatarInventory))
      {
        throw new CSimulationException("CEntryHandler::OnAvatarLoad", 8);
      }

      // The next link of the chain; the reply is handled by OnWorkLoad.
      if (!SimulationComponent.SendWorkLoad())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Turns each work record into a client work owned by the land, updates it to the current time,
    /// and registers it with the work inventory through RequestWork, then notifies the component
    /// and requests items.
    /// </summary>
    public bool OnWorkLoad(CDocumentReader rInstruction)
    {
      DTOC_WORK_LOAD Instruction = new DTOC_WORK_LOAD(rInstruction.Operand);

      LIST_WORK_DATA[] aWork = Instruction.aWork;

      UInt16 idxShard = ClientOption.ShardKey;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      for (int i = 0; i < aWork.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.WORK, aWork[i].pkWork);
        CDebugRule.Assert(rIdentity != null);

        CWorkStream rStream = new CWorkStream();
        CDebugRule.Assert(rStream != null);

        rStream.idxWork = aWork[i].idxWork;
        // The unit identity has no shard key and the avatar identity has one, matching how
        // OnUnitLoad and OnAvatarLoad built them. Changing either side breaks the link between a
        // work and its unit or avatar.
        rStream.kUnitIdentity = new CSimulationIdentity(SOB_TYPE.UNIT, aWork[i].pkUnit);
        rStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, aWork[i].pkAvatar, idxShard);
        rStream.dtTarget = Timer.Now.AddSeconds(aWork[i].nCountdown);

        CClientWork rWork = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientWork;
        CDebugRule.Assert(rWork != null);

        // Owner is set before Load and Update so that both already see the land the work belongs
        // to.
        rWork.Owner = rSelfLand.Self;

        if (!rWork.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        if (!rWork.Update(Timer, false))
        {
          throw new CSimulationException("CEntryHandler::OnWorkLoad", 1);
        }

        if (!rSelfLand.WorkInventory.RequestWork(rWork))
        {
          throw new CSimulationException("CEntryHandler::OnWorkLoad", 2);
        }
      }

      if (!SimulationComponent.OnWorkLoad(rSelfLand.WorkInventory))
      {
        throw new CSimulationException("CEntryHandler::OnWorkLoad", 3);
      }

      // The next link of the chain; the reply is handled by OnItemLoad.
      if (!SimulationComponent.SendItemLoad())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Loads the land's loose items into its item inventory. It then either continues the chain to
    /// notes for an account, or finishes a visit by running the mission and town-info steps right
    /// away.
    /// </summary>
    public bool OnItemLoad(CDocumentReader rInstruction)
    {
      DTOC_ITEM_LOAD Instruction = new DTOC_ITEM_LOAD(rInstruction.Operand);

      LIST_ITEM_DATA[] aItem = Instruction.aItem;

      UInt16 idxShard = ClientOption.ShardKey;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      for (int i = 0; i < aItem.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[i].pkItem, idxShard);
        CDebugRule.Assert(rIdentity != null);

        CItemStream rStream = new CItemStream();
        CDebugRule.Assert(rStream != null);

        rStream.idxItem = aItem[i].idxItem;
        rStream.eCauseType = aItem[i].eCauseType;
        rStream.uLevel = aItem[i].nLevel;
        rStream.ltSocket = new List<UInt32>(aItem[i].aSocket);
        rStream.nNumber = aItem[i].nNumber;

        CClientItem rItem = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientItem;
        CDebugRule.Assert(rItem != null);

        if (!rItem.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        if (!rSelfLand.ItemInventory.AddContent(rItem))
        {
          throw new CSimulationException("CEntryHandler::OnItemLoad", 2);
        }
      }

      // Only an account continues to notes and missions. Otherwise those requests are never sent,
      // so this branch has to complete the town load itself.
      if (ClientOption.IsAccount)
      {
        if (!SimulationComponent.SendNoteLoad())
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }
      }
      else
      {
        // Notifies with the current land's mission inventory. On this branch that inventory has
        // not been filled by a mission reply.
        if (!SimulationComponent.OnMissionLoad(rSelfLand.MissionInventory))
        {
          throw new CSimulationException("CEntryHandler::OnItemLoad", 3);
        }

        // 남의 방문시 미션을 수행한다.

        CClientLand rHomeLand = SimulationComponent.Home;
        // The friend-visit missions run on the home land's mission inventory, not on the land
        // being shown, so Home must be attached on this branch.
        CDebugRule.Assert(rHomeLand != null);

        if (!rHomeLand.MissionInventory.PerformFriendVisit())
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        if (!SimulationComponent.OnLoadEndTownInfo())
        {
          throw new CSimulationException("CEntryHandler::OnItemLoad", 4);
        }
      }

      return true;
    }

    /// <summary>
    /// Loads each note together with its gift items, adds the notes to the land, and then branches
    /// on IsAccount the same way OnItemLoad does.
    /// </summary>
    public bool OnNoteLoad(CDocumentReader rInstruction)
    {
      DTOC_NOTE_LOAD Instruction = new DTOC_NOTE_LOAD(rInstruction.Operand);

      LIST_NOTE_DATA[] aNote = Instruction.aNote;

      UInt16 idxShard = ClientOption.ShardKey;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      for (int i = 0; i < aNote.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.NOTE, aNote[i].pkNote);
        CDebugRule.Assert(rIdentity != null);

        CNoteStream rStream = new CNoteStream();
        CDebugRule.Assert(rStream != null);

        rStream.strUser = aNote[i].strUser;
        rStream.strWriter = aNote[i].strWriter;
        rStream.strMessage = aNote[i].strMessage;
        rStream.dtInsertion = Timer.Now.AddSeconds(aNote[i].nCountdown);

        // Each gift item is added to this note's own gift inventory, and the note joins the land's
        // note inventory only after all of its gifts have been loaded.
        CClientNote rNote = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientNote;
        CDebugRule.Assert(rNote != null);

        if (!rNote.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        // 선물 아이템 처리

        LIST_ITEM_DATA[] aItem = aNote[i].aItem;

        for (int j = 0; j < aItem.Length; ++j)
        {
          CSimulationIdentity rItemIdentity = new CSimulationIdentity(SOB_TYPE.ITEM, aItem[j].pkItem, idxShard);
          CDebugRule.Assert(rItemIdentity != null);

          CItemStream rItemStream = new CItemStream();
          CDebugRule.Assert(rItemStream != null);

          rItemStream.idxItem = aItem[j].idxItem;
          rItemStream.eCauseType = aItem[j].eCauseType;
          rItemStream.uLevel = aItem[j].nLevel;
          rItemStream.ltSocket = new List<UInt32>(aItem[j].aSocket);
          rItemStream.nNumber = aItem[j].nNumber;

          CClientItem rItem = SimulationComponent.ObjectFactory.CreateObject(rItemIdentity) as CClientItem;
          CDebugRule.Assert(rItem != null);

          if (!rItem.Load(rItemStream))
          {
            return CDebugRule.ErrorReturn<Boolean>(false);
          }

          if (!rNote.GiftInventory.AddContent(rItem))
          {
            throw new CSimulationException("CEntryHandler::OnNoteLoad", 2);
          }
        }

        if (!rSelfLand.NoteInventory.AddContent(rNote))
        {
          throw new CSimulationException("CEntryHandler::OnNoteLoad", 3);
        }
      }

      // For an account, missions are requested and OnMissionLoad finishes the town load. Otherwise
      // the same closing steps as in OnItemLoad run here.
      if (ClientOption.IsAccount)
      {
        if (!SimulationComponent.SendMissionLoad())
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }
      }
      else
      {
        if (!SimulationComponent.OnMissionLoad(rSelfLand.MissionInventory))
        {
          throw new CSimulationException("CEntryHandler::OnNoteLoad", 4);
        }

        // 남의 방문시 미션을 수행한다.

        CClientLand rHomeLand = SimulationComponent.Home;
        CDebugRule.Assert(rHomeLand != null);

        if (!rHomeLand.MissionInventory.PerformFriendVisit())
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        if (!SimulationComponent.OnLoadEndTownInfo())
        {
          throw new CSimulationException("CEntryHandler::OnNoteLoad", 5);
        }
      }

      return true;
    }

    /// <summary>
    /// Loads missions and their goals into the land's mission inventory, notifies the component,
    /// marks the town load finished, and then runs the land's mission step. This is the last link
    /// of the chain for an account.
    /// </summary>
    public bool OnMissionLoad(CDocumentReader rInstruction)
    {
      DTOC_MISSION_LOAD Instruction = new DTOC_MISSION_LOAD(rInstruction.Operand);

      LIST_MISSION_DATA[] aMission = Instruction.aMission;

      UInt16 idxShard = ClientOption.ShardKey;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      for (int i = 0; i < aMission.Length; ++i)
      {
        CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_MISSION, aMission[i].pkMission);
        CDebugRule.Assert(rIdentity != null);

        CMissionStream rStream = new CMissionStream();
        CDebugRule.Assert(rStream != null);

        rStream.idxMission = aMission[i].idxMission;
        rStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, aMission[i].pkAvatar, idxShard);

        CClientMission rMission = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientMission;
        CDebugRule.Assert(rMission != null);

        if (!rMission.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        // The mission is added before its goals are loaded, and each goal goes into the mission's
        // own goal inventory.
        if (!rSelfLand.MissionInventory.AddContent(rMission))
        {
          throw new CSimulationException("CEntryHandler::OnMissionLoad", 1);
        }

        LIST_GOAL_DATA[] aGoal = aMission[i].aGoal;

        for (int j = 0; j < aGoal.Length; ++j)
        {
          // Goal identities come from idxGoal, not from a per-mission key, so two missions can
          // hold goals with equal identities in their separate inventories.
          CSimulationIdentity rGoalIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_GOAL, aGoal[j].idxGoal);
          CDebugRule.Assert(rGoalIdentity != null);

          CGoalStream rGoalStream = new CGoalStream();
          CDebugRule.Assert(rGoalStream != null);

          rGoalStream.nStep = aGoal[j].nStep;
          rGoalStream.bComplete = aGoal[j].bComplete;

          CClientGoal rGoal = SimulationComponent.ObjectFactory.CreateObject(rGoalIdentity) as CClientGoal;
          CDebugRule.Assert(rGoal != null);

          if (!rGoal.Load(rGoalStream))
          {
            return CDebugRule.ErrorReturn<Boolean>(false);
          }

          if (!rMission.GoalInventory.AddContent(rGoal))
          {
            throw new CSimulationException("CEntryHandler::OnMissionLoad", 2);
          }
        }
      }

      if (!SimulationComponent.OnMissionLoad(rSelfLand.MissionInventory))
      {
        throw new CSimulationException("CEntryHandler::OnMissionLoad", 3);
      }

      // OnLoadEndTownInfo comes before rSelfLand.Mission(), so the land's mission step runs only
      // after the load has been reported as finished.
      if (!SimulationComponent.OnLoadEndTownInfo())
      {
        throw new CSimulationException("CEntryHandler::OnMissionLoad", 4);
      }

      if (!rSelfLand.Mission())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Hands the host and port from the reply to the component. A failure throws, because the
    /// handler has nothing to return to on the client side.
    /// </summary>
    public bool OnLandReady(CDocumentReader rInstruction)
    {
      DTOC_LAND_READY Instruction = new DTOC_LAND_READY(rInstruction.Operand);

      LIST_ADDRESS_DATA sAddressData = Instruction.sAddressData;

      if (!SimulationComponent.OnLandReady(sAddressData.strHost, sAddressData.nPort))
      {
        throw new CSimulationException("CEntryHandler::OnLandReady");
      }

      return true;
    }
    
    /// <summary>
    /// Handles a return to one's own land: it detaches the shown land in one case, always detaches
    /// home, notifies the component, and restarts the load chain with a plain land-enter request.
    /// </summary>
    public bool OnLandReturn(CDocumentReader rInstruction)
    {
      DTOC_LAND_RETURN Instruction = new DTOC_LAND_RETURN(rInstruction.Operand);

      // A reply for another account is rejected before any land is detached.
      if (Instruction.pkAccount != ClientOption.AccountKey)
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      // The shown land is detached only when its KindIndex is 1; for any other kind, only the home
      // land is detached.
      if (rSelfLand.KindIndex == 1)
      {
        if (!SimulationComponent.DetachLand(rSelfLand.Self))
        {
          throw new CSimulationException("CEntryHandler::OnLandReturn", 1);
        }
      }

      if (!SimulationComponent.DetachHome())
      {
        throw new CSimulationException("CEntryHandler::OnLandReturn", 2);
      }

      if (!SimulationComponent.OnLandReturn())
      {
        throw new CSimulationException("CEntryHandler::OnLandReturn", 3);
      }

      // The request carries no account, unlike the visit handlers, and its reply starts again at
      // OnLandEnter.
      if (!SimulationComponent.SendLandEnter())
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Starts a visit to another player's land. The friend must exist in the home land's friend
    /// list and be avatar-sorted; then avatars on the shown land are swept before the land-enter
    /// request for that friend is sent.
    /// </summary>
    public bool OnFriendVisit(CDocumentReader rInstruction)
    {
      DTOC_FRIEND_VISIT Instruction = new DTOC_FRIEND_VISIT(rInstruction.Operand);

      CClientLand rHomeLand = SimulationComponent.Home;
      CDebugRule.Assert(rHomeLand != null);

      CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_FRIEND, Instruction.pkAccount);
      CDebugRule.Assert(rIdentity != null);

      CClientFriend rFriend = null;

      // Looked up on Home, not Land, because the shown land may already be someone else's, while
      // the friend list being used belongs to the home land.
      if (!rHomeLand.FriendInventory.LookupContent<CClientFriend>(rIdentity, ref rFriend))
      {
        throw new CSimulationException("CEntryHandler::OnFriendVisit", 1);
      }

      // An NPC-sorted entry, such as the one OnLandEnter adds, is refused here; those entries go
      // through OnNpcVisit.
      if (rFriend.SortType != FRIEND_SORT_TYPE.FST_AVATAR)
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      // The sweep runs before the component is told of the visit, so the avatars of the current
      // land are cleared before the switch.
      rSelfLand.AvatarInventory.SweepAvatar();

      if (!SimulationComponent.OnFriendVisit(rFriend))
      {
        throw new CSimulationException("CEntryHandler::OnFriendVisit", 3);
      }

      if (!SimulationComponent.SendLandEnter(Instruction.pkAccount, rFriend.Nickname))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Like OnFriendVisit, but it does not check the friend list. The whole reply is handed to the
    /// component, and the account and nickname are taken straight from it.
    /// </summary>
    public bool OnAvatarVisit(CDocumentReader rInstruction)
    {
      DTOC_AVATAR_VISIT Instruction = new DTOC_AVATAR_VISIT(rInstruction.Operand);

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      rSelfLand.AvatarInventory.SweepAvatar();

      if (!SimulationComponent.OnAvatarVisit(Instruction))
      {
        throw new CSimulationException("CEntryHandler::OnAvatarVisit", 3);
      }

      if (!SimulationComponent.SendLandEnter(Instruction.pkAccount, Instruction.strNickname))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      return true;
    }

    /// <summary>
    /// Visits an NPC land without asking the server for the land's contents. The current land is
    /// rebuilt on the client from the actor-text and land-form tables keyed by idxFriend, then the
    /// unit inventory is refreshed.
    /// </summary>
    public bool OnNpcVisit(CDocumentReader rInstruction)
    {
      DTOC_NPC_VISIT Instruction = new DTOC_NPC_VISIT(rInstruction.Operand);

      CClientLand rHomeLand = SimulationComponent.Home;
      CDebugRule.Assert(rHomeLand != null);

      CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.CLIENT_FRIEND, Instruction.pkAccount);
      CDebugRule.Assert(rIdentity != null);

      CClientFriend rFriend = null;

      // The NPC must be in the home land's friend list and be NPC-sorted, or the handler stops
      // before touching the shown land.
      if (!rHomeLand.FriendInventory.LookupContent<CClientFriend>(rIdentity, ref rFriend))
      {
        throw new CSimulationException("CEntryHandler::OnNpcVisit", 1);
      }

      if (rFriend.SortType != FRIEND_SORT_TYPE.FST_NPC)
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      if (!SimulationComponent.OnNpcVisit(rFriend))
      {
        throw new CSimulationException("CEntryHandler::OnNpcVisit", 2);
      }

      CActorTextTable rActorTextTable = null;

      if (!ShareComponent.LookupTable<CActorTextTable>(TABLE_TYPE.ACTOR_TEXT, ref rActorTextTable))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CActorText rActorText = null;

      if (!rActorTextTable.LookupData(Instruction.idxFriend, ref rActorText))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CLandFormTable rLandFormTable = null;

      if (!ShareComponent.LookupTable<CLandFormTable>(TABLE_TYPE.LAND_FORM, ref rLandFormTable))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CLandForm rLandForm = null;

      if (!rLandFormTable.LookupData(Instruction.idxFriend, ref rLandForm))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);

      // Overwrites the shown land's name, kind, level, points, money and block list in place,
      // without detaching it, so its other state must be cleared separately below.
      rSelfLand.Nickname = rActorText.Name;
      rSelfLand.KindIndex = Instruction.idxFriend;
      rSelfLand.Level = rLandForm.Level;
      rSelfLand.Xp.SetPoint(0, 0);
      rSelfLand.Ep.SetPoint(99, 99);
      rSelfLand.Money.SetMoney(0, 0);
      rSelfLand.BlockList.Clear();

      foreach (UInt32 uBlock in rLandForm.BlockList)
      {
        rSelfLand.BlockList.Add(uBlock);
      }

      // Old units are removed before the form's units are added, so the inventory ends up holding
      // only the NPC layout.
      rSelfLand.UnitInventory.RemoveContent();

      UInt32 uLedgerKey = 0;

      foreach (CUnitForm rUnitForm in rLandForm.UnitList)
      {
        // Unit keys are numbered from one by pre-increment, so a form with three units gives keys
        // 1, 2 and 3, all built with the same fixed shard value.
        CSimulationIdentity rUnitIdentity = new CSimulationIdentity(SOB_TYPE.UNIT, ++uLedgerKey, (UInt16)2);
        CDebugRule.Assert(rUnitIdentity != null);

        CUnitStream rStream = new CUnitStream();
        CDebugRule.Assert(rStream != null);

        rStream.idxItem = rUnitForm.ItemIndex;
        // Every NPC unit starts complete at level 1, timed at the current moment and with no
        // reward, whatever its form lists.
        rStream.eStateType = UNIT_STATE_TYPE.UST_COMPLETE;
        rStream.uLevel = 1;
        rStream.pt3dLocation = rUnitForm.Location;
        rStream.eRotateType = rUnitForm.RotateType;
        rStream.dtState = Timer.Now;
        rStream.bReward = false;

        CClientUnit rUnit = SimulationComponent.ObjectFactory.CreateObject(rUnitIdentity) as CClientUnit;
        CDebugRule.Assert(rUnit != null);

        if (!rUnit.Load(rStream))
        {
          return CDebugRule.ErrorReturn<Boolean>(false);
        }

        if (!rUnit.Update(Timer, false))
        {
          throw new CSimulationException("CEntryHandler::OnNpcVisit", 3);
        }

        if (!rSelfLand.UnitInventory.AddUnit(rUnit, rUnit.StateType))
        {
          throw new CSimulationException("CEntryHandler::OnNpcVisit", 4);
        }
      }

      // Works, avatars and items from the previous land are cleared, because no reply will replace
      // them for an NPC land.
      rSelfLand.WorkInventory.RemoveContent();
      rSelfLand.AvatarInventory.RemoveContent();
      rSelfLand.ItemInventory.RemoveContent();

      // Clearing IsAccount sends any later item or note load down the visit branch instead of
      // requesting notes and missions.
      ClientOption.IsAccount = false;

      if (!SimulationComponent.OnUnitRefresh(rSelfLand.UnitInventory))
      {
        throw new CSimulationException("CEntryHandler::OnNpcVisit", 5);
      }

      return true;
    }
    
    /// <summary>
    /// Applies an avatar's returned stats to the copy already in the land's avatar inventory,
    /// clears its cooldowns and shots, and reports the return and the end of the town load. The
    /// avatar must already have been loaded by OnAvatarLoad, or the handler throws.
    /// </summary>
    public bool OnAvatarReturn(CDocumentReader rInstruction)
    {
      DTOC_AVATAR_RETURN Instruction = new DTOC_AVATAR_RETURN(rInstruction.Operand);

      UInt16 idxShard = ClientOption.ShardKey;

      CClientLand rSelfLand = SimulationComponent.Land;
      CDebugRule.Assert(rSelfLand != null);
      // Pushes the land's change time 300 seconds, five minutes, past the current Timer time.
      rSelfLand.ChangeTime = Timer.Now.AddSeconds(300);

      // The party is cleared before the lookup, so it is already empty when an unknown avatar
      // makes the handler throw.
      rSelfLand.FriendInventory.ClearParty();

      CSimulationIdentity rIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, Instruction.pkAvatar, idxShard);
      CDebugRule.Assert(rIdentity != null);

      CClientAvatar rAvatar = null;

      if (!rSelfLand.AvatarInventory.LookupContent<CClientAvatar>(rIdentity, ref rAvatar))
      {
        throw new CSimulationException("CEntryHandler::OnAvatarReturn", 1);
      }

      rAvatar.Owner = rSelfLand.Self;
      rAvatar.ConditionType = Instruction.eConditionType;
      rAvatar.Level = Instruction.nLevel;
      rAvatar.Xp.SetPoint(Instruction.sXp);
      rAvatar.Hp.SetPoint(Instruction.sHp);
      rAvatar.Mp.SetPoint(Instruction.sMp);
      rAvatar.Lp.SetPoint(Instruction.sLp);

      // The proxies have just been set from the reply, and BoundAvatar then receives only the
      // current hit and mana values from it.
      if (!BoundAvatar(rAvatar, Instruction.sHp.uCurrent, Instruction.sMp.uCurrent))
      {
        return CDebugRule.ErrorReturn<Boolean>(false);
      }

      if (!rAvatar.State(false))
      {
        throw new CSimulationException("CEntryHandler::OnAvatarReturn", 2);
      }

      // Set after State(false), so this condition time is the one that remains whatever State
      // assigned.
      rAvatar.ConditionTime = Timer.Now.AddSeconds(Instruction.nCountdown);

      rAvatar.CooltimeInventory.RemoveContent();
      
      rAvatar.DynashotInventory.RemoveContent();

      if (!SimulationComponent.OnAvatarReturn(rIdentity))
      {
        throw new CSimulationException("CEntryHandler::OnAvatarReturn", 3);
      }

      if (!SimulationComponent.OnLoadEndTownInfo())
      {
        throw new CSimulationException("CEntryHandler::OnAvatarReturn", 4);
      }

      return true;
    }
  }
}
