/*
 * Follows a navmesh path one corner at a time for one moving actor. FindPath snaps both ends onto
 * the navmesh, computes a path, caches its total length and resets a cursor made of a corner index
 * plus the distance already walked on the current segment. Move advances that cursor by a given
 * distance on each call and reports the new position. GetMoveDir reports the current segment's
 * flat direction when it changes, ReverseSeekPoint finds a point a set distance back from the path
 * end, and Stop drops the path.
 */
using UnityEngine;
using System.Collections;


public class PathAgent
{
	public enum MoveState
	{
		MoveUnknown,
		MoveContinue,
		MoveEnd	
	}

    private NavMeshPath m_CurPath;
    private Vector3     m_StartPos;
    private Vector3     m_EndPos;

    /// <summary>
    /// Corner that starts the current segment; -1 until a path has been found.
    /// </summary>
    private int         m_CurWayPointIndex      = -1;
    /// <summary>
    /// Distance already covered along the current segment, measured from its start corner.
    /// </summary>
    private float       m_CurWayPointMovement   = 0f;

    private float       m_PathLength = 0.0f;   // 속성에 포함
    /// <summary>
    /// Last direction reported by GetMoveDir, so an unchanged segment direction reports false.
    /// </summary>
    private Vector3     m_OldDir    = Vector3.zero;
    private Vector3     m_CurPos    = Vector3.zero;

    //--------------- 프로퍼티 -----------------------

    public Vector3  EndPos
    {
        get { return m_EndPos; }
        set { m_EndPos = value; }
    }

    public float    PathLength
    {
        get { return m_PathLength; }
        set { m_PathLength = value; }
    }

    public Vector3  CurPos
    {
        get { return m_CurPos; }
    }

    //--------------- 이 동 ------------------------

    public void Stop()
    {
        m_CurPath = null;
    }

	//	point positioning test
	public bool GetNavmeshPoint(Vector3 vPos, out Vector3 retPoint)
	{
        retPoint = Vector3.zero;
        NavMeshHit hitInfo;
        // Searches within 1 unit of vPos on navmesh area mask 1; on a miss retPoint stays
        // Vector3.zero.
        if( true == NavMesh.SamplePosition( vPos, out hitInfo, 1f, 1) )
		{
			retPoint = hitInfo.position;
			return true;
		}
		return false;
	}

	//	for knock back point
	public bool FindRandomPos(Vector3 vCenterPos, float fMinDistance, float fMaxDistance, out Vector3 rPos)
	{
		// Same 8-sector random search as the one in MoveAgent, but with a single pass, one random
		// distance and no range check on the snapped point; after 8 misses rPos is Vector3.zero.
		rPos = Vector3.zero;
		float fFindDistance =  Random.Range(fMinDistance, fMaxDistance);
		ArrayList integerTable = new ArrayList{0,1,2,3,4,5,6,7};
		int count = integerTable.Count;
		
		Vector3 FindRotation = Vector3.zero;
		float degreeOffset = 360f / count;
        for( int i = 0; i < count; i++ )
        {
            int id = Random.Range(0, integerTable.Count);
            int tableIndex = (int)integerTable[id];
            float degreeMin = tableIndex * degreeOffset;
			
            FindRotation.y = Random.Range( degreeMin,  degreeMin + degreeOffset);
			
            GameObject tempObject = new GameObject();
            Transform tempTransform = tempObject.transform;
            tempTransform.eulerAngles = FindRotation;
			
            Vector3 testPos = vCenterPos + tempTransform.forward * fFindDistance;

            Object.Destroy(tempObject);

			//	position collision test
			if( true == GetNavmeshPoint(testPos, out rPos) )
			{
	            return true;
			}
            integerTable.Remove(tableIndex);        
        }
		
        return false;
	}


    public bool GetMoveDir(ref Vector3 Dir)
    {
        if (m_CurPath == null) return false;
        // Valid only while the cursor sits on a real segment, because the last corner has no
        // following segment.
        if (m_CurWayPointIndex < 0 || m_CurWayPointIndex >= m_CurPath.corners.Length - 1)
            return false;

        Vector3 v1 = new Vector3();
        Vector3 v2 = new Vector3();
        GetWayPoint(m_CurWayPointIndex, ref v1);
        GetWayPoint(m_CurWayPointIndex + 1, ref v2);

        Dir = v2 - v1;
        // The direction is flattened to the horizontal plane, so height changes between corners do
        // not tilt the actor.
        Dir.y = 0.0f;

        if (m_OldDir != Dir)
        {
            m_OldDir = Dir;

            return true;
        }

        return false;
    }

