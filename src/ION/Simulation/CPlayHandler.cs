/*
 * Applies server play events to the client simulation. Each public handler decodes one fixed
 * operand struct from a CEventReader, finds the target it names (the hero, an actor from
 * ActorManager, the land, the area or an item inventory), writes the new values into that target,
 * and then calls the matching SimulationComponent notification. Where a handler reports a delta
 * (EP, CP, item count, money, MP/LP increase), it reads the stored value before overwriting it. A
 * false result from a required step throws CSimulationException with a step code. A missing or
 * unpublished actor is handled in one of three ways, depending on the handler: it throws, it
 * returns SkipError, or it returns true.
 */
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Math;
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// 动作流的处理器
    /// </summary>
    public class CPlayHandler : CZoneHandler
    {
        #region Methods
        /// <summary>
        /// 武器改变
        /// </summary>
        public bool OnAbilityWeapon(CEventReader rInstruction)
        {
            // Every handler starts the same way: an empty operand struct is created and GetOperand
            // fills it by ref from the event, so all values used below come from this decoded
            // copy.
            ZTOC_ABILITY_WEAPON est = new ZTOC_ABILITY_WEAPON();

            rInstruction.GetOperand(ref est);

            {
                // The weapon event carries no actor identity, so the new attack speed is written
                // straight to SimulationComponent.Hero. TAP and TMP are not stored here; they are
                // only forwarded to the notification.
                CClientAvatar avatar = SimulationComponent.Hero;
                CDebugRule.Assert(null != avatar);

                avatar.Speed.TAS = est.fTAS;
            }

            // TAS is already on the hero when this notification runs. A false return is treated as
            // fatal and thrown rather than returned.
            if (SimulationComponent.OnAbilityWeapon(est.nTAP, est.nTMP, est.fTAS))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityWeapon");
            }
            return true;
        }

        /// <summary>
        /// 护甲改变
        /// </summary>
        public bool OnAbilityArmor(CEventReader rInstruction)
        {
            ZTOC_ABILITY_ARMOR est = new ZTOC_ABILITY_ARMOR();

            rInstruction.GetOperand(ref est);

            // Only the TDP value is passed on. This handler writes nothing to an actor, land or
            // inventory.
            if (SimulationComponent.OnAbilityArmor(est.nTDP))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityArmor");
            }
            return true;
        }

        /// <summary>
        /// 修炼能力
        /// </summary>
        public bool OnAbilityMastery(CEventReader rInstruction)
        {
            ZTOC_ABILITY_MASTERY est = new ZTOC_ABILITY_MASTERY();

            rInstruction.GetOperand(ref est);

            // The raw id from the event is wrapped as an identity, and LookupActor resolves it
            // against the actors ActorManager currently holds.
            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientActor actor = null;
            // In this handler a missing actor throws with code 1, whereas the duration and HP
            // handlers skip the event instead.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref actor))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityMastery", 1);
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(actor))
            {
                //skip
            }
            else
            {
                // If the actor is not visible to this client, the result of SkipError is returned;
                // the duration, HP, MP and LP handlers return true in the same case.
                return SkipError();
            }

            //一次直接设置所有的点
            {
                // HP, TAS and TDS are all written before the notification, which takes no
                // arguments, so any reader of the new values must get them from the actor.
                actor.Hp.SetPoint(est.sHp);
                actor.Speed.TAS = est.fTAS;
                actor.Speed.TDS = est.fTDS;
            }

            if (SimulationComponent.OnAbilityMastery())
            {
            }
            else
            {
                // Code 2 separates a notification failure from the lookup failure, which is code
                // 1.
                throw new CSimulationException("CPlayHandler::OnAbilityMastery", 2);
            }
            return true;
        }

        /// <summary>
        /// 效力能力
        /// </summary>
        public bool OnAbilityDuration(CEventReader rInstruction)
        {
            ZTOC_ABILITY_DURATION est = new ZTOC_ABILITY_DURATION();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientActor actor = null;
            // A missing actor is not fatal here: the event ends with the result of SkipError and
            // nothing is changed.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref actor))
            {
            }
            else
            {
                return SkipError();
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(actor))
            {
                //skip
            }
            else
            {
                // A hidden actor counts as handled: true is returned without touching any state.
                return true;
            }

            //一次直接设置所有的点
            {
                // This is the same three-field update as the mastery handler, done as one group so
                // the actor never carries a mix of old and new values.
                actor.Hp.SetPoint(est.sHp);
                actor.Speed.TAS = est.fTAS;
                actor.Speed.TDS = est.fTDS;
            }

            if (SimulationComponent.OnAbilityDuration())
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityDuration", 2);
            }
            return true;
        }

        /// <summary>
        /// 改变生命
        /// </summary>
        public bool OnAbilityHp(CEventReader rInstruction)
        {
            ZTOC_ABILITY_HP est = new ZTOC_ABILITY_HP();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientActor actor = null;
            // A missing actor skips the event rather than throwing.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref actor))
            {
            }
            else
            {
                return SkipError();
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(actor))
            {
                //skip
            }
            else
            {
                return true;
            }

            // The HP point is set before OnAbilityHp receives the actor, so the notification
            // already sees the new value.
            actor.Hp.SetPoint(est.sHp);

            if (SimulationComponent.OnAbilityHp(actor))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityHp");
            }
            return true;
        }

        /// <summary>
        /// 改变魔法
        /// </summary>
        public bool OnAbilityMp(CEventReader rInstruction)
        {
            ZTOC_ABILITY_MP est = new ZTOC_ABILITY_MP();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientAvatar avatar = null;
            // The lookup target is typed CClientAvatar, because the Mp point is read from it
            // below.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref avatar))
            {
            }
            else
            {
                return SkipError();
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(avatar))
            {
                //skip
            }
            else
            {
                return true;
            }

            // increase compares the stored MP with the incoming uCurrent before SetPoint
            // overwrites it. For example, 40 going to 55 gives true, 55 going to 40 gives false,
            // and equal values give false.
            bool increase = avatar.Mp.Current < est.sMp.uCurrent;
            avatar.Mp.SetPoint(est.sMp);

            // 改变了魔法
            if (SimulationComponent.OnAbilityMp(avatar, increase))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityMp");
            }
            return true;
        }

        /// <summary>
        /// 改变活力
        /// </summary>
        public bool OnAbilityLp(CEventReader rInstruction)
        {
            ZTOC_ABILITY_LP est = new ZTOC_ABILITY_LP();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientAvatar avatar = null;
            // As in the MP handler, a missing avatar is skipped and a hidden one returns true.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref avatar))
            {
            }
            else
            {
                return SkipError();
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(avatar))
            {
                //skip
            }
            else
            {
                return true;
            }


            // The increase flag is taken before the overwrite, with the same rule as MP: strictly
            // less than the incoming current means an increase.
            bool increase = avatar.Lp.Current < est.sLp.uCurrent;
            avatar.Lp.SetPoint(est.sLp);

            // 改变了活力
            if (SimulationComponent.OnAbilityLp(avatar, increase))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityLp");
            }
            return true;
        }

        /// <summary>
        /// 改变ＥＰ（公众）
        /// </summary>
        public bool OnAbilityEp(CEventReader rInstruction)
        {
            ZTOC_ABILITY_EP est = new ZTOC_ABILITY_EP();

            rInstruction.GetOperand(ref est);

            // EP is stored on the land rather than on an actor. OffsetPoint is called before
            // SetPoint, so the offset is measured against the old stored value.
            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);
            int offsetEp = land.Ep.OffsetPoint(est.sEp.uCurrent);
            land.Ep.SetPoint(est.sEp);


            // The land's EP has already been changed by this point, so a missing avatar throws
            // code 1 after that update has been made.
            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientAvatar avatar = null;
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref avatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityEp", 1);
            }

            // The avatar and the EP offset computed above are both passed to the notification.
            if (SimulationComponent.OnAbilityEp(avatar, offsetEp))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityEp", 2);
            }
            return true;
        }

        /// <summary>
        /// 改变ＣＰ（公众）
        /// </summary>
        public bool OnAbilityCp(CEventReader rInstruction)
        {
            ZTOC_ABILITY_CP est = new ZTOC_ABILITY_CP();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);
            // The CP offset is taken against the old land value before SetPoint, in the same way
            // as EP.
            int offsetCp = land.Cp.OffsetPoint(est.sCp.uCurrent);
            land.Cp.SetPoint(est.sCp);

            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientAvatar avatar = null;
            // As with EP, a missing avatar throws after the land's CP has already been updated.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref avatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityCp", 1);
            }

            if (SimulationComponent.OnAbilityCp(avatar, offsetCp))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilityCp", 2);
            }
            return true;
        }

        /// <summary>
        /// 改变动作速度
        /// </summary>
        public bool OnAbilitySpeed(CEventReader rInstruction)
        {
            ZTOC_ABILITY_SPEED est = new ZTOC_ABILITY_SPEED();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idActor = new CSimulationIdentity(est.idActor);
            CDebugRule.Assert(null != idActor);

            CClientAvatar avatar = null;
            // A missing avatar throws here, unlike the MP and LP handlers, which skip.
            if (SimulationComponent.ActorManager.LookupActor(idActor, ref avatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAbilitySpeed");
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(avatar))
            {
            }
            else
            {
                return true;
            }

            // Only visible avatars get the new TAS and TDS. No notification follows a speed
            // change.
            avatar.Speed.TAS = est.fTAS;
            avatar.Speed.TDS = est.fTDS;
            return true;
        }

        /// <summary>
        /// 造出物品
        /// </summary>
        public bool OnItemCreate(CEventReader rInstruction)
        {
            ZTOC_ITEM_CREATE est = new ZTOC_ITEM_CREATE();

            rInstruction.GetOperand(ref est);

            // The land owns the item inventory and mission inventory that a new item is added to
            // below.
            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            // The new client object is created under this identity, and the inventory later finds
            // it by the same identity.
            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            // 服务端没有生成物品对象，只管数据流
            CItemStream itemStream = new CItemStream();
            CDebugRule.Assert(null != itemStream);
            // The stream is filled field by field from the event and handed to Load. aSocket is
            // copied into a new List, so the item holds its own list.
            itemStream.idxItem = est.idxItem;
            itemStream.eCauseType = est.eCauseType;
            itemStream.uLevel = est.uLevel;
            itemStream.ltSocket = new List<uint>(est.aSocket);
            itemStream.nNumber = est.nNumber;
            itemStream.bIdentify = est.bIdentify;

            // The factory creates the object by identity. The as cast gives null if the factory
            // returns a different type, and only the assert below would catch that.
            CClientItem clientItem = SimulationComponent.ObjectFactory.CreateObject(idItem) as CClientItem;
            CDebugRule.Assert(null != clientItem);

            // Load fills the item from the stream; a failure throws code 1 before anything is
            // added to the inventory.
            if (clientItem.Load(itemStream))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemCreate", 1);
            }
            // The item goes into the land's inventory before the mission counters are told about
            // it, so later steps can find it there.
            if(land.ItemInventory.AddContent(clientItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemCreate", 2);
            }

            // The gain is reported first by item index, level and count alone.
            if (land.MissionInventory.PerformItemGain(est.idxItem, est.uLevel, est.nNumber))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemCreate", 3);
            }

            {
                // The gain is then reported a second time with the hero's Self identity, using the
                // other PerformItemGain overload; either call failing throws, with code 3 or code
                // 4.
                CClientAvatar avatar = SimulationComponent.Hero;
                CDebugRule.Assert(null != avatar);
                if (land.MissionInventory.PerformItemGain(avatar.Self, est.idxItem, est.uLevel, est.nNumber))
                {
                }
                else
                {
                    throw new CSimulationException("CPlayHandler::OnItemCreate", 4);
                }
            }

            // The general notification receives the cause type from the event; it runs before the
            // tutorial hook.
            if (SimulationComponent.OnItemCreate(clientItem, est.eCauseType))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemCreate", 5);
            }

            //新手向导
            SimulationComponent.OnTutorialItemGain(clientItem);

            //造出的物品不一定要一个，可能是一堆。但物品类型分二类。拣拾物品和道具。一般拣拾物品有背包对象
            //一堆统计一类，以物品的种类为单位，属于简洁统计；而道具则按照每个Unit对象为单位，属于明确统计。

            //道具物品
            if (ITEM_SORT_TYPE.IST_UNIT == clientItem.SortType)
            {
                // Only IST_UNIT items reach this point, and the unit sort checked is fixed to
                // UST_TILE. If IsUnit reports the item index as that sort, nNumber is counted as a
                // unit gain for missions.
                UNIT_SORT_TYPE unitSortType = UNIT_SORT_TYPE.UST_TILE;
                if (IsUnit(est.idxItem, unitSortType))
                {
                    if (land.MissionInventory.PerformUnitGain(unitSortType, est.nNumber))
                    {
                    }
                    else
                    {
                        throw new CSimulationException("CPlayHandler::OnItemCreate", 6);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 删除物品
        /// </summary>
        public bool OnItemDelete(CEventReader rInstruction)
        {
            ZTOC_ITEM_DELETE est = new ZTOC_ITEM_DELETE();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            CClientItem clientItem = null;
            // The item must already be in the land inventory; if it is not, the handler throws
            // code 1 before any notification.
            if (land.ItemInventory.LookupContent(idItem, out clientItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemDelete",1);
            }
            // The pre-delete notification runs while the item is still in the inventory, so
            // listeners can still read it.
            if(SimulationComponent.OnItemDelete_Pre(clientItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemDelete", 2);
            }

            // Removal is by identity, after the pre-notification has run and before the
            // argument-free post-notification.
            if (land.ItemInventory.DeleteContent(idItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemDelete", 3);
            }

            if (SimulationComponent.OnItemDelete())
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemDelete",4);
            }
            return true;
        }

        /// <summary>
        /// 数量改变
        /// </summary>
        public bool OnItemNumber(CEventReader rInstruction)
        {
            ZTOC_ITEM_NUMBER est = new ZTOC_ITEM_NUMBER();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            CClientItem clientItem = null;
            // A missing item is treated as an expected case. The handler reports ITEM_INVALID with
            // RECONNECT through OnZoneMessage and returns that call's result.
            if (land.ItemInventory.LookupContent(idItem, out clientItem))
            {
            }
            else
            {
                //有此可能
                return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.RECONNECT);
            }

            // The offset is new count minus old count, taken before Number is overwritten. For
            // example, a stack going from 3 to 5 gives +2, and one going from 3 to 1 gives -2.
            int offsetNumber = est.nNumber - clientItem.Number;
            // The pre-notification receives the item index and the signed delta while the item
            // still holds its old count.
            if (SimulationComponent.OnItemNumeber_Pre(clientItem.ItemIndex,offsetNumber))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemNumber",2);
            }
            // After this assignment, both mission reports below pass the new total count, not the
            // delta.
            clientItem.Number = est.nNumber;

            //就算数量改变为0了，也不需要移除对象。
            if (land.MissionInventory.PerformItemGain(clientItem.ItemIndex, clientItem.Level, clientItem.Number))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemNumber", 3);
            }

            {
                // The per-hero mission report uses the same index, level and total as the
                // land-wide one.
                CClientAvatar avatar = SimulationComponent.Hero;
                CDebugRule.Assert(null != avatar);
                if (land.MissionInventory.PerformItemGain(avatar.Self, clientItem.ItemIndex, clientItem.Level, clientItem.Number))
                {
                }
                else
                {
                    throw new CSimulationException("CPlayHandler::OnItemNumber", 4);
                }
            }
            // The post-notification runs before the tutorial hook and takes no arguments.
            if (SimulationComponent.OnItemNumber())
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemNumber",5);
            }

            //新手向导
            if (offsetNumber > 0)
            {
                // The tutorial hook fires only when the count grew. A decrease or an unchanged
                // count skips it.
                SimulationComponent.OnTutorialItemGain(clientItem);
            }

            return true;
        }
        #endregion

        #region 地域物品
        /// <summary>
        /// 地域造出物品
        /// </summary>
        public bool OnItemAttach(CEventReader rInstruction)
        {
            ZTOC_ITEM_ATTACH est = new ZTOC_ITEM_ATTACH();

            rInstruction.GetOperand(ref est);

            {
                // The land is fetched here only for the assert; nothing else in this handler uses
                // it.
                CClientLand land = SimulationComponent.Land;
                CDebugRule.Assert(null != land);
            }

            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            // 服务端没有生成物品对象，只管数据流
            CItemStream itemStream = new CItemStream();
            CDebugRule.Assert(null != itemStream);
            // The stream is built as in OnItemCreate, with location and direction added for
            // placing the item on the ground. Level here comes from nLevel.
            itemStream.idxItem = est.idxItem;
            itemStream.eCauseType = est.eCauseType;
            itemStream.uLevel = est.nLevel;
            itemStream.ltSocket = new List<uint>(est.aSocket);
            itemStream.nNumber = est.nNumber;
            itemStream.bIdentify = est.bIdentify;
            itemStream.pt3dSource = new CPoint3d(est.pt3dLocation);
            itemStream.fDirection = est.fDirection;

            // The created object is loaded from the stream but never added to the land inventory;
            // it only goes into the area.
            CClientItem clientItem = SimulationComponent.ObjectFactory.CreateObject(idItem) as CClientItem;
            CDebugRule.Assert(null != clientItem);

            if (clientItem.Load(itemStream))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemAttach", 1);
            }

            CClientArea area = SimulationComponent.Area;
            CDebugRule.Assert(null != area);
            // The item is attached at its SourcePoint as set after Load, while the notification
            // below is given the raw event location.
            if (area.AttachItem(clientItem.SourcePoint, clientItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemAttach", 2);
            }

            if (SimulationComponent.OnItemAttach(clientItem, est.pt3dLocation))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemAttach", 3);
            }

            return true;
        }

        /// <summary>
        /// 从地域上拿掉物品
        /// </summary>
        public bool OnItemDetach(CEventReader rInstruction)
        {
            ZTOC_ITEM_DETACH est = new ZTOC_ITEM_DETACH();

            rInstruction.GetOperand(ref est);

            CClientArea area = SimulationComponent.Area;
            CDebugRule.Assert(null != area);

            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            // The cell lookup needs both the point and the identity, so a location that does not
            // match the event cannot find the item.
            CPoint3d pointSource = new CPoint3d(est.pt3dLocation);
            CDebugRule.Assert(null != pointSource);

            CClientItem clientItem = null;
            // The detach notification runs while the item is still in the cell. If the item is not
            // found, the handler returns the result of SkipError and no DetachItem is attempted.
            if (area.CellInventory.LookupContent(pointSource, idItem, ref clientItem))
            {
                if (SimulationComponent.OnItemDetach(clientItem))
                {
                }
                else
                {
                    throw new CSimulationException("CPlayHandler::OnItemDetach", 2);
                }
            }
            else
            {
                return SkipError();
            }
            // Removal from the area happens last, after listeners have been notified.
            if (area.DetachItem(pointSource, idItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemDetach", 3);
            }

            return true;
        }
        #endregion
        #region 装备物品
        /// <summary>
        /// 装备物品
        /// </summary>
        public bool OnItemEquip(CEventReader rInstruction)
        {
            ZTOC_ITEM_EQUIP est = new ZTOC_ITEM_EQUIP();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            CClientAvatar avatarSelf = SimulationComponent.Hero;
            CDebugRule.Assert(null != avatarSelf);

            CSimulationIdentity idAvatar = new CSimulationIdentity(est.idAvatar);
            CDebugRule.Assert(null != idAvatar);
            CClientAvatar avatar = null;
            // The equipping avatar can be any known avatar, but the item is always looked up in
            // the land inventory.
            if (SimulationComponent.ActorManager.LookupActor(idAvatar, ref avatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemEquip", 1);
            }

            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            CClientItem item = null;
            if (land.ItemInventory.LookupContent(idItem, out item))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemEquip", 2);
            }

            // The item is put into the avatar's slot inventory first, for any avatar.
            if (avatar.SlotInventory.EquipItem(item))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemEquip", 3);
            }

            // Only when the event is about the hero is the item pulled out of the land inventory
            // and a SendAbility issued for its slot. If SendAbility fails, the handler returns
            // through ErrorReturn(false) and OnItemEquip is not called.
            if (avatarSelf.Self.IsSame(idAvatar))
            {
                // 主角固定代理

                if (land.ItemInventory.PullItem(idItem))
                {
                }
                else
                {
                    throw new CSimulationException("CPlayHandler::OnItemEquip", 4);
                }

                if (SimulationComponent.SendAbility(avatar, item.SlotType))
                {
                }
                else
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }

            if (SimulationComponent.OnItemEquip(avatar, item))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemEquip", 5);
            }
            return true;
        }

        /// <summary>
        /// 卸载物品
        /// </summary>
        public bool OnItemStrip(CEventReader rInstruction)
        {
            ZTOC_ITEM_STRIP est = new ZTOC_ITEM_STRIP();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            CClientAvatar avatarSelf = SimulationComponent.Hero;
            CDebugRule.Assert(null != avatarSelf);

            CSimulationIdentity idAvatar = new CSimulationIdentity(est.idAvatar);
            CDebugRule.Assert(null != idAvatar);
            CClientAvatar avatar = null;
            if (SimulationComponent.ActorManager.LookupActor(idAvatar, ref avatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemStrip", 1);
            }

            CSimulationIdentity idItem = new CSimulationIdentity(est.idItem);
            CDebugRule.Assert(null != idItem);

            CClientItem item = null;
            // For strip, the item is looked up in the avatar's slot inventory, not the land
            // inventory.
            if (avatar.SlotInventory.LookupContent(idItem, out item))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemStrip", 2);
            }

            if (avatar.SlotInventory.StripItem(idItem))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemStrip", 3);
            }

            // For the hero only, the stripped item is kept back in the land inventory, which
            // reverses the PullItem done on equip.
            if (avatarSelf.Self.IsSame(idAvatar))
            {
                // 主角固定代理

                if (land.ItemInventory.KeepItem(item))
                {
                }
                else
                {
                    throw new CSimulationException("CPlayHandler::OnItemStrip", 4);
                }

                // 不是更换物品
                if (est.bReplace)
                {
                }
                else
                {
                    // SendAbility runs only when bReplace is false. When the hero equips an item,
                    // OnItemEquip issues its own SendAbility.
                    if (SimulationComponent.SendAbility(avatar, item.SlotType))
                    {
                    }
                    else
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
                }
            }

            if (SimulationComponent.OnItemStrip(avatar, item))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnItemStrip", 5);
            }
            return true;
        }

        /// <summary>
        /// 任务物品改变
        /// </summary>
        public bool OnMissionItem(CEventReader rInstruction)
        {
            ZTOC_MISSION_ITEM est = new ZTOC_MISSION_ITEM();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idAvatar = new CSimulationIdentity(est.idAvatar);
            CDebugRule.Assert(null != idAvatar);

            CClientAvatar avatarSelf = SimulationComponent.Hero;
            CDebugRule.Assert(null != avatarSelf);

            // The event must name the hero; any other avatar throws code 1 before the lookup.
            if (avatarSelf.Self.IsSame(idAvatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnMissionItem", 1);
            }

            CClientAvatar avatar = null;
            if (SimulationComponent.ActorManager.LookupActor(idAvatar, ref avatar))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnMissionItem", 2);
            }

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            // Every mission in the land inventory is scanned. Missions whose AvatarIdentity.Object
            // is 0 are processed for any avatar, while the rest must match idAvatar.
            foreach (CClientMission clientMission in land.MissionInventory.IterateContent())
            {
                // 指定了人的任务只处理此人身上的
                if (clientMission.AvatarIdentity.Object != 0 && !clientMission.AvatarIdentity.IsSame(idAvatar))
                {
                    continue;
                }

                // 寻找任务上的目标
                foreach (CClientGoal clientGoal in clientMission.GoalInventory.IterateContent())
                {
                    // Every goal matching idxGoal in every eligible mission sends its own
                    // SendMissionItem, so one event can produce several sends.
                    if (clientGoal.GoalIndex == est.idxGoal)
                    {
                        if (SimulationComponent.SendMissionItem(avatar, clientMission.Self, clientMission.MissionIndex, clientGoal.GoalIndex))
                        {
                        }
                        else
                        {
                            throw new CSimulationException("CPlayHandler::OnMissionItem", 3);
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 主角各项能力
        /// </summary>
        public bool OnAvatarAbility(CEventReader rInstruction)
        {
            ZTOC_AVATAR_ABILITY est = new ZTOC_AVATAR_ABILITY();

            rInstruction.GetOperand(ref est);

            CSimulationIdentity idAvatar = new CSimulationIdentity(est.idAvatar);
            CDebugRule.Assert(null != idAvatar);

            CClientAvatar avatar = null;
            if (SimulationComponent.ActorManager.LookupActor(idAvatar, ref avatar))
            {
            }
            else
            {
                // Both a missing actor and a hidden actor end with the result of SkipError.
                return SkipError();
            }
            //如果客户端不能看见此信息将会被丢弃
            if (IsPublish(avatar))
            {
            }
            else
            {
                return SkipError();
            }

            // The twelve ability values and five speed values are copied into fresh proxies and
            // passed to the notification. This handler does not write them to the avatar itself.
            CAbilityProxy ap = new CAbilityProxy();
            CDebugRule.Assert(null != ap);
            ap.TAP = est.nTAP;
            ap.TMP = est.nTMP;
            ap.TDP = est.nTDP;
            ap.TAR = est.nTAR;
            ap.TER = est.nTER;
            ap.TCR = est.nTCR;
            ap.TB = est.nTB;
            ap.TSD = est.nTSD;
            ap.TPR = est.nTPR;
            ap.TPF = est.nTPF;
            ap.TCN = est.nTCN;
            ap.TCD = est.nTCD;

            CSpeedProxy sp = new CSpeedProxy();
            CDebugRule.Assert(null != sp);
            sp.TOS = est.fTOS;
            sp.TDS = est.fTDS;
            sp.TAS = est.fTAS;
            sp.TAD = est.fTAD;
            sp.TCC = est.fTCC;

            if (SimulationComponent.OnAvatarAbility(avatar, ap, sp))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAvatarAbility",2);
            }
            return true;

        }

        /// <summary>
        /// 经验升级
        /// </summary>
        public bool OnAvatarPromotion(CEventReader rInstruction)
        {
            ZTOC_AVATAR_PROMOTION est = new ZTOC_AVATAR_PROMOTION();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);
            // XP and EP are written to the land before the promotion notification, which takes no
            // arguments.
            land.Xp.SetPoint(est.sXp);
            land.Ep.SetPoint(est.sEp);

            if (SimulationComponent.OnAvatarPromotion())
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAvatarPromotion");
            }
            return true;
        }


        /// <summary>
        /// 土地生长
        /// </summary>
        public bool OnAvatarLand(CEventReader rInstruction)
        {
            ZTOC_AVATAR_LAND est = new ZTOC_AVATAR_LAND();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            // Growth uses the handler's Timer together with the new level, XP and EP. If growth
            // fails, ErrorReturn(false) is returned and neither the notification nor SendLandGrow
            // runs.
            if (land.Grow(Timer, est.uLevel, est.sXp, est.sEp))
            {
            }
            else
            {
                return CDebugRule.ErrorReturn(false);
            }

            if (SimulationComponent.OnAvatarLand())
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAvatarLand");
            }

            // The new level is sent back through SendLandGrow only after the notification has
            // succeeded.
            if (SimulationComponent.SendLandGrow(est.uLevel))
            {
            }
            else
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }


        /// <summary>
        /// 土地排放改变
        /// </summary>
        public bool OnAvatarDischarge(CEventReader rInstruction)
        {
            ZTOC_AVATAR_DISCHARGE est = new ZTOC_AVATAR_DISCHARGE();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            land.Ep.SetPoint(est.sEp);
            // ChangeTime is the current Timer time plus the countdown in seconds; a countdown of
            // 90 gives Now plus one and a half minutes.
            land.ChangeTime = Timer.Now.AddSeconds(est.uCountdown);

            if (SimulationComponent.OnAvatarDischarge())
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAvatarDischarge");
            }
            return true;
        }


        /// <summary>
        /// 土地金钱
        /// </summary>
        public bool OnAvatarMoney(CEventReader rInstruction)
        {
            ZTOC_AVATAR_MONEY est = new ZTOC_AVATAR_MONEY();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            // Both offsets are taken from the old stored money, before SetMoney overwrites it.
            int offsetGem = land.Money.OffsetGem(est.uGem);
            int offsetGold = land.Money.OffsetGold(est.uGold);

            // OnLandEffect runs only if at least one offset is positive. OnAvatarMoney below
            // always runs, receiving both offsets.
            if (offsetGem > 0 || offsetGold > 0)
            {
                if (SimulationComponent.OnLandEffect(offsetGem, offsetGold))
                {
                }
                else
                {
                    throw new CSimulationException("CPlayHandler::OnAvatarMoney", 1);
                }
            }

            land.Money.SetMoney(est.uGem, est.uGold);

            if (SimulationComponent.OnAvatarMoney(offsetGem, offsetGold))
            {
            }
            else
            {
                throw new CSimulationException("CPlayHandler::OnAvatarMoney", 2);
            }
            return true;
        }
        /// <summary>
        /// 土地探索度
        /// </summary>
        public bool OnAvatarExplore(CEventReader rInstruction)
        {
            ZTOC_AVATAR_EXPLORE est = new ZTOC_AVATAR_EXPLORE();

            rInstruction.GetOperand(ref est);

            CClientLand land = SimulationComponent.Land;
            CDebugRule.Assert(null != land);

            // Only the exploration index is stored; no notification follows.
            land.ExplorationIndex = est.idxExploration;
            return true;
        }
    }
}
