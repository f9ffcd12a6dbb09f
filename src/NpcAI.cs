/*
 * Runs a mob's client-side AI on top of ActorController_AI. Out of combat, AI_NotCombatMode first
 * tries to pick a target: any live enemy while AC_CANT_DISTINGGUISH is set, otherwise
 * FindAgroEnemy and, for violent mobs, a range search filtered by the mob's AI conditions. If no
 * target is found, the mob wanders around its respawn point. In combat, AI_ProceedCombat prefers a
 * selected skill and falls back to a basic attack. Talk is requested through TryMonsterTalk and
 * shown when OnMobTalk arrives, with two fields keeping requests from overlapping. Bosses also
 * watch HP to ask for retargeting, and AgroCheck switches targets by comparing enemy aggro.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class NpcAI : ActorController_AI
{
    /// <summary>
    /// When true, the idle AI also searches its surroundings with FirstFindEnemy and starts a fight
    /// with what it finds.
    /// </summary>
    private bool m_bViolence;
    
    /// <summary>
    /// Boss HP saved at the last retarget check. The HP change is measured from this value.
    /// </summary>
    private int m_nCheckHP;
    /// <summary>
    /// Seconds left on the talk currently shown. While this is above zero, neither TryMonsterTalk
    /// overload sends anything. Conroutine_RemainTimeUpdate counts it down.
    /// </summary>
    private float m_fTalkRemainTime = 0;
    /// <summary>
    /// Centre of idle wandering: the mob's respawn point, or its position at load when the actor is
    /// not a CClientMob.
    /// </summary>
    private Vector3 m_GenStartPoint;
    /// <summary>
    /// Idle countdown before the next wander roll. It starts at 0, so the first idle tick with the
    /// mob standing still rolls at once.
    /// </summary>
    private float m_fWaitTime;
    /// <summary>
    /// Cleared when a talk request is sent. Set again when OnMobTalk answers or the mob dies, so a
    /// new request waits for the previous one to be answered.
    /// </summary>
    private bool m_bEnableSendMonsterTalk = true;
    public bool EnableSendMonsterTalk
    {
        get { return m_bEnableSendMonsterTalk; }
    }
    
    public bool Violence
    {
        get { return m_bViolence; }
        set { m_bViolence = value; }
    }

    //---------------------------------------------------------
    public CClientMob SimulMob
    {
        // Cast with as, so this yields null when the simulation actor is not a CClientMob.
        get { return m_GameActor.SimulActor as CClientMob; }
    }

    //---------------------------------------------------------
    public override bool DoCombatMode(GameObject targetObject)
    {
        // The target is also recorded in the target agent only when the base accepts it.
        // AI_ProceedCombat later aims reserved skills at that recorded target.
        if (base.DoCombatMode(targetObject))
        {
            m_TargetAgent.CurrentTarget = targetObject;
            return true;
        }

        return false;
    }

    //---------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        // Only boss-rank mobs run the HP watch.
        if (SimulMob.RankType == RANK_TYPE.RANK_BOSS)
        {
            StartCoroutine(BossAgroCheck());
        }
    }

    //---------------------------------------------------------
    IEnumerator BossAgroCheck()
    {
        // Every 0.2 s this compares current HP with the saved value. Once the change reaches 5% of
        // maximum HP, it may ask for a retarget, saves the new HP and pauses 5 s more. Example:
        // maximum 1000, saved 800, current 745 gives a change of 55 and a rate of 0.055, so it
        // fires. Because the absolute value is used, healing counts as well as damage.
        m_nCheckHP = SimulMob.Hp.Current;

        while (!gameActor.isDie)
        {
            int intervalHP = Mathf.Abs(SimulMob.Hp.Current - m_nCheckHP);
            float fRate = (float)intervalHP / (float)SimulMob.Hp.Maximum;

            if (0.05f <= fRate) // 퍼센트는 임의 조정
            {
                // Only the packet depends on send permission. The baseline is reset either way, so
                // the same change is not counted twice.
                if(IsSendPacketEnable())
                    SimulationComponent.SendMobRetarget(SimulMob.Self);
                m_nCheckHP = SimulMob.Hp.Current;
                yield return new WaitForSeconds(5.0f);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    public override void OnLoadEnd()
    {
        base.OnLoadEnd();

        ION.Simulation.CClientMob rClientMob = m_GameActor.SimulActor as ION.Simulation.CClientMob;
        if(rClientMob != null)
        {
            // The simulation's respawn point is converted to a Unity vector.
            m_GenStartPoint = ION.Rule.CUnityRule.ConvertVector(rClientMob.RespawnPoint);
        }
        else
        {
            m_GenStartPoint = m_ThisTransform.position;
        }
		
		CClientArea rClientArea = SimulationComponent.Area;
		// In a player-kill area whose PVP target unit kind equals this mob's kind, the PVP manager
		// refreshes that target's animation.
		if (rClientArea != null
		 && rClientArea.IsPlayerKill
		 && rClientArea.PvpTargetUnitIndex == rClientMob.KindIndex)
		{
			PVPManager.This.RefreshTartgetUnitAni();
		}
    }

    //---------------------------------------------------------
    /// <summary>
    /// NPC의 주인이 바뀌었다는 패킷이 날라왔을 때 불림.
    /// </summary>
    public override void DoOwnerChange(CSimulationIdentity idOwner)
    {
        // An empty identity is passed to the base as null rather than as an empty identity.
        if(idOwner.IsEmpty())
        {
            base.DoOwnerChange(null);
        }
        else
        {
            base.DoOwnerChange(idOwner);
        }   
    }

    public void RequestWonder()
    {
    }

    public override void OnDieActor(CSimulationIdentity idActor)
    {

    }

    public override void OnDisapearActor(CSimulationIdentity idActor)
    {

    }

    public override void DoUnderAttack(GameObject attacker)
    {
        base.DoUnderAttack(attacker);
    }
    
    private int SortByAgro(CClientEnemy a, CClientEnemy b)
    {
        // The arguments are swapped (b against a), so sorting puts the highest Agro first.
        return b.Agro.CompareTo(a.Agro);
    }

    IEnumerator Conroutine_RemainTimeUpdate()
    {
        // The start time moves forward each frame, so each frame subtracts only the time since the
        // last frame. Real time is used, so it does not depend on Time.timeScale.
        float fStartTime = Time.realtimeSinceStartup;

        // The loop ends once the time reaches zero or below. OnMobTalk starts this coroutine only
        // when the previous time had already run out.
        while(m_fTalkRemainTime > 0)
        {
            float fDeltaTime = Time.realtimeSinceStartup - fStartTime;
            m_fTalkRemainTime -= fDeltaTime;
            fStartTime = Time.realtimeSinceStartup;
            yield return null;
        }
    }

    public override void DoDie(bool bStart)
    {
        base.DoDie(bStart);
        // Death talk is tried only when dying starts. The send flag is re-enabled in both cases.
        if (bStart)
        {
            TryMonsterTalk(CMonsterTalkTable.STATE.STATE_DEAD);
        }
        m_bEnableSendMonsterTalk = true;
    }

    public void OnMobTalk(float fRate, uint idxGroup, int nListIndex, float fRemainTime)
    {
        float fPreRemainTime = m_fTalkRemainTime;
        m_fTalkRemainTime = fRemainTime;

        // A countdown is started only when the time goes from none left to some left. A countdown
        // that is still running reads the field every frame, so replacing the value is enough.
        if (0 < fRemainTime && fPreRemainTime <= 0)
        {
            StartCoroutine(Conroutine_RemainTimeUpdate());
        }
        // The answer has arrived, so a new request may go out once the remaining time runs out.
        m_bEnableSendMonsterTalk = true;

        if (CMonsterTalkTextTable.This != null)
        {
            // The line is looked up by group and list index. This is the same index TryMonsterTalk
            // picked at random before sending.
            CMonsterTalkText rTalkText = CMonsterTalkTextTable.This.FindTalkText(idxGroup, nListIndex);
            if (rTalkText != null)
            {
                Mgr_ChatCard.instance.CreateChatChard_Actor(SimulMob.Self, rTalkText.Description);
            }
        }
    }

    public void TryMonsterTalk(CMonsterTalkTable.STATE eState)
    {
        // Sends only with send permission, no unanswered request, no talk still on screen, and
        // both tables loaded. The talk entry is chosen with a random roll in 0 to 1. A random line
        // of its group is then sent, and further sends wait for OnMobTalk.
        if (IsSendPacketEnable() && m_bEnableSendMonsterTalk && m_fTalkRemainTime <= 0 && CMonsterTalkTable.This != null && CMonsterTalkTextTable.This != null)
        {
            TALK_INFO rTalkInfo = CMonsterTalkTable.This.FindTalkInfoWithRate(SimulMob.KindIndex, eState, Random.Range(0f, 1f));
            if (rTalkInfo != null)
            {
                List<CMonsterTalkText> rTalkList = CMonsterTalkTextTable.This.FindTalkList(rTalkInfo.m_idxGroup);
                if (rTalkList != null && 0 < rTalkList.Count)
                {
                    // The integer Random.Range excludes its upper bound, so nIndex is always a
                    // valid list index.
                    int nIndex = Random.Range(0, rTalkList.Count);
                    SimulationComponent.SendMobTalk(SimulMob.Self, rTalkInfo.m_fRate, rTalkInfo.m_idxGroup, nIndex, rTalkInfo.m_fKeepTime);
                    m_bEnableSendMonsterTalk = false;
                }
            }
        }
    }

    public void TryMonsterTalk(uint idxSkill)
    {
        // Same flow as the state-based overload, except that the talk entry comes from the skill
        // talk table by skill index.
        if (IsSendPacketEnable() && m_bEnableSendMonsterTalk && m_fTalkRemainTime <= 0 && MonsterTalkForSkillTable.This != null && CMonsterTalkTextTable.This != null)
        {
            TALK_INFO rTalkInfo = MonsterTalkForSkillTable.This.FindTalkInfoWithRate(idxSkill, Random.Range(0f, 1f));
            if (rTalkInfo != null)
            {
                List<CMonsterTalkText> rTalkList = CMonsterTalkTextTable.This.FindTalkList(rTalkInfo.m_idxGroup);
                if (rTalkList != null && 0 < rTalkList.Count)
                {
                    int nIndex = Random.Range(0, rTalkList.Count);
                    SimulationComponent.SendMobTalk(SimulMob.Self, rTalkInfo.m_fRate, rTalkInfo.m_idxGroup, nIndex, rTalkInfo.m_fKeepTime);
                    m_bEnableSendMonsterTalk = false;
                }
            }
        }
    }

    /// <summary>
    /// 가장 어그로 수치가 높은 적을 찾아서 리턴
    /// </summary>
    public CClientEnemy FindTopAgroEnemy(CSimulationIdentity rExceptTargetIdentity)
    {
        // Sorts the mob's enemies by descending Agro, then takes the first one that is not the
        // excluded identity and whose game object is found. The result is null unless that enemy's
        // Agro is above zero. Lower-ranked enemies are not tried once a present one is found.
        CClientEnemy foundEnemy = null;

        // 몬스터가 가지고 있는 enemylist 화 실제 존재하는 적중에서 가장 어그로가 높은놈을 찾는다.
        CEnemyIterator enemyIterator = SimulMob.EnemyInventory.Iterator();

        enemyIterator.EnemyList.Sort(SortByAgro);

        foreach (CClientEnemy enemy in enemyIterator.EnemyList)
        {
            if (rExceptTargetIdentity != null && enemy.TargetIdentity.IsSame(rExceptTargetIdentity))
                continue;

            GameObject target = null;
            if (CSnapshotRule.LookUpEnemyGameObject(enemy, ref target) == false)
                continue;

            foundEnemy = enemy;
            break;
        }
        
        if (null != foundEnemy && foundEnemy.Agro > 0)
        {
            return foundEnemy;
        }
        return null;
    }

    /// <summary>
    /// 예전과 같은 로직으로 가장 어그로 높은 놈을 찾아라
    /// </summary>
    protected GameObject FindAgroEnemy()
    {
        GameObject foundAgroEnemy = null;
        
        CClientEnemy foundEnemy = FindTopAgroEnemy(null);

        return foundAgroEnemy;
    }
    
    /// <summary>
    /// 주변을 뒤져서 적을 찾는다. 못찾으면 null 리턴
    /// 서버에 social 파일의 RANGE 기준 찾음
    /// </summary>
    public GameObject FirstFindEnemy()
    {
        // 그중 곡적인 적임을 고르는 로직은 CombatAgent의 IsForce()를 참고하여 구식으로 판단한다.

        // 1. 주변에 있는 오브젝트값 구하기
        List<SortObject> findEnemyList = new List<SortObject>();
        // Loops over an array copy of the shared actor list.
        foreach (GameActor target in GameActor.ms_GameActorList.ToArray())
        {
			if( target.isDie ) continue;							// 클라이언트 사망상태인 경우
            if(target == m_GameActor) continue;
            if(target.SimulActor == null) continue;
            if(IsExceptTarget(target.gameObject)) continue;

            // 인챈터블 한 경우 시필 대상인지 검사하지 않음.
            if (false == IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH))   // ! 인챈트 상태가 아니라면
            {
                // Without the flag, actors that IsForce reports for this mob are skipped. With the
                // flag, any actor is a candidate except the caster recorded in
                // DurationAbilityController.
                if (CombatAgent.IsForce(m_GameActor, target))
                    continue;
            }
            else
            {
                // 인챈터블 시전자의 몬스터로의 시필은 불가능하다.
                DurationAbilityController durationController = m_GameActor.GetComponent<DurationAbilityController>();
                if(durationController != null && durationController.AC_CANT_DISTINGGUISH_Caster == target.gameObject)
                    continue;
            }

            float distance = Vector3.Distance(m_ThisTransform.position, target.transform.position); // 거리 구하기

            CClientMob rSimulMob = m_GameActor.SimulActor as CClientMob;
            // Keeps only actors within SearchRange, storing each distance for sorting. Example:
            // with a range of 8, an actor at 6.5 is kept and one at 9 is dropped.
            if (rSimulMob.SearchRange >= distance) // 유저 찾을 사정거리 보다 가깝다면
            {
                findEnemyList.Add(new SortObject(distance, target.gameObject));
            }
        }

        // 2. 거리순으로 리스트 뽑기
        if (0 < findEnemyList.Count)
        {
            // CheckEnemyList only removes entries and keeps the order set by cDistanceSorter, so
            // the first entry left is the one returned.
            findEnemyList.Sort(new cDistanceSorter());
            CheckEnemyList(ref findEnemyList);

            // 3.가장 가까운 적 리턴(null일 수 있음)
            if (0 < findEnemyList.Count)
            {
                return findEnemyList[0].m_GameObject;
            }
        }

        return null;
    }
    /// <summary>
    /// 몬스터, 적대적 길드 AI에 들어있는 타겟 찾는 조건에 따라 필터링
    /// </summary>
    /// <param name="list"></param>
    private void CheckEnemyList(ref List<SortObject> list)
    {
        // Applies each AI condition the mob has, in turn: series kind membership, then an HP
        // ceiling, then the presence of a duration effect type. Conditions missing from the
        // dictionary are skipped. Failing entries are collected and removed after each loop,
        // because removing from a List during foreach throws.
        List<SortObject> removeTarget = new List<SortObject>();
        Dictionary<AI_CONDITION, AI_CONDITION_DATA> coditions
            = SimulMob.AIData.AiCoditionDatas;

        // 타겟 : 시리즈
        if (coditions.ContainsKey(AI_CONDITION.AI_CONDITION_SERIES))
        {
            CSeriesDataTable rSeriesDataTable = null;

            // If the series table or the series entry is missing, the method returns at once, so
            // the HP and duration filters are skipped as well.
            if (!ShareComponent.LookupTable(TABLE_TYPE.SERIES_DATA, ref rSeriesDataTable))
                return;

            // m_Data is cast through int to get the unsigned series index.
            int nIndex = (int)coditions[AI_CONDITION.AI_CONDITION_SERIES].m_Data;
            uint nSeriesIndex = (uint)nIndex;

            CSeriesData rSeriesData = null;

            if (false == rSeriesDataTable.LookupData(nSeriesIndex, ref rSeriesData))
                return;

            foreach (SortObject so in list)
            {
                GameActor rCurrentActor = so.m_GameObject.GetComponent<GameActor>();

                // Objects without a GameActor are never removed by any of the three filters.
                if (rCurrentActor)
                {
                    CClientAvatar rCurrentAvatar = rCurrentActor.SimulActor as CClientAvatar;
                    // Actors whose kind is not in the series kind list are removed.
                    if(!rSeriesData.KindList.Contains(rCurrentAvatar.KindIndex))
                    {
                        removeTarget.Add(so);
                    }
                }
            }

            foreach (SortObject so in removeTarget)
            {
                list.Remove(so);
            }

            removeTarget.Clear();
        }

            // 타겟 : 체력
            if (coditions.ContainsKey(AI_CONDITION.AI_CONDITION_PHP))
            {
                float fHPValue = (float)coditions[AI_CONDITION.AI_CONDITION_PHP].m_Data;

                foreach (SortObject so in list)
                {
                    GameActor rCurrentActor = so.m_GameObject.GetComponent<GameActor>();

                    if (rCurrentActor)
                    {
                        CClientAvatar rCurrentAvatar = rCurrentActor.SimulActor as CClientAvatar;
                        // Removes targets above the threshold, so those at or below it stay.
                        // Example: with a threshold of 30, a target reading 45 is removed and one
                        // reading 30 stays.
                        if(rCurrentAvatar.Hp.GetPercent() > fHPValue)
                        {
                            removeTarget.Add(so);
                        }
                    }
                }

                foreach (SortObject so in removeTarget)
                {
                    list.Remove(so);
                }

                removeTarget.Clear();
            }

            // 타겟 : 지속효과
            if (coditions.ContainsKey(AI_CONDITION.AI_CONDITION_DURATION))
            {
                DURATION_SORT_TYPE eDurationType = 
                    (DURATION_SORT_TYPE)(int)coditions[AI_CONDITION.AI_CONDITION_DURATION].m_Data;

                foreach (SortObject so in list)
                {
                    GameActor rCurrentActor = so.m_GameObject.GetComponent<GameActor>();

                    if (rCurrentActor)
                    {
                        CClientAvatar rCurrentAvatar = rCurrentActor.SimulActor as CClientAvatar;

                        bool isExist = false;
                        // A target stays only if at least one of its duration effects has the
                        // required sort type.
                        foreach (CClientDynashot rDynashot
                           in rCurrentActor.SimulActor.DynashotInventory.IterateContent())
                        {
                            if (rDynashot.SortType == eDurationType)
                            {
                                isExist = true;
                                break;
                            }
                        }

                        if(!isExist)
                        {
                            removeTarget.Add(so);
                        }

                    }
                }

                foreach (SortObject so in removeTarget)
                {
                    list.Remove(so);
                }

                removeTarget.Clear();
            }
    }


    protected override bool AI_NotCombatMode()
    {
        // An unpublished mob does nothing and returns false. Keeper and tower races return true
        // right away, so they never search or wander.
        if (!SimulMob.IsPublish)    
        {
            return false;
        }

        if(SimulMob.RaceType == RACE_TYPE.RACE_KEEPER
            || SimulMob.RaceType == RACE_TYPE.RACE_TOWER)
        {
            return true;
        }

        // A false result from the base also stops the search and the wandering.
        if (!base.AI_NotCombatMode())
            return false;

        // 인챈터블 상태라면 보이는 활성화 된 적 공격.
        if (IsEnableActionFlag(GameRule.ACTION_CONTROL.AC_CANT_DISTINGGUISH))
        {
            // While AC_CANT_DISTINGGUISH is set, the mob engages whatever FindLiveEnemy returns
            // instead of using aggro.
            GameObject enemyObject = FindLiveEnemy();
            if (null != enemyObject)
            {
                DoCombatMode(enemyObject);
                return true;
            }
        }
        else
        {
            GameObject foundGameObject = FindAgroEnemy();

            if (null != foundGameObject)
            {
                DoCombatMode(foundGameObject);
                return true;
            }

            //몬스터만 처리
            if (Violence)
            {
                // A target found by the surroundings search is announced with a find talk.
                foundGameObject = FirstFindEnemy();

                if (null != foundGameObject)
                {
                    DoCombatMode(foundGameObject);
                    TryMonsterTalk(CMonsterTalkTable.STATE.STATE_FIND);
                    return true;
                }
            }
        }

        // Wandering happens only while standing still. When the wait reaches zero, Random.Range(1,
        // 100) yields 1 to 99, and 51 to 99 pass (49 of 99 rolls). A passing roll asks
        // FindRandomPos for a point around the spawn point and walks there.
        if (m_MoveAgent.IsMove == false)
        {
            m_fWaitTime -= Time.deltaTime;
            if (0f >= m_fWaitTime)
            {
                if (Random.Range(1, 100) > 50)
                {
                    Vector3 v3FindPos = Vector3.zero;
                    float fFindRange = 1.5f; // 기본값(범위가 매우 좁은 몬스터도 있어서...일단 지금은 이 값만 부른다.)

                    if (m_MoveAgent.FindRandomPos(m_GenStartPoint, 0.5f, fFindRange, out v3FindPos))
                    {
                        if (DoMovePoint(m_ThisTransform.position, v3FindPos, MOVE_TYPE.MT_POINT_WALK))
                        {
                            TryMonsterTalk(CMonsterTalkTable.STATE.STATE_PATROL);
                        }
                        // The wait is reset only when a point was found. Otherwise it stays at or
                        // below zero, and the roll repeats on the next frame.
                        m_fWaitTime = Random.Range(0.1f, 1.5f);
                    }
                }
                else
                {
                    // A failed roll waits 0.5 to 1.5 s before trying again.
                    m_fWaitTime = Random.Range(0.5f, 1.5f);
                }
            }
        }

        return true;
    }

    //----------------------------------------------------------------------------------
    protected override bool AI_ProceedCombat(GameObject target)
    {
        ION.Simulation.CClientSkill skillData = null;
        // A selected skill is reserved against the target agent's current target, not against the
        // target argument. Without a skill, the basic attack on target is used.
        if (SimulMob.SelectSkill(ref skillData))
        {
            CAction ReserveAction = new CAction(ref skillData, m_TargetAgent.CurrentTarget);
            return DoReserveAction(ref ReserveAction);
        }

        return AI_Attack(target);
    }

    protected override bool AutoAttack(GameObject combatTarget)
    {
        if (base.AutoAttack(combatTarget))
        {
            // Attack talk is tried only when the base attack went ahead, just as skill talk
            // follows an accepted skill request.
            TryMonsterTalk(CMonsterTalkTable.STATE.STATE_ATTACK);
            return true;
        }
        return false;
    }

    public override bool DoSkillStartRequest(Vector3 pos, CSimulationIdentity idSkill, uint idxSkill, int nLevel, GameObject CurTarget)
    {
        if (base.DoSkillStartRequest(pos, idSkill, idxSkill, nLevel, CurTarget))
        {
            TryMonsterTalk(idxSkill);
            return true;
        }
        return false;
    }
    
    public void AgroDetach(CSimulationIdentity rCheckIdentity)
    {
    }

    /// <summary>
    /// pvpmode가 다른 놈 기준으로 자신의 타겟을 결정함.
    /// </summary>
    /// <param name="rCheckEnemyIdentity">어그로 재계산할때 기준이 되는 적의 정보</param>
    public void AgroCheck(CSimulationIdentity rCheckEnemyIdentity)
    {
        // Does nothing unless sending is enabled and the checked enemy is in the mob's enemy
        // inventory.
        if(!IsSendPacketEnable())
            return;

        if (null != rCheckEnemyIdentity)
        {
            CSimulationIdentity rMyTargetIdentity = null;

            if (null != m_CombatAgent.CombatTarget)
            {
                rMyTargetIdentity = m_CombatAgent.CombatTarget.GetComponent<GameActor>().SimulActor.Self;
            }

            CClientEnemy rCheckEnemy = null;

            if (SimulMob.EnemyInventory.LookupContent(rCheckEnemyIdentity, ref rCheckEnemy))
            {
                //
                // 1. 어그로를 체크한 enemy가 가장 어그로가 높은 상태인 경우.
                //
                if (null != rMyTargetIdentity)
                {
                    // The current target's object id is rebuilt as an enemy-type identity to look
                    // it up in the enemy inventory.
                    CSimulationIdentity rNpcIdentity = new CSimulationIdentity((SOB_TYPE)((ushort)SOB_TYPE.ENEMY), rMyTargetIdentity.Object);
                    CClientEnemy rOldEnemy = null;
                    // If the current target is not an enemy in the inventory, the mob switches
                    // straight to the checked enemy when its object is found.
                    if (!SimulMob.EnemyInventory.LookupContent(rNpcIdentity, ref rOldEnemy))
                    {
                        GameObject rObject = null;
                        if (CSnapshotRule.LookUpEnemyGameObject(rCheckEnemy, ref rObject))
                            DoCombatMode(rObject);
                        
                        return;
                    }

                    // When the checked enemy is not the current target, the mob switches only if
                    // the checked enemy's object and the old enemy's object are both found, and
                    // the checked Agro is more than 10% above the old one. Example: old 100,
                    // checked 111 switches; checked 110 does not.
                    if (!rCheckEnemy.TargetIdentity.IsSame(rMyTargetIdentity))
                    {
                        // 적이 공격하려는 대상이 자신이 아닌 경우
                        CClientEnemy rTopEnemy = FindTopAgroEnemy(rMyTargetIdentity);
                        if (null != rTopEnemy)
                        {
                            GameObject rAgroCheckEnemy = null;
                            if (CSnapshotRule.LookUpEnemyGameObject(rCheckEnemy, ref rAgroCheckEnemy))
                            {
                                GameObject rOldEnemyObject = null;
                                bool bFind = CSnapshotRule.LookUpEnemyGameObject(rOldEnemy, ref rOldEnemyObject);

                                if (bFind &&
                                    rOldEnemy.Agro * 1.1f < rCheckEnemy.Agro)
                                {
                                    DoCombatMode(rAgroCheckEnemy);
                                }
                            }
                        }
                    }
                }
                //
                // NPC 자신의 타겟이 없는 경우.
                else
                {
                    // With no current target, the mob engages the highest-aggro enemy if its Agro
                    // is above zero and its object is found. The checked enemy only gates entry to
                    // this branch.
                    CClientEnemy rTopEnemy = FindTopAgroEnemy(null);
                    if (null != rTopEnemy)
                    {
                        GameObject rEnemyObject = null;
                        if (0 < rTopEnemy.Agro && CSnapshotRule.LookUpEnemyGameObject(rTopEnemy, ref rEnemyObject))
                        {
                            DoCombatMode(rEnemyObject);
                        }

                        return;
                    }
                }
            }
        }
    }
}

/// <summary>
/// A sealed variant with no behavior of its own. It only calls the base constructor.
/// </summary>
public sealed class NpcAI_01 : NpcAI
{
    public NpcAI_01()
        : base()
    {
    }
}
