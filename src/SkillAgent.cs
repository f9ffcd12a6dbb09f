/*
 * Runs one actor's skill use on the client. CanUseSkill loads the skill's data and condition rows
 * from two static tables, picks the target actor and runs a fixed chain of checks. Each failure is
 * returned and also kept in LastResult. The Start, Invoke and Complete methods and their Request
 * forms set the current skill, target and level, then move the state machine on. Update counts
 * down the time left in the current state and, when it runs out, hands the next step to the actor
 * controller. SetSkillInfo must run before anything reads the cached skill data or condition,
 * including the CurSkillTarget setter.
 */
using UnityEngine;
using System.Collections;
using ION.Share;
using ION.Rule;

/// <summary>
/// The table references are static and shared by every agent. The instance fields describe only the
/// one skill this actor is using now.
/// </summary>
public sealed class SkillAgent : ActorAgentBase
{
	public SkillAgent ()
	{
		// There is one timer slot per SKILL_STATE name, and the timers are indexed by (int)state.
		// Every state value must therefore be below the number of names in the enum.
		m_aStateTime = new float[System.Enum.GetNames(typeof(ION.Rule.SKILL_STATE)).Length];
	}

	#region Property
	
	/// <summary>
	/// PacketExcute fills this from the server while the agent waits for a start reply.
	/// ClearSkillInfo resets it to zero.
	/// </summary>
	public float QueryMaxRange
	{
		get { return m_fQueryMaxRange; }
		set { m_fQueryMaxRange = value; }
	}
	
	public float QueryMinRange
	{
		get { return m_fQueryMinRange; }
		set { m_fQueryMinRange = value; }
	}
	
	public ION.Simulation.CSimulationIdentity CurSkillIIDentity
	{
		get { return m_CurSkillIIDentity; }
		set { m_CurSkillIIDentity = value; }
	}
	
	/// <summary>
	/// This is the maximum target distance from the cached condition row. It is 0 when no row is
	/// loaded, so CanTargetDistance then fails for any gap between the two shapes that is larger
	/// than zero.
	/// </summary>
	public float SkillDistance
	{
		get 
		{ 
			if (m_rSkillCondition != null)
				return m_rSkillCondition.TargetCondition.Distance.MAX; 
			else
				return 0.0f;
		}
	}
	
	public uint CurSkillIndex
	{
		get { return m_CurSkillIndex; }
		set { m_CurSkillIndex = value; }
	}
	
	public ION.Rule.SKILL_STATE skillState
	{
		get { return m_SkillState; }
		set { m_SkillState = value;	}
	}
	
	public int CurSkillLevel  
	{ 
		get { return m_CurSkillLevel; }
		set { m_CurSkillLevel = value; }
	}

	/// <summary>
	/// How the target is chosen depends on AutoSelfSelect. Mode 0 keeps the given value, and mode 1
	/// always uses the owner. Mode 2 keeps the given target only if the type and tendency checks
	/// pass, and otherwise falls back to the owner. Any other mode leaves the old target in place,
	/// and with no skill data loaded the target is cleared.
	/// </summary>
	public GameObject CurSkillTarget 
	{
		get 
		{ 
			return m_SkillTarget; 
		}
		set 
		{
			if (m_rSkillData != null)
			{
				switch (m_rSkillData.AutoSelfSelect)
				{
				case 0:
					{
						m_SkillTarget = value;
					}
					break;
				case 1:
					{
						m_SkillTarget = this.gameObject;
					}
					break;
				case 2:
					{
						bool bSucess = true;
						if ( value != null)
						{
							GameActor targetActor = value.GetComponent< GameActor >();
                            ION.Rule.CDebugRule.Assert(targetActor != null);
							
							// The break here leaves the switch, so the assignment of value below
							// is skipped. The check also overwrites LastResult as a side effect.
							if (false == CheckSucess(CanTargetType(targetActor)))
							{
								m_SkillTarget = this.gameObject;
								break;
							}
							
							GameActor ownerActor = this.gameObject.GetComponent< GameActor >();
							ION.Rule.CDebugRule.Assert(ownerActor != null);
							
							if (false == CheckSucess(CanUseTargetTendency(ownerActor, targetActor)))
							{
								m_SkillTarget = this.gameObject;
								break;
							}
						}

						// In mode 2 a null value is stored as it is; it does not fall back to the
						// owner.
						m_SkillTarget = value;
					}
					break;
				}
			}
			else
			{
				m_SkillTarget = null;
			}
		}
	}
	
	/// <summary>
	/// This holds the result of the most recent CheckSucess call, whether it came from CanUseSkill
	/// or from the CurSkillTarget setter.
	/// </summary>
	public ION.Rule.SKILL_RESULT LastResult
	{
		get { return m_LastResult; }
	}
	
	private ION.Share.CClientShareComponent ShareComponent 
	{
		get { return ION.Share.CClientShareComponent.Instance; }
	}

	#endregion
	
	// Use this for initialization
	protected override void Start ()
	{
		// The static flag lets only the first agent that starts launch the table loader. Every
		// later agent relies on the same static tables.
		base.Start ();

		if (ms_bTableRequest == false)
		{
			StartCoroutine(Coroutine_TableLoad());
			ms_bTableRequest = true;
		}
	}

