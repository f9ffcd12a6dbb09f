/*
 * Declares the public delegate fields that other code can assign handlers to, grouped by game
 * area. It also holds the client-side managers, the current land, area, home and hero references,
 * and a few account flags, and it builds outgoing requests. Each Send method fills a message
 * struct, encodes it into a string with Encode, wraps it in a new CDocumentWriter under the
 * matching opcode with SetPayload, and passes it to SendDocument. A failure at either step returns
 * through CDebugRule.ErrorReturn(false); otherwise the method returns true. Most requests read the
 * account key from ClientOption.AccountKey, and the land-scoped ones also read Home.Self.Object,
 * so Home must be available before those are called.
 */
using System;
using ION.Engine;
using ION.Rule;

using UnityEngine;

namespace ION.Simulation
{
    public partial class CClientSimulationComponent : CBaseSimulationComponent
    {
        #region __________REACTORS__________

        //  멤버 변수.
        public CClientSimulationComponent.ReactorDomainMessage OnDomainMessage;     //  도메인 메시지 핸들러.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAccountItem OnAccountItem;         //  계정 목록 정보.
        /// <summary>
        /// OnAccountLoad, OnAccountLogin, OnAccountChange and OnAccountBind share their names with
        /// the SendAccountLoad, SendAccountLogin, SendAccountChange and SendAccountBind requests
        /// below. Each field has its own delegate type, so a handler must match that field's
        /// signature.
        /// </summary>
        public CClientSimulationComponent.ReactorAccountLoad OnAccountLoad;        //  계정 정보.
        public CClientSimulationComponent.ReactorAccountLogin OnAccountLogin;     //  계정 로그인.
        public CClientSimulationComponent.ReactorAccountUpdate OnAccountUpdate;     //  계정 정보 갱신.
        /// <summary>
        /// The delegate type here is ReactorOnAccountChange, with the extra "On" in its name. Refer
        /// to it exactly as written when declaring matching handlers.
        /// </summary>
        public CClientSimulationComponent.ReactorOnAccountChange OnAccountChange;   //  계정 변경.
        public CClientSimulationComponent.ReactorAccountBind OnAccountBind;         //  계정 결합.

        /// <summary>
        /// Land-related callbacks. OnLandReturn is typed ReactorLoadReturn rather than a
        /// Land-prefixed delegate, so handlers for it follow that delegate's parameter list.
        /// </summary>
        public CClientSimulationComponent.ReactorLandEnter OnLandEnter;
        public CClientSimulationComponent.ReactorLoadReturn OnLandReturn;
        public CClientSimulationComponent.ReactorLandReady OnLandReady;
        public CClientSimulationComponent.ReactorLandCharge OnLandCharge;
        public CClientSimulationComponent.ReactorLandGrow OnLandGrow;
        public CClientSimulationComponent.ReactorLandExtend OnLandExtend;
        public CClientSimulationComponent.ReactorLandReward OnLandReward;
        public CClientSimulationComponent.ReactorLandEffect OnLandEffect;

        /// <summary>
        /// OnLoadEndTownInfo and OnShopEnd stand apart from the land and shop groups. Each has its
        /// own delegate type.
        /// </summary>
        public CClientSimulationComponent.ReactorLoadEndTownInfo OnLoadEndTownInfo;
        public CClientSimulationComponent.ReactorShopEnd OnShopEnd;

        /// <summary>
        /// OnFriendLoad and OnFriendLoadEntry share the ReactorFriendLoad type, so the same handler
        /// method fits either one. They are still separate fields, each with its own invocation
        /// list, and assigning one leaves the other untouched.
        /// </summary>
        public CClientSimulationComponent.ReactorFriendLoad OnFriendLoad;   //  조합원 목록 변경.
        public CClientSimulationComponent.ReactorFriendLoad OnFriendLoadEntry;   //  조합원 목록 변경. 진입 함수 담당추가.
        public CClientSimulationComponent.ReactorFriendNotify OnFriendNotify;   //  조합원 요청 정보 변경.
        public CClientSimulationComponent.ReactorFriendState OnFriendState; //  조합원 상태 정보 변경.
        public CClientSimulationComponent.ReactorFriendAttach OnFriendAttach;   //  조합원 부착.
        public CClientSimulationComponent.ReactorFriendSearch OnFriendSearch; //  조합원 검색.
        public CClientSimulationComponent.ReactorFriendRecommend OnFriendRecommend; //  조합원 추천.
        public CClientSimulationComponent.ReactorFriendSearchFail OnFriendSearchFail; //  검색 실패.
        /// <summary>
        /// Navigation, profile, request, disown, post and visit callbacks for friends, each with a
        /// distinct delegate type.
        /// </summary>
        public CClientSimulationComponent.ReactorFriendNavigate OnFriendNavigate; //  조합원 위치확인.
        public CClientSimulationComponent.ReactorFriendProfile OnFriendProfile; //  조합원 프로필 정보.
        public CClientSimulationComponent.ReactorFriendRequest OnFriendRequest; //  조합원 추가 요청.
        public CClientSimulationComponent.ReactorFriendDisown OnFriendDisown; //  조합원 탈퇴.
        public CClientSimulationComponent.ReactorFriendPost OnFriendPost; //  조합원 오의 매각.
        public CClientSimulationComponent.ReactorFriendVisit OnFriendVisit; //  조합원 동네 방문.
        /// <summary>
        /// OnNpcVisit and OnAvatarVisit sit among the friend callbacks but use their own Npc and
        /// Avatar visit delegate types.
        /// </summary>
        public CClientSimulationComponent.ReactorNpcVisit OnNpcVisit;
        public CClientSimulationComponent.ReactorAvatarVisit OnAvatarVisit;
        public CClientSimulationComponent.ReactorFriendReward OnFriendReward; //  조합원 보상. 일괄 보상 여부.
        public CClientSimulationComponent.ReactorFriendImage OnFriendImage;

