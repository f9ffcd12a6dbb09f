/*
 * Moves a character tile by tile over GameMain.TileMap and keeps it wandering. DoMoveTile asks the
 * tile map for a path, copies it into m_Path and switches to MT_MOVING_PATH. Update then walks the
 * path at MoveSpeed; at the end it stops on the target tile and calls DoMoveRandomPath, whose
 * coroutine picks walkable tiles until a move starts. DoMovePause halts to face the camera until
 * its timer runs out or DoReMove is called. A static list of live agents lets ShowCharacter hide
 * or show matching characters together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Simulation;


public class TileMapMoveAgent : MonoBehaviour {

    public enum MOVE_STATE
    {
        MT_UNKNOWN = 0,
        MT_STOP,
        MT_MOVE_PAUSE,
        MT_MOVING_PATH,
    };
    /// <summary>
    /// Nodes from the starting tile to the target; m_nCurPathIndex is the node being left, and
    /// m_fCurPathMovement is the distance already covered toward the next node.
    /// </summary>
    private MyPathNode[] m_Path;
    private MOVE_STATE m_eMoveState;
    private float m_fMoveSpeed;

    private int m_nTargetTileIndex = -1000;
    private int m_nCurPathIndex = -1;
    private int m_nCurTileNumber = -1;

    private Vector3 m_MoveDir = Vector3.zero;

    /// <summary>
    /// Turn blend factor: 1 means no turn is in progress, and setting it to 0 starts a turn toward
    /// m_MoveDir in Update.
    /// </summary>
    private float m_fRotateRate = 1.0f;
    
    private Transform m_Thistransform;
    private float m_fCurPathMovement = 0;
    private float m_fPauseTime = (float)0;

    private bool m_bFindingRandomPos = false;

    /// <summary>
    /// Static and shared by all agents; only ShowCharacter changes it.
    /// </summary>
    private static bool m_bShowCharactorMode = true;

    protected static List<TileMapMoveAgent> ms_List = new List<TileMapMoveAgent> ();

    private bool m_bRotate = true;
    public bool Rotate { 
        get { return m_bRotate; }
        set { m_bRotate = value; }
    }


    private ActorController m_ActorController;

    public MOVE_STATE MoveState
    {
        get { return m_eMoveState; }
        set { m_eMoveState = value; }
    }

    public float MoveSpeed
    {
        get { return m_fMoveSpeed; }
        set { m_fMoveSpeed = value; }
    }

    public bool ShowCharactorMode { 
        get { return m_bShowCharactorMode; }
    }

    // Use this for initialization
    void Awake () 
    {
        m_Thistransform = transform;
        // Registered here and removed in OnDestroy, so ShowCharacter reaches only live agents.
        ms_List.Add (this);
    }

    void OnDestroy ()
    {
        ms_List.Remove (this);
    }

    void Start()
    {
        m_ActorController = GetComponent<ActorController>();
    }

    public static void ShowCharacter ( bool bShow )
    {
        m_bShowCharactorMode = bShow;

        foreach ( TileMapMoveAgent agent in ms_List )
        {
            GameActor ga = agent.GetComponent<GameActor>();
            CClientAvatar av = ga.SimulActor as CClientAvatar;

            // Only wandering, dead or suspended avatars are affected; any other agent keeps its
            // active state.
            if ( av.BehaviorType == global::ION.Rule.BEHAVIOR_TYPE.BEHAVIOR_WANDER || av.ConditionType == global::ION.Rule.CONDITION_TYPE.CONDITION_DEATH
                || av.ConditionType == ION.Rule.CONDITION_TYPE.CONDITION_SUSPENSION )
            {
                // True only when an inactive agent is being shown. It is computed before active
                // changes and decides whether wandering restarts below.
                bool m_bFlag = (bShow && (!agent.gameObject.active));
                if ( bShow == false )
                {
                    // Movement and the search stop before deactivation, because a coroutine on an
                    // inactive object stops running and would otherwise leave m_bFindingRandomPos
                    // set.
                    agent.DoMoveStop();        
                    agent.StopRandomFinding();    
                }

                agent.gameObject.active = bShow;
                ga.HideMode = (bShow == false);
                
                if ( m_bFlag )
                {
                    if ( agent.IsWalkableCurrent() )
                    {
                        agent.DoMoveRandomPath();
                    }
                    else
                    {
                        int nRetTile = 0;
                        // When the current tile is not walkable, the agent is snapped to the
                        // walkable tile returned for -100 before it wanders; nothing restarts if
                        // none is found.
                        if ( GameMain.TileMap.FindWalkableTile( -100, ref nRetTile ) )
                        {
                            agent.DoMoveStop( nRetTile );
                            agent.DoMoveRandomPath();
                        }
                    }
                }
            }
        }
    }
    
    public bool IsWalkableCurrent()
    {
        return GameMain.TileMap.IsWalkableTile( m_nCurTileNumber );
    }

    public void StopRandomFinding()
    {
        // StopCoroutine by name stops only coroutines started with the string overload, which is
        // how DoMoveRandomPath starts this one.
        StopCoroutine ("Coroutine_DoMoveRandomPath");
        m_bFindingRandomPos = false;
    }

    public void DoMoveRandomPath()
    {
        // The flag stops a second search coroutine from starting while one is running.
        if (m_bFindingRandomPos == false)
        {
            StartCoroutine ("Coroutine_DoMoveRandomPath");
        }
    }

    /// <summary>
    /// While stopped, tries DoMoveTile toward a walkable tile found from the current tile. On
    /// failure it snaps to the tile under it, picks another tile and waits 0.3 seconds. It ends
    /// when a move starts, when the state leaves MT_STOP, or when StopRandomFinding clears the
    /// flag.
    /// </summary>
    IEnumerator Coroutine_DoMoveRandomPath()
    {
        m_bFindingRandomPos = true;

        int nRetTile = 0;

        GameMain.TileMap.FindWalkableTile( m_nCurTileNumber, ref nRetTile );

        while ( m_eMoveState == MOVE_STATE.MT_STOP && m_bFindingRandomPos )
        {
            if ( DoMoveTile( nRetTile, m_fMoveSpeed ) == true )
            {
                break;
            }

            DoMoveStop();
            GameMain.TileMap.FindWalkableTile( m_nCurTileNumber, ref nRetTile );

            yield return new WaitForSeconds( 0.3f );
        }

        m_bFindingRandomPos = false;
    }

    // Update is called once per frame
    void Update () 
    {
        if (m_Path != null && m_eMoveState == MOVE_STATE.MT_MOVING_PATH)
        {
            // Distance budget for this frame, spent across as many segments as it covers. For
            // example, speed 2 and 0.5 s give 1; on a segment of length 1.5 with 0.8 already done,
            // pos is 0.7, so the index advances and 0.3 carries into the next segment.
            float tm = m_fMoveSpeed * Time.deltaTime;

            while (tm > 0) {
                MyPathNode curPathNode = m_Path [m_nCurPathIndex];
                MyPathNode nextPathNode = m_Path [m_nCurPathIndex + 1];
                Vector3 start = TileMap.GetTileCenterPoint (curPathNode.X, curPathNode.Y);
                Vector3 end = TileMap.GetTileCenterPoint (nextPathNode.X, nextPathNode.Y);

                Vector3 dir = end - start;
                dir.Normalize ();
                float len = Vector3.Distance (end, start);

                // A new segment direction restarts the turn blend.
                if (dir != m_MoveDir)
                {
                    m_fRotateRate = 0;
                    m_MoveDir = dir;
                }

                float pos = len - m_fCurPathMovement;
                if (pos > tm)
                {
                    m_fCurPathMovement += tm;
                    m_Thistransform.position = start + m_MoveDir * m_fCurPathMovement;
                    tm = 0;
                }
                else if (pos == tm)
                {
                    m_Thistransform.position = end;
                    m_fCurPathMovement = 0;
                    tm = 0;

                    m_nCurPathIndex++;

                    // The end is reached at Length-1, since no next node remains to move toward;
                    // stopping on the target tile and starting a new random path keeps the agent
                    // wandering.
                    if (m_nCurPathIndex >= m_Path.Length-1)
                    {
                        DoMoveStop (m_nTargetTileIndex);
                        DoMoveRandomPath();
                        break;
                    }
                }
                else if (pos < tm)
                {
                    tm -= pos;
                    m_fCurPathMovement = 0;

                    m_nCurPathIndex ++;

                    // Position is not set to the segment end here: the next loop pass places it on
                    // the following segment, or DoMoveStop snaps it to the target tile centre.
                    if (m_nCurPathIndex >= m_Path.Length-1)
                    {
                        DoMoveStop (m_nTargetTileIndex);
                        DoMoveRandomPath();
                        break;
                    }
                }
            }
        }
        else if ( m_eMoveState == MOVE_STATE.MT_MOVE_PAUSE )
        {
            // A pause time of zero or less never counts down, so the agent stays paused until
            // DoReMove is called.
            if ( m_fPauseTime > (float)0 )
            {
                m_fPauseTime -= Time.deltaTime;
                if ( m_fPauseTime <= (float)0 )
                {
                    DoReMove();
                }
            }
        }
        else
        {
        }

        // Turning runs in every move state until the factor is clamped at 1; forward is lerped
        // toward m_MoveDir only while the two differ.
        if ( m_bRotate && m_fRotateRate != 1.0f )
        {
            m_fRotateRate += m_fRotateRate + Time.deltaTime;
            if ( m_fRotateRate > 1.0f )
            {
                m_fRotateRate = 1.0f;
            }

            if ( m_Thistransform.forward != m_MoveDir )
            {
                m_Thistransform.forward = Vector3.Lerp( m_Thistransform.forward, m_MoveDir, m_fRotateRate );
            }
        }
    }
    
    
    /// <summary>
    /// Snaps to the tile under the current position; if LookUpTile fails, nothing changes and the
    /// agent keeps its state.
    /// </summary>
    public void DoMoveStop()
    {
        int nTileX = 0;
        int nTileZ = 0;
        if ( GameMain.TileMap.LookUpTile ( m_Thistransform.position, ref nTileX, ref nTileZ ) )
        {
            DoMoveStop( nTileZ );
        }
    }
    
    
    /// <summary>
    /// Snaps to the tile centre, clears the path so Update stops moving, and plays idle; random
    /// wandering is not restarted here.
    /// </summary>
    public void DoMoveStop( int nTile )
    {
        SetCurTileAndPosition( nTile );
        
        m_eMoveState = MOVE_STATE.MT_STOP;
        m_nCurPathIndex = -100;
        m_Path = null;
        m_fCurPathMovement = 0;
        
        GetComponent <ActorController> ().DoIdle();
    }
    
    /// <summary>
    /// Places the agent exactly at vPos rather than on a tile centre; m_nCurTileNumber receives
    /// LookUpTile's second ref value.
    /// </summary>
    public void DoMoveStop( Vector3 vPos )
    {
        m_Thistransform.position = vPos;
        
        int nTileX = 0;
        GameMain.TileMap.LookUpTile( vPos, ref nTileX, ref m_nCurTileNumber );
        
        m_eMoveState = MOVE_STATE.MT_STOP;
        m_nCurPathIndex = -100;
        m_fCurPathMovement = 0;
        
        m_Path = null;
        
        GetComponent <ActorController> ().DoIdle();
    }
    
    /// <summary>
    /// Ignored while already paused, so a second call neither extends the timer nor replays talk.
    /// m_Path and m_nCurPathIndex are kept so DoReMove can resume the same path.
    /// </summary>
    public void DoMovePause( float fPauseTime )
    {
        if ( m_eMoveState != MOVE_STATE.MT_MOVE_PAUSE )
        {
            m_eMoveState = MOVE_STATE.MT_MOVE_PAUSE;
            m_fPauseTime = fPauseTime;
            
            GetComponent <ActorController> ().DoIdle();
            GetComponent <ActorController> ().DoTalk();
            
            // Direction from the agent toward the render camera with height removed; resetting the
            // blend factor makes Update turn the agent toward it.
            Vector3 v = ION.Rule.CSnapshotRule.FindRenderCamera().transform.position - m_Thistransform.position;
            v.Normalize();
            v.y = 0.0f;
            m_MoveDir = v;
            m_fRotateRate = 0.0f;
        }
    }
    
    public void DoReMove()
    {
        // Only acts while paused: it resumes the kept path with the walk animation, or becomes
        // stopped and idle when there is no path.
        if ( m_eMoveState == MOVE_STATE.MT_MOVE_PAUSE )
        {
            if (m_Path != null ) 
            {
                m_eMoveState = MOVE_STATE.MT_MOVING_PATH;
                GetComponent <ActorController> ().DoWalk(MoveSpeed);
            }
            else
            {
                m_eMoveState = MOVE_STATE.MT_STOP;
                GetComponent <ActorController> ().DoIdle();
            }
        }
    }
    
    /// <summary>
    /// Same path test as DoMoveTile without moving: it needs a known current tile (0 or more) and a
    /// path of at least two nodes, the start and one step.
    /// </summary>
    public bool IsSucessTilePath( int nTargetTile )
    {
        if ( m_nCurTileNumber >= 0 )
        {
            LinkedList<MyPathNode> path = GameMain.TileMap.FindTilePath( m_nCurTileNumber, nTargetTile );
            if ( path != null && path.Count > 1 )
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Returns false and changes nothing when the current tile is unknown or no path of two or more
    /// nodes exists. On success the path is copied into an array for indexed access in Update, the
    /// agent is snapped to its tile centre so segment 0 starts at its start point, and MoveSpeed
    /// becomes fSpeed.
    /// </summary>
    public bool DoMoveTile( int nTargetTile, float fSpeed )
    {
        if ( m_nCurTileNumber >= 0 )
        {
            LinkedList<MyPathNode> path = GameMain.TileMap.FindTilePath( m_nCurTileNumber, nTargetTile );
            if ( path != null && path.Count > 1 )
            {
                m_Path = new MyPathNode[path.Count];
                path.CopyTo( m_Path, 0 );
                
                SetCurTileAndPosition( m_nCurTileNumber );
                
                m_nCurPathIndex = 0;
                m_fCurPathMovement = 0;
                m_nTargetTileIndex = nTargetTile;
                
                m_eMoveState = MOVE_STATE.MT_MOVING_PATH;
                
                MyPathNode curPathNode = m_Path [m_nCurPathIndex];
                MyPathNode nextPathNode = m_Path [m_nCurPathIndex + 1];
                Vector3 start = TileMap.GetTileCenterPoint (curPathNode.X, curPathNode.Y);
                Vector3 end = TileMap.GetTileCenterPoint (nextPathNode.X, nextPathNode.Y);
                
                MoveSpeed = fSpeed;
                GetComponent <ActorController> ().DoWalk(MoveSpeed);
                return true;
            }
        }
        
        return false;
    }


    /// <summary>
    /// Used by DoMoveStop(int) and DoMoveTile; DoMoveStop(Vector3) sets the position and tile
    /// itself.
    /// </summary>
    private void SetCurTileAndPosition ( int nTargetTile )
    {
        m_Thistransform.position = TileMap.GetTileCenterPoint( nTargetTile );
        m_nCurTileNumber = nTargetTile;
    }
}
