/*
 * Moves an actor along navmesh paths, either to a fixed point or toward a target object while
 * keeping a gap. MovePoint and MoveTarget build a path in the actor's private PathAgent, set the
 * speed, place the transform at the start point and raise IsMove. Update then advances along that
 * path by speed times frame time on each frame. It can also snap the actor to the Ground layer,
 * and it asks the actor controller to stop when the path ends or the target is close enough.
 * MoveStop clears the moving state and places the actor at a given position and heading, while
 * FindRandomPos and IsTestPath only query the navmesh.
 */
using UnityEngine;
using System.Collections;

public sealed class MoveAgent : ActorAgentBase
{
    private Vector3 m_RayStartPos = Vector3.zero;
    private Vector3 m_TargetPoint;
    private Vector3 m_Velocity;
    private Ray     m_Ray;

    /// <summary>
    /// Compared by IsTraceTarget against an object's instance id; it starts at 0.
    /// </summary>
    private int     m_TargetInstanceID      = 0;
    private ION.Rule.MOVE_TYPE m_MoveType   = ION.Rule.MOVE_TYPE.MT_UNKNOWN;

    private bool    m_bUpdateAdjustPos      = false;
    private bool    m_bMove                 = false;
    private GameObject  m_MoveTarget        = null;
    private Transform   m_ThisTransform     = null;
    private PathAgent   m_PathAgent;
    
    /// <summary>
    /// Shared by every MoveAgent, so IsTestPath can check reachability without touching any actor's
    /// own path; each call overwrites the path this agent holds.
    /// </summary>
    private static PathAgent ms_TempPathAgent = new PathAgent();
    
    /// <summary>
    /// Written by PathAgent.Move each frame and then copied to the transform; while it is the zero
    /// vector, Update skips ground snapping.
    /// </summary>
    private Vector3  m_MovePos              = Vector3.zero;
    /// <summary>
    /// Extra clearance added to both radii when approaching a target; a negative value makes
    /// MoveTarget path straight to the target position.
    /// </summary>
    public float    m_fTargetGap            = 0f;
    public RaycastHit m_RayHitInfo          = new RaycastHit();

    public  float   m_fCurrentMoveSpeed     = 0f;
    /// <summary>
    /// Set to the new path's length when a move starts and to 0 by MoveStop; nothing here lowers it
    /// while the actor advances.
    /// </summary>
    public  float   m_fRemainDistance       = 0f;

    //--------------------- 프로퍼티 ----------------------

    public bool IsMove
    {
        get { return m_bMove; }
        set { m_bMove = value; }
    }

    public bool IsSkillMove
    {
        get { return m_MoveType == ION.Rule.MOVE_TYPE.MT_SKILL; }
    }

    public RaycastHit RayHitInfo
    {
        get { return m_RayHitInfo; }
        set { m_RayHitInfo = value; }
    }

    public float TargetGap
    {
        get { return m_fTargetGap; }
        set { m_fTargetGap = value; }
    }

    public GameObject moveTarget
    {
        get { return m_MoveTarget; }
        set { m_MoveTarget = value; }
    }

    public ION.Rule.MOVE_TYPE MoveType
    {
        get { return m_MoveType; }
        set { m_MoveType = value; }
    }

    public bool UpdateAdjustPos
    {
        get { return m_bUpdateAdjustPos; }
        set { m_bUpdateAdjustPos = value; }
    }

    public Vector3 TargetPoint
    {
        get { return m_TargetPoint; }
    }

    //-------------------- 무 브 -------------------

    private void Awake()
    {
        m_ThisTransform = GetComponent< Transform >();
        m_PathAgent = new PathAgent();
    }

    protected override void Start()
    {
        base.Start();
    }

    public float GetCurrentMoveSpeed()
    {
        return m_fCurrentMoveSpeed;
    }