        /// <summary>
        /// Building (unit) callbacks. The two build fields below split construction into an
        /// edit-mode path and a shop path, each with its own delegate type.
        /// </summary>
        public CClientSimulationComponent.ReactorUnitLoad OnUnitLoad;   //  건물 목록 변경.
        public ReactorUnitBuildByEdit OnUnitBuildByEdit;    // 건물 신축. 편집으로.
        public ReactorUnitBuildByShop OnUnitBuildByShop;    // 건물 신축. 상점에서.
        public CClientSimulationComponent.ReactorUnitDemolish OnUnitDemolish;   //  건물 철거.
        public CClientSimulationComponent.ReactorUnitRecall OnUnitRecall;   //  건물 회수.
        public CClientSimulationComponent.ReactorUnitUpgrade OnUnitUpgrade; //  건물 업그레이드. 개선.
        public CClientSimulationComponent.ReactorUnitReward OnUnitReward;   //  건물 보상.
        public CClientSimulationComponent.ReactorUnitRelocate OnUnitRelocate; //  건물 위치변경.
        /// <summary>
        /// OnUnitState, OnUnitState_ForUI and OnUnitUpgradeStart all use ReactorUnitState. A single
        /// handler signature serves all three, but each keeps its own subscriber list.
        /// </summary>
        public CClientSimulationComponent.ReactorUnitState OnUnitState; //  건물 상태.
        public CClientSimulationComponent.ReactorUnitState OnUnitState_ForUI; //  건물 상태.(ui의 출력용 함수 추가.)
        public CClientSimulationComponent.ReactorUnitState OnUnitUpgradeStart;    // 건물 강화 시작
        public CClientSimulationComponent.ReactorUnitAccelerate OnUnitAccelerate; //  건물 가속.
        public CClientSimulationComponent.ReactorUnitRefresh OnUnitRefresh; // 건물 새로고침.

        /// <summary>
        /// Production and work callbacks. These types are written without the
        /// CClientSimulationComponent prefix, which resolves to the same nested types when used
        /// inside this class.
        /// </summary>
        public ReactorWorkLoad OnWorkLoad;  //  생산/작업 목록 변경.
        public ReactorWorkCost OnWorkCost;  //  생산/ 시작.
        public ReactorWorkProduce OnWorkProduce;    //  생산/작업 완료.
        public ReactorWorkHarvest OnWorkHarvest;    //  생산/나가기.
        public ReactorWorkJoin OnWorkJoin;  //  생산/합류.
        public ReactorWorkTrain OnWorkTrain; //  생산/훈련.
        public ReactorWorkWithdraw OnWorkWithdraw;  // 생산/철수.
        public ReactorWorkEnchant OnWorkEnchant;    //  생산/인챈트.
        public ReactorWorkErase OnWorkErase;        // 생산/해체.
        /// <summary>
        /// OnWorkState and OnWorkState_ForUI share ReactorWorkState, so the same handler method
        /// fits both. The _ForUI field is kept separate so display code subscribes apart from game
        /// logic.
        /// </summary>
        public ReactorWorkState OnWorkState;        //  생산/상태.
        public ReactorWorkState OnWorkState_ForUI;        //  생산/상태.(ui의 출력용 함수 추가)
        public ReactorWorkAccelerate OnWorkAccelerate;      //  생산/가속.
        public ReactorWorkNavigate OnWorkNavigate;  // 생산/도달.

