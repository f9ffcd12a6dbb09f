/*
 * Sends client requests for account, land, unit and work actions to the server, one public method
 * per request kind, each returning whether the hand-off succeeded. Every method follows the same
 * path: fill a new CTOD_* packet, Encode it into a string payload, put that payload into a fresh
 * CDocumentWriter tagged with the OPCODE_TYPE of the same name, and pass the writer to
 * SendDocument. The shared inputs are ClientOption (account key, user, nickname and the IsAccount
 * flag) and the Self.Object keys of Home and Land. Only the two SendLandEnter overloads change
 * state here: they set ClientOption.IsAccount, and only after a successful send. No call order is
 * enforced within these methods.
 */
using System.Collections.Generic;

namespace ION.Simulation
{
    using ION.Math;
    using ION.Rule;
    using ION.Engine;

    public partial class CClientSimulationComponent : CBaseSimulationComponent
    {
        /// <summary>
        /// Sends a text message tagged with this client's account key and user name. It returns
        /// false through CDebugRule.ErrorReturn if either encoding or sending fails, and true
        /// otherwise.
        /// </summary>
        public bool SendAccountMessage(string strMessage)
        {
            CTOD_ACCOUNT_MESSAGE stPacket = new CTOD_ACCOUNT_MESSAGE();
            {
                // The identity fields come from ClientOption at call time, not from parameters, so
                // the message always goes out under the current client's account.
                stPacket.pkAccount = this.ClientOption.AccountKey;
                stPacket.strUser = this.ClientOption.User;
                stPacket.strMessage = strMessage;
            }

            // Encode fills strPayload through the ref parameter. If it returns false, the method
            // stops and no writer is created, so nothing reaches SendDocument for a packet that
            // failed to encode.
            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            // A new writer is built for every call and never reused. This means a payload from one
            // request cannot leak into the next.
            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            // The opcode must match the packet class that produced the payload
            // (CTOD_ACCOUNT_MESSAGE with CTOD_ACCOUNT_MESSAGE). Every method below keeps this
            // pairing, and it must be updated together whenever a method is copied.
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_MESSAGE, strPayload);

            // A false result from SendDocument is turned into this method's false result through
            // ErrorReturn. The caller gets no other detail about the failure.
            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            // True only means SendDocument accepted the document. Nothing here waits for or checks
            // any reply from the other side.
            return true;
        }