    public bool FindPath(Vector3 vStartPos, Vector3 vEndPos)
    {
        if (!GetNavmeshPoint(vStartPos, out m_StartPos)) return false;
        if (!GetNavmeshPoint(vEndPos, out m_EndPos)) return false;

        m_CurPath = new NavMeshPath();
        if (!NavMesh.CalculatePath(m_StartPos, m_EndPos, 1, m_CurPath))
            return false;

        // Length and cursor are reset only after a successful path calculation.
        m_PathLength = ClacPathLegth();

        m_CurWayPointIndex = 0;
        m_CurWayPointMovement = 0;

        return true;
    }

    private float ClacPathLegth()
    {
        float pathLength = 0;

        Vector3 v1 = new Vector3();
        Vector3 v2 = new Vector3();
        for (int i = 0; i < m_CurPath.corners.Length - 1; i++)
        {
            GetWayPoint(i, ref v1);
            GetWayPoint(i + 1, ref v2);
            pathLength += Vector3.Distance(v1, v2);
        }

        return pathLength;
    }

    /// <summary>
    /// Only the upper bound is checked; for an index past the end, point keeps its previous value
    /// and false is returned.
    /// </summary>
    public bool GetWayPoint(int WayPointIndex, ref Vector3 point)
    {
        if (WayPointIndex < m_CurPath.corners.Length)
        {
            point = m_CurPath.corners[WayPointIndex];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks segments backward from the last corner, using up fLength. Example: corners A, B, C
    /// with AB = 3, BC = 2 and fLength 2.8: the segment from C to B is 2, which leaves 0.8 and sets
    /// the point to B; the segment from B to A is 3, longer than 0.8, so the result is B moved 0.8
    /// toward A. It returns the zero vector when the whole path is shorter than fLength.
    /// </summary>
    public Vector3 ReverseSeekPoint(float fLength )
    {
        if (m_PathLength < fLength)
        {
            return Vector3.zero;
        }

        Vector3 point = new Vector3();
        Vector3 v1 = new Vector3();
        Vector3 v2 = new Vector3();
        for (int i = (m_CurPath.corners.Length - 1); i > 0; i--)
        {
            GetWayPoint(i, ref v1);
            GetWayPoint(i - 1, ref v2);

            Vector3 v3 = v2 - v1;
            float vLength = Vector3.Magnitude(v3);

            float newLength = vLength - fLength;
            v3.Normalize();

            if (newLength > 0)    // 타겟이랑 출발 위치 보다 도착위치가 멀다.
            {
                point = v1 + (v3 * fLength);
                break;
            }
            else if (newLength <= 0)  // 타겟이랑 출발 위치 보다 도착위치가 가깝다.  // 길이를 빼고 포인트를 버린다.
            {
                fLength = fLength - vLength;
                point = v2;
            }
        }

        return point;
    }

    /// <summary>
    /// Advances the cursor by movement and writes the new position to CurPos. Example: segments of
    /// 3 and 4 with movement 5 from the start: the first segment ends within reach, so the cursor
    /// moves to corner 1 with 2 left; then it moves 2 along the second segment and MoveContinue is
    /// returned. Once the last corner is reached, MoveEnd is returned.
    /// </summary>
    public MoveState Move( float movement, ref Vector3 CurPos )
    {
		// A path with one corner or none has no segment to walk.
		if (m_CurPath.corners.Length <= 1)
			return MoveState.MoveUnknown;
		
        if (m_CurWayPointIndex < 0 ||
            m_CurWayPointIndex >= (m_CurPath.corners.Length - 1))
		{
            CurPos = m_CurPos;
            return MoveState.MoveEnd;
		}            

        Vector3 v1 = new Vector3();
        Vector3 v2 = new Vector3();

        while (true)
        {
            if (m_CurWayPointIndex >= (m_CurPath.corners.Length - 1))
            {
                GetWayPoint(m_CurWayPointIndex, ref m_CurPos);
                CurPos = m_CurPos;
                return MoveState.MoveEnd;
            }

            GetWayPoint(m_CurWayPointIndex, ref v1);
            GetWayPoint(m_CurWayPointIndex + 1, ref v2);

            Vector3 v3 = v2 - v1;
            v3.Normalize();

            float length = Vector3.Distance(v2, v1) - m_CurWayPointMovement;

            // Movement left over after reaching a corner carries into the next segment, so one
            // call can pass several corners.
            if (length > movement)
            {
                m_CurWayPointMovement += movement;
                m_CurPos = v1 + (v3 * m_CurWayPointMovement);
                CurPos = m_CurPos;
                return MoveState.MoveContinue;
            }
			else if (length <= movement)
			{
				m_CurWayPointMovement = 0;
				m_CurWayPointIndex++;
				movement -= length;
				m_CurPos = v2;
				CurPos = m_CurPos;
			}
        }
    }
}
