/*
 * Drives one character's client-side presentation. Do* commands pass state to the combat, skill,
 * move and target agents fetched in Awake, play the matching clip through the AnimationAgent, and
 * record a saved animation type. Animation events call back in through the On_OnAniEvent_* methods
 * to spawn trails, effects, bullets and sounds. A queued CAction is checked by CanReserveAction,
 * held in ReservedAction, and run by DoLaunchReservedAction once CanLaunchReservedAction allows
 * it. Each instance whose Awake has run sits in the static All list until OnDestroy, and DoDie
 * uses that list to broadcast deaths, while Update turns the transform smoothly toward
 * LookDirection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class ActorController : MonoBehaviour
{
    #region Propertys
    /// <summary>
    /// Registry filled in Awake and emptied in OnDestroy. DoDie walks a copy of it to tell every
    /// registered controller, including itself, which actor died.
    /// </summary>
    public static System.Collections.Generic.List<ActorController> All = new System.Collections.Generic.List<ActorController>();
    /// <summary>
    /// Holds the HitInfo handed to the latest DoAttackStart call.
    /// </summary>
    public HitInfo HitCheck { get; set; }

    /// <summary>
    /// Set once in Start from the simulation actor's offense type. When it is true, DoAttackStart
    /// calls BulletMakeShoot(true), and the BulletShotPoint animation event fires the bullet
    /// returned by BulletMakeShoot(false).
    /// </summary>
    public bool IsBulletAttackType { get; set; }

    public bool IsDie
    {
        // gameActorController가 null인 경우는 TileMap 이동이 가능한 캐릭터은 GameActor가 없기때문에
        get
        {
            if (m_GameActor)
                return m_GameActor.isDie;

            return false;
        }
    }
    public bool IsHero
    {
        get
        {
            if (m_GameActor)
                return m_GameActor.IsHero;

            return false;
        }
    }

    /// <summary>
    /// Setting true arms a three-second window during which the TraningSound animation events play.
    /// The countdown coroutine starts only on a false-to-true change, so setting true again while
    /// the window is open just refills the timer to 3. Setting false closes the window, and the
    /// coroutine exits on its next frame check.
    /// </summary>
    public bool TraningSoundEventEnable
    {
        set
        {
            if (value)
            {
                m_fTraningSoundEventEnableTime = 3f;
                if (!m_bTraningSoundEventEnable)
                {
                    m_bTraningSoundEventEnable = value;
                    StartCoroutine(Coroutine_CheckTrannigSoundTime());
                }
            }
            else
            {
                m_bTraningSoundEventEnable = value;
            }
        }
        get { return m_bTraningSoundEventEnable; }
    }

    /// <summary>
    /// Assigning a non-null agent links it back to this controller. When it differs from the
    /// previous agent, it also reloads weapon animations from the GameActor's current weapon and
    /// replays the saved animation, so m_GameActor must already be set. Assigning null stores null
    /// and does nothing else.
    /// </summary>
    public AnimationAgent AniAgent
    {
        get { return m_AniAgent; }
        set
        {
            bool bChanged = m_AniAgent != value;
            m_AniAgent = value;

            if (m_AniAgent)
            {
                m_AniAgent.ActorController = this;
                if (bChanged)
                {
                    m_AniAgent.WeaponAnimationInvalidate(ref m_GameActor.CurWeaponInfo);
                    m_AniAgent.PlaySaveAni();
                }
            }
        }
    }

    public AniType SaveAniType  { get { return m_SaveAniType; } }

    public int SaveAniNumber
    {
        get { return m_nSaveAniNumber; }
        set { m_nSaveAniNumber = value; }
    }

    public bool SaveAniLastFrameFreeze
    {
        get { return m_SaveAniLastFrameFreeze; }
        set { m_SaveAniLastFrameFreeze = value; }
    }

    /// <summary>
    /// Identity stored by DoOwnerChange or DoAIWander and compared with the hero's identity in
    /// IsSendPacketEnable and IsEnableAILogicUpdate.
    /// </summary>
    public CSimulationIdentity AI_OwnerID { get { return m_AI_OwnerID; } }
    public GameActor gameActor
    {
        get
        {
            return m_GameActor;
        }
        set
        {
            m_GameActor = value;
        }
    }

    public Vector3 LookDirection { get { return m_LookDirection; } }
    /// <summary>
    /// Write-only. It aims at the target's horizontal direction: the offset's y is zeroed before
    /// normalizing, so a target straight above or below yields a zero vector, which
    /// FaceDirection_smooth never applies.
    /// </summary>
    public GameObject LookTarget
    {
        set
        {
            Vector3 Target = value.transform.position - m_ThisTransform.position;
            Target.y = 0.0f;
            Target.Normalize();

            SetLookDirection(ref Target, true);
        }
    }

    /// <summary>
    /// While this is true, FaceDirection_smooth returns without turning the actor.
    /// </summary>
    public bool SmoothRotationLock
    {
        get { return m_bSmoothRotationLock; }
        set { m_bSmoothRotationLock = value; }
    }
    /// <summary>
    /// The current and action targets are stored in the TargetAgent, and these properties only
    /// forward to it.
    /// </summary>
    public GameObject CurrentTarget
    {
        get
        {
            return m_TargetAgent.CurrentTarget;
        }

        set
        {
            m_TargetAgent.CurrentTarget = value;
        }
    }

    public GameObject ActionTarget
    {
        get
        {
            return m_TargetAgent.ActionTarget;
        }

        set
        {
            m_TargetAgent.ActionTarget = value;
        }
    }

    /// <summary>
    /// Every assignment, including clearing to null, first calls OnChangeAction with the old and
    /// the new action, so subclasses see each change before the field is updated.
    /// </summary>
    public CAction ReservedAction
    {
        get { return m_ReservedAction; }
        set
        {
            OnChangeAction(m_ReservedAction, value);
            m_ReservedAction = value;
        }
    }
    #endregion //Propertys

    #region member variable
    protected Transform m_ThisTransform;
    protected CombatAgent m_CombatAgent;
    protected SkillAgent m_SkillAgent;
    protected MoveAgent m_MoveAgent;
    protected AnimationAgent m_AniAgent;
    protected TargetAgent m_TargetAgent;
    protected GameActor m_GameActor;
    protected AttachmentAgent m_AttachmentAgent;
    /// <summary>
    /// Used without a null check in DoDie, DoMovePoint, DoMoveTarget, OnVisuable and OnInvisible,
    /// so the object is expected to carry a GroundDecalController.
    /// </summary>
    protected GroundDecalController m_DecalController;

    protected CSimulationIdentity m_AI_OwnerID;

    /// <summary>
    /// Saved animation state. Every Do* method records it even when no AnimationAgent is attached
    /// or the actor is not live. Within this class, only DoDie writes SaveAniLastFrameFreeze and
    /// only DoDestroy writes the number.
    /// </summary>
    protected AniType m_SaveAniType;
    protected int m_nSaveAniNumber;
    protected bool m_SaveAniLastFrameFreeze;

    /// <summary>
    /// Desired facing. It stays zero until a direction is set, and FaceDirection_smooth skips a
    /// zero direction.
    /// </summary>
    protected Vector3 m_LookDirection = Vector3.zero;

    protected CAction m_ReservedAction;

    /// <summary>
    /// Targets collected by LaunchAction while the cannot-distinguish flag is on. AddExceptTarget
    /// keeps only the two most recent.
    /// </summary>
    protected System.Collections.Generic.Queue<GameObject> m_ExceptTargets = new System.Collections.Generic.Queue<GameObject>();
    /// <summary>
    /// Holds one flag per ACTION_CONTROL value, indexed by casting the enum to int, so the enum's
    /// values must run from zero without gaps. All flags start false, and a true flag means the
    /// restriction is in force.
    /// </summary>
    public bool[] m_ActionControl = new bool[System.Enum.GetValues(typeof(GameRule.ACTION_CONTROL)).Length];

    #endregion //member variable

    #region shaded variable
    /// <summary>
    /// Lerp factor from 0 to 1 toward m_LookDirection. SetLookDirection resets it to 0, and
    /// FaceDirection_smooth raises it by m_fRotateAngularSpeed per second.
    /// </summary>
    private float m_fRotateRate = 0.0f;
    private float m_fRotateAngularSpeed = 0.0f;
    public bool m_bSmoothRotationLock = false;
    #endregion //shaded variable

    #region member function
    protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

    /// <summary>
    /// Most recent trail spawned by the TrailRendererStart event. Each new trail replaces it, and
    /// PauseTrailEffect acts only on it.
    /// </summary>
    GameObject m_TrailEffect;
    bool m_bTraningSoundEventEnable = false;
    float m_fTraningSoundEventEnableTime = 0f;

    /// <summary>
    /// Hook called by the ReservedAction setter before the field changes; it is empty in this
    /// class.
    /// </summary>
    protected virtual void OnChangeAction(CAction currenAction, CAction newAction)
    {
    }

    public void SetLookDirection(ref Vector3 vLook)
    {
        SetLookDirection(ref vLook, false);
    }

    /// <summary>
    /// A set flag blocks the matching request. For example, with AC_CANT_MOVE set, DoMovePoint and
    /// DoMoveTarget return false.
    /// </summary>
    public bool IsEnableActionFlag(GameRule.ACTION_CONTROL eFlag)
    {
        return m_ActionControl[(int)eFlag];
    }

    public virtual void EnableActionFlag(GameRule.ACTION_CONTROL eFlag)
    {
        m_ActionControl[(int)eFlag] = true;
    }

    public virtual void DisableActionFlag(GameRule.ACTION_CONTROL eFlag)
    {
        m_ActionControl[(int)eFlag] = false;
    }

    /// <summary>
    /// Only a changed direction restarts the turn: the rate goes back to 0 and the speed becomes
    /// 360 divided by the angle to the current forward. For 90 degrees the speed is 4, so the rate
    /// reaches 1 after 0.25 s; for 180 degrees it takes 0.5 s. An angle of 0 gives an infinite
    /// float speed, and the rate clamps to 1 on the next frame.
    /// </summary>
    public void SetLookDirection(ref Vector3 vLook, bool bFirst)
    {
        if (m_LookDirection != vLook)
        {
            m_fRotateRate = 0.0f;
            float fAngle = Vector3.Angle(vLook, m_ThisTransform.forward);
            m_fRotateAngularSpeed = 360.0f / fAngle;
            m_LookDirection = vLook;
        }
    }
    #endregion //member function

    public int GetExceptTargetCount()
    {
        return m_ExceptTargets.Count;
    }

    /// <summary>
    /// Rejects null and duplicates by returning false. When two targets are already held, the
    /// oldest is dropped first: holding A and B, adding C leaves B and C. Returns true when the
    /// target was added.
    /// </summary>
    public bool AddExceptTarget(GameObject target)
    {
        if (target == null)
            return false;

        if (!m_ExceptTargets.Contains(target))
        {
            if (2 <= m_ExceptTargets.Count)
                m_ExceptTargets.Dequeue();

            m_ExceptTargets.Enqueue(target);

            return true;
        }

        return false;
    }

    public bool IsExceptTarget(GameObject target)
    {
        return m_ExceptTargets.Contains(target);
    }

    public void ClearExceptTarget()
    {
        m_ExceptTargets.Clear();
    }

    /// <summary>
    /// Registers in All and sets the back-reference on the combat, skill, move and target agents.
    /// Those four are dereferenced at once, so they must be on this GameObject, while GameActor,
    /// the decal controller and the attachment agent are only fetched.
    /// </summary>
    protected virtual void Awake()
    {
        All.Add(this);

        // Cashing
        m_ThisTransform = transform;

        // Default agents
        m_CombatAgent = gameObject.GetComponent<CombatAgent>();
        m_CombatAgent.ActorController = this;

        m_SkillAgent = gameObject.GetComponent<SkillAgent>();
        m_SkillAgent.ActorController = this;

        m_MoveAgent = gameObject.GetComponent<MoveAgent>();
        m_MoveAgent.ActorController = this;

        m_TargetAgent = gameObject.GetComponent<TargetAgent>();
        m_TargetAgent.ActorController = this;

        m_GameActor = gameObject.GetComponent<GameActor>();
        m_TargetAgent.ActorController = this;

        m_DecalController = gameObject.GetComponent<GroundDecalController>();

        m_AttachmentAgent = gameObject.GetComponent<AttachmentAgent>();
    }

    /// <summary>
    /// IsBulletAttackType is decided only here. If GameActor or its SimulActor is missing at Start,
    /// it stays false unless it is set from outside.
    /// </summary>
    protected virtual void Start()
    {
        RendererScriptSet();
        if (m_GameActor != null && m_GameActor.SimulActor != null)
            IsBulletAttackType = m_GameActor.SimulActor.OffenseType == OFFENSE_TYPE.OFFENSE_RANGE;
    }
    /// <summary>
    /// Dead actors stop turning. Unity's Vector3 inequality is approximate, so smoothing stops
    /// being called once forward matches the look direction; while m_LookDirection is still zero,
    /// it is called every frame but applies nothing.
    /// </summary>
    protected virtual void Update()
    {
        if (IsDie)
            return;

        // Face soomth
        if (m_ThisTransform.forward != m_LookDirection)
            FaceDirection_smooth(ref m_LookDirection);
    }

    /// <summary>
    /// Counts the window down by frame time and leaves early if the flag was cleared. When the loop
    /// ends, both the flag and the timer are reset.
    /// </summary>
    IEnumerator Coroutine_CheckTrannigSoundTime()
    {
        while (m_bTraningSoundEventEnable && 0f < m_fTraningSoundEventEnableTime)
        {
            m_fTraningSoundEventEnableTime -= Time.deltaTime;
            yield return null;
        }
        m_bTraningSoundEventEnable = false;
        m_fTraningSoundEventEnableTime = 0f;
    }
    protected virtual void OnDestroy()
    {
        All.Remove(this);
    }

    bool IsLive()
    {
        // Without a GameActor or SimulActor the actor counts as alive. Only CONDITION_DEATH counts as dead
        // here, while IsDie reads GameActor.isDie.
        if (m_GameActor != null && m_GameActor.SimulActor != null)
        {
            return m_GameActor.SimulActor.ConditionType != CONDITION_TYPE.CONDITION_DEATH;
        }

        return true;
    }

    public bool IsMove()
    {
        return m_MoveAgent.IsMove;
    }

    public bool IsCombating()
    {
        return m_CombatAgent.IsCombatMode();
    }

    public bool IsMagicUsing()
    {
        return !m_SkillAgent.IsSkill_Finish();
    }
    /// <summary>
    /// Empty hands and non-player actors get number 1; players get 2 when GameMain.IsElpis() is
    /// true, and 1 otherwise.
    /// </summary>
    public int CheckAniNumber(WEAPON_ANI_TYPE m_WeponType)
    {
        if (m_WeponType == WEAPON_ANI_TYPE.WAT_EMPTY_HAND)
            return 1;

        if (m_GameActor.actorType == GameActor.ActorType.Type_Player)
            return GameMain.IsElpis() ? 2 : 1;
        else
            return 1;
    }

    /// <summary>
    /// Gives the first SkinnedMeshRenderer found on this object or its children a RendererAgent
    /// linked back to this controller, adding the agent if it is missing. If no renderer is found,
    /// nothing happens. It runs in Start and again in OnLoadEnd.
    /// </summary>
    public void RendererScriptSet()
    {
        SkinnedMeshRenderer skinnedMeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer != null)
        {
            RendererAgent rf = skinnedMeshRenderer.gameObject.GetComponent<RendererAgent>();
            if (rf == null)
                rf = skinnedMeshRenderer.gameObject.AddComponent<RendererAgent>();

            rf.ActorController = this;
        }
    }

    /// <summary>
    /// Loads the death stone as a sub-object and hides the snapshot. The ghost variant below does
    /// the same with the ghost model.
    /// </summary>
    void SetDeathStoneMode()
    {
        gameActor.LoadObject_Sub(GameMain.AssetManager, "Characters/Hero/DeathStone");
        gameActor.SetSnapShotShow(false);
    }

    public void SetDeathGhostMode()
    {
        gameActor.LoadObject_Sub(GameMain.AssetManager, "Characters/Hero/PC_ghost");
        gameActor.SetSnapShotShow(false);
    }

    /// <summary>
    /// Stops any movement in place and notifies the combat and skill agents first. With bStart
    /// false, mobs show the die clip frozen on its last frame and other actors switch straight to
    /// the death stone. With bStart true, mobs play the die clip, and other actors play it and turn
    /// to stone when it ends.
    /// </summary>
    public virtual void DoDie(bool bStart = true)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);
        }

        if (m_CombatAgent)
        {
            m_CombatAgent.OnDie();
        }

        if (m_SkillAgent)
        {
            m_SkillAgent.OnDie();
        }

        // Cleared through the property so that OnChangeAction sees the drop. m_GameActor and its
        // SimulActor must be set from this point on.
        ReservedAction = null;

        if (m_GameActor.SimulActor.Self.Type == SOB_TYPE.MOB)
        {
            CSnapshotRule.RemoveComponent<BoxCollider>(gameObject, true);

            if (m_AniAgent)
                m_AniAgent.Ani_Die(ref m_GameActor.CurWeaponInfo, !bStart);

            m_SaveAniType = AniType.DIE;
            SaveAniLastFrameFreeze = !bStart;
        }
        else
        {
            if (!bStart)
            {
                SetDeathStoneMode();
            }
            else
            {
                if (m_AniAgent)
                {
                    AnimationState clipState = m_AniAgent.Ani_Die(ref m_GameActor.CurWeaponInfo, !bStart);
                    if (clipState != null)
                    {
                        // The coroutine polls the clip by name each frame and swaps to the death
                        // stone only if the actor is still dead when the clip ends, so a revival
                        // during the clip keeps the normal model.
                        StartCoroutine(Conroutine_CheckDieAniEnd(clipState.name));
                    }
                }

                m_SaveAniType = AniType.DIE;
            }
        }

        // Iterates a copy, so a handler that adds controllers to All or removes them cannot break
        // the loop.
        foreach (ActorController actor in All.ToArray())
        {
            actor.OnDieActor(m_GameActor.SimulActor.Self);
        }
        m_DecalController.UpdateRacast = true;
    }

    IEnumerator Conroutine_CheckDieAniEnd(string name)
    {
        while (m_AniAgent.IsPlaying(name))
            yield return null;

        if (!IsLive())
        {
            SetDeathStoneMode();
        }
    }

    /// <summary>
    /// Takes one of two paths. An object with a TileMapMoveAgent reappears only when
    /// ShowCharactorMode is on and is set wandering; any other actor is shown again and plays the
    /// revival clip. The resurrection effect is skipped only for non-hero actors while reduced
    /// effects are on.
    /// </summary>
    public virtual void DoRevival()
    {
        // 타일맵 캐릭터 일때
        TileMapMoveAgent moveAgent = GetComponent<TileMapMoveAgent>();
        if (moveAgent != null)
        {
            if (moveAgent.ShowCharactorMode)
            {
                gameActor.SetSnapShotShow(true);

                if (moveAgent.IsWalkableCurrent())
                    moveAgent.DoMoveRandomPath();
                else
                {
                    // When the current cell is not walkable, the actor is first stopped on the
                    // cell that FindWalkableTile returns and then wanders. If no cell is found, it
                    // stays where it is and does not wander.
                    int iCell = 0;
                    if (GameMain.TileMap.FindWalkableTile(-100, ref iCell))
                    {
                        moveAgent.DoMoveStop(iCell);
                        moveAgent.DoMoveRandomPath();
                    }
                }
            }
        }
        else
        {
            gameActor.SetSnapShotShow(true);

            if (m_AniAgent)
            {
                m_AniAgent.Ani_Revival(ref m_GameActor.CurWeaponInfo);
            }

            // Only a NONE saved type becomes IDLE; any other saved value, DIE included, is kept.
            if (m_SaveAniType == AniType.NONE)
            {
                m_SaveAniType = AniType.IDLE;
            }

        }

        // 효과
        if (GameMain.ms_bUseReduceEffect && m_GameActor.IsHero == false)
        {
            
        }
        else
        {
            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.ResurrectionEffect.FxName, gameObject, TempEffect.ResurrectionEffect.NodeName);
        }
    }

    public virtual void DoUnderAttack(GameObject attacker)
    {

    }

    /// <summary>
    /// The clip plays only when both the combat and the skill agent allow damage animation. A dodge
    /// plays the evasion clip, and other defence types play nothing. The saved type becomes IDLE
    /// whenever both agents allow it, even if no clip played.
    /// </summary>
    public virtual void DoDefence(GameObject attacker, ref ZTOC_COMBAT_DEFENCE info)
    {
        if (m_CombatAgent.IsEnable_AniDamage() &&
            m_SkillAgent.IsEnable_AniDamage())
        {
            if (m_AniAgent && IsLive())
            {
                switch (info.eDefenceType)
                {
                    case DEFENCE_TYPE.DEFENCE_DODGE:        m_AniAgent.Ani_Envasion(ref m_GameActor.CurWeaponInfo, 1f);                 break;
                }
            }
            else
            {
            }

            m_SaveAniType = AniType.IDLE;
        }
        else
        {

        }
    }

    /// <summary>
    /// Runs up to four reactions in order: the keeper laser animation, a hit or block clip, a
    /// camera shake for hits from the hero, and, for positive damage, a tremble plus a hit effect
    /// and sound. The early return inside the tremble step means a non-hero hit by a non-hero
    /// attacker gets no effect or sound on the hit that starts a tremble.
    /// </summary>
    public virtual void DoUnderDamage(GameObject attacker, ref ZTOC_COMBAT_DAMAGE info)
    {
        // 받은 객체가 PVP 키퍼몹 일때
        if (attacker != null)
        {
            // The laser animation plays when the attacker's simulation actor is a keeper-race mob
            // and this object has a PVPKeeperLaserControl.
            GameActor tmpActor = attacker.GetComponent<GameActor>();
            if (tmpActor != null)
            {
                CClientMob mob = tmpActor.SimulActor as CClientMob;
                if (mob != null)
                {
                    if (mob.RaceType == RACE_TYPE.RACE_KEEPER)
                    {
                        PVPKeeperLaserControl pKeeper = gameObject.GetComponent<PVPKeeperLaserControl>();
                        if (pKeeper != null)
                        {
                            pKeeper.LaserShootAni();
                        }
                    }
                }
            }
        }


        if (m_CombatAgent.IsEnable_AniDamage() &&
            m_SkillAgent.IsEnable_AniDamage())
        {
            if (m_AniAgent && IsLive())
            {
                // A blocked hit tries the block clip and falls back to the damage clip when
                // Ani_Block returns false.
                if (info.bBlock)
                {
                    if (!m_AniAgent.Ani_Block(ref m_GameActor.CurWeaponInfo, 1f))
                        m_AniAgent.Ani_Damage(ref m_GameActor.CurWeaponInfo, 1f);
                }
                else
                {
                    m_AniAgent.Ani_Damage(ref m_GameActor.CurWeaponInfo, 1f);
                }
            }

            m_SaveAniType = AniType.IDLE;
        }

        // Only hits dealt by the hero shake the camera, and dynashot damage never does. Power is
        // drawn from 0.1 to 0.3 for critical hits and from 0.01 to 0.05 otherwise. Each such hit
        // adds another CameraTremble component to the hero camera.
        if (attacker == GameMain.ms_Hero && info.eDamageType != DAMAGE_TYPE.DAMAGE_DYNASHOT)
        {
            float rate = 0f;
            if (info.bCritical)
                rate = Random.Range(0.1f, 0.3f);
            else
                rate = Random.Range(0.01f, 0.05f);
            CameraTremble cameraTremble = GameMain.ms_HeroCameraControl.CameraTransform.camera.gameObject.AddComponent<CameraTremble>();
            cameraTremble.Power = rate;
        }

        // Zero damage skips the tremble, the effect and the sound.
        if (info.uDamage > 0)
        {
            ActorTremble tmpTremble = null;
            tmpTremble = gameObject.GetComponent<ActorTremble>();
            // A tremble is set up only when none is present. An actor that is still trembling
            // keeps its current tremble and goes straight to the hit effect below.
            if (tmpTremble == null)
            {
                tmpTremble = CSnapshotRule.CheckAddControl<ActorTremble>(gameObject);
                // The integer Range excludes 4, so one of the four horizontal directions is chosen
                // at random.
                switch (Random.Range(0, 4))
                {
                    case 0: tmpTremble.TrembleDir = Vector3.forward; break;
                    case 1: tmpTremble.TrembleDir = -Vector3.forward; break;
                    case 2: tmpTremble.TrembleDir = Vector3.right; break;
                    case 3: tmpTremble.TrembleDir = -Vector3.right; break;
                    default: tmpTremble.TrembleDir = Vector3.forward; break;
                }

                // Critical hits multiply tremble power by 1.5 and call ChangeColor with a value
                // drawn from 5 to 8, against 3 to 6 for normal hits.
                if (info.bCritical)
                {
                    tmpTremble.Power *= 1.5f;
                    MainColorController tr = gameObject.GetComponent<MainColorController>();
                    if (tr != null)
                        tr.ChangeColor(Color.white, Random.Range(5f, 8f), 0.1f);
                }
                else
                {
                    MainColorController tr = gameObject.GetComponent<MainColorController>();
                    if (tr != null)
                        tr.ChangeColor(Color.white, Random.Range(3f, 6f), 0.1f);
                }

                // Between two non-hero actors the power grows by another 1.5, so a critical hit
                // reaches 2.25 times the base. The method then ends without any hit effect or
                // sound.
                if (attacker != GameMain.ms_Hero && gameActor.IsHero==false)
                {
                    tmpTremble.Power *= 1.5f;
                    return;
                }
            }

            if (attacker != null)
            {
                GameActor tmpTargetActor = gameActor;
                NodeFxUnit damageEffect = null;
                GameObject pDamageSound = null;

                // Combat and skill hits choose the effect from the victim. Avatars use their own
                // weapon type and the generic damage sound; mobs use their kind index and the
                // critical or normal hit sound. These sounds are spawned at Vector3.zero.
                if (info.eDamageType == DAMAGE_TYPE.DAMAGE_COMBAT ||
                    info.eDamageType == DAMAGE_TYPE.DAMAGE_SKILL)
                {
                    if (tmpTargetActor.SimulActor.Self.Type == SOB_TYPE.AVATAR)
                    {
                        damageEffect = DamageEffect_Wepon.FindData(tmpTargetActor.CurWeaponInfo.m_WeponType);
                        string strDamageSound = "Sound/FX/Weapon/Damage";
                        if (strDamageSound.Length > 0)
                        {
                            Object sndSource = GameMain.AssetManager.LoadAsset(strDamageSound, typeof(GameObject));
                            if (sndSource != null)
                            {
                                pDamageSound = ION_GameSoundManager.PlaySoundOneshot(sndSource, Vector3.zero);
                            }
                            else
                            {
                                CDebugRule.Error("Sound Load Fail : " + strDamageSound);
                            }
                        }
                    }
                    else if (tmpTargetActor.SimulActor.Self.Type == SOB_TYPE.MOB)
                    {
                        damageEffect = DamageEffect_Mob.FindData(tmpTargetActor.SimulActor.KindIndex);
                        string strDamageSound = info.bCritical ? "Sound/FX/Weapon/Hit_Critical" : "Sound/FX/Weapon/Hit_Normal";
                        if (strDamageSound.Length > 0)
                        {
                            Object sndSource = GameMain.AssetManager.LoadAsset(strDamageSound, typeof(GameObject));
                            if (sndSource != null)
                            {
                                pDamageSound = ION_GameSoundManager.PlaySoundOneshot(sndSource, Vector3.zero);
                            }
                            else
                            {
                                CDebugRule.Error("Sound Load Fail : " + strDamageSound);
                            }
                        }
                    }
                }
                else if (info.eDamageType == DAMAGE_TYPE.DAMAGE_REFLECT)
                {
                    // Reflected damage takes its effect from the attacker's slot items: the first
                    // socket index with a reflect entry wins, and bFindEffect also breaks the
                    // outer loop. The attacker is expected to be a CClientAvatar, because the cast
                    // result is dereferenced directly.
                    CClientAvatar attackerAvataor = attacker.GetComponent<GameActor>().SimulActor as CClientAvatar;
                    bool bFindEffect = false;
                    foreach (CClientItem pItem in attackerAvataor.SlotInventory.IterateContent())
                    {
                        if (pItem.SocketList.Count > 0)
                        {
                            foreach (uint nSocketItemIndex in pItem.SocketList)
                            {
                                damageEffect = DamageEffect_Reflect.FindData(nSocketItemIndex);
                                if (damageEffect != null)
                                {
                                    bFindEffect = true;
                                    break;
                                }
                            }
                        }

                        if (bFindEffect)
                            break;
                    }
                }

                // The effect's sound, if one is named, plays at the spawned effect's position. If
                // the effect fails to spawn, the sound is skipped as well.
                if (damageEffect != null)
                {
                    GameObject pEffectObj = GameMain.ObjectFactory.CreateEffectAttach(damageEffect.FxName, gameObject, damageEffect.NodeName);

                    if (!string.IsNullOrEmpty(damageEffect.SoundName) && pEffectObj != null)
                    {
                        ION_GameSoundManager.PlaySoundOneshot(damageEffect.SoundName, pEffectObj.transform.position);
                    }
                }             
            }
        }
    }

    /// <summary>
    /// AC_CANT_ATTACK refuses the request before the combat agent is asked. The overload without a
    /// target below does the same.
    /// </summary>
    public virtual bool DoCombatMode(GameObject targetObject)
    {
        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_ATTACK))
            return false;

        return m_CombatAgent.EnterCombatMode(targetObject);
    }

    public virtual bool DoCombatMode()
    {
        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_ATTACK))
            return false;

        return m_CombatAgent.EnterCombatMode();
    }

    /// <summary>
    /// EnterRequestAttack signals success with any nonzero value.
    /// </summary>
    public virtual bool DoRequestAttackStart(Vector3 pos, int nAttackType, GameObject target)
    {
        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_ATTACK))
            return false;

        if (m_CombatAgent.EnterRequestAttack(nAttackType, target) != 0)
            return true;
        return false;
    }

    /// <summary>
    /// Movement stops at pos first. The attack clip and the combat agent's attack start both get
    /// the GameActor's AttackTime as their duration. Ranged actors call BulletMakeShoot(true) here,
    /// and the bullet is launched later by On_OnAniEvent_BulletShotPoint. Any skill in progress is
    /// cancelled last, and the method always returns true.
    /// </summary>
    public virtual bool DoAttackStart(Vector3 pos, int nAttackType, GameObject target, HitInfo hitinfo)
    {
        HitCheck = hitinfo;

        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(pos, m_ThisTransform.eulerAngles.y);
        }

        float _AniTime = m_GameActor.AttackTime;

        if (m_AniAgent && IsLive())
            m_AniAgent.Ani_Attack(ref m_GameActor.CurWeaponInfo, nAttackType, _AniTime);

        m_SaveAniType = AniType.IDLE;

        if (IsBulletAttackType)
        {
            m_GameActor.BulletMakeShoot(true);
        }

        m_CombatAgent.EnterAttackStart(nAttackType, target, _AniTime);

        // 스킬 시전중이면 중지시킨다.
        m_SkillAgent.CancelSkill();
        return true;
    }

    /// <summary>
    /// Stops movement and hands the request to the skill agent. No clip plays and the saved type
    /// does not change until DoSkillStart.
    /// </summary>
    public virtual bool DoSkillStartRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(pos, m_ThisTransform.eulerAngles.y);
        }

        m_SkillAgent.StartSkillRequest(idSkill, idxSkill, nLevel, CurTarget);

        return true;
    }

    /// <summary>
    /// The start clip number comes from CSkillAniDataTable for SS_START, and 0 means there is no
    /// clip; in that case the method returns before touching the saved type. The clip runs for the
    /// skill agent's SS_START state time.
    /// </summary>
    public virtual bool DoSkillStart(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(pos, m_ThisTransform.eulerAngles.y);
        }

        m_SkillAgent.StartSkill(idSkill, idxSkill, nLevel, CurTarget);

        SKILL_STATE eState = SKILL_STATE.SS_START;
        int nSkillAniNumber = CSkillAniDataTable.This.FindSkillAniNumber(idxSkill, eState);
        if (nSkillAniNumber == 0)
        {
            return true;
        }

        if (m_AniAgent && IsLive())
            m_AniAgent.Ani_SkillStart(ref m_GameActor.CurWeaponInfo, nSkillAniNumber, m_SkillAgent.GetStateTime(eState));

        m_SaveAniType = AniType.IDLE;

        return true;
    }

    /// <summary>
    /// Unlike the other skill steps, this one stops through DoMoveStopRequest, which subclasses may
    /// override; by default it ends in DoMoveStop.
    /// </summary>
    public virtual bool DoSkillInvokeRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStopRequest(pos, m_ThisTransform.eulerAngles.y);
        }

        m_SkillAgent.InvokeSkillRequest(idSkill, idxSkill, nLevel, CurTarget);

        return true;
    }

    /// <summary>
    /// The clip plays before InvokeSkill so that the invoke time it reports through ref can be
    /// passed on. With no clip, no agent or a dead actor, invokeTime stays 0, and InvokeSkill runs
    /// in every case.
    /// </summary>
    public virtual bool DoSkillInvoke(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(pos, m_ThisTransform.eulerAngles.y);
        }

        SKILL_STATE eState = SKILL_STATE.SS_INVOKE;
        float invokeTime = 0f;
        int nSkillAniNumber = CSkillAniDataTable.This.FindSkillAniNumber(idxSkill, eState);
        if (nSkillAniNumber != 0)
        {
            if (m_AniAgent && IsLive())
                m_AniAgent.Ani_SkillInvoke(ref m_GameActor.CurWeaponInfo, nSkillAniNumber, ref invokeTime);
        }

        m_SkillAgent.InvokeSkill(idSkill, idxSkill, nLevel, CurTarget, invokeTime);

        m_SaveAniType = AniType.IDLE;

        return true;
    }

    /// <summary>
    /// A missing loop clip is logged, and the saved type is left unchanged.
    /// </summary>
    public virtual bool DoSkillInvokeLoop(Vector3 pos, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(pos, m_ThisTransform.eulerAngles.y);
        }

        SKILL_STATE eState = SKILL_STATE.SS_INVOKE_LOOP;
        int nSkillAniNumber = CSkillAniDataTable.This.FindSkillAniNumber(idxSkill, eState);
        if (nSkillAniNumber == 0)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, eState + "Ani NOT Exist Skill ID : " + idxSkill);
            return true;
        }

        if (m_AniAgent && IsLive())
            m_AniAgent.Ani_SkillInvokeLoop(ref m_GameActor.CurWeaponInfo, nSkillAniNumber);

        m_SaveAniType = AniType.IDLE;

        return true;
    }

    /// <summary>
    /// Only forwards to the skill agent; the actual completion comes through DoSkillComplete.
    /// </summary>
    public virtual bool DoSkillCompleteRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        m_SkillAgent.CompleteSkillRequest();
        return true;
    }

    /// <summary>
    /// CompleteSkill receives the length reported by the completion clip, or 0 when there is no
    /// agent or the actor is not live. When the table has no SS_COMPLETE clip, the method returns
    /// before CompleteSkill is called.
    /// </summary>
    public virtual bool DoSkillComplete(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (m_MoveAgent.IsMove)
        {
            DoMoveStop(pos, m_ThisTransform.eulerAngles.y);
        }

        SKILL_STATE eState = SKILL_STATE.SS_COMPLETE;
        int nSkillAniNumber = CSkillAniDataTable.This.FindSkillAniNumber(idxSkill, eState);
        if (nSkillAniNumber == 0)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, eState + "Ani NOT Exist Skill ID : " + idxSkill);
            return true;
        }

        float AniTime = 0.0f;
        if (m_AniAgent && IsLive())
            m_AniAgent.Ani_SkillComplete(ref m_GameActor.CurWeaponInfo, nSkillAniNumber, ref AniTime);

        m_SaveAniType = AniType.IDLE;



        m_SkillAgent.CompleteSkill(AniTime);

        return true;
    }

    /// <summary>
    /// Idle clip number: 1 when GameMain.IsElpis() is true, 2 otherwise.
    /// </summary>
    public int CheckIdleNumber()
    {
        return GameMain.IsElpis() ? 1 : 2;
    }
    
    /// <summary>
    /// A skill that is still moving toward its target is ended through DoMoveStop, which plays idle
    /// and stops the move agent; otherwise only the idle clip plays. CancelSkill runs last in both
    /// cases.
    /// </summary>
    public virtual bool DoSkillCancel()
    {
        if (m_SkillAgent.IsSkill_Move())
        {
            DoMoveStop();
        }
        else if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }

        m_SaveAniType = AniType.IDLE;

        m_SkillAgent.CancelSkill();

        return true;
    }

    /// <summary>
    /// DoMovePoint
    /// </summary>
    /// <param name="startPoint">내 캐릭터 위치</param>
    /// <param name="destPoint">클릭 한 곳</param>
    public virtual bool DoMovePoint(Vector3 startPoint, Vector3 destPoint, MOVE_TYPE eMoveType)
    {
        // A dead actor or a set AC_CANT_MOVE flag refuses the move with false.
        if (m_GameActor.isDie)
        {
            return false;
        }

        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_MOVE))
        {
            return false;
        }

        // A blink plays idle and stops the move agent at destPoint, then returns false even though
        // it was handled.
        if (eMoveType != MOVE_TYPE.MT_POINT_BLINK)
        {
            // Other move types need MoveAgent.IsTestPath to accept the segment. A rejected path or
            // a failed MovePoint returns false without notifying any agent.
            if (MoveAgent.IsTestPath(startPoint, destPoint))
            {
                // 지정한 지점으로 이동
                if (!m_MoveAgent.MovePoint(startPoint, destPoint, eMoveType))
                {
                    return false;
                }

                m_CombatAgent.OnMoveStart(null);
                m_SkillAgent.OnMoveStart(null);

                if (m_AniAgent)
                {
                    // Only the walk and run types get a clip and a saved type; other non-blink
                    // types move without changing either.
                    switch (eMoveType)
                    {
                        case MOVE_TYPE.MT_POINT_WALK: m_AniAgent.Ani_Walk(ref m_GameActor.CurWeaponInfo, m_GameActor.MoveSpeed_Walk, 1); break;
                        case MOVE_TYPE.MT_POINT: m_AniAgent.Ani_Run(ref m_GameActor.CurWeaponInfo, m_GameActor.MoveSpeed, 1); break;
                    }
                }

                switch (eMoveType)
                {
                    case MOVE_TYPE.MT_POINT_WALK: m_SaveAniType = AniType.WALK; break;
                    case MOVE_TYPE.MT_POINT: m_SaveAniType = AniType.RUN; break;
                }

                // Decal raycasts are refreshed only while the decal is active.
                if (m_DecalController.Active)
                    m_DecalController.UpdateRacast = true;

                return true;
            }
        }
        else
        {
            if (m_AniAgent && IsLive())
            {
                m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
            }

            m_SaveAniType = AniType.IDLE;

            m_MoveAgent.MoveStop(destPoint, m_ThisTransform.eulerAngles.y);
        }

        return false;
    }

    /// <summary>
    /// fTargetGap defaults to -1 and is passed unchanged to MoveTarget. A combat move returns true
    /// without moving while a skill move is running, which leaves the skill move in place.
    /// </summary>
    public virtual bool DoMoveTarget(Vector3 startPoint, GameObject targetObject, Vector3 targetPos, MOVE_TYPE eMoveType, float fTargetGap = -1.0f)
    {
        if (m_GameActor.isDie)
        {
            return false;
        }

        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_MOVE))
        {
            return false;
        }

        MOVE_TYPE eSourceMoveType = m_MoveAgent.MoveType;

        if (eMoveType == MOVE_TYPE.MT_COMBAT)
        {
            if (m_SkillAgent.IsSkill_Move())
                return true;
        }
        else if (eMoveType == MOVE_TYPE.MT_SKILL)
        {
        }

        // On success, a combat move cancels any skill and gives the combat agent the target, and a
        // skill move gives the skill agent the target. Every successful move plays run and saves
        // RUN.
        if (m_MoveAgent.MoveTarget(startPoint, targetObject, targetPos, eMoveType, fTargetGap))
        {
            if (eMoveType == MOVE_TYPE.MT_COMBAT)
            {
                m_CombatAgent.OnMoveStart(targetObject);
                m_SkillAgent.CancelSkill();
            }
            else if (eMoveType == MOVE_TYPE.MT_SKILL)
            {
                m_SkillAgent.OnMoveStart(targetObject);
            }

            if (m_DecalController.Active)
                m_DecalController.UpdateRacast = true;

            if (m_AniAgent && IsLive())
                m_AniAgent.Ani_Run(ref m_GameActor.CurWeaponInfo, m_GameActor.MoveSpeed, 1);

            m_SaveAniType = AniType.RUN;

            return true;
        }

        return false;
    }

    public virtual void DoIdle(Vector3 point, float DirAngle)
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }

        m_SaveAniType = AniType.IDLE;
    }

    public virtual void DoIdle()
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }

        m_SaveAniType = AniType.IDLE;
    }

    /// <summary>
    /// DoTalk, DoWalk and DoWorkAni follow the same pattern: the clip plays only for a live actor
    /// with an agent, but the saved type is always written.
    /// </summary>
    public virtual void DoTalk()
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Talk(1);
        }

        m_SaveAniType = AniType.IDLE;
    }

    public virtual void DoWalk(float fMoveSpeed)
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Walk(fMoveSpeed, 1);
        }

        m_SaveAniType = AniType.WALK;
    }

    public virtual void DoWorkAni()
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_WorkLoop(ref m_GameActor.CurWeaponInfo);
        }

        m_SaveAniType = AniType.WORK_LOOP;
    }

    /// <summary>
    /// Overridable step used by DoSkillInvokeRequest; by default it is identical to DoMoveStop.
    /// </summary>
    public virtual void DoMoveStopRequest(Vector3 point, float DirAngle)
    {
        DoMoveStop(point, DirAngle);
    }

    /// <summary>
    /// Idle plays only for a live actor with an agent, but IDLE is always saved and the move agent
    /// is always stopped at point with yaw DirAngle.
    /// </summary>
    public virtual void DoMoveStop(Vector3 point, float DirAngle)
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }

        m_SaveAniType = AniType.IDLE;

        m_MoveAgent.MoveStop(point, DirAngle);
    }

    public virtual void DoMoveStop()
    {
        DoMoveStop(m_ThisTransform.position, m_ThisTransform.eulerAngles.y );
    }

    /// <summary>
    /// Idle and the skill cancel come first, and then the move agent is stopped where the actor
    /// stands. After that the transform jumps to point, and SetGroudPos snaps it onto the ground.
    /// </summary>
    public virtual void DoBlink(Vector3 point)
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }
        DoSkillCancel();
        m_SaveAniType = AniType.IDLE;

        m_MoveAgent.MoveStop(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);
        m_ThisTransform.position = point;
        SetGroudPos();
    }

    /// <summary>
    /// The action target is cleared only when it is the combat target, so a different selection
    /// survives the release.
    /// </summary>
    public void DoReleaseCombatMode()
    {
        GameObject combatTarget = m_CombatAgent.CombatTarget;
        if (combatTarget != null && m_TargetAgent.isActionTarget(combatTarget))
        {
            m_TargetAgent.ActionTarget = null;
        }

        m_CombatAgent.ReleaseCombatMode();
    }

    public void DoCombatCancel()
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }

        m_SaveAniType = AniType.IDLE;

        DoReleaseCombatMode();
    }

    public void DeCombatReset()
    {
    }

    /// <summary>
    /// Fires only for ranged actors. With a combat target, the bullet aims at that target's
    /// ms_BulletTargetNode and carries the combat agent's SaveAttackType, so the target must have a
    /// GameActor. Without a combat target, the new bullet is destroyed at once, and a bullet
    /// lacking BulletArrow_Script is left as it is.
    /// </summary>
    public virtual void On_OnAniEvent_BulletShotPoint()
    {

        if (!IsBulletAttackType)
            return;
        GameObject pBullet = m_GameActor.BulletMakeShoot(false);

        if (pBullet == null)
        {
            return;
        }

        if (m_CombatAgent.CombatTarget)
        {
            Transform targetNode = m_CombatAgent.CombatTarget.GetComponent<GameActor>().FindNode(BulletScript.ms_BulletTargetNode);
            BulletArrow_Script pBulletScript = pBullet.GetComponent<BulletArrow_Script>();
            if (pBulletScript != null)
            {
                pBullet.GetComponent<BulletArrow_Script>().AttackType = m_CombatAgent.SaveAttackType;
                pBullet.GetComponent<BulletArrow_Script>().ShootBullet(gameObject, m_CombatAgent.CombatTarget, BulletScript.BULLET_TYPE.BULLET_TYPE_TARGET_MOVE, targetNode, targetNode.position, 5f);
            }
        }
        else
        {
            Destroy(pBullet);
        }
    }

    /// <summary>
    /// Acts only on the latest trail, which must carry an EffectAniAgent.
    /// </summary>
    public void PauseTrailEffect(float fPauseTime)
    {
        if (m_TrailEffect != null)
        {
            EffectAniAgent tmpEffectAni = m_TrailEffect.GetComponent<EffectAniAgent>();
            tmpEffectAni.Pause(fPauseTime);
        }
    }

    public virtual void On_OnAniEvent_AttackHitPoint()
    {

    }
    
    public virtual void On_OnAniEvent_AttackEnd()
    {

    }

    /// <summary>
    /// Skipped for every object except the hero while reduced effects are on. Each animation state
    /// of the trail gets the speed, and DestroyTime is divided by it, so speed 2 halves the
    /// lifetime. If the named node is missing, nothing spawns and m_TrailEffect keeps its previous
    /// value.
    /// </summary>
    public void On_OnAniEvent_TrailRendererStart(Object effectsource, string nodeName, float speed)
    {
        if (GameMain.ms_bUseReduceEffect && gameObject != GameMain.ms_Hero)
            return;

        Transform parent = m_GameActor.FindNode(nodeName);
        if (parent != null)
        {
            m_TrailEffect = Instantiate(effectsource) as GameObject;
            CSnapshotRule.AttachTo(parent, m_TrailEffect.transform);

            foreach (AnimationState state in m_TrailEffect.animation)
            {
                state.speed = speed;
            }

            m_TrailEffect.GetComponent<EffectAniAgent>().DestroyTime *= (1.0f / speed);
        }
    }

    /// <summary>
    /// Uses the same reduced-effect gate as the trail. bAttach chooses CreateEffectAttach,
    /// otherwise CreateEffectReperence, both on the named node; if the node is missing, nothing
    /// spawns.
    /// </summary>
    public void On_OnAniEvent_Effect(string strEffectPath, string nodeName, bool bAttach)
    {
        if (GameMain.ms_bUseReduceEffect && gameObject != GameMain.ms_Hero)
            return;

        Transform parent = m_GameActor.FindNode(nodeName);
        if (parent != null)
        {
            if (bAttach)
                GameMain.ObjectFactory.CreateEffectAttach(strEffectPath, parent);
            else
            {
                GameMain.ObjectFactory.CreateEffectReperence(strEffectPath, parent);
            }
        }
    }

    /// <summary>
    /// Both overloads play the sound at this object's current position.
    /// </summary>
    public void On_OnAniEvent_SoundEvent(GameObject obj)
    {
        ION_GameSoundManager.PlaySoundOneshot(obj, gameObject.transform.position);
    }

    public void On_OnAniEvent_SoundEvent(string strData)
    {
        ION_GameSoundManager.PlaySoundOneshot(strData, gameObject.transform.position);
    }

    /// <summary>
    /// The OnlyMe variants play only when this actor is the hero.
    /// </summary>
    public void On_OnAniEvent_SoundEvent_OnlyMe(GameObject obj)
    {
        if (m_GameActor.IsHero)
            On_OnAniEvent_SoundEvent(obj);
    }

    public void On_OnAniEvent_SoundEvent_OnlyMe(string strData)
    {
        if (m_GameActor.IsHero)
            On_OnAniEvent_SoundEvent(strData);
    }

    /// <summary>
    /// Training sounds play only inside the window opened by TraningSoundEventEnable.
    /// </summary>
    public void On_OnAniEvent_TraningSound(GameObject obj)
    {
        if (m_bTraningSoundEventEnable)
            On_OnAniEvent_SoundEvent(obj);
    }

    public void On_OnAniEvent_TraningSound(string strData)
    {
        if (m_bTraningSoundEventEnable)
            On_OnAniEvent_SoundEvent(strData);
    }

    public void On_OnAniEvent_TrailRendererEnd()
    {
    }

    /// <summary>
    /// The skill effect events obey the reduced-effect gate, so only the hero shows them while it
    /// is on.
    /// </summary>
    public void On_OnAniEvent_Skill_Invoke(int nNumber)
    {
        if (GameMain.ms_bUseReduceEffect && gameObject != GameMain.ms_Hero)
            return;

        m_SkillAgent.SkillEffect_Invoke(nNumber);
    }

    public void On_OnAniEvent_Skill_Invoke_Target(int nNumber)
    {
        if (GameMain.ms_bUseReduceEffect && gameObject != GameMain.ms_Hero)
            return;

        m_SkillAgent.SkillEffect_InvokeTarget(nNumber);
    }

    public void On_OnAniEvent_Skill_Start(int nNumber)
    {
        if (GameMain.ms_bUseReduceEffect && gameObject != GameMain.ms_Hero)
            return;
        
        m_SkillAgent.SkillEffect_Start(nNumber);
    }

    /// <summary>
    /// Returns to idle after the revival clip if the actor is live.
    /// </summary>
    public void On_OnAniEvent_RevivalEnd()
    {
        if (IsLive())
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }
    }

    public virtual void On_SetCurrentTarget(GameObject newTarget, GameObject currentTarget, GameObject actionTarget)
    {
    }

    public virtual void On_SetActionTarget(GameObject newTarget, GameObject currentTarget, GameObject actionTarget)
    {
    }

    /// <summary>
    /// A new combat target becomes the action target.
    /// </summary>
    public virtual void On_ChangeCombatTarget(GameObject newTarget, GameObject currentTarget)
    {
        m_TargetAgent.ActionTarget = newTarget;
    }

    public virtual void On_CombatMode()
    {
    }

    public void DoPauseCombat(bool bPause)
    {
        m_CombatAgent.PauseCombatMode(bPause);
    }

    public virtual void OnAttackEnd()
    {
        if (IsLive() && m_AniAgent != null)
        {
            m_AniAgent.Ani_Idle(ref m_GameActor.CurWeaponInfo, CheckIdleNumber());
        }
    }


    #region light weight function

    /// <summary>
    /// The rate climbs by angular speed times frame time and is clamped to 1. Each frame lerps from
    /// the current forward rather than from the starting facing, so the turn closes faster than
    /// linear, and at rate 1 forward equals dir. For 90 degrees at 60 fps, the rate rises by about
    /// 0.067 per frame and reaches 1 after 0.25 s.
    /// </summary>
    void FaceDirection_smooth(ref Vector3 dir)
    {
        if (!IsLive() || m_bSmoothRotationLock)
            return;

        if (m_fRotateRate != 1.0f)
        {
            m_fRotateRate += m_fRotateAngularSpeed * Time.deltaTime;
            if (1.0f < m_fRotateRate)
                m_fRotateRate = 1.0f;
        }

        if (dir != Vector3.zero)
            m_ThisTransform.forward = Vector3.Lerp(m_ThisTransform.forward, dir, m_fRotateRate);
    }

    /// <summary>
    /// Runs after loading; actors flagged OnlyVisual are not placed on the ground.
    /// </summary>
    public virtual void OnLoadEnd()
    {
        RendererScriptSet();

        if (!m_GameActor.OnlyVisual)
            SetGroudPos();
    }
    /// <summary>
    /// Asks the move agent to adjust the position onto the ground. On failure it logs a warning,
    /// but pos is written back either way.
    /// </summary>
    public void SetGroudPos()
    {
        Vector3 pos = m_ThisTransform.position;
        if (!m_MoveAgent.AdjustGroundOnPos(ref pos))
        {
            Debug.LogWarning(
                "SetGroudPos() fail..."
                + "Call ActorController::SetGoundPos() After MapLoad."
                + " Object : " + gameObject.name
                + " , Pos : " + pos);
        }
        m_ThisTransform.position = pos;
    }

    /// <summary>
    /// Reapplies an item's look with the costume check active. Weapon, shield and costume always
    /// reload; helmet, armor and accessory are skipped while a costume part is on. Always returns
    /// true.
    /// </summary>
    public virtual bool OnItemReEquip(CClientItem rItem, uint ItemIndex, CEquipmentItem rDataUnit)
    {
        bool Exist_Costume = gameActor.IsExistEquipPart(EQUIP_TYPE.EQUIP_COSTUME);
        switch (rDataUnit.SlotType)
        {
            case EQUIP_TYPE.EQUIP_WEAPON:
            case EQUIP_TYPE.EQUIP_SHIELD:
            case EQUIP_TYPE.EQUIP_COSTUME:
                {
                    OnItemEquip(rItem, ItemIndex, rDataUnit, false);
                    break;
                }
            case EQUIP_TYPE.EQUIP_HELMET:
            case EQUIP_TYPE.EQUIP_ARMOR:
            case EQUIP_TYPE.EQUIP_ACCESSARY:
                {
                    // 착용한 아이템이 코스튬일때
                    if (Exist_Costume)
                    {
                        return true;
                    }

                    OnItemEquip(rItem, ItemIndex, rDataUnit, false);
                    break;
                }
            default:
                CDebugRule.Log(LOG_TYPE.INFORMATION, "OnItemReEquip Not LookItem...Index : " + ItemIndex);
                break;
        }
        return true;
    }

    /// <summary>
    /// Restores what a costume covered. The first armor item with equipment data is re-equipped, or
    /// basic armor is loaded if the armor slot is empty. The first accessory with data is
    /// re-equipped unless HideWing is on. Each call passes true for the ignore flag so that the
    /// costume check cannot block it.
    /// </summary>
    void Costume_Strip()
    {
        if (gameActor.SimulActor != null)
        {
            CClientAvatar pAvatar = gameActor.SimulActor as CClientAvatar;
            if (pAvatar != null)
            {
                CEquipmentItemTable pDataTable = null;

                if (ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref pDataTable))
                {
                    CClientSlotIterator start = pAvatar.SlotInventory.Iterator(EQUIP_TYPE.EQUIP_ARMOR);
                    if (start.Size > 0)
                    {
                        CEquipmentItem pUnit = null;

                        foreach (ISimulationObject itor in start.SlotList)
                        {
                            CClientItem pItem = itor as CClientItem;
                            if (pDataTable.LookupData(pItem.ItemIndex, ref pUnit))
                            {
                                OnItemEquip(pItem, pItem.ItemIndex, pUnit, true);
                                break;
                            }
                        }
                    }
                    else
                        OnItemStrip(EQUIP_TYPE.EQUIP_ARMOR, true);

                    start = pAvatar.SlotInventory.Iterator(EQUIP_TYPE.EQUIP_ACCESSARY);
                    if (start.Size > 0 && !m_GameActor.HideWing)
                    {
                        CEquipmentItem pUnit = null;

                        foreach (ISimulationObject itor in start.SlotList)
                        {
                            CClientItem pItem = itor as CClientItem;
                            if (pDataTable.LookupData(pItem.ItemIndex, ref pUnit))
                            {
                                OnItemEquip(pItem, pItem.ItemIndex, pUnit, true);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the stripped slot with the figure's basic parts. Armor and helmet are left alone
    /// while a costume part exists, unless bEgnoreCostume is set. Stripping an accessory changes
    /// nothing, and a missing basic shield is not logged. Always returns true.
    /// </summary>
    public virtual bool OnItemStrip(EQUIP_TYPE eEquipType, bool bEgnoreCostume)
    {
        bool Exist_Costume = gameActor.IsExistEquipPart(EQUIP_TYPE.EQUIP_COSTUME);
        if (bEgnoreCostume)
        {
            Exist_Costume = false;
        }
        switch (eEquipType)
        {
            case EQUIP_TYPE.EQUIP_COSTUME:
                {
                    Costume_Strip();
                    break;
                }
            case EQUIP_TYPE.EQUIP_WEAPON:
                {
                    List<PARTS_INFO> List_pPartsInfo = GameMain.ObjectFactory.CreateBasicParts(m_GameActor.SimulActor.FigureIndex, eEquipType);
                    if (List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(List_pPartsInfo);
                    else
                    {
                        CDebugRule.Error("EQUIP_TYPE.EQUIP_WEAPON  CreateBasicParts Load Error!!  Figure Index : " + m_GameActor.SimulActor.FigureIndex);
                    }

                    //Weapon애니메이션 불러옴
                    if (m_AniAgent != null)
                        m_AniAgent.WeaponAnimationInvalidate(ref m_GameActor.CurWeaponInfo);
                    break;
                }
            case EQUIP_TYPE.EQUIP_ARMOR:
                {
                    // 착용한 아이템이 코스튬일때
                    if (Exist_Costume)
                    {
                        return true;
                    }
                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateBasicParts(m_GameActor.SimulActor.FigureIndex, EQUIP_TYPE.EQUIP_ARMOR);
                    if (_List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);
                    else
                        CDebugRule.Error("EQUIP_TYPE.EQUIP_ARMOR  Load Error!!  CreateBasicParts Figure Index : " + m_GameActor.SimulActor.FigureIndex);
                    break;
                }
            case EQUIP_TYPE.EQUIP_SHIELD:
                {
                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateBasicParts(m_GameActor.SimulActor.FigureIndex, EQUIP_TYPE.EQUIP_SHIELD);
                    if (_List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);

                    break;
                }
            case EQUIP_TYPE.EQUIP_HELMET:
                {
                    // 착용한 아이템이 코스튬일때
                    if (Exist_Costume)
                    {
                        return true;
                    }
                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateBasicParts(m_GameActor.SimulActor.FigureIndex, EQUIP_TYPE.EQUIP_HELMET);
                    if (_List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);
                    else
                        Debug.LogError("EQUIP_TYPE.EQUIP_HELMET part Basic Parts not Exist");
                    break;
                }
            case EQUIP_TYPE.EQUIP_ACCESSARY:
                break;
            default:
                {
                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateBasicParts(m_GameActor.SimulActor.FigureIndex, eEquipType);
                    if (_List_pPartsInfo != null)
                    {
                        CDebugRule.Log(LOG_TYPE.DEBUG, "EQUIP type : " + eEquipType + " Equiped!");
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Loads an item's parts for its slot. A weapon reloads only when its figure index differs from
    /// the current one, and the weapon info (figure, radius from use type, apply type) is updated
    /// whether or not parts were created. Armor and helmet yield to a worn costume, accessories
    /// yield to a costume or HideWing, and bEgnoreCostume drops the costume check. Always returns
    /// true.
    /// </summary>
    public virtual bool OnItemEquip(CClientItem rItem, uint ItemIndex, CEquipmentItem rDataUnit, bool bEgnoreCostume)
    {
        bool Exist_Costume = gameActor.IsExistEquipPart(EQUIP_TYPE.EQUIP_COSTUME);

        if (bEgnoreCostume)
        {
            Exist_Costume = false;
        }
        switch (rDataUnit.SlotType)
        {
            case EQUIP_TYPE.EQUIP_WEAPON:
                if (m_GameActor.CurWeaponInfo.m_WeponFigureIndex != rDataUnit.FigureIndex)
                {
                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateEquipItem(rItem, rDataUnit);
                    m_GameActor.CurWeaponInfo.m_WeponFigureIndex = rDataUnit.FigureIndex;
                    m_GameActor.CurWeaponInfo.m_WeaponRadius = WeponTypeRadius.Radius(rDataUnit.UseType); 

                    m_GameActor.CurWeaponInfo.m_WeponApplyType = rDataUnit.ApplyType;
                    if (_List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);
                    else
                    {
                        CDebugRule.Error(rDataUnit.SlotType + "  Load Error!!  Item Index : " + ItemIndex);
                    }
                }
                break;
            case EQUIP_TYPE.EQUIP_HELMET:
            case EQUIP_TYPE.EQUIP_ARMOR:
            case EQUIP_TYPE.EQUIP_COSTUME:
                {
                    if (rDataUnit.SlotType == EQUIP_TYPE.EQUIP_ARMOR || rDataUnit.SlotType == EQUIP_TYPE.EQUIP_HELMET)
                    {
                        // 착용한 아이템이 코스튬일때
                        if (Exist_Costume) return true;
                    }
                    else if (rDataUnit.SlotType == EQUIP_TYPE.EQUIP_COSTUME)
                    {
                        //코스튬 날개때문에 기존 코스튬 날개 삭제
                        m_GameActor.DeleteParts(CharacterFigurePartsType.TYPE_BACK);
                    }

                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateEquipItem(rItem, rDataUnit);
                    if (_List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);
                    else
                    {
                        CDebugRule.Error(rDataUnit.SlotType + "  Load Error!!  Item Index : " + ItemIndex);
                    }
                    break;
                }
            case EQUIP_TYPE.EQUIP_SHIELD:
            case EQUIP_TYPE.EQUIP_ACCESSARY:
                {
                    if (rDataUnit.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
                    {
                        //착용한 아이템이 코스튬일때
                        if (Exist_Costume || m_GameActor.HideWing)
                        {
                            return true;
                        }
                    }

                    List<PARTS_INFO> _List_pPartsInfo = GameMain.ObjectFactory.CreateEquipItem(rItem, rDataUnit);
                    if (_List_pPartsInfo != null)
                        m_GameActor.SetLoadingParts(_List_pPartsInfo);
                    else
                    {
                        CDebugRule.Error(rDataUnit.SlotType + "  Load Error!!  Item Index : " + ItemIndex);
                    }
                }
                break;
        }
        return true;
    }

    public void ChangeWeaponPosition(ref WEAPON_INFO info, ArmedType eArmedType)
    {
    }

    #endregion //light weight function

    #region AI
    /// <summary>
    /// True only when this client's hero is the AI owner of this actor; it is false when there is
    /// no hero or no owner.
    /// </summary>
    public bool IsSendPacketEnable()
    {
        if (SimulationComponent.Hero != null)
            return m_AI_OwnerID != null && m_AI_OwnerID.IsSame(SimulationComponent.Hero.Self);
        return false;
    }
    /// <summary>
    /// Adds three conditions to the owner check: the GameActor must be loaded, alive and published.
    /// </summary>
    protected bool IsEnableAILogicUpdate()
    {
        if (SimulationComponent.Hero != null)
            return m_AI_OwnerID != null &&
                m_AI_OwnerID.IsSame(SimulationComponent.Hero.Self) &&
                m_GameActor.IsLoadEnd &&
                !m_GameActor.isDie &&
                m_GameActor.IsPublish;
        return false;
    }
    #endregion //AI

    /// <summary>
    /// Becoming visible resumes ground adjustment and turns the decal on. Becoming invisible stops
    /// adjustment, but turns the decal off only when the snapshot is shown.
    /// </summary>
    public void OnVisuable()
    {
        if (m_MoveAgent)
            m_MoveAgent.UpdateAdjustPos = true;

        m_DecalController.Active = true;
    }

    public void OnInvisible()
    {
        if (m_MoveAgent)
            m_MoveAgent.UpdateAdjustPos = false;

        if (gameActor.ShowSnapShot)
            m_DecalController.Active = false;
    }

    //////////////////////////////////////////////////////////////////////////
    // Observer
    public virtual void OnSkillInvokeTime(CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject target)
    {

    }

    /// <summary>
    /// DoDie calls this on every registered controller with the dead actor's identity; it is empty
    /// here.
    /// </summary>
    public virtual void OnDieActor(CSimulationIdentity idActor)
    {

    }
    public virtual void OnDisapearActor(CSimulationIdentity idActor)
    {
    }

    // AI 소유권자가 바뀔때 실행되는 Agent 함수
    public virtual void DoOwnerChange(CSimulationIdentity idOwner)
    {
        m_AI_OwnerID = idOwner;
    }

    /// <summary>
    /// Takes AI ownership, walks to destPoint, and returns DoMovePoint's result.
    /// </summary>
    public virtual bool DoAIWander(CSimulationIdentity idOwner, Vector3 startPoint, Vector3 destPoint)
    {
        m_AI_OwnerID = idOwner;
        if (DoMovePoint(startPoint, destPoint, MOVE_TYPE.MT_POINT_WALK))
        {
            return true;
        }

        return false;
    }

    public bool IsActionTarget(GameObject target)
    {
        return m_TargetAgent.isActionTarget(target);
    }

    public void AddAttackTime(float fTime)
    {
        m_CombatAgent.AddAttackTime(fTime);
    }

    public SKILL_RESULT CanUseSkill(uint skillIndex, int nLevel, GameObject skillTarget, bool bDisntanceIgnore)
    {
        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_USE_SKILL))
        {
            return SKILL_RESULT.SRESULT_CANT_USE_SKILL;
        }

        return m_SkillAgent.CanUseSkill(skillIndex, nLevel, skillTarget, bDisntanceIgnore);
    }

    /// <summary>
    /// Dead actors reserve nothing. A skill action passes when the skill could be used while
    /// ignoring distance, unless the skill agent is already moving toward the same target. It also
    /// passes when the agent's last result is already-in-use and the action names a different
    /// skill. A move-point action passes unless AC_CANT_MOVE is set, and other action types are
    /// refused.
    /// </summary>
    public bool CanReserveAction(ref CAction action)
    {
        if (IsDie)
            return false;

        switch (action.ActionType)
        {
            case ACTION_TYPE.Skill:
                if (action.ActionSkill != null)
                {
                    if (SkillAgent.IsSucess(CanUseSkill(action.ActionSkill.SkillIndex, action.ActionSkill.Level, action.ActionTarget, true)))
                    {
                        if (m_SkillAgent.CurSkillTarget == action.ActionTarget && m_SkillAgent.IsSkill_Move())
                        {
                            return false;
                        }

                        return true;
                    }
                    else if (m_SkillAgent.LastResult == SKILL_RESULT.SRESULT_ALREADY_USE_SKILL
                        && action.ActionSkill.SkillIndex != m_SkillAgent.CurSkillIndex)
                    {
                        return true;
                    }
                }
                break;
            case ACTION_TYPE.MovePoint:
                if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_MOVE))
                {
                    return false;
                }
                return true;
            case ACTION_TYPE.Combat:
                {
                    // A combat action needs a living target for which CombatAgent.IsForce returns
                    // false, unless the cannot-distinguish flag is set.
                    if (action.ActionTarget != null && !action.ActionTarget.GetComponent<GameActor>().isDie)
                    {
                        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH) || !CombatAgent.IsForce(gameActor, action.ActionTarget.GetComponent<GameActor>()))
                        {
                            return true;
                        }
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Refuses an action equal to the one already reserved, then runs CanReserveAction. A skill
    /// move in progress is cancelled first, and if the new action is for the skill the agent still
    /// reports as current, nothing is reserved. Setting the property fires OnChangeAction.
    /// </summary>
    public virtual bool DoReserveAction(ref CAction action)
    {
        if (ReservedAction != null && action.IsSame(ReservedAction))
        {
            return false;
        }

        if (!CanReserveAction(ref action))
        {
            return false;
        }

        if (m_MoveAgent.IsSkillMove)
        {
            DoSkillCancel();
            if (action.ActionType == ACTION_TYPE.Skill && m_SkillAgent.CurSkillIndex == action.ActionSkill.SkillIndex)
                return false;
        }

        ReservedAction = action;

        return true;
    }

    public virtual bool DoTargetAction(ION_Object target)
    {
        return false;
    }

    /// <summary>
    /// Training also switches this object's TrainControl to STATE_TRAINING through CheckAddControl;
    /// DoUpgrading does the same with STATE_UPGRADING.
    /// </summary>
    public virtual void DoTraining()
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_Traning();
        }

        m_SaveAniType = AniType.TRAINING;

        // 수련장 상태 변경해줌
        CSnapshotRule.CheckAddControl<TrainControl>(gameObject).SetState(TrainControl.STATE.STATE_TRAINING);
    }

    public virtual void DoUpgrading()
    {
        if (m_AniAgent && IsLive())
        {
            m_AniAgent.Ani_UpGrading();
        }

        m_SaveAniType = AniType.UPGRADE;

        CSnapshotRule.CheckAddControl<TrainControl>(gameObject).SetState(TrainControl.STATE.STATE_UPGRADING);

    }

    /// <summary>
    /// With AC_CANT_DISTINGGUISH set, the target of a skill or combat action joins the except list
    /// first. A skill that fails the full check because the target is too far leaves attack-move
    /// for idle and tries a skill move; any other failure cancels the skill. Both paths return
    /// false unless the skill move succeeds, while a usable skill is requested from the current
    /// position.
    /// </summary>
    protected virtual bool LaunchAction(CAction action)
    {
        if (action != null)
        {
            if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH))
            {
                switch (action.ActionType)
                {
                    case ACTION_TYPE.Skill:
                    case ACTION_TYPE.Combat:
                        AddExceptTarget(action.ActionTarget);
                        break;
                }
            }

            switch (action.ActionType)
            {
                case ACTION_TYPE.Skill:
                    if (action.ActionSkill != null)
                    {
                        if (!SkillAgent.IsSucess(CanUseSkill(action.ActionSkill.SkillIndex, action.ActionSkill.Level, action.ActionTarget, false)))
                        {
                            if (m_SkillAgent.LastResult == SKILL_RESULT.SRESULT_TARGET_SO_FAR)
                            {
                                if (m_CombatAgent.IsAttack_Move())
                                    m_CombatAgent.SetIdle();

                                if (DoSkillMove(action.ActionSkill.Self, action.ActionSkill.SkillIndex, action.ActionSkill.Level, action.ActionTarget))
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                m_SkillAgent.CancelSkill();
                            }
                        }
                        else
                        {
                            return DoSkillStartRequest(m_ThisTransform.position, action.ActionSkill.Self, action.ActionSkill.SkillIndex, action.ActionSkill.Level, action.ActionTarget);
                        }
                    }
                    break;
                case ACTION_TYPE.MovePoint:
                    return DoMovePoint(m_ThisTransform.position, action.ActionMovePoint, MOVE_TYPE.MT_POINT);
                case ACTION_TYPE.Combat:
                    if (action.ActionTarget != null)
                    {
                        return DoTargetAction(action.ActionTarget.GetComponent<ION_Object>());
                    }
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// The reservation is cleared before launching, so an action reserved during the launch is not
    /// overwritten afterwards. The clear fires OnChangeAction with null.
    /// </summary>
    protected virtual bool DoLaunchReservedAction()
    {
        bool bResult = false;
        CAction pAction = ReservedAction;
        ReservedAction = null;

        bResult = LaunchAction(pAction);

        return bResult;
    }

    /// <summary>
    /// Both agents must be finished or merely moving; an attack or skill in any other state blocks
    /// the launch.
    /// </summary>
    public bool CanLaunchReservedAction()
    {
        return (m_CombatAgent.IsAttack_Finish() || m_CombatAgent.IsAttack_Move()) &&
            (m_SkillAgent.IsSkill_Finish() || m_SkillAgent.IsSkill_Move());
    }

    public virtual void ActiveDynashotIcon(uint index)
    {

    }

    public virtual void DeactiveDynashotIcon(uint index)
    {

    }

    public virtual bool DoSkillMove(CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        return m_SkillAgent.DoSkillMove(idSkill, idxSkill, nLevel, CurTarget);
    }

    /// <summary>
    /// Stores nNumber together with the DESTROY type so it can be read back through SaveAniNumber.
    /// PVPManager passes arena state values here.
    /// </summary>
    public virtual void DoDestroy(int nNumber)
    {
        if (m_AniAgent)
            m_AniAgent.Ani_Destroy(nNumber);

        m_SaveAniType = AniType.DESTROY;
        m_nSaveAniNumber = nNumber;
    }
}
