/*
 * Builds and sends the client's outgoing requests for missions, shop purchases and receipts, the
 * friend list, areas, abilities and items. Each method fills one packet struct and passes it to a
 * transport in a single call. Requests for the DB agent are text-based: the struct encodes itself
 * into a string, a CDocumentWriter pairs that string with an opcode, and SendDocument sends it.
 * Lobby and zone requests instead place the struct in a CEventWriter sized from the packet. They
 * then go out through SendEvent with a daemon type, or through the avatar's own SendEvent for
 * per-avatar actions. Every method returns true once the request is handed off, and returns false
 * through CDebugRule.ErrorReturn when encoding or sending fails.
 */
using System;
using System.Collections.Generic;
using ION.Math;
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    public partial class CClientSimulationComponent : CBaseSimulationComponent
    {
        //
        #region Send To DBAgent

        // 임무 습득 요청
        public bool SendMissionAcquire(uint idxMission, CSimulationIdentity rAvatarIdentity)
        {
            // 전문 작성
            CTOD_MISSION_ACQUIRE tPACKET;
            {
                // pkLand comes from Home.Self.Object, not from an argument, so the request always
                // names the client's own home, and Home and Home.Self must both be available when
                // this runs.
                tPACKET.pkLand = Home.Self.Object;
                // DB-agent packets carry an identity's Object value, while the lobby and zone
                // packets further down carry its Identity value; keep to that split when adding
                // fields to either kind.
                tPACKET.pkAvatar = rAvatarIdentity.Object;
                // tPACKET is a local struct with no initializer, so C# requires every field to be
                // assigned before Encode reads it; a new field in the packet type needs an
                // assignment here or the code will not compile.
                tPACKET.idxMission = idxMission;
            }

            // 문맥 작성
            string kContext = null;
            // Encode writes the text form of the packet into kContext through the ref parameter;
            // on a false result the method returns before any writer is built, so nothing is sent.
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_MISSION_ACQUIRE, kContext);
            // SendDocument's result alone decides the return value; a failed send is reported, but
            // the request is not retried or kept for later here.
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            // true only means the document was handed to SendDocument; this method does not wait
            // for any reply.
            return true; // 정상 작동됨
        }

        // 임무 취소 요청
        public bool SendMissionDiscard(CSimulationIdentity rMissionIdentity)
        {
            // 전문 작성
            CTOD_MISSION_DISCARD tPACKET;
            {
                // Only the mission's Object value is sent; discard, accelerate, result and reward
                // all use this one-field body and differ only in packet type and opcode.
                tPACKET.pkMission = rMissionIdentity.Object;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_MISSION_DISCARD, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 임무 목표 함수를 호출
        public bool SendMissionGoal(CSimulationIdentity rMissionIdentity, uint idxGoal, int nStep)
        {
            // 전문 작성
            CTOD_MISSION_GOAL tPACKET;
            {
                // idxGoal and nStep are forwarded exactly as passed; this method does not check
                // their ranges or whether the goal belongs to the mission.
                tPACKET.pkMission = rMissionIdentity.Object;
                tPACKET.idxGoal = idxGoal;
                tPACKET.nStep = nStep;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_MISSION_GOAL, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 임무 보상 가속 요청
        public bool SendMissionAccelerate(CSimulationIdentity rMissionIdentity)
        {
            // 전문 작성
            CTOD_MISSION_ACCELERATE tPACKET;
            {
                // Same single-field body as discard; swapping this opcode for another mission
                // opcode would silently change the request type, because the body looks identical.
                tPACKET.pkMission = rMissionIdentity.Object;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_MISSION_ACCELERATE, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 임무 결과 요청
        public bool SendMissionResult(CSimulationIdentity rMissionIdentity)
        {
            // 전문 작성
            CTOD_MISSION_RESULT tPACKET;
            {
                // Result requests reuse the mission-only body; the caller must already hold the
                // mission identity, typically from an earlier acquire.
                tPACKET.pkMission = rMissionIdentity.Object;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_MISSION_RESULT, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 임무 보상 요청
        public bool SendMissionReward(CSimulationIdentity rMissionIdentity)
        {
            // 전문 작성
            CTOD_MISSION_REWARD tPACKET;
            {
                // Reward shares the mission-only body too, so the four one-field mission methods
                // can be told apart only by their opcodes below.
                tPACKET.pkMission = rMissionIdentity.Object;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_MISSION_REWARD, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 구매하기
        public bool SendShopBuy(uint idxItem, MONEY_TYPE eMoneyType, int nNumber, bool bDirect)
        {
            // 전문 작성
            CTOD_SHOP_BUY tPACKET;
            {
                tPACKET.pkLand = Home.Self.Object;
                tPACKET.idxItem = idxItem;
                // The DB-side packet stores the money type as an int, so the enum is cast here;
                // the zone-side item packets further down take MONEY_TYPE directly.
                tPACKET.eMoneyType = (int)eMoneyType;
                // nNumber and bDirect are forwarded unchecked, so a zero or negative count reaches
                // Encode as is.
                tPACKET.nNumber = nNumber;
                tPACKET.bDirect = bDirect;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_BUY, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 판매하기
        public bool SendShopSell(CSimulationIdentity rItemIdentity, int nLevel, int nNumber)
        {
            // 전문 작성
            CTOD_SHOP_SELL tPACKET;
            {
                // The sale names the item by its Object value along with the home, and forwards
                // nLevel and nNumber without any range check.
                tPACKET.pkItem = rItemIdentity.Object;
                tPACKET.pkLand = Home.Self.Object;
                tPACKET.nLevel = nLevel;
                tPACKET.nNumber = nNumber;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_SELL, kContext);
            // As with every DB request here, the opcode must match the packet encoded above.
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // [APPLE] 결제하기
        public bool SendShopApple(CReceiptBundle rReceiptBundle, string strReceipt, bool bDirect)
        {
            // 전문 작성
            CTOD_SHOP_APPLE tPACKET;
            {
                tPACKET.pkLand = Home.Self.Object;
                // The four device fields are copied from the receipt bundle in the same order in
                // each receipt method, so rReceiptBundle must be non-null and filled before any
                // receipt is forwarded.
                tPACKET.cPlatform = rReceiptBundle.Platform;
                tPACKET.strOsVersion = rReceiptBundle.OsVersion;
                tPACKET.strMacAddress = rReceiptBundle.MacAddress;
                tPACKET.strLanguage = rReceiptBundle.Language;
                // The receipt string is forwarded as received; no parsing, trimming or validation
                // happens before encoding.
                tPACKET.strReceipt = strReceipt;
                tPACKET.bDirect = bDirect;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_APPLE, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // [GOOGLE] 결제하기
        public bool SendShopGoogle(CReceiptBundle rReceiptBundle, string strSignature, string strReceipt, bool bDirect)
        {
            // 전문 작성
            CTOD_SHOP_GOOGLE tPACKET;
            {
                tPACKET.pkLand = Home.Self.Object;
                tPACKET.cPlatform = rReceiptBundle.Platform;
                tPACKET.strOsVersion = rReceiptBundle.OsVersion;
                tPACKET.strMacAddress = rReceiptBundle.MacAddress;
                tPACKET.strLanguage = rReceiptBundle.Language;
                // This variant also carries a signature beside the receipt; it is the only receipt
                // packet in this file with that field.
                tPACKET.strSignature = strSignature;
                tPACKET.strReceipt = strReceipt;
                tPACKET.bDirect = bDirect;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_GOOGLE, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // [LEBI] 결제하기
        public bool SendShopLebi(CReceiptBundle rReceiptBundle, string strProduct, string strReceipt, bool bDirect)
        {
            // 전문 작성
            CTOD_SHOP_LEBI tPACKET;
            {
                tPACKET.pkLand = Home.Self.Object;
                tPACKET.cPlatform = rReceiptBundle.Platform;
                tPACKET.strOsVersion = rReceiptBundle.OsVersion;
                tPACKET.strMacAddress = rReceiptBundle.MacAddress;
                tPACKET.strLanguage = rReceiptBundle.Language;
                tPACKET.strReceipt = strReceipt;
                // This variant adds a product string beside the receipt; note that the argument
                // order puts strProduct before strReceipt.
                tPACKET.strProduct = strProduct;
                tPACKET.bDirect = bDirect; ;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_LEBI, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // [OLLEH] 결제하기
        public bool SendShopOlleh(CReceiptBundle rReceiptBundle, string strReceipt, bool bDirect)
        {
            // 전문 작성
            CTOD_SHOP_OLLEH tPACKET;
            {
                tPACKET.pkLand = Home.Self.Object;
                tPACKET.cPlatform = rReceiptBundle.Platform;
                tPACKET.strOsVersion = rReceiptBundle.OsVersion;
                tPACKET.strMacAddress = rReceiptBundle.MacAddress;
                tPACKET.strLanguage = rReceiptBundle.Language;
                tPACKET.strReceipt = strReceipt;
                tPACKET.bDirect = bDirect;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // Same pairing of encoded text and store-specific opcode as the other receipt methods.
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_OLLEH, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // [TSTORE] 결제하기
        public bool SendShopTstore(CReceiptBundle rReceiptBundle, string strReceipt, bool bDirect)
        {
            // 전문 작성
            CTOD_SHOP_TSTORE tPACKET;
            {
                // Body shape matches the preceding receipt method exactly, so only the packet type
                // and opcode tell the two apart.
                tPACKET.pkLand = Home.Self.Object;
                tPACKET.cPlatform = rReceiptBundle.Platform;
                tPACKET.strOsVersion = rReceiptBundle.OsVersion;
                tPACKET.strMacAddress = rReceiptBundle.MacAddress;
                tPACKET.strLanguage = rReceiptBundle.Language;
                tPACKET.strReceipt = strReceipt;
                tPACKET.bDirect = bDirect;
            }

            // 문맥 작성
            string kContext = null;
            if (!tPACKET.Encode(ref kContext))
                return CDebugRule.ErrorReturn(false);

            // 문서 발신자 생성
            CDocumentWriter kWriter = new CDocumentWriter();
            CDebugRule.Assert(kWriter != null);

            // 질의서 봉투 작성
            kWriter.SetPayload(ION.Rule.OPCODE_TYPE.CTOD_SHOP_TSTORE, kContext);
            if (!SendDocument(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }
        #endregion

        //
        #region Send To LobbyAgent

		// 로비 통신 체크
		public bool SendLobbyPing(long lTick)
		{
			// 전문 작성
			CTOL_CLIENT_PING tPACKET;
			{
				// lTick is the only field and is chosen by the caller, so this method reads no
				// clock of its own.
				tPACKET.lTick = lTick;
			}

			// 문맥 작성
			CEventWriter kWriter = new CEventWriter(tPACKET.Size);
			CDebugRule.Assert(kWriter != null);

			// 사건서 봉투 작성
			kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOL_CLIENT_PING, tPACKET);
			// DAEMON_TYPE.LOBBY selects the lobby destination; the zone pings and area requests
			// below use the same SendEvent with ZONE.
			if (!SendEvent(ION.Rule.DAEMON_TYPE.LOBBY, kWriter))
				return CDebugRule.ErrorReturn(false);

			return true; // 정상 작동됨
		}

		// 지역 인증 요청
		public bool SendAreaVerify()
		{
			// 전문 작성
			CTOL_AREA_VERIFY tPACKET;
			{
				// The account key comes from ClientOption, not from an argument, so it must be set
				// before area verification is requested.
				tPACKET.pkAccount = ClientOption.AccountKey;
			}

			// 문맥 작성
			CEventWriter kWriter = new CEventWriter(tPACKET.Size);
			CDebugRule.Assert(kWriter != null);

			// 사건서 봉투 작성
			kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOL_AREA_VERIFY, tPACKET);
			if (!SendEvent(ION.Rule.DAEMON_TYPE.LOBBY, kWriter))
				return CDebugRule.ErrorReturn(false);

			return true; // 정상 작동됨
		}

        // 지역 친구 요청
        public bool SendAreaFriend()
        {
            // 전문 작성
            List<CTOL_AREA_FRIEND> kList = new List<CTOL_AREA_FRIEND>();
			// Each entry's Size is added on top of this starting byte; for example, with 3 friends
			// the writer is created with 1 + 3 × Size bytes.
			int nSize = 1; // 조각번호(+1byte)

			// Friends are read in FST_AVATAR order, so when there are more than 30, the first 30
			// in that order are the ones sent.
			CFriendIterator kIterator = Home.FriendInventory.Iterator(FRIEND_SORT_TYPE.FST_AVATAR);
			int nMaxSend = System.Math.Min(UIHelper.GetAdmitFriendCount(), 30);
			int i = 0;
			// An empty friend list still sends a message: kList stays empty, nSize stays 1, and
			// the writer carries only the opcode and that starting byte.
			foreach (CClientFriend kPick in kIterator.FriendList)
            {
                // 임시 공간 확보
                CTOL_AREA_FRIEND tPACKET = new CTOL_AREA_FRIEND();

                // 계정키 설정
                tPACKET.pkAccount = kPick.Self.Object;

                kList.Add(tPACKET);
				// nSize must grow in step with kList, because the writer below is allocated from
				// this total before the list is written into it.
				nSize += tPACKET.Size;

				// The pre-increment counts the entry just added, so the 30th add makes i equal 30
				// and breaks before a 31st packet is built, which caps the list at 30 entries.
				if (++i >= 30)
					break;
			} // foreach (CClientFriend kPick in kIterator.FriendList)
			
            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(nSize);
			CDebugRule.Assert(kWriter != null);
			
            // 사건서 작성
			kWriter.SetBody<CTOL_AREA_FRIEND>(ION.Rule.OPCODE_TYPE.CTOL_AREA_FRIEND, kList);
			if (!SendEvent(ION.Rule.DAEMON_TYPE.LOBBY, kWriter))
				return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 지역 탐색 요청
        public bool SendAreaExplore(CSimulationIdentity rAvatarIdentity, uint idxArea, bool bSecret)
        {
            // 전문 작성
            CTOL_AREA_EXPLORE tPACKET;
            {
				// nVersionCode is a fixed literal shared with SendAreaEnter and SendAreaOpen; all
				// three send the same value, so change them together.
				tPACKET.nVersionCode = 43470211;
                // From here on, packets carry the identity's Identity value rather than its Object
                // value.
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idxArea = idxArea;
                tPACKET.bSecret = bSecret;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOL_AREA_EXPLORE, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.LOBBY, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }
        #endregion

        //
        #region Send To ZoneAgent

        // 존 통신 체크
		public bool SendZonePing(long lTick)
		{
			// 전문 작성
			CTOZ_CLIENT_PING tPACKET;
			{
				// Same one-field ping body as the lobby ping, but sent under the zone opcode and
				// daemon type.
				tPACKET.lTick = lTick;
			}

			// 문맥 작성
			CEventWriter kWriter = new CEventWriter(tPACKET.Size);
			CDebugRule.Assert(kWriter != null);

			// 사건서 봉투 작성
			kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_CLIENT_PING, tPACKET);
			// DAEMON_TYPE.ZONE sends through the zone destination instead of the lobby one, using
			// the same SendEvent.
			if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
				return CDebugRule.ErrorReturn(false);

			return true; // 정상 작동됨
		}

		// 지역 입장 요청
		public bool SendAreaEnter(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
		{
            // 전문 작성
            CTOZ_AREA_ENTER tPACKET;
            {
				// Same fixed version literal as the explore and open requests.
				tPACKET.nVersionCode = 43470211;
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idArea = rAreaIdentity.Identity;
                // ShardKey from ClientOption is sent only with area entry, so it must be set
                // before an area is entered.
                tPACKET.pkShard = ClientOption.ShardKey;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_ENTER, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

		// 지역 이탈 요청
		public bool SendAreaLeave(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
		{
            // 전문 작성
            CTOZ_AREA_LEAVE tPACKET;
            {
                // Leave, close, next and complete all send the same avatar-and-area pair of
                // Identity values, so only the opcode distinguishes them.
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idArea = rAreaIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_LEAVE, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

		// 지역 생성 요청
		public bool SendAreaOpen(CSimulationIdentity rAvatarIdentity, uint idxArea, uint idxChannel, bool bSecret)
		{
            // 전문 작성
            CTOZ_AREA_OPEN tPACKET;
            {
				// idxChannel is sent only by the open request; no other area request in this file
				// names a channel.
				tPACKET.nVersionCode = 43470211;
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idxArea = idxArea;
                tPACKET.idxChannel = idxChannel;
                tPACKET.bSecret = bSecret;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_OPEN, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

		// 지역 종료 요청
		public bool SendAreaClose(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
		{
            // 전문 작성
            CTOZ_AREA_CLOSE tPACKET;
            {
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idArea = rAreaIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_CLOSE, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 지역 개시 요청
        public bool SendAreaStart(CSimulationIdentity rAreaIdentity)
        {
            // 전문 작성
            CTOZ_AREA_START tPACKET;
            {
                // Start names only the area, with no avatar, unlike the other area requests.
                tPACKET.idArea = rAreaIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_START, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

		// 지역 다음 요청
		public bool SendAreaNext(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
		{
            // 전문 작성
            CTOZ_AREA_NEXT tPACKET;
            {
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idArea = rAreaIdentity.Identity;
			}

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_NEXT, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 지역 귀환 요청
        public bool SendAreaReflect(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity, uint idxStage)
        {
            // 전문 작성
            CTOZ_AREA_REFLECT tPACKET;
            {
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idArea = rAreaIdentity.Identity;
                // idxStage is the one field that reflect adds to the avatar-and-area pair.
                tPACKET.idxStage = idxStage;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_REFLECT, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

		// 지역 완료 요청
		public bool SendAreaComplete(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
		{
            // 전문 작성
            CTOZ_AREA_COMPLETE tPACKET;
            {
                tPACKET.idAvatar = rAvatarIdentity.Identity;
                tPACKET.idArea = rAreaIdentity.Identity;
			}

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_COMPLETE, tPACKET);
            if (!SendEvent(ION.Rule.DAEMON_TYPE.ZONE, kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

		// 지역 재배치 요청
		public bool SendAreaReposition(CClientAvatar rAvatar, CSimulationIdentity rAreaIdentity)
		{
			// From here on, requests go through rAvatar.SendEvent instead of the component's
			// SendEvent with a daemon type, so the avatar must exist; the assert states that, and
			// a null avatar would fail at the send call.
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_AREA_REPOSITION tPACKET;
            {
                tPACKET.idArea = rAreaIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_REPOSITION, tPACKET);
            // The avatar's SendEvent takes no daemon type, so the avatar object decides where the
            // request goes.
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 지역 보상 요청
        public bool SendAreaReward(CClientAvatar rAvatar, CSimulationIdentity rAreaIdentity, uint idxArea)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_AREA_REWARD tPACKET;
            {
                tPACKET.idArea = rAreaIdentity.Identity;
                // The area's Identity and the index idxArea are separate inputs, and this method
                // does not check them against each other.
                tPACKET.idxArea = idxArea;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_REWARD, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 상자 요청
        public bool SendAreaChest(CClientAvatar rAvatar, CSimulationIdentity rAreaIdentity, CSimulationIdentity rItemIdentity)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_AREA_CHEST tPACKET;
            {
                tPACKET.idArea = rAreaIdentity.Identity;
                // The chest request pairs the area with an item Identity; both are forwarded
                // unchecked.
                tPACKET.idItem = rItemIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_AREA_CHEST, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 어빌리티 사용
        public bool SendAbility(CClientAvatar rAvatar, EQUIP_TYPE eSlotType)
        {
			CDebugRule.Assert(rAvatar != null);

            // No size is given, because ability requests send only an opcode with no packet body.
            CEventWriter kWriter = new CEventWriter();
            CDebugRule.Assert(kWriter != null);

			// Weapon and armor each get their own opcode, necklace and earring share the accessory
			// opcode by falling through, and any slot not listed returns false before anything is
			// sent.
			switch (eSlotType)
			{
			case EQUIP_TYPE.EQUIP_WEAPON:
				kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ABILITY_WEAPON);
				break;
			case EQUIP_TYPE.EQUIP_ARMOR:
				kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ABILITY_ARMOR);
				break;
			case EQUIP_TYPE.EQUIP_SHIELD:
				break;
			case EQUIP_TYPE.EQUIP_NECKLACE:
			case EQUIP_TYPE.EQUIP_EARRING:
				kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ABILITY_ACCESSARIES);
				break;
			case EQUIP_TYPE.EQUIP_RING:
				break;
			default:
				return CDebugRule.ErrorReturn(false);
			}

            if (kWriter != null && !rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 로드
        public bool SendItemLoad(CClientAvatar rAvatar)
        {
			CDebugRule.Assert(rAvatar != null);

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter();
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_LOAD);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 조회
        public bool SendItemLook(CClientAvatar rAvatar)
        {
			CDebugRule.Assert(rAvatar != null);

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter();
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_LOOK);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }
		
		// 아이템 인증 요청
		public bool SendItemAuth(CClientAvatar rAvatar, uint idxItem, MONEY_TYPE eMoneyType, int nNumber)
		{
			// Auth sends the same three values as the zone buy request below, under its own
			// opcode.
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_AUTH tPACKET;
            {
                tPACKET.idxItem = idxItem;
				// Unlike the DB-side shop packet, this zone packet takes MONEY_TYPE without a cast
				// to int.
				tPACKET.eMoneyType = eMoneyType;
				tPACKET.nNumber = nNumber;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_AUTH, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 구매
        public bool SendItemBuy(CClientAvatar rAvatar, uint idxItem, MONEY_TYPE eMoneyType, int nNumber)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_BUY tPACKET;
            {
                // Field assignment order does not matter here, since the struct is read only after
                // every field is set.
                tPACKET.eMoneyType = eMoneyType;
                tPACKET.idxItem = idxItem;
                tPACKET.nNumber = nNumber;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_BUY, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 판매
        public bool SendItemSell(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity, int nNumber)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_SELL tPACKET;
            {
                // This zone-side sale names one item and a count, with none of the level or home
                // fields that the DB-side sale sends.
                tPACKET.idItem = rItemIdentity.Identity;
                tPACKET.nNumber = nNumber;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_SELL, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 합성
        public bool SendItemMerge(CClientAvatar rAvatar, CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_MERGE tPACKET;
            {
                // The first identity argument fills idSource and the second fills idTarget, so
                // swapping the arguments swaps their roles in the request.
                tPACKET.idSource = rSourceIdentity.Identity;
                tPACKET.idTarget = rTargetIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_MERGE, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 착용
        public bool SendItemEquip(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_EQUIP tPACKET;
            {
                // Equip and strip send the same single item Identity, so only the opcode separates
                // putting an item on from taking it off.
                tPACKET.idItem = rItemIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_EQUIP, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 해제
        public bool SendItemStrip(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_STRIP tPACKET;
            {
                tPACKET.idItem = rItemIdentity.Identity;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_STRIP, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 소환
        public bool SendItemCall(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity, CSimulationIdentity rMobIdentity, CPoint3d rLocation)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_CALL tPACKET = default(CTOZ_ITEM_CALL);
            {
                tPACKET.idItem = rItemIdentity.Identity;
                tPACKET.idMob = rMobIdentity.Identity;
                // The caller's X, Y and Z are copied one component at a time into the packet's own
                // x, y and z fields.
                tPACKET.pt3dLocation.x = rLocation.X;
                tPACKET.pt3dLocation.y = rLocation.Y;
                tPACKET.pt3dLocation.z = rLocation.Z;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_CALL, tPACKET);
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }

        // 아이템 버리기
        public bool SendItemDrop(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity, CPoint3d rLocation)
        {
			CDebugRule.Assert(rAvatar != null);

            // 전문 작성
            CTOZ_ITEM_DROP tPACKET = default(CTOZ_ITEM_DROP);
            {
                // Drop sends an item and a location without the mob Identity that the call request
                // carries.
                tPACKET.idItem = rItemIdentity.Identity;
                tPACKET.pt3dLocation.x = rLocation.X;
                tPACKET.pt3dLocation.y = rLocation.Y;
                tPACKET.pt3dLocation.z = rLocation.Z;
            }

            // 문맥 작성
            CEventWriter kWriter = new CEventWriter(tPACKET.Size);
            CDebugRule.Assert(kWriter != null);

            // 사건서 작성
            kWriter.SetBody(ION.Rule.OPCODE_TYPE.CTOZ_ITEM_DROP, tPACKET);
            // As with the other avatar-routed requests, the return value reflects only whether the
            // avatar accepted the event for sending.
            if (!rAvatar.SendEvent(kWriter))
                return CDebugRule.ErrorReturn(false);

            return true; // 정상 작동됨
        }
        #endregion
    }
}
