using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Simulation;

/// <summary>
/// Pairs a candidate object with its distance so that FindLiveEnemy can sort candidates.
/// </summary>
internal class SortObject
{
	public float m_fDistance;
	public GameObject m_GameObject;

	public SortObject( float fDistance, GameObject obj )
	{
		m_fDistance		= fDistance;
		m_GameObject	= obj;
	}
};

/// <summary>
/// Orders by ascending distance, so after sorting, index 0 holds the nearest object.
/// </summary>
internal class cDistanceSorter : IComparer<SortObject>
{
	public int Compare(SortObject x, SortObject y)
	{
		return x.m_fDistance.CompareTo(y.m_fDistance);
	}
}


public class ActorController_AI : ActorController
{
	/// <summary>
	/// Seconds between re-issued DoMoveTarget calls while following a target.
	/// </summary>
	private const float fMoveUpdateTime = 0.2f;
	/// <summary>
	/// Countdown for the move refresh; a value of zero or less means it is not armed, and the next
	/// Update arms it.
	/// </summary>
	private float fUpdateElapseTime = 0;

	/// <summary>
	/// AI ticks per second; Start turns this into a period of 1/value, so 10 gives an AILogic call
	/// every 0.1 s.
	/// </summary>
	protected float m_AILogicUpdateFrame = 10;
	/// <summary>
	/// RT_NONE turns the race filter off; any other value makes auto-hunting skip mobs of that
	/// race.
	/// </summary>
	protected ION.Rule.RACE_TYPE m_BanAutoHuntingRaceType = ION.Rule.RACE_TYPE.RT_NONE;

	protected override void Start () 
	{
		base.Start();

		// The period is read only here, so changing m_AILogicUpdateFrame after Start does not
		// change the tick rate.
		InvokeRepeating("AILogic", 0, 1/m_AILogicUpdateFrame);
	}


	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();