    /// <summary>
    /// Uses the walk speed only when the actor has a SimulActor and the stored move type is
    /// MT_POINT_WALK, otherwise the normal MoveSpeed; m_MoveType is read as it stands at call time.
    /// </summary>
    private void SetCurrentMoveSpeed()
    {
        // 이동 속도 설정
        if ((null != m_ActorController.gameActor.SimulActor) &&
            (m_MoveType == ION.Rule.MOVE_TYPE.MT_POINT_WALK))
        {
            m_fCurrentMoveSpeed = m_ActorController.gameActor.MoveSpeed_Walk;
        }
        else
        {
            m_fCurrentMoveSpeed = m_ActorController.gameActor.MoveSpeed;
        }
    }

    /// <summary>
    /// Casts a ray 2.5 units straight down from 1.5 units above pos, hitting only the Ground layer,
    /// so ground from 1.5 above to 1.0 below pos is found. On a hit pos becomes the hit point and
    /// true is returned; on a miss pos is unchanged. The hit is also stored in the public
    /// m_RayHitInfo.
    /// </summary>
    public bool AdjustGroundOnPos(ref Vector3 pos)
    {
        m_RayStartPos.x = pos.x;
        m_RayStartPos.y = pos.y + 1.5f;
        m_RayStartPos.z = pos.z;

        m_Ray.origin = m_RayStartPos;
        m_Ray.direction = -Vector3.up;

        int iLayerGround = 1 << LayerMask.NameToLayer("Ground");
        if (Physics.Raycast(m_Ray, out m_RayHitInfo, 2.5f, iLayerGround))
        {
            pos = m_RayHitInfo.point;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Searches around the actor's current position.
    /// </summary>
    public bool FindRandomPos(float fMinDistance, float fMaxDistance, out Vector3 rPos)
    {
        return FindRandomPos(m_ThisTransform.position, fMinDistance, fMaxDistance, out rPos);
    }

    /// <summary>
    /// Splits the circle into 8 sectors of 45 degrees and tries each once in random order, at a
    /// random yaw inside the sector. A candidate lies at the search distance in that direction, is
    /// snapped to the navmesh within 1 unit, and is accepted only if its distance from the origin
    /// still lies between min and max. The first pass uses a random distance in that range, the
    /// second pass fMinDistance; after 16 failed tries it returns false with Vector3.zero.
    /// </summary>
    public bool FindRandomPos(Vector3 originPoint, float fMinDistance, float fMaxDistance, out Vector3 rPos)
    {
        //통과시킬 카운트 테스트
        const int TEST_PASS_COUNT = 2;

        //1. min ~ max 거리중 처음 찾을 거리를 획득한다.
        float fFindDistance =  Random.Range(fMinDistance, fMaxDistance);
        //2. 테스트할 테이블, 카운트 설정
        ArrayList integerTable = new ArrayList{0,1,2,3,4,5,6,7};
        // Sectors not yet tried in this pass; each tried sector is removed so it cannot be picked
        // twice.
        ArrayList testTable = new ArrayList();
        testTable.AddRange(integerTable);
        int count = integerTable.Count;
       
        Vector3 FindRotation = Vector3.zero;

        float degreeOffset = 360f / count;
        for( int loop = 0; loop < TEST_PASS_COUNT; loop++ )
        {
            for( int i = 0; i < count; i++ )
            {
                // Example: with sectors 2 and 5 left, id is 0 or 1; picking sector 5 gives a yaw
                // between 225 and 270 degrees.
                int id = Random.Range(0, testTable.Count);
                int tableIndex = (int)testTable[id];
                float degreeMin = tableIndex * degreeOffset;

                FindRotation.y = Random.Range( degreeMin,  degreeMin + degreeOffset);
               
                // A temporary object turns the yaw into a horizontal forward vector; only that
                // direction is read before the object is destroyed.
                GameObject tempObject = new GameObject();
                Transform tempTransform = tempObject.transform;
                tempTransform.eulerAngles = FindRotation;
                
                Vector3 testPos = originPoint + tempTransform.forward * fFindDistance;
                
                Object.Destroy(tempObject);

                NavMeshHit hitInfo;
                if( true == NavMesh.SamplePosition( testPos, out hitInfo, 1f , 1) )
                {
                    float fDis = Vector3.Distance( originPoint, hitInfo.position );
                    if (fDis >= fMinDistance && fDis <= fMaxDistance)
                    {
                        rPos = hitInfo.position;
                        return true;
                    }
                }

                testTable.Remove(tableIndex); 
            }

            // The table is empty after a full pass, so it is refilled for the second pass, which
            // tests at the minimum distance.
            testTable.AddRange(integerTable);
            fFindDistance = fMinDistance;
        }

        rPos = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Runs only while a controller is set and IsMove is true. The facing is changed only when the
    /// path segment direction changes; then the agent advances by speed times frame time, the
    /// position is written, and a stop is requested when the path ends or the target is within
    /// reach.
    /// </summary>
    void Update()
    {
        if (m_ActorController != null && m_bMove)
        {
            Vector3 dir = m_ActorController.LookDirection;

            // 캐릭터 진행 방향 갱신 여부 확인
            if (m_PathAgent.GetMoveDir(ref dir))
            {
                m_ActorController.SetLookDirection(ref dir);
            }

            // 이동 진행
            PathAgent.MoveState eState = m_PathAgent.Move(m_fCurrentMoveSpeed * Time.deltaTime, ref m_MovePos);

            // 땅(Ground) 높이에 맞게 위치 내리기, 땅 높이 아래로는 못내려오게
            if (m_bUpdateAdjustPos && m_MovePos != Vector3.zero) 
                AdjustGroundOnPos(ref m_MovePos);

            // 위치 갱신
            m_ThisTransform.position = m_MovePos;

            // 길 찾기 완료 하였거나, 목표 지점에 도착하면 멈춘다.
            if (eState == PathAgent.MoveState.MoveEnd )
            {
                // IsMove is not cleared here, so while the path stays ended this request repeats
                // every frame until IsMove is turned off.
                m_ActorController.DoMoveStopRequest(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);
            } 
            else if (m_MoveTarget)
            {
                // 서로간의 크기와 거리를 구해 최소 거리 기준 이내이면 멈춘다.
                float kDistance = Vector3.Distance(m_ThisTransform.position, moveTarget.transform.position);
                float fRadius = gameObject.GetComponent<GameActor>().Radius;
                float fTargetRadius = m_MoveTarget.GetComponent<GameActor>().Radius;
                // Example: own radius 0.5, target radius 0.5 and gap 2 give 0.5 + 0.5 + 1.9 = 2.9,
                // so a stop is requested once the centres are 2.9 apart or closer. The 0.95 factor
                // exceeds the 0.9 that MoveTarget uses to place the path end, so this threshold is
                // slightly larger than the planned distance.
                float fOffset = fTargetRadius + fRadius + TargetGap * 0.95f;

                if (fOffset >= kDistance)
                {
                    m_ActorController.DoMoveStopRequest(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine form of the same per-frame step as Update, yielding one frame per pass. Unlike
    /// Update it ends itself with yield break after requesting a stop, and it does not check for a
    /// missing controller.
    /// </summary>
    IEnumerator MoveUpdate()
    {
        while (m_bMove)
        {
            Vector3 dir = m_ActorController.LookDirection;

            // 캐릭터 진행 방향 갱신 여부 확인
            if (m_PathAgent.GetMoveDir(ref dir))
            {
                m_ActorController.SetLookDirection(ref dir);
            }

            // 이동 진행
            PathAgent.MoveState eState = m_PathAgent.Move(m_fCurrentMoveSpeed * Time.deltaTime, ref m_MovePos);

            // 땅(Ground) 높이에 맞게 위치 내리기, 땅 높이 아래로는 못내려오게
            if (m_bUpdateAdjustPos && m_MovePos != Vector3.zero) 
                AdjustGroundOnPos(ref m_MovePos);

            // 위치 갱신
            m_ThisTransform.position = m_MovePos;

            // 길 찾기 완료 하였거나, 목표 지점에 도착하면 멈춘다.
            if (eState == PathAgent.MoveState.MoveEnd )
            {
                m_ActorController.DoMoveStopRequest(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);
                yield break;
            } 
            else if (m_MoveTarget)
            {
                // 서로간의 크기와 거리를 구해 최소 거리 기준 이내이면 멈춘다.
                float kDistance = Vector3.Distance(m_ThisTransform.position, moveTarget.transform.position);
                float fRadius = gameObject.GetComponent<GameActor>().Radius;
                float fTargetRadius = m_MoveTarget.GetComponent<GameActor>().Radius;
                float fOffset = fTargetRadius + fRadius + TargetGap * 0.95f;

                if (fOffset >= kDistance)
                {
                    m_ActorController.DoMoveStopRequest(m_ThisTransform.position, m_ThisTransform.eulerAngles.y);
                    yield break;
                }
            }

            yield return null;
        }
    }

    public bool IsTraceTarget( GameObject targetObject )
    {
        return targetObject.GetInstanceID() == m_TargetInstanceID;
    }

    /// <summary>
    /// Reports whether a navmesh path can be built between two distinct points, using the shared
    /// static agent; identical points count as no path.
    /// </summary>
    public static bool IsTestPath(Vector3 startPoint, Vector3 destPoint)
    {
        if (startPoint == destPoint)
            return false;

		if (!ms_TempPathAgent.FindPath (startPoint, destPoint))
			return false;
		return true;
    }

    /// <summary>
    /// Fails without changing state when the points are equal, no path is found, or the computed
    /// speed is not positive. On success the actor is placed at startPoint, any follow target is
    /// cleared and IsMove turns on, so Update starts walking the path on the next frame.
    /// </summary>
    public bool MovePoint(Vector3 startPoint, Vector3 destPoint, ION.Rule.MOVE_TYPE eMoveType)
    {
        if (startPoint == destPoint)
            return false;
        
        // 경로 설정
        if (!m_PathAgent.FindPath(startPoint, destPoint)) 
            return false;
        
        // 이동속도 설정
        SetCurrentMoveSpeed();
        if (m_fCurrentMoveSpeed <= 0)
            return false;

        // 지점 이동
        m_ThisTransform.position = startPoint;
        MoveType = eMoveType;
        // EndPos is the destination after snapping to the navmesh, so it can differ slightly from
        // destPoint.
        m_TargetPoint = m_PathAgent.EndPos;
        m_fRemainDistance = m_PathAgent.PathLength;
        moveTarget = null;
        IsMove = true;

        return true;
    }

    public Vector3 PathTargetPos()
    {
        return m_PathAgent.EndPos;
    }

    /// <summary>
    /// Returns the space left between two circles once the gap is added; a negative result means
    /// they are already closer than the gap. Example: centres 5 apart, radii 0.5 and 1, and gap 1
    /// give 5 - 2.5 = 2.5.
    /// </summary>
    public float CheckDistance( Vector3 sourcePoint, Vector3 targetPoint, float sourceRaius, float targetRadius, float fTargetGap )
    {
        float fOffset = sourceRaius + targetRadius + fTargetGap;
        float distance = Vector3.Distance(sourcePoint, targetPoint);

        return distance - fOffset;
    }

    /// <summary>
    /// The closeness check measures from the transform's current position, not from startPoint. A
    /// negative gap paths directly to targetPos. Otherwise the path to targetPos is built, cut back
    /// by the offset with ReverseSeekPoint, and rebuilt from startPoint to that cut point. The call
    /// returns false without moving when the actor is already within the offset or any step fails;
    /// TargetGap is stored even then.
    /// </summary>
    public bool MoveTarget(Vector3 startPoint, GameObject targetObject, Vector3 targetPos, ION.Rule.MOVE_TYPE eMoveType, float fTargetGap)
    {
        // 타겟과 소스 사이의 거리 측정
        float distance = Vector3.Distance(m_ThisTransform.position, targetPos);

        // 타겟과의 반지름 오프셋 (소스&타겟 반지름)
        float sourceRadius = gameObject.GetComponent<GameActor>().Radius;
        // Without a target object, the target's radius is taken to equal the actor's own.
        float targetRadius = sourceRadius;
        TargetGap = fTargetGap;

        // 타겟 지정했을 때는 타겟의 반지름을 측정
        if (targetObject != null)
            targetRadius = targetObject.GetComponent<ION_Object>().Radius;

        if (fTargetGap < 0)
        {
            // 갭이 음수일때는 스킬 타겟지정이므로 target 에 붙여서 pathFinding
            if (m_PathAgent != null)
            {
                if (!m_PathAgent.FindPath(startPoint, targetPos)) // 타겟의 위치로 경로 설정
                    return false;
            }
            else
            { 
                return false;
            }            
        }
        else
        {
            // 캐릭터 계산도 반지름을 넣어서 계산
            float fOffset = targetRadius + sourceRadius + TargetGap * 0.9f;
            // Example: radii 0.5 and 0.5 with gap 2 give an offset of 2.8, so a target 2.5 away is
            // already close enough and the call returns false.
            if (fOffset >= distance)  // 이미 가까우니 거리 리턴
                return false;

            if (m_PathAgent != null)
            {
                // 타겟의 경로 (새로 구해야 계산이 됨)
                if (m_PathAgent.FindPath(startPoint, targetPos))
                {
                    // 타겟의 경로에서 타겟과의 거리만큼 뒤로 걸어들어가서 출발 위치를 구함
                    Vector3 revTargetPos = m_PathAgent.ReverseSeekPoint(fOffset);
                    // ReverseSeekPoint returns the zero vector when the path is shorter than the
                    // offset, and that result is treated as failure here.
                    if (revTargetPos != Vector3.zero)
                    {
                        // 출발 위치 ~ 도착 위치 경로 계산
                        if (!m_PathAgent.FindPath(startPoint, revTargetPos))
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        // 이동속도 설정
        SetCurrentMoveSpeed();

        // 도착 위치
        m_TargetPoint = m_PathAgent.EndPos;

        // 거리 체크 갱신
        m_fRemainDistance = m_PathAgent.PathLength;

        // 이동 업데이트 시 사용
        MoveType = eMoveType;

        IsMove = true;
        // The actor is placed at startPoint and the follow target is set, so Update's distance
        // check uses this target from the next frame.
        m_ThisTransform.position = startPoint;
        moveTarget = targetObject;

        return true;
    }

    /// <summary>
    /// Ends any move: IsMove goes off so Update idles, the path is dropped, and the transform is
    /// set to the given point. Speed, remaining distance, move type and follow target are all
    /// reset.
    /// </summary>
    public void MoveStop( Vector3 point, float fDirAngle )
    {
        // 비 이동 상태로 바꾸고, 위치도 강제로 옮김(서버와의 데이터 동기)
        IsMove = false;

        // 경로 초기화
        m_PathAgent.Stop();

        // 정확한 연산을 위해 땅의 높이로 조정
        AdjustGroundOnPos(ref m_MovePos);

        // 서버로 부터 지정된 위치로 강제 이동
        m_ThisTransform.position = point;
        // Pitch and roll are zeroed; only the given yaw is kept.
        m_ThisTransform.eulerAngles = new Vector3(0, fDirAngle, 0);

        m_fRemainDistance = 0.0f;
        MoveType = ION.Rule.MOVE_TYPE.MT_UNKNOWN;
        moveTarget = null;

        m_fCurrentMoveSpeed = 0;
    }
}
