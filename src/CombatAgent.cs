/*
 * Runs an actor's combat cycle as a state machine over GameRule.COMBAT_STATE. EnterRequestAttack
 * and EnterAttackStart set the target and state. Update turns the actor toward the target, and
 * UpdateAttack counts the swing down, calls the controller's OnAttackEnd, goes idle and starts a
 * cooldown coroutine that IsEnable_AttackTime reads. Movement callbacks switch between move and
 * idle, PauseCombatMode freezes the cycle, and ReleaseCombatMode clears all of it. Static helpers
 * give the range check and the IsForce rule over actor types.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;

public sealed class CombatAgent : ActorAgentBase
{
    bool m_isCombatMode;                              
    int m_SaveAttackType;                                     
    GameObject m_SaveTarget;                          
                                                                
    GameObject           m_CombatTarget;                  
    GameRule.COMBAT_STATE m_CombatState;                            
    /// <summary>
    /// Cooldown before the next attack, in real seconds; set from the actor's Speed.TAD when a
    /// swing ends.
    /// </summary>
    float m_NextAttackRemainTime;                     
    /// <summary>
    /// Seconds left in the current swing, counted down each frame by UpdateAttack.
    /// </summary>
    float m_RemainAttackTime;                         


    float m_fStartRemainAttackTime;
    float m_fStartNextAttackRemainTime;

    /// <summary>
    /// Last issued attack ID. It starts at 0 and is pre-incremented, so the first ID handed out is
    /// 1 and 0 can mean a refused request.
    /// </summary>
    int m_nAttackID;

	/// <summary>
	/// Range multiplier: the range check accepts targets up to 20% beyond the summed radii plus
	/// attack distance.
	/// </summary>
	public static float ms_AttackCheckRadiusRate = 1.2f;

    public GameObject CombatTarget	{ 
        get { return m_CombatTarget;} 
        set { m_CombatTarget = value;}
    }
    public int SaveAttackType { 
        get { return m_SaveAttackType;} 
        set { m_SaveAttackType = value;}
    }
    public GameObject SaveTarget {
		get { return m_SaveTarget;}
		set { m_SaveTarget = value;}
	}
                                 
    public GameRule.COMBAT_STATE CombatState { get { return m_CombatState; } }
    public float NextAttackRemainTime { 
        get { return m_NextAttackRemainTime;} 
        set { m_NextAttackRemainTime = value;}
    }
    public float RemainAttackTime{ get { return m_RemainAttackTime;} }

    public int   AttackID { get { return m_nAttackID; } }

   

    /// <summary>
    /// Extends the running swing only in combat mode and when not paused.
    /// </summary>
    public void AddAttackTime(float fTime)
    {
        if (IsCombatMode() && !IsCombatState(ION.Rule.GameRule.COMBAT_STATE.CS_COMBAT_PAUSE))
        {
            m_RemainAttackTime += fTime;
        }
    }

    /// <summary>
    /// Returns true for the same actor and, by default, for owner types not handled below, NPC
    /// owners included. An avatar owner with a DUR_READY dynashot gets true. Avatar against mob is
    /// true only for a published mob that has DUR_READY or is a keeper. Avatar against avatar is
    /// true if the target has DUR_READY; otherwise, in a player-kill area, it is false with no team
    /// limit or with different teams. Mob against avatar is true if the target has DUR_READY or
    /// shares a team in a limited player-kill area, else false.
    /// </summary>
    public static bool IsForce(GameActor owner, GameActor target)
    { 
        if(owner == target)
            return true;

        SOB_TYPE ownerType = SOB_TYPE.UNKNOWN;
        SOB_TYPE targetType = SOB_TYPE.UNKNOWN;
        ownerType = owner.SimulActor.Self.Type;
        targetType = target.SimulActor.Self.Type;



        if (SOB_TYPE.NPC == ownerType)
        {

        }
        else if (SOB_TYPE.AVATAR == ownerType)
        {
            CClientAvatar ownerAva = owner.SimulActor as CClientAvatar;
            if(ownerAva.DynashotInventory.IsExistDynashot(DURANTION_ABILITY_TYPE.DUR_READY))
                return true;

            if (SOB_TYPE.MOB == targetType)
            {
                CClientMob mob = target.SimulActor as CClientMob;
                CDebugRule.Assert(mob != null);
                if(mob.IsPublish)
                {
                    if (mob.DynashotInventory.IsExistDynashot(DURANTION_ABILITY_TYPE.DUR_READY))
                        return true;

                    if(mob.RaceType == RACE_TYPE.RACE_KEEPER)
                        return true;
                }
                
                return false;
            }
            else if (SOB_TYPE.AVATAR == targetType)
            {
                CClientAvatar targetAva = target.SimulActor as CClientAvatar;

                if (targetAva.DynashotInventory.IsExistDynashot(DURANTION_ABILITY_TYPE.DUR_READY))
                    return true;

                // 자기편이면 공격하지 않는다
                CClientSimulationComponent component = CClientSimulationComponent.Instance;

                if(component.IsExistArea())
                {
                    CClientArea area = component.Area;
                    if(area.IsPlayerKill)
                    {
                        if(area.PvpTeamLimitCount > 0)
                        {
                            if(ownerAva.TeamIndex != targetAva.TeamIndex)
                                return false;
                        }
                        else
                        {
                            return false;
                        }

                    }

                }
                
            }
        }


        else if (SOB_TYPE.MOB == ownerType)
        {
            if(SOB_TYPE.AVATAR == targetType)
            {


                CClientAvatar targetAva = target.SimulActor as CClientAvatar;

                if (targetAva.DynashotInventory.IsExistDynashot(DURANTION_ABILITY_TYPE.DUR_READY))
                    return true;

                // 자기편이면 공격하지 않는다
                CClientSimulationComponent component = CClientSimulationComponent.Instance;

                if (component.IsExistArea())
                {
                    CClientArea area = component.Area;
                    if (area.IsPlayerKill)
                    {
                        if (area.PvpTeamLimitCount > 0 && owner.SimulActor.TeamIndex == target.SimulActor.TeamIndex)
                            return true;

                    }

                }



                return false;
            }
        }
        return true;
    }

    void Update()
    {
        if(m_ActorController == null)
            return;

        // Facing is forced only while standing still during an attack or attack request and not
        // casting, so movement and magic keep their own orientation.
        if(m_ActorController.IsMove() == false)
        {
            if(m_CombatState == GameRule.COMBAT_STATE.CS_ATTACK || m_CombatState == GameRule.COMBAT_STATE.CS_REQUEST_ATTACK)
            {
                if (m_ActorController.IsMagicUsing() == false)
                {
                    if (m_CombatTarget != null)
                        m_ActorController.LookTarget = m_CombatTarget;
                }
            }
        }
        UpdateAttack();
    }

    int AddAttackID()
    {
        return ++m_nAttackID;
    }

    public bool IsCombatTarget(GameObject gameobject)
    {
        if (gameObject)
        {
            return m_CombatTarget == gameobject;
        }
        return false;
    }

    public void SetIdle()
    {
        m_CombatState = GameRule.COMBAT_STATE.CS_IDLE;
    }

    public bool IsCombatMode()
    {
        return m_isCombatMode;
    }

    public bool IsCombatState(GameRule.COMBAT_STATE state)
    {
        return m_CombatState == state;
    }

    /// <summary>
    /// Also forgets the saved attack type and target, which ReleaseCombatMode keeps.
    /// </summary>
    public void CancelCombat()
    {
        ReleaseCombatMode();


        m_SaveAttackType = 0;
        m_SaveTarget = null;
    }

    /// <summary>
    /// Returns the horizontal gap beyond reach, where zero or less means in range. Example:
    /// positions (0,0,0) and (3,5,4) give a distance of 5 once Y is dropped. Radii 0.5 and 0.5,
    /// combat distance 2 and rate 1.2 give a reach of 3.6, so the result is 1.4, out of range.
    /// </summary>
    public static float CombatDistanceCheck(Vector3 sourcePosition, float sourceRadius, Vector3 targetPosition, float targetRadius, float fCombatDistance, float fRadiusRate)
    {
        sourcePosition.y = 0.0f; targetPosition.y = 0.0f;    // 거리체크는 Y값을 무시하고 한다.
        float fDistance = Vector3.Distance(sourcePosition, targetPosition);
        float fDifferDistance = fDistance - (sourceRadius + fCombatDistance + targetRadius) * fRadiusRate;

        return fDifferDistance;
    }

    public bool IsAttackAbleRange(GameObject target)
    {
        float fTargetRadius = target.GetComponent<GameActor>().Radius;
        return CombatDistanceCheck(transform.position, m_ActorController.gameActor.Radius, target.transform.position, fTargetRadius, m_ActorController.gameActor.AttackDistance, ms_AttackCheckRadiusRate) <= 0.0f;
    }

    /// <summary>
    /// Returns 0 while a request is already pending; otherwise it records type and target, enters
    /// CS_REQUEST_ATTACK and returns a fresh ID.
    /// </summary>
    public int EnterRequestAttack(int nAttackType, GameObject target)
    {
        if (m_CombatState != GameRule.COMBAT_STATE.CS_REQUEST_ATTACK)
        {
            m_SaveAttackType = nAttackType;
            SaveTarget = target;
            CombatTarget = target;
            m_CombatState = GameRule.COMBAT_STATE.CS_REQUEST_ATTACK;
            return AddAttackID();
        }
        return 0;
    }

    /// <summary>
    /// Unlike a request, this always overwrites the state and starts the swing timer that
    /// UpdateAttack counts down.
    /// </summary>
    public void EnterAttackStart(int nAttackType, GameObject target, float AttackTime)
    {
        m_SaveAttackType = nAttackType;
        SaveTarget = target;
        CombatTarget = target;
        m_CombatState = GameRule.COMBAT_STATE.CS_ATTACK;

        m_RemainAttackTime = AttackTime;
    }

    void UpdateAttack()
    {
        if(m_CombatState == GameRule.COMBAT_STATE.CS_ATTACK)
        {
            if(m_RemainAttackTime > 0)
            {
                m_RemainAttackTime -= Time.deltaTime;
                if(m_RemainAttackTime <= 0)
                {
                    // Clamping to 0 lets IsAttack_Finish report true once the swing has elapsed.
                    m_RemainAttackTime = 0;
                    m_ActorController.OnAttackEnd();
                    // OnAttackEnd may change the state itself, so idle and the cooldown follow
                    // only when the state is still CS_ATTACK.
                    if (m_CombatState == GameRule.COMBAT_STATE.CS_ATTACK)
                    {
                        m_CombatState = GameRule.COMBAT_STATE.CS_IDLE;
                        StartCoroutine(UpdateNextAttackTime());
                    }
                }
            }
        }
    }

    // 다음 코루틴
    IEnumerator UpdateNextAttackTime()
    {
        // Uses Time.realtimeSinceStartup, so the cooldown runs in real time whatever
        // Time.timeScale is; each frame subtracts the time since the previous frame.
        m_NextAttackRemainTime = m_ActorController.gameActor.SimulActor.Speed.TAD;
        m_fStartNextAttackRemainTime = Time.realtimeSinceStartup;
        while (m_NextAttackRemainTime > 0)
        {
            float fDeltaTime = Time.realtimeSinceStartup - m_fStartNextAttackRemainTime;
            m_NextAttackRemainTime -= fDeltaTime;
            m_fStartNextAttackRemainTime = Time.realtimeSinceStartup;
            yield return null;
        }
    }

    public bool IsAttack_Finish()
    {
        // The swing counts as finished when the state is idle or initial and no swing time
        // remains.
        return (m_CombatState == GameRule.COMBAT_STATE.CS_IDLE || m_CombatState == GameRule.COMBAT_STATE.CS_INIT) && m_RemainAttackTime <= 0;
    }

    public bool IsAttack_Move()
    {
        return m_CombatState == GameRule.COMBAT_STATE.CS_MOVE;
    }

    public bool IsEnable_AttackTime()
    {
        return m_NextAttackRemainTime <= 0;
    }

    bool ChangeCombatTarget(GameObject targetObject)
    {
        // The controller gets the new and old targets before the field is overwritten, so it still
        // sees the old one.
        if(targetObject != m_CombatTarget)
        {
            if(m_ActorController != null)
            {
                m_ActorController.On_ChangeCombatTarget(targetObject, m_CombatTarget);
            }
            m_CombatTarget = targetObject;
            return true;
        }
        return false;
    }

    public bool EnterCombatMode()
    {
        // Re-entering an active combat mode keeps the current state, so an ongoing attack is not
        // reset to idle.
        if(m_isCombatMode == false)
        {
            m_isCombatMode              = true;
            m_CombatState           = GameRule.COMBAT_STATE.CS_IDLE;
        }
        return true;
    }

    public bool EnterCombatMode(GameObject targetObject)
    {
        // A dead target is refused. A null target is allowed and clears the current target before
        // combat mode is entered.
        if (targetObject != null  && targetObject.GetComponent<GameActor>().isDie)
            return false;

        ChangeCombatTarget(targetObject);
        return EnterCombatMode();
    }

    public void DoCombatMove()
    {
        if(m_CombatTarget)
        {
            GameActor actor = gameObject.GetComponent<GameActor>();

            // The state becomes CS_MOVE only if the controller accepts the move toward the target,
            // which is given the actor's attack distance.
            if (m_ActorController.DoMoveTarget(transform.position, m_CombatTarget, m_CombatTarget.transform.position, MOVE_TYPE.MT_COMBAT, actor.AttackDistance))
            {
                m_CombatState = GameRule.COMBAT_STATE.CS_MOVE;
            }
    
        }
    }

    public void PauseCombatMode(bool bPause)
    {
        if (bPause)
        {
            if (m_CombatState != GameRule.COMBAT_STATE.CS_COMBAT_PAUSE)
            {
                m_CombatState = GameRule.COMBAT_STATE.CS_COMBAT_PAUSE;
                // With the swing time zeroed, an attack interrupted by a pause never reaches
                // OnAttackEnd or starts the cooldown after resuming.
                m_RemainAttackTime = 0;
            }
        }
        else
        {
            // Resuming goes to idle, so the attack cycle can restart, only when a target is still
            // set.
            if(CombatTarget != null)
                m_CombatState = GameRule.COMBAT_STATE.CS_IDLE;   //다시 공격ㅎ ㅏㄹ 수 ㅣㅆ ㅓ야한다
            else
                m_CombatState = GameRule.COMBAT_STATE.CS_UNKNOWN;
        }
    }

    //전투 중지
    public void ReleaseCombatMode()
    {
        // Clears the mode, both timers and the target; the controller is told about the target
        // change.
        m_isCombatMode = false;
        m_RemainAttackTime = 0;
        m_NextAttackRemainTime = 0;
        ChangeCombatTarget(null);
        m_CombatState = GameRule.COMBAT_STATE.CS_UNKNOWN;

        StopCoroutine("UpdateNextAttackTime");
    }

    /// <summary>
    /// Performs the same steps as ReleaseCombatMode.
    /// </summary>
    public void ResetCombatMode()
    {
        m_isCombatMode = false;
        m_RemainAttackTime = 0;
        m_NextAttackRemainTime = 0;
        ChangeCombatTarget(null);
        m_CombatState = GameRule.COMBAT_STATE.CS_UNKNOWN;

        StopCoroutine("UpdateNextAttackTime");
    }


    public void OnMoveStart(GameObject target)
    {
        // A move with no target ends combat through the controller, and a move toward the current
        // target enters CS_MOVE. A move to any other target leaves the state unchanged.
        if(target == null)
        {
            m_ActorController.DoReleaseCombatMode();
        }
        else if (target == m_CombatTarget)
        {
            m_CombatState = GameRule.COMBAT_STATE.CS_MOVE;
        }
    }

    public void OnMoveStop()
    {
        // Stopping returns to idle, ready for the next attack request, but only in combat mode.
        if (m_isCombatMode)
        {
            m_CombatState = GameRule.COMBAT_STATE.CS_IDLE;
        }
    }

    public void OnDie()
    {
        ReleaseCombatMode();
    }

    public bool IsEnable_AniDamage()
    {
        // Damage animations are allowed only outside any attack, move or pause state.
        return IsCombatState(GameRule.COMBAT_STATE.CS_UNKNOWN) || IsCombatState(GameRule.COMBAT_STATE.CS_IDLE);
    }
}