		// Point walks are left alone; only moves that follow a target are refreshed.
		if(m_MoveAgent.IsMove == true && m_MoveAgent.MoveType != ION.Rule.MOVE_TYPE.MT_POINT_WALK)
		{
			if(m_MoveAgent.moveTarget != null)
			{
				// Trace: with the countdown at 0, the else branch sets it to 0.2. Later frames
				// subtract deltaTime, and when it reaches 0 or less the move is re-issued toward
				// the target's current position. The next frame sees 0 or less and re-arms it, so
				// a refresh happens about every 0.2 s plus one frame.
				if( fUpdateElapseTime > 0)
				{
					fUpdateElapseTime -= Time.deltaTime;
					if(fUpdateElapseTime <= 0)
					{
						GameObject target = m_MoveAgent.moveTarget;
						// TargetPoint is only a default; it is replaced by the live position, and
						// nothing is sent when the target is gone.
						Vector3 targetPos = m_MoveAgent.TargetPoint;
						if(target != null)
						{
							targetPos = target.transform.position;
							DoMoveTarget(m_ThisTransform.position, target, targetPos, m_MoveAgent.MoveType, m_MoveAgent.TargetGap);
						}					
					}
				}
				else
				{
					fUpdateElapseTime = fMoveUpdateTime;
				}
			}
		}
	}


	/// <summary>
	/// A target passes only if it has a GameActor with a SimulActor, is not dead, and is not
	/// excluded by the force check or by the race ban.
	/// </summary>
	public bool IsAutoHuntingEnableTarget(GameObject target)
	{
		GameActor targetGameActor = target.GetComponent<GameActor>();
	
		if(targetGameActor == null)
		{
			return false;
		}

		if(targetGameActor.SimulActor == null)
		{
			return false;
		}

		if(targetGameActor.isDie == true)
		{
			return false;
		}

		// Excludes actors that CombatAgent.IsForce reports for this actor, so allies are not
		// auto-hunted unless the cannot-distinguish flag is set.
		if(IsEnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH) == false && CombatAgent.IsForce(gameActor, targetGameActor) == true)
		{
			return false;
		}
		
		// 공격가능 종족필터링
		if(m_BanAutoHuntingRaceType != ION.Rule.RACE_TYPE.RT_NONE)
		{
			// Actors that are not CClientMob are not subject to the race ban.
			CClientMob mob = targetGameActor.SimulActor as CClientMob;
			if(mob != null)
			{
				if(mob.RaceType == m_BanAutoHuntingRaceType)
				{
					return false;
				}
			}
		}	

		return true;
	}


	/// <summary>
	/// Random.Range with floats includes both ends, so a rate of 0.3 succeeds when the roll is at
	/// most 0.3. A rate of 1 or more always succeeds, and a negative rate never does.
	/// </summary>
	protected bool IsSkillRate(float fSkillRate)
	{
		float randomProp = Random.Range(0.0f, 1.0f);
		if(randomProp > fSkillRate)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Rolls against fSkillRate, then gathers the skills in inventory order, dropping the first one
	/// when ExceptFirst is set. It tries them in random order until one passes CanUseSkill for the
	/// current target, then reserves it and returns whether the reservation was accepted. If the
	/// roll fails, the list is empty or no skill passes, it returns false.
	/// </summary>
	protected bool DoSelectRandomSkill(float fSkillRate, bool ExceptFirst)
	{
		float randomProp = Random.Range(0.0f, 1.0f);
		if(randomProp <= fSkillRate)
		{//스킬사용
			ArrayList usableSkillList = new ArrayList();

			uint Index = 0;
			foreach( CClientSkill skill in m_GameActor.SimulActor.SkillInventory.IterateContent() )
			{
				if(ExceptFirst == true)
				{
					if(Index != 0)
					{
						usableSkillList.Add(skill);
					}
				}
				else
				{
					usableSkillList.Add(skill);
				}

				Index++;
			}

			CClientSkill usableSkill = null;

			// cnt is fixed before the loop and each failed pick is removed, so each skill is tried
			// at most once. The integer Random.Range excludes its upper bound, which keeps
			// randSkill a valid index into the shrinking list.
			for(int i = 0, cnt = usableSkillList.Count ; i < cnt; ++i)
			{
				int randSkill = Random.Range(0, usableSkillList.Count);
				usableSkill = usableSkillList[randSkill] as CClientSkill;


				if(SkillAgent.IsSucess(CanUseSkill(usableSkill.SkillIndex, usableSkill.Level, m_TargetAgent.CurrentTarget, true )) == true)
				{
					CAction actionSkill = new CAction(ref usableSkill, m_TargetAgent.CurrentTarget);
					return DoReserveAction(ref actionSkill);
				}

				usableSkillList.Remove(usableSkill);
			}
		}

		return false;
	}

	/// <summary>
	/// Looks up the skill matching the actor's default skill index and level, takes the first
	/// match, and reserves and launches it immediately. Returns false when no match exists or the
	/// reservation is refused.
	/// </summary>
	protected bool DoDefaultSkill(GameObject target)
	{	
		CSkillIterator skillItr = m_GameActor.SimulActor.SkillInventory.Iterator(gameActor.SimulActor.GetDefaultSkill(), gameActor.SimulActor.GetDefaultSkillILevel()); 
		if(skillItr.SkillList.Count <= 0)
		{
			return false;
		}


		CClientSkill skill = skillItr.SkillList[0];

		CAction actionSkill = new CAction(ref skill, target);
		if(DoReserveAction(ref actionSkill) == true)
		{
			DoLaunchReservedAction();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Scans a copy of the global actor list, so changes to that list during the scan do not affect
	/// the loop. Mobs only consider targets within their SearchRange, while other actors consider
	/// any distance. Returns the nearest survivor, or null.
	/// </summary>
	public virtual GameObject FindLiveEnemy()
	{
		List<SortObject> findList = new List<SortObject>();
		bool bTypeMOB = m_GameActor.SimulActor.Self.Type == ION.Rule.SOB_TYPE.MOB;

		GameActor[] arrayGameActors = GameActor.ms_GameActorList.ToArray();
		foreach (GameActor target in arrayGameActors)
		{
			if(IsAutoHuntingEnableTarget(target.gameObject) == false)
			{
				continue;
			}

			if(IsExceptTarget(target.gameObject) == true)
			{
				continue;
			}

			// When the cannot-distinguish flag is set, the force check is replaced by skipping the
			// caster recorded on this actor's DurationAbilityController.
			if(IsEnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH) == false)
			{
				if(CombatAgent.IsForce(m_GameActor, target) == true)
				{
					continue;
				}
			}
			else
			{
				DurationAbilityController durationAbility = m_GameActor.GetComponent<DurationAbilityController>();
				if(durationAbility != null && durationAbility.AC_CANT_DISTINGGUISH_Caster == target.gameObject)
				{
					continue;
				}
			}

			float fTargetDistance = Vector3.Distance(m_ThisTransform.position, target.transform.position);

			if(bTypeMOB == true)
			{
				CClientMob mob = m_GameActor.SimulActor as CClientMob;
				// The comparison is inclusive: with SearchRange 10, a target at 10 is kept and one
				// at 10.1 is skipped.
				if(mob.SearchRange >= fTargetDistance)
				{
					findList.Add(new SortObject(fTargetDistance, target.gameObject));
				}
			}
			else
			{
				findList.Add(new SortObject(fTargetDistance, target.gameObject));
			}
		}

		//가장 가까운넘 리턴
		if(findList.Count > 0)
		{
			// List.Sort is not stable, so which of two equally distant targets comes first is not
			// fixed.
			findList.Sort(new cDistanceSorter());
			return findList[0].m_GameObject;
		}

		return null;
	}


	/// <summary>
	/// Keeps the current target while it is still huntable, and otherwise searches for a new one.
	/// Does nothing while a skill move is running. The target is only stored as current when the
	/// move reservation is accepted.
	/// </summary>
	public void EnemyFindAndAction()
	{
		GameObject target = null;
		if(m_TargetAgent.CurrentTarget != null && IsAutoHuntingEnableTarget(m_TargetAgent.CurrentTarget) == true)
		{
			target = m_TargetAgent.CurrentTarget;
		}
		else
		{
			target = FindLiveEnemy();
		}

		if(target != null)
		{
			if(m_SkillAgent.IsSkill_Move() == true)
			{
				return;
			}

			CAction actionMove = new CAction(target);
			if(DoReserveAction(ref actionMove) == true)
			{
				m_TargetAgent.CurrentTarget = target;
			}
		}
	}

//=========Attack & Combat Commands=========
	private int	m_AttackNumber = 1;

	/// <summary>
	/// The integer Random.Range excludes 3, so the next attack animation number is 1 or 2.
	/// </summary>
	protected virtual void MakeNextAttackNumber()
	{
		m_AttackNumber = Random.Range(1, 3);
	}

	/// <summary>
	/// When the target is out of range, starts a combat move and reports true; when in range,
	/// returns the result of AutoAttack.
	/// </summary>
	protected virtual bool NormalAttack(GameObject combatTarget)
	{
		if( m_CombatAgent.IsAttackAbleRange(combatTarget) == false )
		{//공격 할수있는 사거리가 되지 않았을경우 전투이동
			m_CombatAgent.DoCombatMove();
		}
		else
		{
			return AutoAttack(combatTarget);
		}

		return true;
	}	
	
	/// <summary>
	/// Returns true whenever attack timing allows, even if the request fails; the attack number
	/// only advances after a successful request.
	/// </summary>
	protected virtual bool AutoAttack(GameObject combatTarget)
	{
		if(m_CombatAgent.IsEnable_AttackTime() == true)
		{
			if(DoRequestAttackStart(m_ThisTransform.position, m_AttackNumber, combatTarget) == true)
			{
				MakeNextAttackNumber();
			}

			return true;
		}

		return false;
	}

//===========================================

	public override bool DoMovePoint(Vector3 startPoint, Vector3 destPoint, ION.Rule.MOVE_TYPE eMoveType)
	{
		// The local move must be accepted before anything is sent.
		if(base.DoMovePoint(startPoint, destPoint, eMoveType) == false)
		{
			return false;
		}

		if(IsSendPacketEnable() == true)
		{
			CClientAvatar hero = SimulationComponent.Hero;
			
			// Sending needs both an existing area and a published hero.
			if(SimulationComponent.IsExistArea() == true && hero.IsPublish == true)
			{				
				SimulationComponent.SendMovePiont(m_GameActor.SimulActor.Self, 	
													ION.Rule.CUnityRule.ConvertVector3d(m_ThisTransform.position), 
													ION.Rule.CUnityRule.ConvertVector3d(destPoint),
													m_ThisTransform.eulerAngles.y, eMoveType );					
			}
		}

		return true;
	}

	public override bool DoMoveTarget(Vector3 startPoint, GameObject targetObject, Vector3 targetPos, ION.Rule.MOVE_TYPE eMoveType, float fTargetGap)
	{
		if(base.DoMoveTarget(startPoint, targetObject, targetPos, eMoveType, fTargetGap) == false)
		{
			return false;
		}

		// Unlike DoMovePoint, this sends only when the hero's owner is of type AREA. It sends the
		// move agent's path target position rather than targetPos.
		if(IsSendPacketEnable() == true && SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
		{
			if(targetObject != null)
			{
				// The target object needs an ION_Object component to supply its simulation
				// identity.
				ION_Object ionObj = ( targetObject.GetComponent<ION_Object>() as ION_Object );
				SimulationComponent.SendMoveTarget(	m_GameActor.SimulActor.Self,
													ionObj.SimulObject.Self,
													ION.Rule.CUnityRule.ConvertVector3d(startPoint),
													ION.Rule.CUnityRule.ConvertVector3d(m_MoveAgent.PathTargetPos()),
													m_ThisTransform.eulerAngles.y, eMoveType );
			}
		}

		return true;
	}

	public override bool DoAIWander(CSimulationIdentity idOwner, Vector3 startPoint, Vector3 destPoint)
	{	
		// The wander is sent only after the base wander has been accepted.
		if(base.DoAIWander(idOwner, startPoint, destPoint) == false)
		{
			return false;
		}

		if(IsSendPacketEnable() == true && SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
		{
			SimulationComponent.SendMobWander(	m_GameActor.SimulActor.Self, 	
												idOwner, 					
												ION.Rule.CUnityRule.ConvertVector3d(startPoint), 
												ION.Rule.CUnityRule.ConvertVector3d(destPoint) );
		}

		return true;
	}

	public override void DoMoveStopRequest(Vector3 point, float DirAngle)
	{	
		// The stop is sent first, and then DoMoveStop is applied locally whether or not a packet
		// went out.
		if(IsSendPacketEnable() == true)
		{
			CClientAvatar hero = SimulationComponent.Hero;
			
			if(SimulationComponent.IsExistArea() == true && hero.IsPublish == true)
			{
				SimulationComponent.SendMoveStop(	m_GameActor.SimulActor.Self,
													ION.Rule.CUnityRule.ConvertVector3d(point), 
													DirAngle);
			}
		}

		DoMoveStop(point, DirAngle);
	}

	public override void DoMoveStop(Vector3 point, float DirAngle)
	{
		// Read before the base call, so the branches below act on the kind of move that was in
		// progress.
		ION.Rule.MOVE_TYPE moveType = m_MoveAgent.MoveType;
		
		// 이동가능여부 계산하므로 먼저 Agent 업데이트
		base.DoMoveStop(point, DirAngle);
		
		if(IsSendPacketEnable() == true)
		{		
			// A stopped combat move leads into the attack on CombatTarget. A stopped skill move
			// relaunches the pending skill, but only when its identity and target are still set
			// and the skill is found in the inventory.
			if(moveType == ION.Rule.MOVE_TYPE.MT_COMBAT)//공격 이동멈춤
			{
				m_CombatAgent.OnMoveStop();
				CAction actionCombat = new CAction(m_CombatAgent.CombatTarget);
				LaunchAction(actionCombat);
			}
			else if(moveType == ION.Rule.MOVE_TYPE.MT_SKILL)//스킬 이동멈춤
			{
				m_SkillAgent.OnMoveStop();
			
				if(m_SkillAgent.CurSkillIIDentity != null && m_SkillAgent.CurSkillTarget != null)
				{
					CClientSkill skill = null;
					CClientActor actor = m_GameActor.SimulActor;
					if(actor.SkillInventory.LookupContent<CClientSkill>(m_SkillAgent.CurSkillIIDentity, ref skill) == true)
					{
						CAction actionSkill = new CAction(ref skill, m_SkillAgent.CurSkillTarget);
						LaunchAction(actionSkill);
					}			
				}
			}
		}
	}

	/// <summary>
	/// The sent attack distance is the shape radius plus the weapon range; for example, a radius of
	/// 0.5 and a weapon range of 1.5 send 2.0, along with the attack speed.
	/// </summary>
	public override bool DoRequestAttackStart(Vector3 pos, int nAttackType, GameObject target)
	{
		if(base.DoRequestAttackStart(pos, nAttackType, target) == false)
		{
			return false;
		}

		if(IsSendPacketEnable() == true && SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
		{
			// The target must carry a GameActor here; its simulation identity is what gets sent.
			CClientActor targetActor = target.GetComponent<GameActor>().SimulActor;
			
			SimulationComponent.SendCombatAttack(	m_GameActor.SimulActor.Self, 
													targetActor.Self,		//!< TargetClient.			
													ION.Rule.CUnityRule.ConvertVector3d(pos),//!< 요청지점 
													m_ThisTransform.eulerAngles.y,
													ION.Rule.CUnityRule.ConvertVector3d(target.transform.position),
													(uint)nAttackType,//!< Anim.  
													m_GameActor.SimulActor.Shape.Radius + m_GameActor.SimulActor.Shape.WeaponRange,//!< AttackDis.
													m_GameActor.SimulActor.Speed.TAS );//!< 공격속도
		}

		return true;
	}


	public virtual bool DoSkillSelectRandom()
	{
		return true;
	}

	public override bool DoSkillStartRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// With sending disabled this returns false without calling the base. Otherwise the base
		// result is ignored, and it returns true once the usability check passes.
		if(IsSendPacketEnable() == true)
		{
			if(SkillAgent.IsSucess(m_SkillAgent.CanUseSkill(idxSkill, nLevel, CurTarget, false)) == false)
			{
				return false;
			}

			base.DoSkillStartRequest(pos, idSkill, idxSkill, nLevel, CurTarget);

			if(SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
			{
				// Without a target, a default identity and point are sent.
				CSimulationIdentity targetIdentity = new CSimulationIdentity();
				ION.Rule.POINT_3D<float>  targetPoint = new ION.Rule.POINT_3D<float>();
				if(CurTarget != null)
				{
					targetIdentity	= (CurTarget.GetComponent<GameActor>() as GameActor).SimulActor.Self;
					targetPoint		= ION.Rule.CUnityRule.ConvertVector3d(CurTarget.transform.position);
				}
				
				SimulationComponent.SendSkillState(	m_GameActor.SimulActor.Self,
													targetIdentity,
													ION.Rule.CUnityRule.ConvertVector3d(transform.position),
													targetPoint,
													ION.Rule.CUnityRule.ConvertVector3d(transform.position),
													idSkill,				
													ION.Rule.SKILL_STATE.SS_START );
			}

			return true;
		}

		return false;
	}


	//실제 스킬효과 발생.
	public override bool DoSkillInvokeRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// With sending disabled this returns true without calling the base at all.
		if(IsSendPacketEnable() == true)
		{
			if(base.DoSkillInvokeRequest(pos, idSkill, idxSkill, nLevel, CurTarget) == false)
			{
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}

			if(SimulationComponent.IsExistArea() == true)
			{
				CSimulationIdentity targetIdentity = new CSimulationIdentity();
				ION.Rule.POINT_3D<float>  targetPoint = new ION.Rule.POINT_3D<float>();
				ION.Rule.POINT_3D<float>  skillReleasePoint = new ION.Rule.POINT_3D<float>();

				if(CurTarget != null)
				{
					CClientActor targetActor = (CurTarget.GetComponent<GameActor>() as GameActor).SimulActor;
					ION.Rule.CDebugRule.Assert(targetActor != null);

					// If the target or the caster is unpublished, this returns true without
					// sending anything.
					if(targetActor.IsPublish == false)
					{
						return true;
					}

					targetIdentity	= targetActor.Self;
					targetPoint		= ION.Rule.CUnityRule.ConvertVector3d(CurTarget.transform.position);
				}

				CClientActor caster = m_GameActor.SimulActor;
				ION.Rule.CDebugRule.Assert(caster != null);

				if(caster.IsPublish == false)
				{
					return true;
				}

				skillReleasePoint = ION.Rule.CUnityRule.ConvertVector3d(gameObject.transform.position);

				//relate 범위 내에서 랜덤하게 던진다구요/
				if(m_SkillAgent.QueryMaxRange > 0.0f)
				{
					// When the skill has a maximum query range, the release point is a random
					// position between the min and max range from FindRandomPos; failing to find
					// one is an error. Otherwise the release point is the caster's own position.
					Vector3 randomPos;
					if(m_MoveAgent.FindRandomPos(m_SkillAgent.QueryMinRange, m_SkillAgent.QueryMaxRange, out randomPos))
					{
						float length = Vector3.Distance(m_ThisTransform.position, randomPos);

						ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "Random Pos : (Source:" + m_ThisTransform.position + 
																	"), (RandomPos: " + randomPos + "), (Length:" + length + ")" );

						skillReleasePoint = ION.Rule.CUnityRule.ConvertVector3d(randomPos);
					}
					else
					{
					   return ION.Rule.CDebugRule.ErrorReturn(false);
					}
				}
				
				// A failed send is reported as an error and returns false.
				if(SimulationComponent.SendSkillState(	caster.Self,
														targetIdentity,
														ION.Rule.CUnityRule.ConvertVector3d(transform.position),
														targetPoint,
														skillReleasePoint,
														idSkill,				
														ION.Rule.SKILL_STATE.SS_INVOKE ) == false )
				{
					return ION.Rule.CDebugRule.ErrorReturn(false);
				}
			}
		}

		return true;
	}


	public override bool DoSkillCompleteRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// Always returns true; the base call and the send happen only when sending is enabled.
		if(IsSendPacketEnable() == true)
		{
			base.DoSkillCompleteRequest(pos, idSkill, idxSkill, nLevel, CurTarget);

			if(SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
			{
				CSimulationIdentity targetIdentity = new CSimulationIdentity();
				ION.Rule.POINT_3D<float>  targetPoint = new ION.Rule.POINT_3D<float>();
				if(CurTarget != null)
				{
					targetIdentity	= (CurTarget.GetComponent<GameActor>() as GameActor).SimulActor.Self;
					targetPoint		= ION.Rule.CUnityRule.ConvertVector3d(CurTarget.transform.position);
				}
				
				SimulationComponent.SendSkillState(	m_GameActor.SimulActor.Self,
													targetIdentity,
													ION.Rule.CUnityRule.ConvertVector3d(transform.position),
													targetPoint,
													ION.Rule.CUnityRule.ConvertVector3d(transform.position),
													idSkill,				
													ION.Rule.SKILL_STATE.SS_COMPLETE_REQUEST );
			}
		}

		return true;
	}


	public override void OnSkillInvokeTime(CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
	{
		// The skill effect is sent only when there is a target.
		if(IsSendPacketEnable() == true && SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
		{
			CSimulationIdentity targetIdentity = new CSimulationIdentity();
			ION.Rule.POINT_3D<float>  targetPoint = new ION.Rule.POINT_3D<float>();
	
			if(CurTarget != null)
			{
				targetIdentity	= (CurTarget.GetComponent<GameActor>() as GameActor).SimulActor.Self;
				targetPoint		= ION.Rule.CUnityRule.ConvertVector3d(CurTarget.transform.position);
		
				SimulationComponent.SendSkillEffect(	m_GameActor.SimulActor.Self,
														targetIdentity,
														ION.Rule.CUnityRule.ConvertVector3d(transform.position),
														targetPoint,
														idSkill);
			}
		}
	}


	public override void On_OnAniEvent_AttackHitPoint()
	{
		base.On_OnAniEvent_AttackHitPoint();
	
		if(IsSendPacketEnable() == true && SimulationComponent.Hero.Owner.Type == ION.Rule.SOB_TYPE.AREA)
		{
			// SaveTarget is cleared after sending, so each saved hit is reported only once.
			if(m_CombatAgent.SaveTarget != null)
			{
				CClientActor targetActor = m_CombatAgent.SaveTarget.GetComponent<GameActor>().SimulActor;
				
				SimulationComponent.SendCombatDamage(	m_GameActor.SimulActor.Self,
														targetActor.Self,
														(uint)m_CombatAgent.SaveAttackType );
				m_CombatAgent.SaveTarget = null;
			}
		}
	}


	protected virtual void AILogic()
	{
		if(IsEnableAILogicUpdate() == true)
		{
			// A reserved action is launched before combat is evaluated in the same tick.
			if(ReservedAction != null)
			{
				//예약액션이 있을때 처리.
				if(CanLaunchReservedAction() == true)
				{
					DoLaunchReservedAction();
				}
			}

			if(m_CombatAgent.IsCombatMode() == true)
			{
				// Nothing is decided until both the attack and the skill have finished.
				if(m_CombatAgent.IsAttack_Finish() == true && m_SkillAgent.IsSkill_Finish() == true)
				{
					//은셍 활성화중에는 타겟사망 처리하지 않는다.
					if(IsEnableActionFlag(ION.Rule.GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH) == true)
					{
						// Under cannot-distinguish, the target is dropped and added to the
						// exception list so that FindLiveEnemy skips it, and combat mode is
						// released.
						m_TargetAgent.CurrentTarget = null;
						AddExceptTarget(m_CombatAgent.CombatTarget);
						DoReleaseCombatMode();

						return;
					}
					
					GameObject actionTarget = m_CombatAgent.CombatTarget;
					// A missing, non-actor or dead combat target ends combat mode; a live one
					// continues through AI_ProceedCombat.
					if(actionTarget != null)
					{
						if(actionTarget.GetComponent<GameActor>() != null)
						{
							if(actionTarget.GetComponent<GameActor>().isDie == true)
							{
								DoReleaseCombatMode();
							}
							else
							{
								AI_ProceedCombat(actionTarget);
							}
							
						}
						else
						{
							DoReleaseCombatMode();
						}
					}
					else
					{
						DoReleaseCombatMode();
					}					
				}
			}
			else
			{
				//전투중이 아닐때 하는짓.
				AI_NotCombatMode();
			}
		}	
	}
	
	
	public enum AI_STATE
	{
		UNKNOWN = 0,
		TRACE
	}
	

	/// <summary>
	/// By default does nothing and reports true.
	/// </summary>
	protected virtual bool AI_NotCombatMode()
	{
		return true;
	}

	
	/// <summary>
	/// By default, each tick of combat becomes a call to AI_Attack.
	/// </summary>
	protected virtual bool AI_ProceedCombat(GameObject target)
	{
		return AI_Attack(target);
	}


	/// <summary>
	/// An unpublished actor does nothing and reports true. Magic attackers use their default skill,
	/// and all others use NormalAttack.
	/// </summary>
	protected virtual bool AI_Attack(GameObject target)
	{
		CClientActor simulActor = m_GameActor.SimulActor;

		//호스트 또는 서버에 publish 되지 않으면 무시된다.
		if(simulActor.IsPublish == false)
		{
			return true;
		}

		bool bMagicOffense = (simulActor.OffenseType == ION.Rule.OFFENSE_TYPE.OFFENSE_MAGIC);
		
		//마법기본사용
		if(bMagicOffense == true)
		{
			return DoDefaultSkill(target);
		}
		//마법이 아닐경우 일반 공격
		else
		{
			return NormalAttack(target);
		}
	}
}