        /// <summary>
        /// Mail (note) callbacks for listing, replying, tearing, posting, item grants and money
        /// grants.
        /// </summary>
        public ReactorNoteList OnNoteList;          // 우편/목록.
        public ReactorNoteMail OnNoteMail;          // 우편/답신.
        public ReactorNoteTear OnNoteTear;          // 우편/파기.
        public ReactorNotePost OnNotePost;          // 우편/갱신.
        public ReactorNoteItem OnNoteItem;          // 우편/지급.
        public ReactorNoteMoney OnNoteMoney;        // 우편/지원.

        /// <summary>
        /// Mercenary (avatar) management callbacks. OnAvatarReturn is the only field in this block
        /// written with the class prefix, and it resolves the same way.
        /// </summary>
        public ReactorAvatarLoad OnAvatarLoad;  // 용병 정보.
        public CClientSimulationComponent.ReactorAvatarReturn OnAvatarReturn;
        public ReactorAvatarSelect OnAvatarSelect;   //  용병 선택.
        public ReactorAvatarRandom OnAvatarRandom;  // 용병 무작위 구매.
        public ReactorAvatarRecruit OnAvatarRecruit;    //  용병 구매.
        public ReactorAvatarDismiss OnAvatarDismiss;    //  용병 해고.
        public ReactorAvatarUpgrade OnAvatarUpgrade;    //  용병 강화.
        public ReactorAvatarGrow OnAvatarGrow;  //  용병 성장.
        public ReactorAvatarBehavior OnAvatarBehavior;  //  용병 행동 패턴.
        public ReactorAvatarAccelerate OnAvatarAccelerate;  // 용병 가속


        /// <summary>
        /// Quest (mission) callbacks, covering load, accept, discard, goal update, reward, link,
        /// periodic add, delete and periodic complete.
        /// </summary>
        public ReactorMissionLoad OnMissionLoad;    //  퀘스트 목록 변경.
        public ReactorMissionAcquire OnMissionAcquire;      //  퀘스트 수락.
        public ReactorMissionDiscard OnMissionDiscard;      //  퀘스트 포기.
        public ReactorMissionGoal OnMissionGoal;        //  퀘스트 목표 갱신.
        public ReactorMissionReward OnMissionReward;    //  퀘스트 보상.
        public ReactorMissionLink OnMissionLink;    //  퀘스트 링크 현재 지역.
        public ReactorMissionAdd OnMissionAdd;      //  주기에 따른 퀘스트 추가.
        public ReactorMissionDelete OnMissionDelete;    //  목표 조건 达成으로 퀘스트 삭제.
        public ReactorMissionComplete OnMissionComplete;    //  주기 미션 완료.

        /// <summary>
        /// OnItemEquip and OnItemReEquip share ReactorItemEquip, so both take the same handler
        /// shape.
        /// </summary>
        public ReactorItemEquip OnItemEquip;
        public ReactorItemEquip OnItemReEquip;
        public ReactorItemStrip OnItemStrip;
        public ReactorItemSwitch OnItemSwitch;
        public ReactorEquipItemEnchant OnEquipItemEnchant;
        /// <summary>
        /// Shop purchase, sale, authorization, charge, money and slot callbacks, followed by forge,
        /// unseal, upgrade and extract work callbacks.
        /// </summary>
        public ReactorShopBuy OnShopBuy;
        public ReactorShopSell OnShopSell;
        public ReactorShopAuth OnShopAuth;
        public ReactorShopCharge OnShopCharge;
        public ReactorShopMoney OnShopMoney;
        public ReactorShopSlot OnShopSlot;
        public ReactorWorkForge OnWorkForge;
        public ReactorItemUnseal OnItemUnseal;
        /// <summary>
        /// The two unseal variants, _Energy and _Money, each have their own delegate type, separate
        /// from ReactorItemUnseal.
        /// </summary>
        public ReactorItemUnseal_Energy OnItemUnseal_Energy;
        public ReactorItemUnseal_Money OnItemUnseal_Money;
        public ReactorWorkUpgrade OnWorkUpgrade;
        public ReactorWorkExtract OnWorkExtract;

        public ReactorWorkGift OnWorkGift;
        public ReactorUnitCharge OnUnitCharge;

        /// <summary>
        /// Callbacks for building state percentage: a change, reaching 100, and a state-change
        /// update. Each has its own type.
        /// </summary>
        public ReactorUnitStatePercentChange OnUnitStatePercentChange;
        public ReactorUnitStatePercent100 OnUnitStatePercent100;
        public ReactorUpdateUnit_ChangeState OnUpdateUnit_ChangeState;


        // 아레나 관련.
        public ReactorAvatarArena OnAvatarArena;
        /// <summary>
        /// Arena ranking callback, paired with OnAvatarArena above it.
        /// </summary>
        public ReactorAvatarRank OnAvatarRank;