	/// <summary>
	/// These stay null until Coroutine_TableLoad finds them. Until then, SetSkillInfo fails and
	/// CanUseSkill returns SRESULT_UNKNOWN.
	/// </summary>
	private static ION.Share.CSkillDataTable			ms_SkillDataTable				= null;
	private static ION.Share.CSkillActiveConditionTable	ms_SkillActiveCondition			= null;
	private static bool									ms_bTableRequest				= false ;

	private ION.Simulation.CSimulationIdentity				m_CurSkillIIDentity;
	private uint				                            m_CurSkillIndex;						// 현재 사용하는 스킬 인덱스
	private int 			     		      	            m_CurSkillLevel;						// 현재 사용하는 스킬 레벨
	private GameObject		    	                        m_SkillTarget;						    // 스킬 타겟
	
	private ION.Rule.SKILL_STATE  			                m_SkillState;							// 현재 스킬 상태
	private ION.Share.CSkillData							m_rSkillData;							// 스킬 데이터 포인터
	private ION.Share.CConditionDataUnit					m_rSkillCondition;						// 스킬 조건 정보

	private ION.Rule.SKILL_RESULT							m_LastResult;							// 마지막 스킬 사용 Query결과
	/// <summary>
	/// Counts down in Conroutine_UpdateInvoke. A value still above zero when SS_INVOKE expires
	/// forces an immediate hit.
	/// </summary>
	private float											m_fInvokeDelayTime;						// 발동 딜레이
	
	/// <summary>
	/// Cache key for SetSkillInfo. A value of 0 means no index is cached, so lookups run again on
	/// the next call with a different index.
	/// </summary>
	private uint											m_idxSkillInfo_SetID;					// 최근 셋팅한 스킬 인덱스 ID
	
	
	private float											m_fQueryMinRange;
	private float											m_fQueryMaxRange;
	private float[]											m_aStateTime					= null ;// 각 스킬상태별 유지시간
	/// <summary>
	/// Hits still to apply for the current invoke. It is seeded from the skill data's AttackCount.
	/// </summary>
	private int												m_nAttackCount;

