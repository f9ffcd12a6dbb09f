/*
 * Manages the client-side view of a game character: it loads the character's body and equipment
 * parts, attaches them, and reads combat stats from the simulation actor it wraps. Parts go
 * through two dictionaries. SetLoadingPart queues a part, Update moves finished parts into the
 * current set through SetCurParts, and when a whole batch is in place OnAllPartLoadEnd applies
 * enchant, buff, team-mark and tower-PvP effects. Most stat properties return a fixed fallback
 * when no simulation actor is attached. The same file also defines GameDropItem, a dropped item
 * that follows a world position in UI space, and GameEffect, an effect object that applies its
 * scale once loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class GameActor : ION_Object
{
    /// <summary>
    /// Every GameActor adds itself here in Awake and removes itself in OnDestroy, so the list holds
    /// the actors that are currently alive.
    /// </summary>
    public static List<GameActor> ms_GameActorList = new List<GameActor>();
    public enum ActorType
    {
        Type_UnKnown = 0,
        Type_Player = 1,
        Type_NonPlayer,
    };

    #region Member

    /// <summary>
    /// This class only ever destroys this object in OnDestroy; nothing here assigns it.
    /// </summary>
    private GameObject ChangeEffect;

    protected ActorType m_Actor_type = ActorType.Type_UnKnown;
    /// <summary>
    /// When set, Update strips every child Collider once the first batch of parts is in place, and
    /// OnLoadEnd keeps the object alive even without a simulation actor.
    /// </summary>
    protected bool m_bOnlyVisual = false;
    protected bool m_bTownAvatar = false;
    /// <summary>
    /// Projectile object attached to the actor until BulletMakeShoot(false) hands it over and
    /// clears this field.
    /// </summary>
    private GameObject m_ArrowBullet = null;

    public WEAPON_INFO CurWeaponInfo = new WEAPON_INFO();

    /// <summary>
    /// Parts whose objects are still loading, keyed by part type, so there is at most one pending
    /// part per type; Update moves finished entries into m_CurPartsInfo.
    /// </summary>
    private Dictionary<CharacterFigurePartsType, PARTS_INFO> m_LoadingPartsObjects = new Dictionary<CharacterFigurePartsType, PARTS_INFO>();
    /// <summary>
    /// Parts that are attached to the actor, also one per type; SetCurParts destroys the previous
    /// part of a type before it stores the new one.
    /// </summary>
    private Dictionary<CharacterFigurePartsType, PARTS_INFO> m_CurPartsInfo = new Dictionary<CharacterFigurePartsType, PARTS_INFO>();

    /// <summary>
    /// Holds whether the last Update that checked a batch found every pending part loaded; a
    /// false-to-true change triggers promotion of that batch.
    /// </summary>
    private bool m_bAllPartsLoadEnd = false;
    private bool m_bIsHero = false;                                    // 자신이 조종하는 Hero인가?

    private bool m_IsPublish = false;                                  // RewardSession에서 보상으로 보이기 위한 리스트에 있는가?

    // 클라이언트에서 할당하는 Simulation Object ( 서버에 메시지를 보낼 수 없음!!! )
    private CClientActor m_VisualSimulationObject = null;

    // Wing 감추기
    private bool m_bHideWing = false;

    public bool HideWing
    {
        get { return m_bHideWing; }
        set
        {
            m_bHideWing = value;
        }
    }

    // 클라이언트 처리용 Simulation Object
    public CClientActor VisualSimulationObject
    {
        get { return m_VisualSimulationObject; }
        set { m_VisualSimulationObject = value; }
    }

    // NUGI PageController에서 보상으로 보여지기 위한 Flag값 접근자
    public bool IsPublish
    {
        get { return m_IsPublish; }
        set { m_IsPublish = value; }
    }

    GameObject m_TeamMark = null;
    NodeFxUnit m_AppearEffect = null;
    public NodeFxUnit AppearEffect
    {
        set { m_AppearEffect = value; } // 디버프된 이펙트 같은거.(타워천사에게 죽는 몹)
    }

    ///////////////////////////////////////////////////////////////////////////
    public bool IsHero
    {
        get { return m_bIsHero; }
        set { m_bIsHero = value; }
    }

    /// <summary>
    /// Weapon range comes from the simulation actor's shape; without an actor the range is 0.
    /// </summary>
    public float AttackDistance
    {
        get
        {
            if (SimulActor != null)
                return SimulActor.Shape.WeaponRange;
            return 0.0f;
        }
    }

    public bool AllPartsLoadEnd
    {
        get { return m_bAllPartsLoadEnd; }
    }

    public bool OnlyVisual
    {
        get { return m_bOnlyVisual; }
        set { m_bOnlyVisual = value; }
    }

    public bool TownAvatar
    {
        get { return m_bTownAvatar; }
        set { m_bTownAvatar = value; }
    }
    ///////////////////////////////////////////////////////////////////////////

    // 속성
    public bool isDie
    {
        get
        {
            if (SimulActor != null)
                return (SimulActor.ConditionType == CONDITION_TYPE.CONDITION_DEATH);
            return false;
        }
    }

    // HP
    public int HP
    {
        // With no simulation actor the getter reports 100, so DecHp and AddHP also return 100 in
        // that case.
        get
        {
            if (SimulActor != null)
                return SimulActor.Hp.Current;
            return 100;
        }
        // Without a simulation actor the value is dropped and only a debug line is logged.
        set
        {
            if (SimulActor != null)
            {
                SimulActor.Hp.Current = value;
            }
            else
                CDebugRule.Log(LOG_TYPE.DEBUG, "Faild GameActor Set HP");
        }
    }

    // Actor Type
    public ActorType actorType
    {
        get { return m_Actor_type; }
        set { m_Actor_type = value; }
    }

    // Simul Actor
    public CClientActor SimulActor
    {
        // The `as` cast yields null when the base simulation object is missing or is not a
        // CClientActor, which is what the null checks in the other properties test for.
        get { return m_SimulObject as CClientActor; }
    }

    /// <summary>
    /// Falls back to 1 second-like units of TAS when there is no actor; MoveSpeed and
    /// MoveSpeed_Walk below fall back to 4 in the same way.
    /// </summary>
    public float AttackTime
    {
        get
        {
            if (SimulActor != null)
                return SimulActor.Speed.TAS;
            return 1.0f;
        }
    }

    // Move Speed 
    public float MoveSpeed
    {
        get
        {
            if (SimulActor != null)
                return SimulActor.Speed.TDS;
            return 4.0f;
        }
        set
        {
            if (SimulActor != null)
                SimulActor.Speed.TDS = value;
        }
    }

    public float MoveSpeed_Walk
    {
        get
        {
            if (SimulActor != null)
                return SimulActor.Speed.TOS;
            return 4.0f;
        }
        set
        {
            if (SimulActor != null)
                SimulActor.Speed.TOS = value;
        }
    }

    public override float Radius
    {
        get
        {
            if (SimulActor != null && SimulActor.Shape != null)
            {
                return SimulActor.Shape.Radius;
            }
            return 0.0f;
        }
    }
    
    #endregion Member


    // 파츠 Destroy
    private void PartsDestroy_HashTable(ref Dictionary<CharacterFigurePartsType, PARTS_INFO> table, CharacterFigurePartsType eType)
    {
        // Destroys the part's objects and then removes the entry; a missing key is ignored, so
        // callers can call this before any Add without checking.
        if (table.ContainsKey(eType))
        {
            PARTS_INFO info = table[eType];
            info.Destroy();
            table.Remove(eType);
        }
    }

    // 로딩중인 파츠 삽입
    public void SetLoadingPart(PARTS_INFO data)
    {
        // Removing the pending entry first keeps the Add below from throwing on a duplicate key,
        // and the replaced part's object is destroyed instead of leaking.
        PartsDestroy_HashTable(ref m_LoadingPartsObjects, data.m_ePartsType);
        // A new main weapon drops the attached off-hand weapon at once, so an old off-hand never
        // stays next to a new main weapon while it loads.
        if (data.m_ePartsType == CharacterFigurePartsType.TYPE_WEAPON0)
            PartsDestroy_HashTable(ref m_CurPartsInfo, CharacterFigurePartsType.TYPE_WEAPON1);
        m_LoadingPartsObjects.Add(data.m_ePartsType, data);
    }

    // 로딩중인 파츠 삽입
    public void SetLoadingParts(List<PARTS_INFO> list)
    {        
        foreach (PARTS_INFO data in list)
        {
            SetLoadingPart(data);
        }
    }

    // 파츠들 삭제
    public void DeleteParts(CharacterFigurePartsType ePart)
    {
        PartsDestroy_HashTable(ref m_LoadingPartsObjects, ePart);
        PartsDestroy_HashTable(ref m_CurPartsInfo, ePart);
    }

    // 장비 이펙트가 있으면...
    public bool IsExistEquipPart(EQUIP_TYPE eSlotType)
    {
        // Both pending and attached parts count, so a slot being loaded is reported as present.
        foreach (KeyValuePair<CharacterFigurePartsType, PARTS_INFO> info in m_LoadingPartsObjects)
        {
            if (info.Value.m_eSlotType == eSlotType)
                return true;
        }

        foreach (KeyValuePair<CharacterFigurePartsType, PARTS_INFO> info in m_CurPartsInfo)
        {
            if (info.Value.m_eSlotType == eSlotType)
                return true;
        }
        return false;
    }

    // 장비 이펙트
    public void DeleteEquipPart(EQUIP_TYPE eSlotType)
    {
        // Keys are collected first and removed afterwards because a Dictionary cannot be modified
        // while it is enumerated; the same list is cleared and reused for the second dictionary.
        List<CharacterFigurePartsType> deletelist = new List<CharacterFigurePartsType>();
        foreach (KeyValuePair<CharacterFigurePartsType, PARTS_INFO> info in m_LoadingPartsObjects)
        {
            if (info.Value.m_eSlotType == eSlotType)
                deletelist.Add(info.Key);
        }

        foreach (CharacterFigurePartsType key in deletelist)
        {
            PartsDestroy_HashTable(ref m_LoadingPartsObjects, key);
        }
        deletelist.Clear();


        foreach (KeyValuePair<CharacterFigurePartsType, PARTS_INFO> info in m_CurPartsInfo)
        {
            if (info.Value.m_eSlotType == eSlotType)
                deletelist.Add(info.Key);
        }

        foreach (CharacterFigurePartsType key in deletelist)
        {
            PartsDestroy_HashTable(ref m_CurPartsInfo, key);
        }
        deletelist.Clear(); 
    }

    // 타워쪽 캐릭터 PK상태 연출
    public void CheckTowerState()
    {
        // Acts only in a player-kill area when this actor is a mob whose KindIndex matches the
        // area's PvP target unit; it then registers this object as the PvP target and asks the
        // simulation for PvP info.
        if (null != CClientSimulationComponent.Instance)
        {
            CClientArea area = CClientSimulationComponent.Instance.Area;
            if (null != area && area.IsPlayerKill && null != SimulActor)
            {
                CClientMob rMob = SimulActor as CClientMob;
                if (null != rMob && area.PvpTargetUnitIndex == rMob.KindIndex)
                {
                    PVPManager.This.TargetObject = gameObject;
                    CClientSimulationComponent.Instance.SendPvpInfoRequest();
                }
            }
        }
    }

    public void CheckTeamMark()
    {
        if (null != CClientSimulationComponent.Instance)
        {
            CClientArea area = CClientSimulationComponent.Instance.Area;
            // A team index of 0 shows no mark. Otherwise the mark path is looked up by area and
            // team.
            if (null != area && area.IsPlayerKill && null != SimulActor && SimulActor.TeamIndex != 0)
            {
                NodeFxUnit teamMarkData = TeamMarkDataTable.This.FindTeamMarkDataPath(area.AreaIndex, SimulActor.TeamIndex);
                if (null != teamMarkData)
                {
                    // The old mark is destroyed before the new one is created, so calling this
                    // again after a rebuild does not stack marks.
                    if (null != m_TeamMark)
                    {
                        GameObject.Destroy(m_TeamMark);
                        m_TeamMark = null;
                    }

                    m_TeamMark = GameMain.ObjectFactory.CreateEquipParts(teamMarkData.FxName, CharacterFigurePartsType.TYPE_BACK);                    
                    GetComponent<AttachmentAgent>().Attach(teamMarkData.NodeName, m_TeamMark.GetComponent<GameEquipItem>());
                }
            }
        }
    }

    //-drop 지속형 버프류 이펙트 
    //-drop 장비 이팩트 추가
    public void CheckDurationEffect()
    {
        CClientAvatar rAvatar = null;
        // Prefers the server-backed actor and falls back to the client-only visual object; mobs
        // fail the avatar cast, so they get no duration effects.
        if (null != SimulActor)			//클라이언트 액터
            rAvatar = SimulActor as CClientAvatar;
        else if (null != m_VisualSimulationObject)	//클라이언트가 갖고 있는 값
            rAvatar = m_VisualSimulationObject as CClientAvatar;

        if (null != rAvatar)
        {
            DurationAbilityController dab = gameObject.GetComponent<DurationAbilityController>();	// 버프 컨트롤러 3D 넣어줌.
            if (null != dab)
            {
                foreach (CClientDynashot rDynashot in rAvatar.DynashotInventory.IterateContent())
                {
                    dab.checkEffect(rDynashot.Self.Identity);
                }
            }
        }
    }

    //-drop 지속형 버프류 이펙트 
    //-drop 장비 이팩트 추가
    public void CheckWeaponEnchant()
    {
        CClientAvatar rAvatar = null;
        if (null != SimulActor)
        {
            rAvatar = SimulActor as CClientAvatar;	// ef) 몹은 null일수 있다( mon )
        }
        else if (null != m_VisualSimulationObject)
        {
            rAvatar = m_VisualSimulationObject as CClientAvatar;
        }

        if (null != rAvatar)
        {
            foreach (CClientItem rItem in rAvatar.SlotInventory.IterateContent())		//드롭) plate, weapon, bottom,...,...,...
            {
                // Only a weapon-slot item with level above 0 applies, and only after the main
                // weapon part is attached; the same item drives the aura on the main and the
                // off-hand weapon.
                if (rItem.Level > 0 && rItem.SlotType == EQUIP_TYPE.EQUIP_WEAPON && m_CurPartsInfo.ContainsKey(CharacterFigurePartsType.TYPE_WEAPON0))
                {
                    PARTS_INFO end = m_CurPartsInfo[CharacterFigurePartsType.TYPE_WEAPON0];	// drop 장착된 무기데이타

                    if (null != end && null != end.m_GameObject)
                    {
                        GameEquipItem equip = end.m_GameObject.GetComponent<GameEquipItem>();	// 장비를 선택하면.....

                        GameEquipItem.CheckEnchant(equip, rItem);	//-- drop aura
                    }

                    if (m_CurPartsInfo.ContainsKey(CharacterFigurePartsType.TYPE_WEAPON1))
                    {
                        PARTS_INFO left = m_CurPartsInfo[CharacterFigurePartsType.TYPE_WEAPON1];
                        if (null != left && null != left.m_GameObject)
                        {
                            GameEquipItem equip = left.m_GameObject.GetComponent<GameEquipItem>();
                            GameEquipItem.CheckEnchant(equip, rItem);	// aura 추가
                        }
                    }						
                }
            }
        }
    }

    // 실제 부위를 얻어옴
    private void SetCurParts(PARTS_INFO data)
    {
        // Each case destroys the attached part of the same type before attaching the new one, and
        // the Add after the switch then stores it; the body case rebuilds the actor's snapshot
        // around the new model.
        switch (data.m_ePartsType)
        {
            case CharacterFigurePartsType.TYPE_BODY:
                {
                    //DropCharacter에 장착된 이펙트들 그대로 캐릭터에 적용되게 됨...
                    GetComponent<AttachmentAgent>().AllDetachAndSave();
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    // The body object becomes the new snapshot, which is why the controller is
                    // re-initialised and name nodes are looked up again right after.
                    SetSnapShot(data.m_GameObject);

                    ActorController controller = GetComponent<ActorController>();
                    if (controller)
                    {
                        controller.OnLoadEnd();
                        if(null != SimulActor && null != controller.AniAgent)
                        {
                            controller.AniAgent.AniSpeedScale = SimulActor.Shape.AniSpeed;
                        }
                    }

                    ReFindNameNodes();

                    // The appear effect is used once: it is attached to the first body that loads
                    // and then cleared, so later body swaps do not replay it.
                    if (null != m_AppearEffect)
                    {
                        CSnapshotRule.AttachEffect(GetComponent<AttachmentAgent>(), m_AppearEffect);
                        m_AppearEffect = null;
                    }
                }
                break;

            case CharacterFigurePartsType.TYPE_FACE:
                {
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    GetComponent<AttachmentAgent>().Attach(data.m_strAttachNode, data.m_GameObject.GetComponent<GameEquipItem>());
                    ActorController controller = GetComponent<ActorController>();
                    if (!controller)
                    {
                        CDebugRule.Log(LOG_TYPE.WARNING, "ActorController Not Exist!!");
                    }
                    else
                    {
                        // Face and hair both assign the face animation agent; if both carry an
                        // AnimationAgent, the one promoted last is kept.
                        AnimationAgent ani = data.m_GameObject.GetComponentInChildren<AnimationAgent>();
                        if (null != ani)
                        {
                            MainAniAgent.FaceAniAgent = ani;
                        }
                    }
                }
                break;

            case CharacterFigurePartsType.TYPE_HAIR:
                {
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    GetComponent<AttachmentAgent>().Attach(data.m_strAttachNode, data.m_GameObject.GetComponent<GameEquipItem>());
                    ActorController controller = GetComponent<ActorController>();
                    if (!controller)
                    {
                        CDebugRule.Log(LOG_TYPE.WARNING, "ActorController Not Exist!!");
                    }
                    else
                    {
                        AnimationAgent ani = data.m_GameObject.GetComponentInChildren<AnimationAgent>();
                        if (null != ani)
                        {
                            MainAniAgent.FaceAniAgent = ani;
                        }
                    }
                }
                break;

            case CharacterFigurePartsType.TYPE_WEAPON0:
                {
                    // The earlier off-hand weapon is removed when the new main weapon starts
                    // loading, so an off-hand part may arrive before or after it.
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    GetComponent<AttachmentAgent>().Attach(data.m_strAttachNode, data.m_GameObject.GetComponent<GameEquipItem>());
                }
                break;

            case CharacterFigurePartsType.TYPE_WEAPON1:
                {
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    GetComponent<AttachmentAgent>().Attach(data.m_strAttachNode, data.m_GameObject.GetComponent<GameEquipItem>());
                }
                break;

            case CharacterFigurePartsType.TYPE_SHIELD:
                {
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    GetComponent<AttachmentAgent>().Attach(data.m_strAttachNode, data.m_GameObject.GetComponent<GameEquipItem>());
                }
                break;

            case CharacterFigurePartsType.TYPE_BACK:
                {
                    PartsDestroy_HashTable(ref m_CurPartsInfo, data.m_ePartsType);
                    GetComponent<AttachmentAgent>().Attach(data.m_strAttachNode, data.m_GameObject.GetComponent<GameEquipItem>());
                }
                break;

            default:
                CDebugRule.Log(LOG_TYPE.ERROR, "GameActor::SetCurParts Error! : " + data.m_ePartsType);
                break;
        }

        // Stores the part even in the default case, after only an error is logged.
        m_CurPartsInfo.Add(data.m_ePartsType, data);
    }

    /// <summary>
    /// Returns null until the actor has finished loading. With bMake true the projectile is created
    /// lazily, kept attached and returned while this actor still holds it; with false it is created
    /// if needed, detached and handed to the caller, and the field is cleared so the next call
    /// builds a fresh one.
    /// </summary>
    public GameObject BulletMakeShoot(bool bMake)
    {
        if (!IsLoadEnd)
            return null;

        // 생성
        if (bMake)
        {
            if (m_ArrowBullet == null)
            {
                NodeFxUnit pData = ProjectTileDataTable.This.FindData(SimulActor.KindIndex);
                if (null != pData)
                {

                    UnityEngine.Object obj = GameMain.AssetManager.LoadAsset(pData.FxName, typeof(UnityEngine.GameObject));
                    m_ArrowBullet = UnityEngine.Object.Instantiate(obj) as GameObject;
                    GetComponent<AttachmentAgent>().Attach(pData.NodeName, m_ArrowBullet);
                }
            }
            return m_ArrowBullet;
        }

        // 회수
        if (m_ArrowBullet == null)
        {
            // If the projectile table has no entry for this KindIndex, m_ArrowBullet stays null
            // and null is what the caller receives.
            NodeFxUnit pData = ProjectTileDataTable.This.FindData(SimulActor.KindIndex);
            if (null != pData)
            {
                UnityEngine.Object obj = GameMain.AssetManager.LoadAsset(pData.FxName, typeof(UnityEngine.GameObject));
                m_ArrowBullet = UnityEngine.Object.Instantiate(obj) as GameObject;
                GetComponent<AttachmentAgent>().Attach(pData.NodeName, m_ArrowBullet);
            }
        }

        GetComponent<AttachmentAgent>().Detach(m_ArrowBullet, false);
        GameObject ret = m_ArrowBullet;
        m_ArrowBullet = null;
        return ret;
    }

    // CCharacterCombineData에서 NPC파츠 가져오기
    public bool ReBuildCharacter()
    {
        // Rebuilds from the figure table entry for the simulation actor's FigureIndex, so
        // SimulActor must not be null here.
        CDebugRule.Log(LOG_TYPE.WARNING, "ReBuildCharacter() call " + SimulActor.FigureIndex);

        PartsFind parts = CCharacterCombineDataTable.This.FindData(SimulActor.FigureIndex);
        return BuildCharacter(ref parts, false);
    }

    // 'PartsFind'를 CharacterFigurePartsType을 기준으로 SavaData를 뒤져 파츠를 만든다.
    public bool BuildCharacter(ref PartsFind parts, bool bFirst)
    {
        // Returns false only for a null lookup; otherwise every part type in the table gets a new
        // object and the whole set is queued in one call.
        if (parts != null)
        {
            // 파츠 올리기
            List<PARTS_INFO> datalist = new List<PARTS_INFO>();
            foreach (CharacterFigurePartsType ePart in parts.Dic.Keys)
            {
                CFigurePart pData = (CFigurePart)parts.Dic[ePart];
                GameObject obj = GameMain.ObjectFactory.CreateEquipParts(pData.ResourcePath, ePart);

                // m_eSlotType is not filled in here, so parts built this way keep whatever default
                // PARTS_INFO gives them and are not matched by the equip-slot methods.
                PARTS_INFO data = new PARTS_INFO();
                data.m_ePartsType = ePart;
                data.m_GameObject = obj;
                data.m_strAttachNode = pData.AttachNode;

                datalist.Add(data);
            }
            SetLoadingParts(datalist);
            return true;
        }
        return false;
    }

    // HP를 깍는다.
    public int DecHp(int nDamage)
    {
        // Example: with 100 HP, DecHp(30) stores 70 through the HP setter and returns 70.
        this.HP -= nDamage;
        return this.HP;
    }

    // HP를 증감.
    public int AddHP(int addHP)
    {
        this.HP += addHP;
        return this.HP;
    }

    //--------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
        m_Object_Type = SNAPSHOT_TYPE.Type_Actor;
        // Registration happens in Awake, before Start, so the actor is listed from its first
        // frame.
        ms_GameActorList.Add(this);
    }

    protected virtual void Start()
    {
    }
    // 로드가 끝난 직후 파츠가 올라가는 로직
    private void Update()
    {
        // Nothing is promoted until the snapshot exists.
        if (m_SnapShot != null)
        {
            // Below 4 attached parts the actor is still being assembled, so pending parts are
            // promoted together only when all of them have finished loading; from 4 on, each part
            // is promoted as soon as it loads.
            if (m_CurPartsInfo.Count < 4)
            {
                // 로딩 끝난 오브젝트들 업데이트
                bool bEnd = true;
                // An empty pending set counts as finished, so the first pass with nothing queued
                // still calls OnAllPartLoadEnd once.
                foreach (PARTS_INFO data in m_LoadingPartsObjects.Values)
                {
                    GameObject loadSnap = data.m_GameObject;
                    if (loadSnap.GetComponent<GameEquipItem>().IsLoadEnd == false)
                    {
                        bEnd = false;
                        break;
                    }
                }

                // Runs only on the change from not-finished to finished. A part queued later in
                // this phase sets the flag back to false, and the next completion replays the
                // whole batch and OnAllPartLoadEnd.
                if (!m_bAllPartsLoadEnd && bEnd)
                {
                    // 1. 실제로 몸체를 만든다.
                    foreach (PARTS_INFO parts in m_LoadingPartsObjects.Values)
                    {
                        SetCurParts(parts);
                    }

                    // 2. 콜라이더 드랍
                    if (m_bOnlyVisual)
                    {
                        Collider[] collders = gameObject.GetComponentsInChildren<Collider>();
                        foreach (Collider collider in collders)
                        {
                            GameObject.Destroy(collider);
                        }
                    }

                    // 3. NonPartsClear (모든 파츠가 다 올라간 직후에 실행되어야만 한다!!)
                    m_LoadingPartsObjects.Clear();
                    OnAllPartLoadEnd();

                }
                // Keeping the flag true afterwards stops OnAllPartLoadEnd from running every
                // frame.
                m_bAllPartsLoadEnd = bEnd;
            }
            // 세팅이 끝난 후에는 로딩중인 파츠들을 전체를 읽어오는게 아니라 개별적인 체크만 하도록 수정하여(Dictionary에 Key값을 기준으로 각 진행중일때만 
            else if (m_LoadingPartsObjects.Count > 0)
            {
                // 로딩 끝난 오브젝트들 업데이트
                List<CharacterFigurePartsType> IterList = new List<CharacterFigurePartsType>();
                // Finished keys are removed after the loop because the Dictionary cannot change
                // while it is enumerated. Parts promoted this way do not re-run OnAllPartLoadEnd.
                foreach (PARTS_INFO parts in m_LoadingPartsObjects.Values)
                {
                    GameObject loadSnap = parts.m_GameObject;
                    if (loadSnap.GetComponent<GameEquipItem>().IsLoadEnd)
                    {
                        SetCurParts(parts);
                        IterList.Add(parts.m_ePartsType);
                    }
                }
                foreach (CharacterFigurePartsType Iter in IterList)
                {
                    m_LoadingPartsObjects.Remove(Iter);
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        // Removes this actor from the static registry and from the name-card and chat-card
        // managers before the base cleanup runs.
        ms_GameActorList.Remove(this);

        if (null != Mgr_NameCard.instance)
        {
            Mgr_NameCard.instance.Remove(gameObject);
        }

        if (null != Mgr_ChatCard.instance && null != SimulActor)
        {
            Mgr_ChatCard.instance.Remove(SimulActor.Self);
        }

        if (null != ChangeEffect)
        {
            GameObject.Destroy(ChangeEffect);
        }

        // Only pending parts are destroyed here; attached parts are left to the rest of the
        // object's teardown.
        foreach (PARTS_INFO parts in m_LoadingPartsObjects.Values)
        {
            if (null != parts.m_GameObject)
            {
                GameObject.Destroy(parts.m_GameObject);
            }
        }

        base.OnDestroy();
    }

    public bool IsEndEquipItem()
    {
        // True only once the actor has loaded and a main weapon is attached.
        if (IsLoadEnd)
        {
            return m_CurPartsInfo.ContainsKey(CharacterFigurePartsType.TYPE_WEAPON0);
        }
        return false;
    }

    private bool EquipItem(GameObject obj)
    {
		return true;
    }

    // 로드가 끝난 직후에는 파츠가 올라가는 로직을 실행하지 않기 때문에
    // 모든 파츠가 올라가고 난 직후에 올라가는 로직만 실행
    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();

        // The destroy is deferred to the end so the controller and ground-decal setup still run
        // first. It happens when there is no simulation actor and the object is not visual-only,
        // or when a non-town actor's Self cannot be found through CSnapshotRule.LookUpSimulActor.
        bool destroy = false;
        if (SimulActor != null)
        {
            gameObject.name =  SimulActor.Name + "(" + m_Actor_type.ToString() + ")";
        }
        else
        {
            if (m_bOnlyVisual)
            {
                gameObject.name = "Visual_Char";
            }
            else
            {
                destroy = true;
            }
        }

        ActorController controller = GetComponent<ActorController>();
        if (controller)
        {
            if (null != SimulActor && null != controller.AniAgent)
            {
                controller.AniAgent.AniSpeedScale = SimulActor.Shape.AniSpeed;
            }
            controller.OnLoadEnd();
        }

        GroundDecalController groundControl = gameObject.GetComponentInChildren<GroundDecalController>();
        if (null != groundControl)
        {
            groundControl.TryFindNode();
        }
        else
        {
            CDebugRule.Error("groundControl is null...........");
        }

        if (TownAvatar)
        {
            CClientAvatar kAvatar = SimulActor as CClientAvatar;
        }
        else if (SimulActor != null)
        {
            CClientActor rActor = null;
            if (false == CSnapshotRule.LookUpSimulActor<CClientActor>(SimulActor.Self, ref rActor))
            {
                destroy = true;
            }
        }

        if (destroy)
        {
            GameObject.Destroy(gameObject);
        }
    }

    protected void OnDestroySimulObject()
    {
        // Iterates a copied array so the loop is unaffected if controllers change
        // ActorController.All while they handle the disappearance.
        ActorController[] controllerlist = ActorController.All.ToArray();
        foreach (ActorController controller in controllerlist)
        {
            controller.OnDisapearActor(SimulActor.Self);
        }

        base.OnDestroySimulObject();
    }

    protected void OnAllPartLoadEnd()
    {
        // These checks need attached parts: the enchant check reads the attached weapon parts and
        // the team mark attaches to a node of the assembled model.
        CheckWeaponEnchant();
        CheckDurationEffect();
        CheckTeamMark();
        CheckTowerState();

        // A MainColorController that already exists re-scans the new meshes; otherwise one is
        // added.
        if (null != SimulActor)
        {
            MainColorController color = gameObject.GetComponent<MainColorController>();
            if (color != null)
            {
                color.FindMeshRenderer();
            }
            else
            {
                gameObject.AddComponent<MainColorController>();
            }
        }	
    }

    public void EnableWeaponTrailRenderer(bool bEnable)
    {

    }
};

/// <summary>
/// A dropped item drawn in UI space: it keeps a world position and, every LateUpdate, projects it
/// to UI coordinates and scales itself with the camera distance.
/// </summary>
public class GameDropItem : GameItem
{
    #region Member
    private Vector3 m_WorldPos = Vector3.zero;
    private GameObject m_UIParent = null;
    private Transform m_ThisTransform = null;
    private Vector3 m_2D = Vector3.zero;
    private Vector3 m_Scale = Vector3.one;

    public Vector3 Scale
    {
        get { return m_Scale; }
        set { m_Scale = value; }
    }

    public Vector3 WorldPos
    {
        get { return m_WorldPos; }
        set { m_WorldPos = value; }
    }

    public Vector3 _2D
    {
        get { return m_2D; }
        set { m_2D = value; }
    }

    public bool IsUpdateWorldInfo
    {
        get;
        set;
    }
    #endregion

    #region Base
    public void Awake()
    {
        base.Awake();
        // The transform is cached here because Init, OnLoadEnd and LateUpdate all write to it.
        m_Item_Type = ItemType.Type_Drop;
        m_ThisTransform = transform;
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();

        // Each collider's object gets a DropItemClickCheck so a click on any part of the model
        // reaches the item.
        Collider[] datalist = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider data in datalist)
        {
            CSnapshotRule.CheckAddControl<DropItemClickCheck>(data.gameObject);
        }

        // Applies the scale held in m_Scale, which may already have been set by the camera update
        // before the model finished loading.
        m_ThisTransform.localScale = m_Scale;
        if (m_UIParent)
        {
            NGUITools.SetLayer(gameObject, m_UIParent.layer);
        }
    }

    /// <summary>
    /// Scale is inversely proportional to the camera's backward offset: an offset of 16 gives 320 /
    /// 16 = 20 on every axis, and doubling the offset to 32 halves it to 10.
    /// </summary>
    private void UpdateWorldCameraScale()
    {
        // 카메라 줌인/아웃에 비례해서..
        float fScale = 320.0f / GameMain.ms_HeroCameraControl.CameraBackwardOffsetCurrent;
        m_Scale.x = fScale;
        m_Scale.y = fScale;
        m_Scale.z = fScale;
        m_ThisTransform.localScale = m_Scale;
    }

    private void UpdateWorldPosition()
    {
        // Without the mini camera the UI position is left as it was.
        Camera miniCamera = CameraControl.ms_Camera;
        if (miniCamera != null)
        {
            Vector3 vec = miniCamera.WorldToScreenPoint(m_WorldPos);
            CUnityRule.Convert_ScreenCoordToUIPos(vec, out m_2D);
            m_ThisTransform.localPosition = m_2D;
        }
    }
    private void LateUpdate()
    {
        // Tracking starts only after Init has set a parent and the model has loaded.
        if (IsUpdateWorldInfo && IsLoadEnd)
        {
            UpdateWorldCameraScale();
            UpdateWorldPosition();
        }
    }

    private IEnumerator Coroutine_CheckParent()
    {
        // Polls once per frame until the page controller exists, then re-runs Init with that
        // page's drop-item parent and the stored world position.
        NGUI_PageControllerBase uiPage = NGUI_Main.Instance.PageController;
        while (uiPage == null)
        {
            uiPage = NGUI_Main.Instance.PageController;
            yield return null;
        }
        Init(uiPage.DropItemParent, m_WorldPos);
    }



    public void Init(GameObject UIParent, Vector3 ptPos)
    {
        m_WorldPos = ptPos;
        m_UIParent = UIParent;
        // A null parent defers the setup to the coroutine instead of failing.
        if (m_UIParent == null)
        {
            StartCoroutine(Coroutine_CheckParent());
        }
        else
        {
            m_ThisTransform.parent = UIParent.transform;
            NGUITools.SetLayer(gameObject, UIParent.layer);

            IsUpdateWorldInfo = true;
            // If the model is still loading, LateUpdate performs the first placement once
            // IsLoadEnd turns true.
            if (IsLoadEnd)
            {
                UpdateWorldCameraScale();
                UpdateWorldPosition();
            }
        }
    }

    #endregion
};

/// <summary>
/// An effect object whose Scale is applied to its transform when loading ends.
/// </summary>
public class GameEffect : ION_Object
{
    #region Member

    public Vector3 Scale
    {
        get;
        set;
    }
    #endregion Member

    #region Base
    protected override void Awake()
    {
        m_Object_Type = SNAPSHOT_TYPE.Type_Effect;

        // Defaults to unit scale so an effect that never sets Scale keeps its authored size.
        Scale = Vector3.one;
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();
        // Scale is applied here, after the base load, so a value set before loading finished is
        // still used.
        transform.localScale = Scale;
    }

    public void DestoryEffect()
    {
        GameObject.Destroy(gameObject);
    }

    #endregion Base
};