        //  리엑터 변수.
        public CClientSimulationComponent.ReactorLobbyConnect OnLobbyAccept;    //  로비 서버 접속.
        /// <summary>
        /// Lobby server message callback. The connect callback above it is named OnLobbyAccept but
        /// typed ReactorLobbyConnect.
        /// </summary>
        public CClientSimulationComponent.ReactorLobbyMessage OnLobbyMessage;   //  로비 서버 메시지.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAreaVerify OnAreaVerify;   //  영역 서버 인증.
        /// <summary>
        /// Area server callbacks for channel, friend, search, ready and join. OnAreaFriend and
        /// OnAreaSearch carry the same note but have different delegate types.
        /// </summary>
        public CClientSimulationComponent.ReactorAreaChannel OnAreaChannel; //  영역 서버 채널.
        public CClientSimulationComponent.ReactorAreaFriend OnAreaFriend;  //  영역 서버 조합원.
        public CClientSimulationComponent.ReactorAreaSearch OnAreaSearch;  //  영역 서버 조합원.
        public CClientSimulationComponent.ReactorAreaReady OnAreaReady;     //  영역 서버 준비.
        public CClientSimulationComponent.ReactorAreaJoin OnAreaJoin;       //  영역 서버 출격.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorZoneConnect OnZoneAccept;  //  지역 연결.
        /// <summary>
        /// Zone message callback. Its connect counterpart, OnZoneAccept, is typed
        /// ReactorZoneConnect.
        /// </summary>
        public CClientSimulationComponent.ReactorZoneMessage OnZoneMessage; //  지역 메시지.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAreaEnter OnAreaEnter; //  영역 서버 입장.
        /// <summary>
        /// Area enter, notify, leave, next, reflect, start, clear, result and call callbacks.
        /// OnAreaNext and OnAreaReflect use types spelled ReactoAreaNext and ReactoAreaReflect, so
        /// refer to them by those exact names.
        /// </summary>
        public CClientSimulationComponent.ReactorAreaNotify OnAreaNotify;   //  영역 서버 변경.
        public CClientSimulationComponent.ReactorAreaLeave OnAreaLeave; //  영역 서버 퇴장.
        public CClientSimulationComponent.ReactoAreaNext OnAreaNext;    //  영역 서버 다음.
        public CClientSimulationComponent.ReactoAreaReflect OnAreaReflect;  //  영역 서버 되돌림.
        public CClientSimulationComponent.ReactorAreaStart OnAreaStart; //  영역 서버 시작.
        public CClientSimulationComponent.ReactorAreaClear OnAreaClear; //  영역 서버 완료.
        public CClientSimulationComponent.ReactorAreaResult OnAreaResult;   //  영역 서버 결과.
        public CClientSimulationComponent.ReactorAreaCall OnAreaCall;   //  영역 서버 지원.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAbilityWeapon OnAbilityWeapon; //  공격 능력치 변경.
        /// <summary>
        /// One callback per ability stat: weapon, armor, mastery, duration, Hp, Mp, Lp, Ep and Cp.
        /// Each has its own delegate type.
        /// </summary>
        public CClientSimulationComponent.ReactorAbilityArmor OnAbilityArmor;   //  방어 능력치 변경.
        public CClientSimulationComponent.ReactorAbilityMastery OnAbilityMastery;   //  계열 능력치 변경.
        public CClientSimulationComponent.ReactorAbilityDuration OnAbilityDuration; //  지속 능력치 변경.
        public CClientSimulationComponent.ReactorAbilityHp OnAbilityHp; //  생명력 능력치 변경.
        public CClientSimulationComponent.ReactorAbilityMp OnAbilityMp; //  마법력 능력치 변경.
        public CClientSimulationComponent.ReactorAbilityLp OnAbilityLp; //  광기력 능력치 변경.
        public CClientSimulationComponent.ReactorAbilityEp OnAbilityEp;
        public CClientSimulationComponent.ReactorAbilityCp OnAbilityCp; //  성향 능력치 변경.