	/// <summary>
	/// Polls once per frame until the skill data table exists, then does the same for the active
	/// condition table. The two are loaded strictly in that order.
	/// </summary>
	private System.Collections.IEnumerator Coroutine_TableLoad()
	{
		while (ms_SkillDataTable == null)
		{
			if (ShareComponent != null && ShareComponent.IsExistTable( ION.Rule.TABLE_TYPE.SKILL_DATA ) )
			{
				ShareComponent.LookupTable(ION.Rule.TABLE_TYPE.SKILL_DATA, ref ms_SkillDataTable);
			}
			yield return null;
		}
		
		while (ms_SkillActiveCondition == null)
		{
			if (ShareComponent != null && ShareComponent.IsExistTable(ION.Rule.TABLE_TYPE.SKILL_ACTIVE_CONDITION))
			{
				ShareComponent.LookupTable(ION.Rule.TABLE_TYPE.SKILL_ACTIVE_CONDITION, ref ms_SkillActiveCondition);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Only states that come at or after SS_START in the enum are timed here. In those states the
	/// actor turns toward its target if it is standing still and is not targeting itself.
	/// </summary>
	private void Update()
	{
		if (m_SkillState >= ION.Rule.SKILL_STATE.SS_START )
		{
			if (CurSkillTarget != null && false == m_ActorController.IsMove() && CurSkillTarget != gameObject)
			{
				m_ActorController.LookTarget = CurSkillTarget;
			}

			// The timer is not refilled after it expires, so the action for that state runs again
			// on each frame until some other call changes the state.
			m_aStateTime[(int)m_SkillState] -= Time.deltaTime;
			
			if (m_aStateTime[(int)m_SkillState] <= 0)
			{
				switch (m_SkillState )
				{
				default:
					break;
				// Casting time is over, so the controller is asked to request the invoke.
				case ION.Rule.SKILL_STATE.SS_START:
					{
						m_ActorController.DoSkillInvokeRequest(transform.position, this.CurSkillIIDentity, CurSkillIndex, CurSkillLevel, CurSkillTarget);
					}
					break;
				case ION.Rule.SKILL_STATE.SS_STARTLOOP:
					{
					}
					break;
				// If the hit delay has not yet elapsed, the hit coroutine is stopped and one hit
				// is applied now before completion is requested. Only that single hit is applied,
				// even if more attacks remained.
				case ION.Rule.SKILL_STATE.SS_INVOKE:
					{
						if ( m_fInvokeDelayTime > 0 )
						{
							this.StopCoroutine("Conroutine_UpdateInvoke") ;
							NormalSkillInvoke();
						}
						m_ActorController.DoSkillComplete(transform.position, this.CurSkillIIDentity, CurSkillIndex, CurSkillLevel, CurSkillTarget);
					}
					break;
				case ION.Rule.SKILL_STATE.SS_INVOKE_LOOP:
					break;
				// When the end time runs out the actor goes back to idle. SS_UNKNOWN takes it out
				// of the timed states.
				case ION.Rule.SKILL_STATE.SS_COMPLETE:
					{
						m_ActorController.DoIdle(transform.position, this.transform.eulerAngles.y);
						skillState = ION.Rule.SKILL_STATE.SS_UNKNOWN;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Applies each remaining attack after waiting out the invoke delay. The delay is set only once
	/// in InvokeSkill, so later hits land on consecutive frames. For example, with AttackCount 3
	/// and DelayTime 0.5, there is one hit after about 0.5 s and then one hit on each of the next
	/// two frames. The name string used in StartCoroutine and StopCoroutine must match this method
	/// name exactly.
	/// </summary>
	IEnumerator Conroutine_UpdateInvoke()
	{
		while (m_nAttackCount > 0 )
		{
			while (m_fInvokeDelayTime > 0)
			{
				m_fInvokeDelayTime -= Time.deltaTime;
				yield return null;
			}
			
			NormalSkillInvoke();
			--m_nAttackCount;

			yield return null;
		}
	}

	/// <summary>
	/// Bullet-shaped skills are skipped here and left to the BulletScript that InvokeSkill spawns.
	/// The cached skill data must be loaded whenever an identity is set.
	/// </summary>
	void NormalSkillInvoke()
	{
		if ( CurSkillIIDentity != null && m_rSkillData.ShapeType != ION.Rule.SKILL_SHAPE_TYPE.SHAPE_INVOKE_BULLET )
		{
			m_ActorController.OnSkillInvokeTime(CurSkillIIDentity, CurSkillIndex, CurSkillLevel, CurSkillTarget);
		}
	}

	//==== 외부 조작 function ============
	public bool DoSkillMove( ION.Simulation.CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// This issues a skill move toward the target. Without a target or an accepted move order,
		// no skill state is changed.
		if (CurTarget == null)
		{
			return false;
		}

		// SkillDistance is read before SetSkillInfo below, so the move range comes from whichever
		// condition row was already cached, such as one loaded by CanUseSkill.
		if( m_ActorController.DoMoveTarget(transform.position, CurTarget, CurTarget.transform.position, ION.Rule.MOVE_TYPE.MT_SKILL, SkillDistance) == false )
		{
			return false;
		}
		// SetSkillInfo must come before CurSkillTarget, because the target setter reads the skill
		// data.
		SetSkillInfo(idxSkill);
		CurSkillIIDentity = idSkill;
		CurSkillTarget = CurTarget;
		CurSkillLevel = nLevel;
		CurSkillIndex = idxSkill;
		m_SkillState = ION.Rule.SKILL_STATE.SS_MOVE;

		//스킬 예약 처리
		ActorController_Hero heroController = this.GetComponent<ActorController_Hero>();
		
		// Only actors that carry ActorController_Hero are told about the reservation.
		if (heroController != null)
		{
			heroController.OnSkillReserved(idSkill);
		}

		return true;
	}

	/// <summary>
	/// SS_UNKNOWN is the idle state; every finished or cancelled skill returns to it.
	/// </summary>
	public bool IsSkill_Finish()	//스킬을 중지하기 위해 사용하는 API
	{			
		return m_SkillState == ION.Rule.SKILL_STATE.SS_UNKNOWN;
	}

	public bool IsSkill_Move()
	{
		return m_SkillState == ION.Rule.SKILL_STATE.SS_MOVE;
	}

	// AgentController가 아닌 다른 곳에서 예약예약된 이동이 종료된 때를 통보하기 위해 예약된 내용이 다 처리되는 시점에 MoveMessage로 부터 호출하게 된다.
	public void OnMoveStart(GameObject target)
	{
		// A move that has a target leaves everything as it is; only a null target cancels through
		// the controller.
		if (target == null)		// NPC의 경우 반드시 유효한 타겟이 있어야만 한다.
		{
			if (m_ActorController != null)
			{
				m_ActorController.DoSkillCancel();
			}

			return;
		}
	}
	// 이동이 중지됨을 알려준다.
	public void OnMoveStop()
	{
		// Only the state is reset. The current skill, target and level stay set until
		// ClearSkillInfo runs.
		skillState = ION.Rule.SKILL_STATE.SS_UNKNOWN;
	}

	// 이동 시작 후 상태 변경이 되었을 시 호출된다.
	public void StartSkillRequest( ION.Simulation.CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// Loads the skill and records it while the agent waits for the server to confirm the
		// start.
		SetSkillInfo(idxSkill);
		CurSkillIIDentity = idSkill;
		CurSkillLevel = nLevel;
		CurSkillTarget = CurTarget;
		CurSkillIndex = idxSkill;
		
		m_aStateTime[(int)ION.Rule.SKILL_STATE.SS_START_REQUEST] = 0.0f;		// 서버의 응답이 오면 조정이 된다.
		skillState = ION.Rule.SKILL_STATE.SS_START_REQUEST;

	}

	// 서버로 부터 전달받은 값을 바탕으로 스킬이 시전되었을 시 호출된다.
	public void StartSkill( ION.Simulation.CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// Called on a confirmed start. It sets the cast timer that Update counts down before it
		// asks for the invoke.
		SetSkillInfo(idxSkill);
		CurSkillIIDentity = idSkill;
		CurSkillTarget = CurTarget;
		CurSkillLevel = nLevel;
		CurSkillIndex = idxSkill;
		
		// The cast time is scaled by the actor's Speed.TCC. For example, a CastingTime of 2.0 with
		// TCC 0.8 gives 1.6 seconds in SS_START.
		m_aStateTime[(int)ION.Rule.SKILL_STATE.SS_START] = this.m_rSkillData.CastingTime * this.m_ActorController.gameActor.SimulActor.Speed.TCC;
		
		if (m_rSkillData.SkillProperty == ION.Rule.SKILL_PROPERTY.SKP_COMBAT)
		{
			m_ActorController.DoCombatMode(CurTarget);	// 자동 전투 모드 시작
		}

		skillState = ION.Rule.SKILL_STATE.SS_START;

		// Non-player actors start their cooldown locally as soon as casting begins.
		if (m_ActorController.gameActor.actorType == GameActor.ActorType.Type_NonPlayer)
		{
			SetCoolTime(idxSkill);
		}
	}

	/// <summary>
	/// 현재 스킬의 스테이트에 따른 시간을 반환한다
	/// </summary>
	public float GetStateTime(ION.Rule.SKILL_STATE eState)
	{
		// Once the state has expired this can be negative, because Update keeps subtracting the
		// frame time while the state lasts.
		return m_aStateTime[(int)eState];
	}

	// 서버에 발동 통지 요청 시작되면 호출됨.
	public void InvokeSkillRequest( ION.Simulation.CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// Only records the skill and sets the request state; no timer is set for it.
		SetSkillInfo(idxSkill);
		CurSkillIIDentity = idSkill;
		CurSkillTarget = CurTarget;
		CurSkillLevel = nLevel;
		CurSkillIndex = idxSkill;

		skillState = ION.Rule.SKILL_STATE.SS_INVOKE_REQUEST;
	}

	// 서버로 부터 전달받은 값을 바탕으로 스킬이 발동했을 시 호출된다.
	public void InvokeSkill( ION.Simulation.CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget, float fInvokeTime)
	{
		// Called when the server reports an invoke. It sets the invoke duration, the hit delay and
		// the attack count, then starts the hit coroutine by name so that Update and CancelSkill
		// can stop it.
		SetSkillInfo(idxSkill);
		CurSkillIIDentity = idSkill;
		CurSkillTarget = CurTarget;
		CurSkillLevel = nLevel;
		CurSkillIndex = idxSkill;
		
		m_fInvokeDelayTime = m_rSkillData.DelayTime;
		m_aStateTime[(int)ION.Rule.SKILL_STATE.SS_INVOKE] = fInvokeTime;
		skillState = ION.Rule.SKILL_STATE.SS_INVOKE;

		m_nAttackCount = m_rSkillData.AttackCount;
		StartCoroutine("Conroutine_UpdateInvoke");


		// For bullet skills, the bullet's start node on the caster comes from the bullet table,
		// and its end node comes from the target actor. The bullet is spawned only if both nodes
		// are found, and it carries the skill identity, index and level.
		if (m_rSkillData.ShapeType == ION.Rule.SKILL_SHAPE_TYPE.SHAPE_INVOKE_BULLET)
		{
			if (CurSkillTarget != null)
			{
				NodeFxUnit nodeBulletFxUnit = ION.Share.BulletDataTable.This.FindBulletDataPath(m_rSkillData.BulletIndex);

				Transform startPoint = this.GetComponent<GameActor>().FindNode(nodeBulletFxUnit.NodeName);
				Transform endPoint = this.CurSkillTarget.GetComponent<GameActor>().FindNode(BulletScript.ms_BulletTargetNode);

				if ( startPoint != null && endPoint != null )
				{
					UnityEngine.Object bulletAsset = GameMain.AssetManager.LoadAsset(nodeBulletFxUnit.FxName, typeof(GameObject));
					GameObject bulletObject = Instantiate(bulletAsset) as GameObject;
					BulletScript bullet = bulletObject.GetComponent<BulletScript>();
					bullet.SkillIdentity = this.CurSkillIIDentity;
					bullet.SkillIndex = this.CurSkillIndex;
					bullet.SkillLevel = this.CurSkillLevel;
					bullet.transform.position = startPoint.position;
					bullet.transform.rotation = startPoint.rotation;
					bullet.ShootBullet( this.gameObject, this.CurSkillTarget, BulletScript.BULLET_TYPE.BULLET_TYPE_TARGET_MOVE, endPoint, endPoint.position, 5.0f);
				}
			}
		}
	}

	// 스킬이 취소되었을 경우 호출된다.
	public void CancelSkill()
	{
		// Skill info is cleared only when a skill is active. The hero reservation release and the
		// coroutine stop always happen.
		if (IsSkill_Finish() == false)
		{
			ClearSkillInfo();
			skillState = ION.Rule.SKILL_STATE.SS_UNKNOWN;
		}

		ActorController_Hero heroController = this.GetComponent< ActorController_Hero >();
		
		if (heroController != null)
		{
			heroController.OnReservedSkillRelease();
		}

		StopCoroutine("Conroutine_UpdateInvoke");
	}
	//스킬 시전 중 사망 처리
	public void OnDie()
	{
		// Death goes through the same path as a cancel.
		CancelSkill();
	}


	/// <summary>
	/// Only marks the state; no timer or skill data changes here.
	/// </summary>
	public void CompleteSkillRequest()
	{
		skillState = ION.Rule.SKILL_STATE.SS_COMPLETE_REQUEST;
	}

	// 서버로 부터 전달받은 값을 바탕으로 스킬이 완성되었을 시 호출된다.
	public void CompleteSkill(float fEndTime)
	{
		// Clears the per-use skill info, then times SS_COMPLETE with the server's end time. When
		// that runs out, Update returns the actor to idle.
		ClearSkillInfo();
		
		m_aStateTime[(int)ION.Rule.SKILL_STATE.SS_COMPLETE] = fEndTime;
		skillState = ION.Rule.SKILL_STATE.SS_COMPLETE;
	}
	
	// Data를 얻는다
	private bool SetSkillInfo( uint idxSkill )
	{
		// Lookups happen only when the index differs from the cached one. The index is cached only
		// when the data row was found and the condition table is loaded. For example, a first call
		// with index 0 skips the lookups because the cache is also 0, and it returns false.
		if (m_idxSkillInfo_SetID != idxSkill)
		{
			m_rSkillCondition = null;
			m_rSkillData = null;
			m_idxSkillInfo_SetID = 0;
			
			if (ms_SkillActiveCondition != null)
				ms_SkillActiveCondition.LookupData(idxSkill, ref m_rSkillCondition);
			if (ms_SkillDataTable != null)
				ms_SkillDataTable.LookupData( idxSkill, ref m_rSkillData); 
		}
		
		if (ms_SkillActiveCondition != null && m_rSkillData != null)
		{
			m_idxSkillInfo_SetID = idxSkill;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns true for modes 1 and 2. It returns false for mode 0, for any other mode, or when the
	/// row is missing. The skill data table must already be loaded.
	/// </summary>
	public static bool IsAutoSelectSkill(uint idxSkill)
	{
		CSkillData rSkillData = null;
		if ( ms_SkillDataTable.LookupData(idxSkill, ref rSkillData))
		{
			switch (rSkillData.AutoSelfSelect)
			{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				return true;
			}
		}
		
		return false;
	}

    /// <summary>
    /// Resets the per-use fields but leaves the cached rows, the state and the timers. The backing
    /// field is written directly, so the AutoSelfSelect rules in the setter do not apply.
    /// </summary>
    public void ClearSkillInfo()
    {
        m_SkillTarget = null;
        CurSkillLevel = 0;
        CurSkillIndex = 0;
        CurSkillIIDentity = null;
        m_fQueryMaxRange = 0.0f;
        m_fQueryMinRange = 0.0f;
    }
    
    // 스킬 사용 가능한지를 검사한다
    //====================================

	public static bool IsSucess( ION.Rule.SKILL_RESULT eResult )
	{
		// Only SRESULT_SUCESS counts as success; every other result is a failure.
		return eResult == ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}

	/// <summary>
	/// Records the result so that callers can return LastResult directly after a failed check.
	/// </summary>
	private bool CheckSucess( ION.Rule.SKILL_RESULT eResult )
	{
		m_LastResult = eResult;
		return IsSucess( m_LastResult );
	}

	/// <summary>
	/// Resolves the target actor with the same AutoSelfSelect modes as the target setter, then runs
	/// the checks in a fixed order and returns the first failure. The order is cooldown, weapon,
	/// busy state, user state, user type, user ability, target state, target type, distance, target
	/// ability, MP cost and tendency.
	/// </summary>
	public ION.Rule.SKILL_RESULT CanUseSkill(uint skillIndex, int nLevel, GameObject skillTarget, bool bDisntanceIgnore)
	{
		// 조건 정보 셋팅 시도
		if (SetSkillInfo(skillIndex) == false)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_UNKNOWN;
		}

        GameActor ownerActor = gameObject.GetComponent< GameActor >();
		GameActor targetActor = null;

		switch (m_rSkillData.AutoSelfSelect)
		{
		case 0:
			if (skillTarget != null)
			{
				targetActor = skillTarget.GetComponent< GameActor >();
			}
			break;
		case 1:
			targetActor = ownerActor;
			break;
		// The fallback checks in mode 2 write LastResult, but every later check overwrites it
		// again.
		case 2:
			if (skillTarget == null)
			{
				targetActor = ownerActor;
			}
			else
			{
				targetActor = skillTarget.GetComponent<GameActor>();

				if (false == CheckSucess(CanTargetType(targetActor)))
				{
					targetActor = ownerActor;
					break;
				}
				
				if (false == CheckSucess(CanUseTargetTendency(ownerActor, targetActor)))
				{
					targetActor = ownerActor;
					break;
				}
			}
			break;
		}

		if (false == CheckSucess(CanUseSkill_CoolTime(ownerActor, skillIndex)))
		{
			return LastResult;
		}
		
		if (false == CheckSucess(CanUser_Weapon(ownerActor)))
		{
			return LastResult;
		}

		if (false == CheckSucess(CanUseSkill_State()))
		{
			return LastResult;
		}
		
		if (false == CheckSucess(CanUserState(ownerActor)))
		{
			return LastResult;
		}
		
		if (false == CheckSucess(CanUserType(ownerActor)))
		{
			return LastResult;
		}

		if (false == CheckSucess(CanUserDynashot(ownerActor)))
		{
			return LastResult;
		}

		// A null target fails here with SRESULT_TARGET_WRONG. The later checks that read
		// targetActor are therefore reached only with a non-null actor.
		if (false == CheckSucess(CanTargetState(targetActor)))
		{
			return LastResult;
		}
		
		if (false == CheckSucess(CanTargetType(targetActor)))
		{
			return LastResult;
		}
		
		// Passing true for bDisntanceIgnore skips only the range check.
		if (false == bDisntanceIgnore && false == CheckSucess(CanTargetDistance(ownerActor, targetActor)))
		{
			return LastResult;
		}

		if (false == CheckSucess(CanTargetDynashot(targetActor)))
		{
			return LastResult;
		}
		
		if (false == CheckSucess(CanUseSkill_Cost(ownerActor, nLevel)))
		{
			return LastResult;
		}

		if (false == CheckSucess(CanUseTargetTendency(ownerActor, targetActor)))
		{
			return LastResult;
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}

	public ION.Simulation.CClientCooltime FindCoolTime(uint index)
	{
		// Returns the first cooldown the iterator yields for this index, or null if it yields
		// none.
		ION.Simulation.CCooltimeIterator it = gameObject.GetComponent<GameActor>().SimulActor.CooltimeInventory.Iterator(index);
		foreach (ION.Simulation.CClientCooltime cooltime in it.CooltimeList)
		{
			return cooltime;
		}
		return null;
	}

	/// <summary>
	/// Finds the skill row, then its cooldown row. It then finds or creates the cooldown object,
	/// whose identity is built from COOLTIME and the skill index, and sets it to expire one period
	/// from now on the local clock. Any failed lookup logs an error and changes nothing.
	/// </summary>
	public void SetCoolTime(uint idxSkill)
	{
		CSkillData skillData = null;
		if (ms_SkillDataTable.LookupData(idxSkill, ref skillData) == false)
		{
			ION.Rule.CDebugRule.Error("SetCoolTime() SkillData error Skill Index : " + idxSkill);
			return;
		}
		
		CCooltimeDataTable coolTimeDataTable = null;
		
		if (ShareComponent.LookupTable( ION.Rule.TABLE_TYPE.COOLTIME_DATA, ref coolTimeDataTable) == false)
		{
			ION.Rule.CDebugRule.Error("SetCoolTime() COOLTIME_DATA LookUp Error ");
			return;
		}
		
		CCooltimeData coolTimeData = null;
		
		if (coolTimeDataTable.LookupData( skillData.CooltimeIndex, ref coolTimeData) == false)
		{
			ION.Rule.CDebugRule.Error("SetCoolTime() CoolTimeData error CoolTime Index : " + skillData.CooltimeIndex );
			return;
		}
		
		ION.Simulation.CSimulationIdentity id = new ION.Simulation.CSimulationIdentity(ION.Rule.SOB_TYPE.COOLTIME, idxSkill);
		ION.Simulation.CClientCooltime coolTimeSimul = null;
		ION.Simulation.CClientCooltimeInventory coolTimeInven = gameObject.GetComponent< GameActor >().SimulActor.CooltimeInventory;

		if (coolTimeInven.IsExistContent( id ))
		{
			coolTimeInven.LookupContent(id, ref coolTimeSimul);
		}
		else
		{

			coolTimeSimul = ION.Simulation.CClientSimulationComponent.Instance.ObjectFactory.CreateObject( id ) as ION.Simulation.CClientCooltime;
			gameObject.GetComponent< GameActor >().SimulActor.CooltimeInventory.AddContent( coolTimeSimul ) ;
		}

		coolTimeSimul.CooltimeIndex = skillData.CooltimeIndex;
		coolTimeSimul.TargetTime = System.DateTime.Now.Add( coolTimeData.PeriodSpan );
	}

	
	/// <summary>
	/// SRT_ENEMY rejects targets for which IsForce is true, and SRT_FORCE rejects targets for which
	/// it is false. Any other relation type passes.
	/// </summary>
	private ION.Rule.SKILL_RESULT CanUseTargetTendency(GameActor owner, GameActor target)
	{
		if (m_rSkillCondition.TargetCondition.SkillRelationType == ION.Rule.SKILL_RELATION_TYPE.SRT_ENEMY)
		{
			if (CombatAgent.IsForce(owner, target))
			{
				return ION.Rule.SKILL_RESULT.SRESULT_NOT_USE_TO_FORCE;
			}
		}
		else if (m_rSkillCondition.TargetCondition.SkillRelationType == ION.Rule.SKILL_RELATION_TYPE.SRT_FORCE)
		{
			if (false == CombatAgent.IsForce(owner, target))
			{
				return ION.Rule.SKILL_RESULT.SRESULT_NOT_USE_TO_ENEMY;
			}
		}
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	/// <summary>
	/// Only the first cooldown entry is examined. It blocks the skill until IsPassTime is true, and
	/// having no entry passes.
	/// </summary>
	private ION.Rule.SKILL_RESULT CanUseSkill_CoolTime(GameActor actor, uint index)
	{
		ION.Simulation.CCooltimeIterator it = actor.SimulActor.CooltimeInventory.Iterator(index);
		foreach (ION.Simulation.CClientCooltime cooltime in it.CooltimeList)
		{
			if (cooltime.IsPassTime == false)
			{
				return ION.Rule.SKILL_RESULT.SRESULT_COOL_TIME;
			}
			break;
		}
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	/// <summary>
	/// SAS_ALIVE requires the user to be alive and SAS_DEATH requires it to be dead; any other
	/// value passes.
	/// </summary>
	private ION.Rule.SKILL_RESULT CanUserState(GameActor actor)
	{
		if (m_rSkillCondition.UseCondition.SkillActorState == ION.Rule.SKILL_ACTOR_STATE.SAS_ALIVE)
		{
			if (actor.isDie != false)
			{
				return ION.Rule.SKILL_RESULT.SRESULT_USER_MUST_LIVE;
			}
		}
		else if (m_rSkillCondition.UseCondition.SkillActorState == ION.Rule.SKILL_ACTOR_STATE.SAS_DEATH)
		{
			if (actor.isDie != true)
			{
				return ION.Rule.SKILL_RESULT.SRESULT_USER_MUST_DEAD;
			}
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	private ION.Rule.SKILL_RESULT CanUserType(GameActor actor)
	{
		// SAT_MOB requires a MOB simulation type and SAT_PC requires AVATAR; any other actor type
		// passes.
		if (m_rSkillCondition.UseCondition.SkillActorType == ION.Rule.SKILL_ACTOR_TYPE.SAT_MOB)
		{
			if (actor.SimulActor.Self.Type != ION.Rule.SOB_TYPE.MOB)
			{
				return ION.Rule.SKILL_RESULT.SRESULT_CAN_USE_MOB;
			}
		}
		else if (m_rSkillCondition.UseCondition.SkillActorType == ION.Rule.SKILL_ACTOR_TYPE.SAT_PC)
		{
			if (actor.SimulActor.Self.Type != ION.Rule.SOB_TYPE.AVATAR)
			{
				return ION.Rule.SKILL_RESULT.SRESULT_CAN_USE_PLAYER;
			}
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	/// <summary>
	/// With DUR_UNKNOWN (no ability set) no ability is required; otherwise the actor must carry at
	/// least one ability of the required type.
	/// </summary>
	private ION.Rule.SKILL_RESULT CanUserDynashot(GameActor actor)
	{
		if (m_rSkillCondition.UseCondition.AbilityType != ION.Rule.DURANTION_ABILITY_TYPE.DUR_UNKNOWN)
		{
			foreach (ION.Simulation.CClientDynashot dynashot in actor.SimulActor.DynashotInventory.IterateContent())
			{
				if (dynashot.AbilityType == m_rSkillCondition.UseCondition.AbilityType)
				{
					return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
				}
			}
		}
		else
		{
			return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_NOT_HAVE_DYNASHOT;
	}
	
	private ION.Rule.SKILL_RESULT CanUser_Weapon(GameActor owner)
	{
		// APPLY_UNKNOWN means no weapon is required. Otherwise the apply type of the current
		// weapon must match exactly.
		if (m_rSkillCondition.UseCondition.EquipItem == ION.Rule.APPLY_TYPE.APPLY_UNKNOWN)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
		}
		else
		{
	    	if (owner.CurWeaponInfo.m_WeponApplyType != m_rSkillCondition.UseCondition.EquipItem)
			{
				return ION.Rule.SKILL_RESULT.SRESULT_NEED_EQUIP_ITEM;
			}
		}

		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	/// <summary>
	/// Works like CanUserState but applies to the target, and a null target fails with
	/// SRESULT_TARGET_WRONG.
	/// </summary>
	private ION.Rule.SKILL_RESULT CanTargetState(GameActor actor)
	{
		if (actor != null)
		{
			if (m_rSkillCondition.TargetCondition.SkillActorState == ION.Rule.SKILL_ACTOR_STATE.SAS_ALIVE)
			{
				if (actor.isDie != false)
				{
					return ION.Rule.SKILL_RESULT.SRESULT_TARGET_MUST_LIVE;
				}
			}
			else if (m_rSkillCondition.TargetCondition.SkillActorState == ION.Rule.SKILL_ACTOR_STATE.SAS_DEATH)
			{
				if (actor.isDie != true)
				{
					return ION.Rule.SKILL_RESULT.SRESULT_TARGET_MUST_DEAD;
				}
			}
		}
		else
		{
			return ION.Rule.SKILL_RESULT.SRESULT_TARGET_WRONG;
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	private ION.Rule.SKILL_RESULT CanTargetType(GameActor actor)
	{
		// A null actor fails here before any simulation data is read.
		if (actor == null)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_TARGET_WRONG;
		}
		
		if (m_rSkillCondition.TargetCondition.SkillActorType == ION.Rule.SKILL_ACTOR_TYPE.SAT_MOB)
		{
			if (actor.SimulActor.Self.Type != ION.Rule.SOB_TYPE.MOB)		// 몹만 걸수 있음
			{
				return ION.Rule.SKILL_RESULT.SRESULT_CAN_USE_MOB;
			}
		}
		else if (m_rSkillCondition.TargetCondition.SkillActorType == ION.Rule.SKILL_ACTOR_TYPE.SAT_PC)
		{
			if (actor.SimulActor.Self.Type != ION.Rule.SOB_TYPE.AVATAR)		// 유저만 걸수 있음
			{
				return ION.Rule.SKILL_RESULT.SRESULT_CAN_USE_PLAYER;
			}
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	private ION.Rule.SKILL_RESULT CanTargetDistance(GameActor owner, GameActor target)
	{
		ION.Simulation.CClientActor ownerclientActor = owner.SimulActor;
		ION.Simulation.CClientActor targetclientActor = target.SimulActor;
		
		// The distance is measured edge to edge, from the agent's own position, minus both shape
		// radii. For example, centres 10 apart with radii 1 and 0.5 give 8.5, which passes only if
		// SkillDistance is at least 8.5.
		float dist = Vector3.Distance(target.transform.position, this.gameObject.transform.position) - (targetclientActor.Shape.Radius + ownerclientActor.Shape.Radius);
		
		if (dist > SkillDistance)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_TARGET_SO_FAR;
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}
	
	private ION.Rule.SKILL_RESULT CanTargetDynashot(GameActor actor)
	{
		// Same rule as for the user's ability, applied to the target's inventory. The earlier
		// target state check guarantees the target is not null here.
		if (m_rSkillCondition.TargetCondition.AbilityType != ION.Rule.DURANTION_ABILITY_TYPE.DUR_UNKNOWN)
		{
			foreach (ION.Simulation.CClientDynashot dynashot in actor.SimulActor.DynashotInventory.IterateContent())
			{
				if (dynashot.AbilityType == m_rSkillCondition.TargetCondition.AbilityType)
				{
					return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
				}
			}
		}
		else
		{
			return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
		}
		
		return ION.Rule.SKILL_RESULT.SRESULT_NOT_HAVE_DYNASHOT;
	}
	
	/// <summary>
	/// Only an idle agent may start another skill.
	/// </summary>
	private ION.Rule.SKILL_RESULT CanUseSkill_State()
	{
		if (SKILL_STATE.SS_UNKNOWN == m_SkillState)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
		}
		return ION.Rule.SKILL_RESULT.SRESULT_ALREADY_USE_SKILL;
	}

	private ION.Rule.SKILL_RESULT CanUseSkill_Cost(GameActor owner, int nLevel)
	{
		// The MP check runs only when the condition asks for it. Having exactly enough passes; for
		// example, CostMp 30 against 30 current MP is allowed.
		if (m_rSkillCondition.UseCondition.CheckMP == false)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
		}
		
		if (m_rSkillData.CostMp > owner.SimulActor.Mp.Current)
		{
			return ION.Rule.SKILL_RESULT.SRESULT_NOT_ENOUGH_MP;
		}
		return ION.Rule.SKILL_RESULT.SRESULT_SUCESS;
	}

	// 스킬 이펙트 시작
	private bool Skill_Effect(GameObject target, ION.Share.CSkillFxDataTable.SKILL_STATE_TYPE eStateType, int nNumber)
	{
		// With no target nothing is spawned and the call still returns true. Effects are looked up
		// by CurSkillIndex, so the current skill must already be set.
		if (target != null)
		{
			NodeFxUnit[] rFxUnits = ION.Share.CSkillFxDataTable.This.FindData( this.CurSkillIndex, eStateType ) ;
			
			if (rFxUnits == null) return false ;
			
			// A positive nNumber picks a single effect by 1-based position and fails when it is
			// past the end. Zero or a negative value attaches every effect in the list.
			if (nNumber > 0)
			{
				if (nNumber > rFxUnits.Length)
				{
					return false;
				}
				NodeFxUnit rChooseSkillFx = rFxUnits[nNumber - 1] ;
				

				GameMain.ObjectFactory.CreateEffectAttach( rChooseSkillFx, target ) ;
			}
			else
			{
				foreach (NodeFxUnit rFxUnit in rFxUnits)
				{
					GameMain.ObjectFactory.CreateEffectAttach( rFxUnit, target ) ;
				}
			}
		}

		return true;
	}
	public void SkillEffect_Invoke(int nNumber)
	{
		// Invoke effects attach to the caster itself.
		Skill_Effect( this.gameObject,ION.Share.CSkillFxDataTable.SKILL_STATE_TYPE.INVOKE,  nNumber);
	}
	
	public void SkillEffect_Start(int nNumber)
	{
		Skill_Effect( this.gameObject, ION.Share.CSkillFxDataTable.SKILL_STATE_TYPE.CAST, nNumber);
	}
	
	public void SkillEffect_InvokeTarget(int nNumber)
	{
		// Target effects attach to the current skill target; if that target is null, nothing
		// spawns.
		Skill_Effect( CurSkillTarget, ION.Share.CSkillFxDataTable.SKILL_STATE_TYPE.TARGET_EFFECT, nNumber);
	}
	
	//==== 패킷 처리 ============
	public void PacketExcute(ref ION.Rule.ZTOC_SKILL_STATE sOperand)
	{
		// Resolves the target object and skill identity from the packet, then sends the server's
		// state to the controller. States other than start, invoke and complete are ignored, as is
		// the whole packet when there is no controller.
		GameObject CurTarget = null;
		ION.Simulation.CSimulationIdentity idSkill = new ION.Simulation.CSimulationIdentity( sOperand.idSkill );
		
		CSnapshotRule.LookUpGameActorObject( sOperand.idTarget, ref CurTarget);
		
		if (m_ActorController != null)
		{
			switch (sOperand.eSkillState)
			{
			case ION.Rule.SKILL_STATE.SS_START:
				{
					// The query ranges are stored only while this agent is waiting on its own
					// start request.
					if (m_SkillState == ION.Rule.SKILL_STATE.SS_START_REQUEST)
					{	// 서버로 부터 받은 공격거리를 저장한다.
						m_fQueryMaxRange = sOperand.fQueryMaxRange;
						m_fQueryMinRange = sOperand.fQueryMinRange;
					}

					m_ActorController.DoSkillStart(CUnityRule.ConvertVector3d(sOperand.pt3dSource), idSkill, sOperand.idxSkill, sOperand.uLevel, CurTarget);
				}
				break;
			case ION.Rule.SKILL_STATE.SS_INVOKE:
				m_ActorController.DoSkillInvoke(CUnityRule.ConvertVector3d(sOperand.pt3dSource), idSkill, sOperand.idxSkill, sOperand.uLevel, CurTarget);
				break;
			case ION.Rule.SKILL_STATE.SS_COMPLETE:
				m_ActorController.DoSkillComplete(CUnityRule.ConvertVector3d(sOperand.pt3dSource), idSkill, sOperand.idxSkill, sOperand.uLevel, CurTarget);
				break;
			default:
				break ;
			}
		}
	}
	
	public bool IsEnable_AniDamage()
	{
		// Animation damage is turned off while the skill is in either invoke state.
		return (skillState != ION.Rule.SKILL_STATE.SS_INVOKE) && (skillState != ION.Rule.SKILL_STATE.SS_INVOKE_LOOP);
	}
}