        /// <summary>
        /// Requests entry to a land for this client's own account, using the account key and
        /// nickname stored in ClientOption.
        /// </summary>
        public bool SendLandEnter()
        {
            CTOD_LAND_ENTER stPacket = new CTOD_LAND_ENTER();
            {
                stPacket.pkAccount = this.ClientOption.AccountKey;
                stPacket.strNickname = this.ClientOption.Nickname;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_ENTER, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            // IsAccount becomes true only when the send succeeded. On an encode or send failure,
            // the method returns before this line and the flag keeps its previous value.
            this.ClientOption.IsAccount = true;
            return true;
        }

        /// <summary>
        /// Requests land entry for an account passed in by the caller rather than the client's own.
        /// On success it clears ClientOption.IsAccount, the opposite of the parameterless overload.
        /// </summary>
        public bool SendLandEnter(uint pkAccount, string strNickname)
        {
            // The caller must pass an account key that differs from ClientOption.AccountKey. For
            // the client's own account, the parameterless overload is the one that sets IsAccount
            // to true.
            CDebugRule.Assert(this.ClientOption.AccountKey != pkAccount);

            CTOD_LAND_ENTER stPacket = new CTOD_LAND_ENTER();
            {
                stPacket.pkAccount = pkAccount;
                stPacket.strNickname = strNickname;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_ENTER, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            // This is set only after a successful send, so a failed call leaves IsAccount as it
            // was before.
            this.ClientOption.IsAccount = false;
            return true;
        }

        /// <summary>
        /// Sends a ready notice that carries a single key: Home.Self.Object.
        /// </summary>
        public bool SendLandReady()
        {
            CTOD_LAND_READY stPacket = new CTOD_LAND_READY();
            // Home must already have a Self identity, because its Object is read directly with no
            // null check.
            stPacket.pkLand = this.Home.Self.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_READY, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a charge request for the land. It differs from most land requests here in taking
        /// its key from Land rather than Home.
        /// </summary>
        public bool SendLandCharge()
        {
            CTOD_LAND_CHARGE stPacket = new CTOD_LAND_CHARGE();
            // The key comes from Land.Self.Object. SendUnitLoad and SendWorkLoad also read Land,
            // while the other land-keyed senders read Home. Switching the source changes which key
            // the server receives.
            stPacket.pkLand = this.Land.Self.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_CHARGE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an extend request for the Home land, carrying an item index, a block index and the
        /// money type used to pay.
        /// </summary>
        public bool SendLandExtend(uint idxItem, uint idxBlock, MONEY_TYPE eMoneyType)
        {
            CTOD_LAND_EXTEND stPacket = new CTOD_LAND_EXTEND();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.idxItem = idxItem;
                stPacket.idxBlock = idxBlock;
                // The enum is sent as its underlying int, so the wire value follows the MONEY_TYPE
                // member's numeric value, not its name.
                stPacket.eMoneyType = (int)eMoneyType;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_EXTEND, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a grow request for the Home land with the requested level. The level is copied as
        /// given, with no range check in this method.
        /// </summary>
        public bool SendLandGrow(int nLevel)
        {
            CTOD_LAND_GROW stPacket = new CTOD_LAND_GROW();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.nLevel = nLevel;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_GROW, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a reward claim keyed only by Home.Self.Object.
        /// </summary>
        public bool SendLandReward()
        {
            CTOD_LAND_REWARD stPacket = new CTOD_LAND_REWARD();
            stPacket.pkLand = this.Home.Self.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_REWARD, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a return request that carries only the client's account key and no land key.
        /// </summary>
        public bool SendLandReturn()
        {
            CTOD_LAND_RETURN stPacket = new CTOD_LAND_RETURN();
            stPacket.pkAccount = this.ClientOption.AccountKey;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_LAND_RETURN, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Asks for the units of the land. Like SendLandCharge and SendWorkLoad, it keys the
        /// request with Land.Self.Object.
        /// </summary>
        public bool SendUnitLoad()
        {
            CTOD_UNIT_LOAD stPacket = new CTOD_UNIT_LOAD();
            stPacket.pkLand = this.Land.Self.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_LOAD, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a request to place a new unit from an item index on the Home land, including the
        /// payment type, position, rotation and a caller-chosen key.
        /// </summary>
        public bool SendUnitBuild(uint idxItem, MONEY_TYPE eMoneyType, CPoint3d rLocation,
                                  UNIT_ROTATE_TYPE eRotateType, int nKey)
        {
            CTOD_UNIT_BUILD stPacket = new CTOD_UNIT_BUILD();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.idxItem = idxItem;
                stPacket.eMoneyType = (int)eMoneyType;
                // The point is flattened into three separate fields. For example, a location of
                // (3, 0, 7) is sent as fX 3, fY 0 and fZ 7. rLocation must not be null.
                stPacket.fX = rLocation.X;
                stPacket.fY = rLocation.Y;
                stPacket.fZ = rLocation.Z;
                // The rotation enum goes out as its underlying int, the same way eMoneyType does
                // two lines above.
                stPacket.eRotateType = (int)eRotateType;
                // nKey is passed through unchanged and not checked here. Any meaning it has is up
                // to the caller and the receiver.
                stPacket.nKey = nKey;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_BUILD, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a demolish request for one unit on the Home land, identified by the unit's Object
        /// key.
        /// </summary>
        public bool SendUnitDemolish(CSimulationIdentity rUnitIdentity)
        {
            CTOD_UNIT_DEMOLISH stPacket = new CTOD_UNIT_DEMOLISH();
            {
                stPacket.pkLand = this.Home.Self.Object;
                // rUnitIdentity must be non-null, since its Object is read directly. The same
                // precondition applies to every identity parameter in this file.
                stPacket.pkUnit = rUnitIdentity.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_DEMOLISH, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a repair request for a unit on the Home land, along with the money type used to
        /// pay.
        /// </summary>
        public bool SendUnitRepair(CSimulationIdentity rUnitIdentity, MONEY_TYPE eMoneyType)
        {
            CTOD_UNIT_REPAIR stPacket = new CTOD_UNIT_REPAIR();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.eMoneyType = (int)eMoneyType;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_REPAIR, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an upgrade request for a unit on the Home land. It carries only the land and unit
        /// keys, with no payment field.
        /// </summary>
        public bool SendUnitUpgrade(CSimulationIdentity rUnitIdentity)
        {
            CTOD_UNIT_UPGRADE stPacket = new CTOD_UNIT_UPGRADE();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_UPGRADE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a request to place a unit from an existing item, identified by that item's Object
        /// key. Unlike SendUnitBuild, it has no item index and no money type.
        /// </summary>
        public bool SendUnitRebuild(CSimulationIdentity rItemIdentity, CPoint3d rLocation,
                                    UNIT_ROTATE_TYPE eRotateType, int nKey)
        {
            CTOD_UNIT_REBUILD stPacket = new CTOD_UNIT_REBUILD();
            {
                stPacket.pkLand = this.Home.Self.Object;
                // The item's object key goes into pkItem, not pkUnit. The packet therefore names
                // the source item, not a placed unit.
                stPacket.pkItem = rItemIdentity.Object;
                stPacket.fX = rLocation.X;
                stPacket.fY = rLocation.Y;
                stPacket.fZ = rLocation.Z;
                stPacket.eRotateType = (int)eRotateType;
                stPacket.nKey = nKey;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_REBUILD, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a recall request for a unit on the Home land, keyed by land and unit.
        /// </summary>
        public bool SendUnitRecall(CSimulationIdentity rUnitIdentity)
        {
            CTOD_UNIT_RECALL stPacket = new CTOD_UNIT_RECALL();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_RECALL, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a new position and rotation for an existing unit. This packet has no land field,
        /// so only the unit key identifies the target.
        /// </summary>
        public bool SendUnitRelocate(CSimulationIdentity rUnitIdentity, CPoint3d rLocation,
                                     UNIT_ROTATE_TYPE eRotateType)
        {
            CTOD_UNIT_RELOCATE stPacket = new CTOD_UNIT_RELOCATE();
            {
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.fX = rLocation.X;
                stPacket.fY = rLocation.Y;
                stPacket.fZ = rLocation.Z;
                stPacket.eRotateType = (int)eRotateType;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_RELOCATE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a charge request for one unit, keyed only by the unit's Object.
        /// </summary>
        public bool SendUnitCharge(CSimulationIdentity rUnitIdentity)
        {
            CTOD_UNIT_CHARGE stPacket = new CTOD_UNIT_CHARGE();
            stPacket.pkUnit = rUnitIdentity.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_CHARGE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }


        /// <summary>
        /// Sends a reward claim for one unit, keyed only by the unit's Object, with no land key.
        /// </summary>
        public bool SendUnitReward(CSimulationIdentity rUnitIdentity)
        {
            CTOD_UNIT_REWARD stPacket = new CTOD_UNIT_REWARD();
            stPacket.pkUnit = rUnitIdentity.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_REWARD, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an accelerate request for a unit on the Home land, with a gem amount.
        /// </summary>
        public bool SendUnitAccelerate(CSimulationIdentity rUnitIdentity, int nGem)
        {
            CTOD_UNIT_ACCELERATE stPacket = new CTOD_UNIT_ACCELERATE();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                // nGem is copied as given. Zero or negative values are not rejected here.
                stPacket.nGem = nGem;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_UNIT_ACCELERATE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Asks for the work list of the land. It uses Land.Self.Object, just as SendUnitLoad does
        /// for units.
        /// </summary>
        public bool SendWorkLoad()
        {
            CTOD_WORK_LOAD stPacket = new CTOD_WORK_LOAD();
            stPacket.pkLand = this.Land.Self.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_LOAD, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a cost request for work index idxWork on a unit of the Home land.
        /// </summary>
        public bool SendWorkCost(CSimulationIdentity rUnitIdentity, uint idxWork)
        {
            CTOD_WORK_COST stPacket = new CTOD_WORK_COST();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.idxWork = idxWork;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_COST, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Carries the same three fields as SendWorkCost and differs only in packet type and
        /// opcode. The two must therefore not be mixed up when editing.
        /// </summary>
        public bool SendWorkProduce(CSimulationIdentity rUnitIdentity, uint idxWork)
        {
            CTOD_WORK_PRODUCE stPacket = new CTOD_WORK_PRODUCE();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.idxWork = idxWork;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_PRODUCE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a link request for one unit, keyed only by the unit's Object.
        /// </summary>
        public bool SendWorkLink(CSimulationIdentity rUnitIdentity)
        {
            CTOD_WORK_LINK stPacket = new CTOD_WORK_LINK();
            stPacket.pkUnit = rUnitIdentity.Object;

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_LINK, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a recycle request for one work entry on a unit. The first parameter is the work
        /// identity and the second is the unit, which is the reverse of the order the fields are
        /// filled.
        /// </summary>
        public bool SendWorkRecycle(CSimulationIdentity rWorkIdentity, CSimulationIdentity rUnitIdentity)
        {
            CTOD_WORK_RECYCLE stPacket = new CTOD_WORK_RECYCLE();
            {
                // The unit key and the work key go to separate fields, so swapping the two
                // arguments at a call site would send each key in the other's field.
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.pkWork = rWorkIdentity.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_RECYCLE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a join request that places an avatar on work index idxWork of a unit on the Home
        /// land.
        /// </summary>
        public bool SendWorkJoin(CSimulationIdentity rUnitIdentity, CSimulationIdentity rAvatarIdentity, uint idxWork)
        {
            CTOD_WORK_JOIN stPacket = new CTOD_WORK_JOIN();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.pkAvatar = rAvatarIdentity.Object;
                stPacket.idxWork = idxWork;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_JOIN, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Has the same fields and order as SendWorkJoin and differs only in packet type and
        /// opcode.
        /// </summary>
        public bool SendWorkTrain(CSimulationIdentity rUnitIdentity, CSimulationIdentity rAvatarIdentity, uint idxWork)
        {
            CTOD_WORK_TRAIN stPacket = new CTOD_WORK_TRAIN();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.pkAvatar = rAvatarIdentity.Object;
                stPacket.idxWork = idxWork;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_TRAIN, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a result request for a work entry on a unit. Like SendWorkRecycle and
        /// SendWorkErase, it takes the work identity first and sends no land key.
        /// </summary>
        public bool SendWorkResult(CSimulationIdentity rWorkIdentity, CSimulationIdentity rUnitIdentity)
        {
            CTOD_WORK_RESULT stPacket = new CTOD_WORK_RESULT();
            {
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.pkWork = rWorkIdentity.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_RESULT, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an enchant request that pairs an equipment item with an enchant item, both given
        /// as identities, on the Home land.
        /// </summary>
        public bool SendWorkEnchant(CSimulationIdentity rEquipmentItemIdentity,
                                    CSimulationIdentity rEnchantItemldentity)
        {
            CTOD_WORK_ENCHANT stPacket = new CTOD_WORK_ENCHANT();
            {
                stPacket.pkEquipmentItem = rEquipmentItemIdentity.Object;
                stPacket.pkEnchantItem = rEnchantItemldentity.Object;
                stPacket.pkLand = this.Home.Self.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_ENCHANT, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a reinforce request for an equipment item on the Home land, along with the money
        /// type used to pay.
        /// </summary>
        public bool SendWorkReinforce(CSimulationIdentity rEquipmentItemIdentity, MONEY_TYPE eMoneyType)
        {
            CTOD_WORK_REINFORCE stPacket = new CTOD_WORK_REINFORCE();
            {
                stPacket.pkEquipmentItem = rEquipmentItemIdentity.Object;
                stPacket.eMoneyType = (int)eMoneyType;
                stPacket.pkLand = this.Home.Self.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_REINFORCE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a forge request for an equipment item that uses the listed material item keys,
        /// with the accelerate flag off.
        /// </summary>
        public bool SendWorkForge(CSimulationIdentity rItemIdentity, List<uint> ltMaterialItem)
        {
            CTOD_WORK_FORGE stPacket = new CTOD_WORK_FORGE();
            {
                stPacket.pkEquipmentItem = rItemIdentity.Object;
                // ToArray copies the list in order, so a list of three keys becomes a
                // three-element array. Later changes to ltMaterialItem do not affect the packet.
                // The list must not be null.
                stPacket.aMaterialItem = ltMaterialItem.ToArray();
                stPacket.pkLand = this.Home.Self.Object;
                // This overload always sends bAccelerate as false. The single-argument overload
                // below sends true with no materials.
                stPacket.bAccelerate = false;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_FORGE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a forge request for the item with bAccelerate set to true and an empty material
        /// list.
        /// </summary>
        public bool SendWorkForge(CSimulationIdentity rItemIdentity)
        {
            // An empty list is built so that aMaterialItem becomes a zero-length array rather than
            // null.
            List<uint> ltMaterialItem = new List<uint>();

            CTOD_WORK_FORGE stPacket = new CTOD_WORK_FORGE();
            {
                stPacket.pkEquipmentItem = rItemIdentity.Object;
                stPacket.aMaterialItem = ltMaterialItem.ToArray();
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.bAccelerate = true;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_FORGE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a gift request for the Home land with the given material item keys and the
        /// accelerate flag off.
        /// </summary>
        public bool SendWorkGift(List<uint> ltMaterialItem)
        {
            CTOD_WORK_GIFT stPacket = new CTOD_WORK_GIFT();
            {
                // The keys are copied to an array in list order. A null list cannot be passed, and
                // an empty list sends a zero-length array.
                stPacket.aMaterialItem = ltMaterialItem.ToArray();
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.bAccelerate = false;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_GIFT, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a gift request with no materials and bAccelerate true. It mirrors the
        /// parameterless pattern of SendWorkForge.
        /// </summary>
        public bool SendWorkGift()
        {
            List<uint> ltMaterialItem = new List<uint>();

            CTOD_WORK_GIFT stPacket = new CTOD_WORK_GIFT();
            {
                stPacket.aMaterialItem = ltMaterialItem.ToArray();
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.bAccelerate = true;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_GIFT, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an extract request of the given kind for the Home land, listing the accessory item
        /// keys to use.
        /// </summary>
        public bool SendWorkExtract(EXTRACT_TYPE eExtractType, List<uint> ltAccessaryItem)
        {
            CTOD_WORK_EXTRACT stPacket = new CTOD_WORK_EXTRACT();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.eExtractType = (int)eExtractType;
                // The accessory list is copied to an array in order. It must not be null, and an
                // empty list sends a zero-length array.
                stPacket.aAccessaryItem = ltAccessaryItem.ToArray();
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_EXTRACT, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an upgrade request for one equipment item on the Home land, listing the accessory
        /// item keys to consume.
        /// </summary>
        public bool SendWorkUpgrade(CSimulationIdentity rItemIdentity, List<uint> ltAccessaryItem)
        {
            CTOD_WORK_UPGRADE stPacket = new CTOD_WORK_UPGRADE();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkEquipmentItem = rItemIdentity.Object;
                stPacket.aAccessaryItem = ltAccessaryItem.ToArray();
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_UPGRADE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a navigate request that moves an avatar to area index idxArea on behalf of the
        /// Home land, with the bSecret flag passed as given.
        /// </summary>
        public bool SendWorkNavigate(CSimulationIdentity rAvatarIdentity, uint idxArea, bool bSecret)
        {
            CTOD_WORK_NAVIGATE stPacket = new CTOD_WORK_NAVIGATE();
            {
                stPacket.pkLand = this.Home.Self.Object; ;
                stPacket.pkAvatar = rAvatarIdentity.Object;
                stPacket.idxArea = idxArea;
                stPacket.bSecret = bSecret;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_NAVIGATE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a revival request for an avatar, tied to work index idxWork on the Home land.
        /// </summary>
        public bool SendWorkRevival(CSimulationIdentity rAvatarIdentity, uint idxWork)
        {
            CTOD_WORK_REVIVAL stPacket = new CTOD_WORK_REVIVAL();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkAvatar = rAvatarIdentity.Object;
                stPacket.idxWork = idxWork;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_REVIVAL, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an erase request for a work entry on a unit. The work identity comes first, as in
        /// SendWorkRecycle and SendWorkResult, and no land key is sent.
        /// </summary>
        public bool SendWorkErase(CSimulationIdentity rWorkIdentity, CSimulationIdentity rUnitIdentity)
        {
            CTOD_WORK_ERASE stPacket = new CTOD_WORK_ERASE();
            {
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.pkWork = rWorkIdentity.Object;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_ERASE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an accelerate request for a work entry on a unit of the Home land with a gem
        /// amount. Unlike the other work-first methods, it includes the land key, and nGem is not
        /// range-checked here.
        /// </summary>
        public bool SendWorkAccelerate(CSimulationIdentity rWorkIdentity, CSimulationIdentity rUnitIdentity, int nGem)
        {
            CTOD_WORK_ACCELERATE stPacket = new CTOD_WORK_ACCELERATE();
            {
                stPacket.pkLand = this.Home.Self.Object;
                stPacket.pkUnit = rUnitIdentity.Object;
                stPacket.pkWork = rWorkIdentity.Object;
                stPacket.nGem = nGem;
            }

            string strPayload = null;
            if (stPacket.Encode(ref strPayload) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rDocWriter = new CDocumentWriter();
            CDebugRule.Assert(rDocWriter != null);
            rDocWriter.SetPayload(OPCODE_TYPE.CTOD_WORK_ACCELERATE, strPayload);

            if (SendDocument(rDocWriter) == false) {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
    }
}