        /// <summary>
        /// Paired activate and inactive callbacks for the dynashot state.
        /// </summary>
        public CClientSimulationComponent.ReactorDynashotActive OnDynashotActive;   //  동적상 활성.
        public CClientSimulationComponent.ReactorDynashotInactive OnDynashotInactive;   //  동적상 비활성.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorItemEquipment OnItemLook;  //  아이템 장착 변경.
        /// <summary>
        /// Item inventory callbacks. OnItemLook is typed ReactorItemEquipment and OnItemLoad is
        /// typed ReactorItemInventory, so their names and types do not line up one to one.
        /// </summary>
        public CClientSimulationComponent.ReactorItemInventory OnItemLoad;  //  아이템 목록 변경.
        public ReactorItemCreate OnItemCreate;  // 아이템 생성.
        /// <summary>
        /// The _Pre fields are separate delegate types from OnItemDelete and OnItemNumber, so a
        /// handler for one does not fit the other without matching both signatures. The field
        /// OnItemNumeber_Pre is spelled as written.
        /// </summary>
        public ReactorItemDelete_Pre OnItemDelete_Pre;  //  아이템 삭제 사전.
        public ReactorItemDelete OnItemDelete;  //  아이템 삭제.
        public ReactorItemNumber_Pre OnItemNumeber_Pre; //  아이템 개수 사전.
        public CClientSimulationComponent.ReactorItemNumber OnItemNumber;   //  아이템 개수 변경.
        public CClientSimulationComponent.ReactorItemAttach OnItemAttach;   //  아이템 부착.
        public CClientSimulationComponent.ReactorItemDetach OnItemDetach;   //  아이템 탈착.
        public CClientSimulationComponent.ReactorItemDrop OnItemDrop;   //  아이템 흩뿌림.
        public CClientSimulationComponent.ReactorItemPickup OnItemPickup;   //  아이템 줍기.
        public CClientSimulationComponent.ReactorItemCall OnItemCall;   //  아이템 호출.
        public CClientSimulationComponent.ReactorItemKeep OnItemKeep;   //  아이템 보관.
        public CClientSimulationComponent.ReactorItemPull OnItemPull;   //  아이템 반출.
        public ReactorItemNotify OnItemNotify;

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorSkillLoad OnSkillLoad; //  기술 목록 변경.

        /// <summary>
        /// Operation request, agree and join callbacks between friends. The reject and result
        /// callbacks are declared a few lines below.
        /// </summary>
        public CClientSimulationComponent.ReactorFriendCall OnFriendCall;  //  작전 요청.
        public CClientSimulationComponent.ReactorFriendAgree OnFriendAgree;    //  작전 수락.
        public CClientSimulationComponent.ReactorFriendJoin OnFriendJoin;

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorFriendReject OnFriendReject;    //  작전 거절.
        public CClientSimulationComponent.ReactorFriendCallResult OnFriendCallResult;  //  작전 결과.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAvatarSpawn OnAvatarSpawn; //  용병 출현.
        /// <summary>
        /// Avatar spawn, publish, attach, detach, look, ability, promotion and field callbacks.
        /// OnAvatarMoney further down is typed ReactorAvatarPay.
        /// </summary>
        public ReactorAvatarPublish OnAvatarPublish;
        public CClientSimulationComponent.ReactorAvatarAttach OnAvatarAttach;   //  용병 부착.
        public CClientSimulationComponent.ReactorAvatarDetach OnAvatarDetach; //  용병 제거.
        public CClientSimulationComponent.ReactorAvatarLook OnAvatarLook;
        public CClientSimulationComponent.ReactorAvatarAbility OnAvatarAbility;
        public CClientSimulationComponent.ReactorAvatarPromotion OnAvatarPromotion;
        public CClientSimulationComponent.ReactorAvatarLand OnAvatarLand;   //  용병 출병.
        public CClientSimulationComponent.ReactorAvatarDischarge OnAvatarDischarge; //  용병 귀환.
        /// <summary>
        /// The field name says Money but the type is ReactorAvatarPay. Handlers must match
        /// ReactorAvatarPay.
        /// </summary>
        public CClientSimulationComponent.ReactorAvatarPay OnAvatarMoney;   //  용병 비용 청구.
        public CClientSimulationComponent.ReactorAvatarGain OnAvatarGain;   //  용병 전리품 획득.
        public CClientSimulationComponent.ReactorPvpInfo OnPvpInfo; //  PVP 정보.
        public CClientSimulationComponent.ReactorAvatarPromote OnAvatarPromote; //  용병 승급.
        public CClientSimulationComponent.ReactorAvatarRevival OnAvatarRevival; //  용병 부활.
        /// <summary>
        /// Teleport, chat, emotion and image callbacks for avatars close out this block.
        /// </summary>
        public CClientSimulationComponent.ReactorAvatarTeleport OnAvatarTeleport;
        public ReactorAvatarChat OnAvatarChat;
        public ReactorAvatarEmotion OnAvatarEmotion;
        public ReactorAvatarImage OnAvatarImage;

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorMobAttach OnMobAttach; //  몹 부착.
        /// <summary>
        /// Monster (mob) detach, manager, wander and talk callbacks, after OnMobAttach.
        /// </summary>
        public CClientSimulationComponent.ReactorMobDetach OnMobDetach; //  몹 제거.
        public CClientSimulationComponent.ReactorMobManager OnMobManager;
        public CClientSimulationComponent.ReactorMobWander OnMobWander; //  몹 배회.
        public CClientSimulationComponent.ReactorMobTalk OnMobTalk; //  몹 대화.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorActorPublish OnActorPublish;
        /// <summary>
        /// Movement callbacks for point moves, stops, target tracking and updates, following
        /// OnActorPublish.
        /// </summary>
        public CClientSimulationComponent.ReactorMovePoint OnMovePoint; //  좌표 이동.
        public CClientSimulationComponent.ReactorMoveStop OnMoveStop;   //  좌표 중지.
        public CClientSimulationComponent.ReactorMoveTarget OnMoveTarget;   //  타깃 추적.
        public CClientSimulationComponent.ReactorMoveUpdate OnMoveUpdate;   //  이동 갱신.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorCombatAttack OnCombatAttack; //  전투 공격.
        /// <summary>
        /// Combat defence, damage, death, target and error callbacks, following OnCombatAttack.
        /// </summary>
        public CClientSimulationComponent.ReactorCombatDefence OnCombatDefence; //  전투 방어.
        public CClientSimulationComponent.ReactorCombatDamage OnCombatDamage; //  전투 피해.
        public CClientSimulationComponent.ReactorCombatDeath OnCombatDeath; //  전투 사망.
        public CClientSimulationComponent.ReactorCombatTarget OnCombatTarget; //  전투 대상.
        public CClientSimulationComponent.ReactorCombatError OnCombatError; //  전투 오류.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorSkillState OnSkillState; //  기술 상태.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAgroCheck OnAgroCheck; //  어그로 체크.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactorAvatarChange OnAvatarChange;  //  용병 변경.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactoOnItemAuth OnItemAuth;     //  장비 착용 권한.

        //  리엑터 변수.
        public CClientSimulationComponent.ReactoOnZoneNotice OnZoneNotice;  //  구역 고지.

        /// <summary>
        /// UI refresh callback, with its own ReactorUIRefresh type.
        /// </summary>
        public CClientSimulationComponent.ReactorUIRefresh OnUIRefresh; //  UI 정보.

        /// <summary>
        /// Notification callback for items gained during the tutorial.
        /// </summary>
        public CClientSimulationComponent.ReactorTutorialItemGain OnTutorialItemGain;   // 튜토리얼 아이템 획득 알림 이벤트

        #endregion

        #region __________VARIABLES__________

        //  멤버 변수.
        private CClientObjectFactory m_rObjectFactory = new CClientObjectFactory();   //  객체 팩토리.

        /// <summary>
        /// The managers are built by field initializers. They therefore exist as soon as the
        /// component object is constructed, before any other setup code in the class runs, and are
        /// never null unless reassigned.
        /// </summary>
        private CClientHandlerManager m_rHandlerManager = new CClientHandlerManager();  //  핸들러 관리자.
        private CClientLandManager m_rLandManager = new CClientLandManager();  //  영지 관리자.
        private CClientAreaManager m_rAreaManager = new CClientAreaManager();  //  영역 관리자.
        private CClientActorManager m_rActorManager = new CClientActorManager();   //  배우 관리자.

        /// <summary>
        /// These references have no initializer and stay null until assigned elsewhere in the
        /// class. m_rLand and m_rHome share the CClientLand type, so they can refer to the same or
        /// different lands.
        /// </summary>
        private CClientLand m_rLand;    //  거주지.
        private CClientArea m_rArea;    //  영역.
        /// <summary>
        /// The comment marks this as the base land when the zone server starts. The Send methods
        /// below read the land key through the Home property rather than this field directly.
        /// </summary>
        private CClientLand m_rHome;    //  지역 서버 시작 시 기준 영지. 이곳으로 이동.
        private CClientAvatar m_rHero;    //  주인공.

        /// <summary>
        /// Defaults to DateTime.MinValue until set. Like the flags below, it starts at its type
        /// default because it has no initializer.
        /// </summary>
        private DateTime m_sExtensionTime;  //  계정 연장 처리 시각.
        private bool m_bExtension;  //  계정 연장 大 희망 여부.
        private bool m_bOverdue;    //  계정 만료.
        private bool m_bInvitation; //  초대장 처리.
        /// <summary>
        /// Starts false like the other flags; no comment describes its use.
        /// </summary>
        private bool m_bReentry;
        #endregion

        #region __________MESSAGES__________
        /// <summary>
        /// Builds a land cheat request with the current account key, the home land key and uLevel,
        /// then encodes and sends it. It returns false if Encode or SendDocument fails.
        /// </summary>
        public bool SendCheatLand(int uLevel)
        {
            // The struct is declared without new, so C# requires every one of its fields to be
            // assigned before Encode is called on it. If a field is added to CTOD_CHEAT_LAND, this
            // method stops compiling until that field is set here.
            CTOD_CHEAT_LAND ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            // Reads the land key through Home.Self. Home has to be set up before this is called,
            // otherwise the chain cannot reach the key.
            ksend.pkLand = this.Home.Self.Object;
            ksend.nLevel = uLevel;

            // strRaw is given an initial value because it is passed by ref, and ref arguments must
            // be definitely assigned. Encode writes the encoded text into it.
            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                // Encoding failed, so nothing is sent. The caller gets the value
                // CDebugRule.ErrorReturn produces for false.
                return CDebugRule.ErrorReturn(false);
            }

            // A fresh writer is used for each request, so payloads from separate calls never share
            // state.
            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            // The opcode must name the same message as the struct that produced strRaw, otherwise
            // the payload would be tagged as a different message.
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_LAND, strRaw);
            // Only sending is checked here. A true result means encoding and SendDocument both
            // succeeded for this request.
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            // Reached only after both Encode and SendDocument returned true.
            return true;
        }
        /// <summary>
        /// Same steps as SendCheatLand, sending nEp as the energy value for the home land.
        /// </summary>
        public bool SendCheatEnergy(int nEp)
        {
            CTOD_CHEAT_ENERGY ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            // Like SendCheatLand, this depends on Home for the land key.
            ksend.pkLand = this.Home.Self.Object;
            ksend.nEp = nEp;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_ENERGY, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Sends both currency amounts, nGem and nGold, in one cheat request for the home land.
        /// </summary>
        public bool SendCheatMoney(int nGem, int nGold)
        {
            CTOD_CHEAT_MONEY ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.pkLand = this.Home.Self.Object;
            ksend.nGem = nGem;
            ksend.nGold = nGold;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_MONEY, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Targets an avatar by the Object key of rAvatarIdentity instead of the home land, so it
        /// does not read Home.
        /// </summary>
        public bool SendCheatAvatar(CSimulationIdentity rAvatarIdentity, int uLevel)
        {
            CTOD_CHEAT_AVATAR ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.pkAvatar = rAvatarIdentity.Object;
            // The level is stored in nLevel exactly as passed. No range check is made on this
            // side.
            ksend.nLevel = uLevel;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_AVATAR, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Sets the avatar's kind index through a class cheat. It uses !Encode and !SendDocument,
        /// which behave the same as the == false checks in the other methods.
        /// </summary>
        public bool SendCheatClass(CSimulationIdentity rAvatarIdentity, uint idxKind)
        {
            CTOD_CHEAT_CLASS ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.pkAvatar = rAvatarIdentity.Object;
            ksend.idxKind = idxKind;

            string strRaw = null;
            if (!ksend.Encode(ref strRaw))
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_CLASS, strRaw);

            if (!SendDocument(rPacket))
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Sends a cheat request to add item idxItem to the home land, identified through
        /// Home.Self.Object.
        /// </summary>
        public bool SendCheatItem(uint idxItem)
        {
            CTOD_CHEAT_ITEM ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.pkLand = this.Home.Self.Object;
            ksend.idxItem = idxItem;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_ITEM, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Targets an item by the Object key of rItemIdentity, with no land key.
        /// </summary>
        public bool SendCheatSocket(CSimulationIdentity rItemIdentity, uint[] aSocket)
        {
            CTOD_CHEAT_SOCKET ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.pkItem = rItemIdentity.Object;
            // Arrays are reference types, so the struct holds the caller's own array rather than a
            // copy until Encode runs.
            ksend.aSocket = aSocket;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_CHEAT_SOCKET, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Sign-in request carrying the localization type from ClientOption, the market type,
        /// platform char, device address, nickname, user id, image link, client id, token and
        /// version. It does not include ClientOption.AccountKey.
        /// </summary>
        public bool SendAccountKakao(MARKET_TYPE eMarketType, char cPlatform, string strMacAddress, string strNickname, string strUser, string strImageLink, string strClient, string strToken, string strVersion)
        {
            CTOD_ACCOUNT_KAKAO ksend;
            // Enum values are cast to int because the message struct stores them as int fields.
            ksend.eLocalizationType = (int)ClientOption.LocalizationType;
            ksend.eMarketType = (int)eMarketType;
            ksend.cPlatform = cPlatform;
            ksend.strMacAddress = strMacAddress;
            ksend.strNickname = strNickname;
            ksend.strUser = strUser;
            ksend.strImageLink = strImageLink;
            ksend.strClient = strClient;
            ksend.strToken = strToken;
            ksend.strVersion = strVersion;


            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_KAKAO, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Sign-in request similar to the one above, but carrying a device string and an optional
        /// session key in place of the image link, client, token and version fields.
        /// </summary>
        public bool SendAccountHub(MARKET_TYPE eMarketType, char cPlatform, string strMacAddress, string strNickname, string strUser, string strDevice, string strSessionKey)
        {
            CTOD_ACCOUNT_HUB ksend;
            ksend.eLocalizationType = (int)ClientOption.LocalizationType;
            ksend.eMarketType = (int)eMarketType;
            ksend.cPlatform = cPlatform;
            ksend.strMacAddress = strMacAddress;
            ksend.strNickname = strNickname;
            ksend.strUser = strUser;
            ksend.strDevice = strDevice;
            //  세션 키. 채팅 인증등에 쓰임. (리얼 서버는 채팅 서버와 인증을 주고 받음)
            if (string.IsNullOrEmpty(strSessionKey))
            {
                ksend.strSessionKey = string.Empty;
                ksend.bGuest = true;
            }
            else
            {
                ksend.strSessionKey = strSessionKey;
                ksend.bGuest = false;
            }


            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_HUB, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Requests account data by nickname along with the localization type. It sends no account
        /// key, so it can run before one is known.
        /// </summary>
        public bool SendAccountLoad(string strNickname)
        {
            CTOD_ACCOUNT_LOAD ksend;
            ksend.eLocalizationType = (int)ClientOption.LocalizationType;
            ksend.strNickname = strNickname;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_LOAD, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Takes the account key as a parameter rather than reading ClientOption.AccountKey, and
        /// sends it with the localization type.
        /// </summary>
        public bool SendAccountLogin(uint pkAccount)
        {
            CTOD_ACCOUNT_LOGIN ksend;
            ksend.pkAccount = pkAccount;
            ksend.eLocalizationType = (int)ClientOption.LocalizationType;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_LOGIN, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }
        /// <summary>
        /// Sends only the current ClientOption.AccountKey under the logout opcode.
        /// </summary>
        public bool SendAccountLogout()
        {
            CTOD_ACCOUNT_LOGOUT ksend;
            ksend.pkAccount = ClientOption.AccountKey;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_LOGOUT, strRaw);
            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Sends the current account key with a market type and the guest, user and device strings
        /// in one change request.
        /// </summary>
        public bool SendAccountChange(MARKET_TYPE eMarketType, string strGuest, string strUser, string strDevice)
        {
            CTOD_ACCOUNT_CHANGE ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.eMarketType = (int)eMarketType;
            ksend.strGuest = strGuest;
            ksend.strUser = strUser;
            ksend.strDevice = strDevice;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_CHANGE, strRaw);

            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        /// <summary>
        /// Sends the current account key together with a user id and nickname under the bind
        /// opcode.
        /// </summary>
        public bool SendAccountBind(string strUser, string strNickname)
        {
            CTOD_ACCOUNT_BIND ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.strUser = strUser;
            ksend.strNickname = strNickname;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_BIND, strRaw);

            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        /// <summary>
        /// This overload uses the current ClientOption.AccountKey. The overload below sends an
        /// explicit key instead, under the same CTOD_ACCOUNT_DELETE opcode.
        /// </summary>
        public bool SendAccountDelete()
        {
            CTOD_ACCOUNT_DELETE ksend;
            ksend.pkAccount = ClientOption.AccountKey;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_DELETE, strRaw);

            if (!SendDocument(rPacket))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        /// <summary>
        /// Same message as the parameterless overload, but pkAccount comes from the caller, so it
        /// can name an account other than the current one.
        /// </summary>
        public bool SendAccountDelete(uint pkAccount)
        {
            CTOD_ACCOUNT_DELETE ksend;
            ksend.pkAccount = pkAccount;

            string strRaw = null;
            if (!ksend.Encode(ref strRaw))
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_DELETE, strRaw);

            if (!SendDocument(rPacket))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends only the current account key under the extension opcode.
        /// </summary>
        public bool SendAccountExtension()
        {
            CTOD_ACCOUNT_EXTENSION ksend;
            ksend.pkAccount = ClientOption.AccountKey;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_EXTENSION, strRaw);

            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends the current account key, the localization type and the bReturn flag in one renewal
        /// request.
        /// </summary>
        public bool SendAccountRenewal(bool bReturn)
        {
            CTOD_ACCOUNT_RENEWAL ksend;
            ksend.pkAccount = ClientOption.AccountKey;
            ksend.eLocalizationType = (int)ClientOption.LocalizationType;
            ksend.bReturn = bReturn;

            string strRaw = null;
            if (ksend.Encode(ref strRaw) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDocumentWriter rPacket = new CDocumentWriter();
            CDebugRule.Assert(rPacket != null);
            rPacket.SetPayload(OPCODE_TYPE.CTOD_ACCOUNT_RENEWAL, strRaw);

            if (SendDocument(rPacket) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion

        #region __________MONO_METHODS__________

        /// <summary>
        /// A static field shared by every instance of the class, starting as null. The constructor
        /// is private, so instances cannot be created with new from outside this class.
        /// </summary>
        private static CClientSimulationComponent s_kInstance = null;

        //  객체가 생성되었다.
        private CClientSimulationComponent()
        {
        }
        #endregion
    }
}
