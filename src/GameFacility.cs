using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFacility : ION_Object
{
    /// <summary>
    /// Set by the AttachToNode coroutine once the named scene node exists, and then used as this
    /// object's transform parent.
    /// </summary>
    private GameObject           AttachParent;
    /// <summary>
    /// Found among the children in OnLoadEnd, so it stays null until a model has loaded; the visual
    /// helpers do nothing while it is null.
    /// </summary>
    private TileBaseObject       m_TileBaseObject       = null;
    private uint                 m_UnitIndex            = 0;
    private Facility_Plane       m_FacilityPlane        = null;
    private bool                 m_bPlaceable           = true;
    /// <summary>
    /// Makes the first IsPlaceable assignment notify the command controller even when the value
    /// equals the default true.
    /// </summary>
    private bool                 m_bFirstEvent          = true;
    private bool                 m_bBuyMode             = false;
    /// <summary>
    /// Kept so that OnLoadEnd can reapply the collision setting to the colliders of a freshly
    /// loaded model.
    /// </summary>
    private bool                 m_bCollEnalbe          = true;
    private bool                 m_bPickable            = true;
    private GameObject           m_Trainer              = null;
    /// <summary>
    /// Set through UnitSortType; only UST_ROAD turns on the road-link code paths and Walkable.
    /// </summary>
    private ION.Rule.UNIT_SORT_TYPE    m_UnitSortType   = ION.Rule.UNIT_SORT_TYPE.UST_INIT;
    /// <summary>
    /// Selects the base or rotated model for ordinary facilities and the directional model path for
    /// roads; IsRotated is true only for ROTATE_90.
    /// </summary>
    private ION.Rule.UNIT_ROTATE_TYPE  m_UnitRotateType = ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_V;

    // Effect
    private GameObject           m_UpgradeEffect        = null;   // 업그레이드
    private GameObject           m_TimeLimitEffect      = null;   // 완성중

    /// <summary>
    /// Gathered from the children in OnLoadEnd and null before the first load, a case the
    /// IsCollEnalbe setter allows.
    /// </summary>
    private MeshCollider[]       m_MeshColliders        = null;
    /// <summary>
    /// Remembered so that OnLoadEnd can reapply the camera-facing offset after a reload.
    /// </summary>
    private bool                 m_bFront               = false;

    /// <summary>
    /// Tile indices this facility covers; FindRoadFacility checks each road's list to find which
    /// road sits on a neighbouring tile.
    /// </summary>
    public List<int> PlaceTileList = new List<int>();
    private bool     m_bEditMode   = false;
    /// <summary>
    /// Registry of live instances, filled in Awake and emptied in OnDestroy, so that code can scan
    /// every facility in the scene.
    /// </summary>
    public static List<GameFacility> All = new List<GameFacility>();

    /// <summary>
    /// Road neighbour slots indexed by the DIRECTION4 values 0 to 3; a null slot means there is no
    /// linked road in that direction.
    /// </summary>
    private GameFacility[] m_aAroundFacility = new GameFacility[ 4 ];
    /// <summary>
    /// Last grid coordinate that UpdateRoadLink handled, so that the facility is relinked only when
    /// the tile under it changes.
    /// </summary>
    private Vector2 m_SaveTilePos = -Vector2.one;
    /// <summary>
    /// Index of the anchor tile from the last successful FindPosTiles call, or -1 after a failed
    /// placement or SetPosition_TempTile.
    /// </summary>
    private int m_nFirstTile = -1;
    /// <summary>
    /// URT_ALL is the sentinel that means no original rotation has been saved.
    /// </summary>
    private ION.Rule.UNIT_ROTATE_TYPE m_OriginRotate = ION.Rule.UNIT_ROTATE_TYPE.URT_ALL;

    /// <summary>
    /// Returns the live array and not a copy, so callers see later link changes and can alter the
    /// slots themselves.
    /// </summary>
    public GameFacility[] AroundFacilities
    {
        get { return m_aAroundFacility; }
    }

    /// <summary>
    /// The integer values index m_aAroundFacility, and DIRECTION4_ALL (4) serves as the loop bound
    /// and slot count.
    /// </summary>
    public enum DIRECTION4
    {
        DIRECTION4_UP    = 0,
        DIRECTION4_DOWN  = 1,
        DIRECTION4_LEFT  = 2,
        DIRECTION4_RIGHT = 3,
        DIRECTION4_ALL   = 4,
    }

    public ION.Rule.UNIT_ROTATE_TYPE OriginRotate
    {
        get { return m_OriginRotate; }
        set
        {
            // Write-once until cleared: a value is stored only while the slot holds URT_ALL, or
            // when URT_ALL is being written. For example, saving FORM_1DIR_H and then FORM_1DIR_V
            // keeps H, and writing URT_ALL clears it for the next save.
            if( m_OriginRotate == ION.Rule.UNIT_ROTATE_TYPE.URT_ALL || value == ION.Rule.UNIT_ROTATE_TYPE.URT_ALL )
                m_OriginRotate = value;
        }
    }

    public ION.Rule.UNIT_ROTATE_TYPE UnitRotateType
    {
        get { return m_UnitRotateType; }
        set
        {
            // The simulation unit gets the same rotate type, so the model and the simulation data
            // stay in step.
            m_UnitRotateType = value;
            if( null != SimulPlacementUnit )
                SimulPlacementUnit.RotateType = value;
        }
    }

    public ION.Rule.UNIT_SORT_TYPE UnitSortType
    {
        get { return m_UnitSortType; }
        set { m_UnitSortType = value; }
    }

    public GameObject UpgradeEffect
    {
        get { return m_UpgradeEffect; }
        set { m_UpgradeEffect = value; }
    }
    
    public bool IsBuyMode
    {
        get { return m_bBuyMode; }
        set{ m_bBuyMode = value; }
    }

    public bool Pickable
    {
        get { return m_bPickable; }
        set{ m_bPickable = value; }
    }

    public GameObject Trainer
    {
        get { return m_Trainer; }
        set
        {
            m_Trainer = value;
            TrainerCheck();
        }
    }

    public MeshCollider[] MeshColliders
    {
        get { return m_MeshColliders; }
    }

    public bool Walkable
    {
        // Only road units count as walkable.
        get { return ION.Rule.UNIT_SORT_TYPE.UST_ROAD == m_UnitSortType; }
    }

    public bool IsPlaceable
    {
        get{ return m_bPlaceable; }
        set
        {
            // The controller is notified on the first assignment and after that only on a real
            // change, because the check compares against the old m_bPlaceable before it is
            // overwritten below.
            if( null != ElpisCommandController.ElpisCommandControl )
            {
                if( m_bFirstEvent || m_bPlaceable != value )
                {
                    m_bFirstEvent = false;
                    ElpisCommandController.ElpisCommandControl.OnPlaceableObject( this, value );
                }
            }

            if( value )
            {
                // The comparison uses UnityEngine.Object's bool conversion, which is false for a
                // null or destroyed plane; the animation runs on every assignment, even when the
                // value has not changed.
                if( true == m_FacilityPlane )
                    m_FacilityPlane.AniPlay( ION.Rule.AniType.IDLE );
            }
            else
            {
                if( true == m_FacilityPlane )
                    m_FacilityPlane.AniPlay( ION.Rule.AniType.DIE );
            }
            
            m_bPlaceable = value;
        }
    }

    /// <summary>
    /// 업그레이드 중이펙트
    /// </summary>
    public void CreateUpGradeEffect()
    {
        // Guarded so that repeated calls keep a single upgrade effect attached to this object.
        if( null == m_UpgradeEffect )
        {
            m_UpgradeEffect = GameMain.ObjectFactory.CreateEffectAttach( TempEffect.BuildingUpgrading, gameObject );
        }
    }

    /// <summary>
    /// 업그레이드 중이펙트 제거
    /// </summary>
    public void DestroyUpGradeEffect()
    {
        if( null != m_UpgradeEffect )
        {
            // The reference is reset after Destroy so that CreateUpGradeEffect will build a new
            // effect next time.
            GameObject.Destroy( m_UpgradeEffect );
            m_UpgradeEffect = null;
        }
    }

    /// <summary>
    /// 시간제한중이펙트
    /// </summary>
    public void CreateTimeLimitEffect()
    {
        // Like the upgrade effect, at most one time-limit effect exists at a time.
        if( null == m_TimeLimitEffect )
        {
            m_TimeLimitEffect = GameMain.ObjectFactory.CreateEffectAttach( TempEffect.TimeLimitUnitActive, gameObject );
        }
    }

    /// <summary>
    /// 시간제한중이펙트 제거
    /// </summary>
    public void DestroyTimeLimitEffect()
    {
        if( null != m_TimeLimitEffect )
        {
            GameObject.Destroy( m_TimeLimitEffect );
            m_TimeLimitEffect = null;
        }
    }

    /// <summary>
    /// Linear scan of All that skips this facility and every non-road, returning the first road
    /// whose PlaceTileList contains the tile, or null if none does.
    /// </summary>
    private GameFacility FindRoadFacility( int nTileIndex )
    {
        foreach( GameFacility refObj in All )
        {
            if( (this == refObj) || ION.Rule.UNIT_SORT_TYPE.UST_ROAD != refObj.UnitSortType )
                continue;

            if( refObj.PlaceTileList.Contains( nTileIndex ) )
                return refObj;
        }
        return null;
    }
    
    
    private void SetLinkFacility( GameFacility facility, DIRECTION4 eDir )
    {
        // Only writes this side's slot; the caller decides whether the other side is linked.
        m_aAroundFacility[ (int)eDir ] = facility;
    }

    public void RefreshLinkInfo()
    {
        // Only roads take part in linking; other sort types leave the slots as they are.
        if( ION.Rule.UNIT_SORT_TYPE.UST_ROAD == UnitSortType )
        {
            int nX = 0, nY = 0;
            // The second out value is used as a tile index and is converted back to grid
            // coordinates for the neighbour search.
            if( GameMain.TileMap.LookUpTile( gameObject.transform.position, ref nX, ref nY ) )
            {
                if( true == FindAroundRoadFacility( TileMap.GetTileXY( nY ) ) )
                {
                    // Each found neighbour stores this road in its opposite slot, so the links
                    // become two-way. Rotations are not recomputed here.
                    for( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
                    {
                        if( null != m_aAroundFacility[ i ] )
                        {
                            m_aAroundFacility[ i ].SetLinkFacility( this, GetReverseDir( (DIRECTION4)i ) );
                        }
                    }
                }
            }
        }
    }
    private bool FindAroundRoadFacility( Vector2 vCenterPos )
    {
        // A centre of (-1,-1) means "no tile", and the slots are left untouched.
        if( vCenterPos == -Vector2.one )
            return false;

        // Each direction is searched only inside coordinates 0 to 29, and an out-of-range
        // direction is cleared. For example, a centre of (0,5) clears LEFT and searches (1,5) for
        // RIGHT, (0,6) for UP and (0,4) for DOWN.
        int nX = (int)vCenterPos.x - 1;
        if ( 0 <= nX )
        {
            int nIndex = TileMap.GetTileIndex( nX, (int)vCenterPos.y );
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_LEFT ] = FindRoadFacility( nIndex );
        }
        else
        {
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_LEFT ] = null;
        }

        nX = (int)vCenterPos.x + 1;
        if ( nX < 30)
        {
            int nIndex = TileMap.GetTileIndex( nX, (int)vCenterPos.y );
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_RIGHT ] = FindRoadFacility( nIndex );
        }
        else
        {
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_RIGHT ] = null;
        }

        // UP is the +y neighbour and DOWN is the -y neighbour in tile coordinates.
        int nY = (int)vCenterPos.y + 1;
        if ( nY < 30)
        {
            int nIndex = TileMap.GetTileIndex( (int)vCenterPos.x, nY );
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_UP ] = FindRoadFacility( nIndex );
        }
        else
        {
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_UP ] = null;
        }

        nY = (int)vCenterPos.y - 1;
        if ( 0 <= nY )
        {
            int nIndex = TileMap.GetTileIndex( (int)vCenterPos.x, nY );
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_DOWN ] = FindRoadFacility( nIndex );
        }
        else
        {
            m_aAroundFacility[ (int)DIRECTION4.DIRECTION4_DOWN ] = null;
        }

        // Reports whether at least one of the four slots now holds a road.
        for ( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
        {
            if ( null != m_aAroundFacility[ i ] )
                return true;
        }
        return false;
    }
    private static List<DIRECTION4> GetLinkedRoadList( GameFacility facility )
    {
        // Directions are listed in slot order UP, DOWN, LEFT, RIGHT, from the given facility's
        // slots.
        List<DIRECTION4> vList = new List<DIRECTION4>();
        for ( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
        {
            if ( null != facility.AroundFacilities[ i ] )
                vList.Add( (DIRECTION4)i );
        }
        return vList;
    }
    public void ClearAroundFacility()
    {
        // Clears only this side; neighbours keep their references back to this facility.
        for ( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
        {
            m_aAroundFacility[ i ] = null;
        }
    }
    private int GetAroundFacilityCount( ref List<DIRECTION4> rList )
    {
        // Appends to the caller's list without clearing it, so the returned count includes any
        // entries already in it.
        for ( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
        {
            if ( null != m_aAroundFacility[ i ] )
                rList.Add( (DIRECTION4)i );
        }
        return rList.Count;
    }
    public void SetAroundFacility( DIRECTION4 eDirection, GameFacility facility )
    {
        m_aAroundFacility[ (int)eDirection ] = facility;
    }

    private DIRECTION4 GetReverseDir( DIRECTION4 eDir )
    {
        // Maps each direction to its opposite; DIRECTION4_ALL or any other value is logged and
        // returned unchanged.
        switch( eDir )
        {
        case DIRECTION4.DIRECTION4_LEFT: return DIRECTION4.DIRECTION4_RIGHT;
        case DIRECTION4.DIRECTION4_RIGHT: return DIRECTION4.DIRECTION4_LEFT;
        case DIRECTION4.DIRECTION4_UP: return DIRECTION4.DIRECTION4_DOWN;
        case DIRECTION4.DIRECTION4_DOWN: return DIRECTION4.DIRECTION4_UP;
        default:
            ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.ERROR, "GetReverseDir error : " + eDir );
            return eDir;
        }
    }

    private static ION.Rule.UNIT_ROTATE_TYPE GetRoateTypeFromLinkRoad( GameFacility facility )
    {
        // The rotate type is decided only by which slots are filled, not by which facilities fill
        // them.
        List<DIRECTION4> vList = GetLinkedRoadList( facility );
        int nCount = vList.Count;
        switch( nCount )
        {
        case 4:
            return ION.Rule.UNIT_ROTATE_TYPE.FORM_4DIR;
        // With three links, the missing direction decides the T shape: LEFT, RIGHT and UP (DOWN
        // missing) give FORM_3DIR_UP, and UP, DOWN and RIGHT (LEFT missing) give FORM_3DIR_RIGHT.
        case 3:
            if ( vList.Contains( DIRECTION4.DIRECTION4_LEFT ) && vList.Contains( DIRECTION4.DIRECTION4_RIGHT ) )
            {
                if ( vList.Contains( DIRECTION4.DIRECTION4_UP ) )
                    return ION.Rule.UNIT_ROTATE_TYPE.FORM_3DIR_UP;
                else
                    return ION.Rule.UNIT_ROTATE_TYPE.FORM_3DIR_DOWN;
            }
            else if ( vList.Contains( DIRECTION4.DIRECTION4_UP ) && vList.Contains( DIRECTION4.DIRECTION4_DOWN ) )
            {
                if ( vList.Contains( DIRECTION4.DIRECTION4_LEFT ) )
                    return ION.Rule.UNIT_ROTATE_TYPE.FORM_3DIR_LEFT;
                else
                    return ION.Rule.UNIT_ROTATE_TYPE.FORM_3DIR_RIGHT;
            }
            break;
        // Opposite pairs give straight pieces, and adjacent pairs give corners; for example LEFT
        // and DOWN give FORM_2DIR_LEFT_DOWN.
        case 2:
            if ( vList.Contains( DIRECTION4.DIRECTION4_LEFT ) && vList.Contains( DIRECTION4.DIRECTION4_RIGHT ) )
            {
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_H;
            }
            else if ( vList.Contains( DIRECTION4.DIRECTION4_UP ) && vList.Contains( DIRECTION4.DIRECTION4_DOWN ) )
            {
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_V;
            }
            else if ( vList.Contains( DIRECTION4.DIRECTION4_LEFT ) && vList.Contains( DIRECTION4.DIRECTION4_UP ) )
            {
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_2DIR_LEFT_UP;
            }
            else if ( vList.Contains( DIRECTION4.DIRECTION4_LEFT ) && vList.Contains( DIRECTION4.DIRECTION4_DOWN ) )
            {
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_2DIR_LEFT_DOWN;
            }
            else if ( vList.Contains( DIRECTION4.DIRECTION4_RIGHT ) && vList.Contains( DIRECTION4.DIRECTION4_UP ) )
            {
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_2DIR_RIGHT_UP;
            }
            else if ( vList.Contains( DIRECTION4.DIRECTION4_RIGHT ) && vList.Contains( DIRECTION4.DIRECTION4_DOWN ) )
            {
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_2DIR_RIGHT_DOWN;
            }
            break;
        // A single link gives a straight piece on that axis: LEFT or RIGHT gives horizontal, UP or
        // DOWN gives vertical.
        case 1:
            if ( vList.Contains( DIRECTION4.DIRECTION4_LEFT ) )
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_H;
            if ( vList.Contains( DIRECTION4.DIRECTION4_RIGHT ) )
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_H;
            if ( vList.Contains( DIRECTION4.DIRECTION4_UP ) )
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_V;
            if ( vList.Contains( DIRECTION4.DIRECTION4_DOWN ) )
                return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_V;
            break;
        }
        // Reached with no links at all, so an isolated road shows the vertical straight model.
        return ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_V;
    }

    private static void ChangeNowLinkDirectionModel( GameFacility facility )
    {
        // The UnitRotateType setter also updates the simulation unit, and SettingRotate may then
        // reload the road model.
        facility.UnitRotateType = GetRoateTypeFromLinkRoad( facility );
        facility.SettingRotate();
    }

    public void RequestChangeDirectionFrom( GameFacility facility, DIRECTION4 eDirection )
    {
        // The neighbour records the caller in the given slot and then rebuilds its own shape from
        // all its slots.
        m_aAroundFacility[ (int)eDirection ] = facility;
        ChangeNowLinkDirectionModel( this );
    }

    private void ChangeAroundRoadsDirection( ref List<DIRECTION4> LinkRoadList )
    {
        // The list comes from this road's filled slots, so each listed slot is non-null; each
        // neighbour is told to store this road in its opposite slot and to refresh its model.
        foreach( DIRECTION4 eDir in LinkRoadList )
        {
            switch( eDir )
            {
            case DIRECTION4.DIRECTION4_LEFT:
                m_aAroundFacility[ (int)eDir ].RequestChangeDirectionFrom( this, DIRECTION4.DIRECTION4_RIGHT );
                break;
            case DIRECTION4.DIRECTION4_RIGHT:
                m_aAroundFacility[ (int)eDir ].RequestChangeDirectionFrom( this, DIRECTION4.DIRECTION4_LEFT );
                break;
            case DIRECTION4.DIRECTION4_UP:
                m_aAroundFacility[ (int)eDir ].RequestChangeDirectionFrom( this, DIRECTION4.DIRECTION4_DOWN );
                break;
            case DIRECTION4.DIRECTION4_DOWN:
                m_aAroundFacility[ (int)eDir ].RequestChangeDirectionFrom( this, DIRECTION4.DIRECTION4_UP );
                break;
            default: break;
            }
        }
    }

    private void LinkRoadProcess( bool bAttach, Vector2 vector )
    {
        if ( true == bAttach )
        {
            // When at least one neighbour is found, the neighbours are updated first and this
            // road's shape is updated last, so both sides reflect the new link.
            if ( true == FindAroundRoadFacility( vector ) )
            {
                List<DIRECTION4> vList = new List<DIRECTION4>();
                GetAroundFacilityCount( ref vList );
                
                ChangeAroundRoadsDirection( ref vList );

                ChangeNowLinkDirectionModel( this );
            }
            else
            {
                // With no neighbour, or when detaching, RestoreLinkRoads unlinks whatever remains
                // in the slots and refreshes this road's model.
                RestoreLinkRoads();
            }
        }
        else
        {
            RestoreLinkRoads();
        }
    }

    public List<GameFacility> GetLinkFacility()
    {
        // Returns the non-null neighbours in slot order; an empty list means the facility is not
        // linked.
        List<GameFacility> retList = new List<GameFacility>();
        for( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
        {
            if( null != m_aAroundFacility[i] )
                retList.Add( m_aAroundFacility[i] );
        }
        return retList;
    }

    public void RestoreLinkRoads()
    {
        // For each neighbour, the neighbour clears its slot that points back here and reloads its
        // model at once, while this road clears its own slot without reloading.
        for ( int i = 0; i < (int)DIRECTION4.DIRECTION4_ALL; ++i )
        {
            if ( null != m_aAroundFacility[ i ] )
            {
                DIRECTION4 eDir = (DIRECTION4)i;
                m_aAroundFacility[ i ].RestoreRotate( GetReverseDir( eDir ), true );
                RestoreRotate( eDir, false );
            }
        }
        // One reload at the end covers this road. For example, a road linked LEFT and UP tells the
        // left road to drop RIGHT and the upper road to drop DOWN, and then falls back to
        // FORM_1DIR_V itself.
        SettingRotate();
    }

    private void RestoreRotate( DIRECTION4 eDir, bool bRotate )
    {
        m_aAroundFacility[ (int)eDir ] = null;
        // The rotate type is recomputed from the slots that remain after the clear above.
        UnitRotateType = GetRoateTypeFromLinkRoad( this );
        if( true == bRotate )
            SettingRotate();
    }

    private void UpdateRoadLink( bool bPlaceable )
    {
        // Only roads relink, and only while placement editing or buy mode is active.
        if ( ION.Rule.UNIT_SORT_TYPE.UST_ROAD != m_UnitSortType )
            return;

        if ( false == GameMain.This.PlaceEditMode && false == IsBuyMode )
            return;

        Vector2 vector = TileMap.GetTileXY( m_nFirstTile );
        // Relinking happens only when the anchor tile moved. The road first detaches from its old
        // neighbours, and it attaches at the new tile only if the placement is valid.
        if ( m_SaveTilePos != vector )
        {
            LinkRoadProcess( false, vector );

            if ( true == bPlaceable )
            {
                LinkRoadProcess( true, vector );
            }
        }
        // Recorded even for an invalid placement, so a later call at the same tile does not detach
        // again.
        m_SaveTilePos = vector;
    }

    private void TrainerCheck()
    {
        // Setting a null trainer does nothing here; no existing training setup is undone.
        if( null != m_Trainer )
        {
            // Melee trainers are placed at the "characterpoint" node and all others at
            // "characterpoint2", using the TrainControl component obtained through
            // CheckAddControl.
            if( ION.Rule.OFFENSE_TYPE.OFFENSE_MELEE == m_Trainer.GetComponent< GameActor >().SimulActor.OffenseType )
                ION.Rule.CSnapshotRule.CheckAddControl< TrainControl >( m_Trainer ).SetTraining( this.gameObject, this.FindNode("characterpoint") );
            else
                ION.Rule.CSnapshotRule.CheckAddControl< TrainControl >( m_Trainer ).SetTraining( this.gameObject, this.FindNode("characterpoint2") );
        }        
    }

    /// <summary>
    /// ClickPickUp
    /// </summary>
    public void OnPick()
    {
        // A pick plays the same RUN blend animation as a normal click.
        this.Animation_BlendPlay( ION.Rule.AniType.RUN );
    }

    public void WorkEffectOnOff( bool bOn )
    {
        // The "effect_onoff" node is looked up in whichever model variant IsRotated selects; a
        // missing node or missing rotated model is ignored.
        if ( m_TileBaseObject )
        {
            Transform EffectTransform;
            if ( true == m_TileBaseObject )
            {
                if ( true == IsRotated )
                {
                    if ( null != m_TileBaseObject.RotateObject )
                    {
                        EffectTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively( m_TileBaseObject.RotateObject, "effect_onoff" );
                        if ( null != EffectTransform )
                        {
                            EffectTransform.gameObject.SetActive( bOn );
                        }
                    }
                }
                else
                {
                    EffectTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively( m_TileBaseObject.gameObject, "effect_onoff" );
                    if ( null != EffectTransform )
                    {
                        EffectTransform.gameObject.SetActive( bOn );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Animation_Play
    /// </summary>
    public void Animation_Play( ION.Rule.AniType eType )
    {
        // The AnimationAgent is taken from the rotated model when IsRotated is true and from the
        // base model otherwise; with no agent, nothing plays.
        if( m_TileBaseObject )
        {
            AnimationAgent agent = null;
            if( m_TileBaseObject )
            {
                if( IsRotated )
                {
                    if( null != m_TileBaseObject.RotateObject )
                        agent = m_TileBaseObject.RotateObject.GetComponent<AnimationAgent>() ;
                }
                else
                {
					if( m_TileBaseObject != null ) {
                    	agent = m_TileBaseObject.gameObject.GetComponent<AnimationAgent>() ;
					}
                }
            }

            if( agent )
                agent.Animation_Play( eType );
        }
    }

    public void Animation_BlendPlay( ION.Rule.AniType eType )
    {
        // Picks the agent the same way as Animation_Play but blends into the animation rather than
        // playing it directly.
        if( m_TileBaseObject )
        {
            AnimationAgent agent = null;
            if( m_TileBaseObject )
            {
                if( IsRotated )
                {
                    if( null != m_TileBaseObject.RotateObject )
                        agent = m_TileBaseObject.RotateObject.GetComponent<AnimationAgent>() ;
                }
                else
                {
                    agent = m_TileBaseObject.gameObject.GetComponent<AnimationAgent>() ;
                }
            }
            if( agent )
                agent.Animation_BlendPlay( eType );
        }
    }

    /// <summary>
    /// 클릭시 액션 모션 플레이
    /// </summary>
    public void OnClick()
    {
        // The click animation is skipped in placement edit mode, but the sound logic below still
        // runs.
        if( ! GameMain.This.PlaceEditMode )
            this.Animation_BlendPlay( ION.Rule.AniType.RUN );

		//working Sound
		ION.Simulation.CClientUnit clientUnit = SimulPlacementUnit;

		if(clientUnit != null) {

			// With works present, each operating work gives feedback: a training work enables its
			// avatar's training sound, and any other work plays its WORKING sound from the work
			// sound table.
			if(clientUnit.SizeObserver() > 0) {

				foreach(ION.Simulation.CClientWork work in clientUnit.IterateObserver()) {

					if(work.StateType == ION.Rule.WORK_STATE_TYPE.WS_OPERATION) {

						if(work.SortType == ION.Rule.WORK_SORT_TYPE.WST_TRAINING) {

							ActorController outController = null;

							if(ION.Rule.CSnapshotRule.LookUpActorController(work.AvatarIdentity, ref outController)) {

								outController.TraningSoundEventEnable = true;
							}
						}
						else {

							ION.Share.WorkSound clickFuncSound = ION.Share.CWorkSoundDataTable.This.FindData(work.WorkIndex);

							if(clickFuncSound != null) {

                                ION_GameSoundManager.PlaySoundOneshot_ForUI(clickFuncSound.WORKING);
							}
						}
					}
				}
			}
			else {

				// With no works, only a facility that is being built or placed plays the
				// construction sound.
				if(clientUnit.SortType == ION.Rule.UNIT_SORT_TYPE.UST_FACILITY) {

					if(clientUnit.StateType == ION.Rule.UNIT_STATE_TYPE.UST_BUILDING ||
					   clientUnit.StateType == ION.Rule.UNIT_STATE_TYPE.UST_PLACE) {

                        ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Build_Structure");
					}
				}
			}
		}
    }

    public Facility_Plane FacilityPlane
    {
        set
        {
            // Assigning the same plane makes no SetFacility calls; otherwise the old plane is
            // detached before the new one is pointed at this facility.
            if( value != m_FacilityPlane )
            {
                if( m_FacilityPlane )
                    m_FacilityPlane.SetFacility( null );

                if( null != value )
                    value.SetFacility( this );
            }

            m_FacilityPlane = value;
        }
    }
    public uint UnitIndex{ get{ return m_UnitIndex;} set{ m_UnitIndex = value; } }
    public Vector3 OriginPosition { get; set; }
    /// <summary>
    /// Footprint in tiles, 2 by 2 by default; FindPosTiles swaps width and height when IsRotated is
    /// true.
    /// </summary>
    public int m_W = 2; 
    public int m_H = 2;
    private Color m_Color = TileBaseObject.ms_DefaultColor;
    /// <summary>
    /// 가로
    /// </summary>
    public int W{ set{ m_W = value; } get { return m_W; } }
    /// <summary>
    /// 세로
    /// </summary>
    public int H{ set{ m_H = value; } get { return m_H; } }
    /// <summary>
    /// 편집모드 셋팅
    /// </summary>
    public bool EditMode{ set{ m_bEditMode = value; } get { return m_bEditMode; } }
    /// <summary>
    /// 90도 회전시키려면 모델명에 "_90" 붙이기
    /// </summary>
    public bool IsRotated
    {
        get
        {
            // Only ROTATE_90 counts as rotated; the directional road forms and FORM_1DIR_H do not.
            return ION.Rule.UNIT_ROTATE_TYPE.ROTATE_90 == m_UnitRotateType;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    public void Awake()
    {
        // Facility 리스트에 추가
        All.Add( this );

        //스냅이미지 렌더링시 연쇄반응을 방지하기 위한 코드
        base.Awake();

        // The snapshot type is set after base.Awake, so that base code cannot overwrite it.
        m_Object_Type = ION.Rule.SNAPSHOT_TYPE.Type_Facility;

        // 건물의 경우 floating damage point 가 보이지 않도록 (d3 기획 문서 p.481 에 명시)
        ION.Rule.CSnapshotRule.CheckAddControl<AttachmentAgent>( gameObject ).IsFacility = true;
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    void OnDestroy()
    {
        // Base cleanup runs before this facility leaves All and before its gauge bar is removed.
        base.OnDestroy();

        // Facility 리스트에서 삭제
        All.Remove( this );

        // The gauge bar manager may not exist, so removal is attempted only when its instance is
        // non-null.
        if (Mgr_Gaugebar.instance != null)
        {
            Mgr_Gaugebar.instance.RemoveGaugeBar(this.gameObject);
        }
    }


    //////////////////////////////////////////////////////////////////////////
    // Simul

    /// <summary>
    /// Adjust Node's local transform while the node is deactive.
    /// This function is needed for attaching model to the scene successfully.
    /// </summary>
    private void AdjustNodeLocaltransform()
    {
        // The local position and rotation of four named attach nodes are copied from whichever
        // model variant is active, the base model first, through ChangeLocalPosRot; a node the
        // model lacks is skipped.
        if (null != m_TileBaseObject)
        {
            // Adjust non-rotated node localtransform
            if (m_TileBaseObject.gameObject.active)
            {
                Transform refNodeTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.gameObject, "Attach_BuildEffect");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("Attach_BuildEffect", refNodeTransform.localPosition, refNodeTransform.localRotation);
                refNodeTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.gameObject, "Attach_Head");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("Attach_Head", refNodeTransform.localPosition, refNodeTransform.localRotation);
                refNodeTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.gameObject, "characterpoint");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("characterpoint", refNodeTransform.localPosition, refNodeTransform.localRotation);
                refNodeTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.gameObject, "characterpoint2");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("characterpoint2", refNodeTransform.localPosition, refNodeTransform.localRotation);
            }
            else if (null != m_TileBaseObject.RotateObject && m_TileBaseObject.RotateObject.active)
            {
                // Adjust rotated node localtransform
                Transform refNodeTransform =
                    ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.RotateObject, "Attach_BuildEffect");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("Attach_BuildEffect", refNodeTransform.localPosition, refNodeTransform.localRotation);
                refNodeTransform =
                    ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.RotateObject, "Attach_Head");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("Attach_Head", refNodeTransform.localPosition, refNodeTransform.localRotation);
                refNodeTransform =
                    ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.RotateObject, "characterpoint");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("characterpoint", refNodeTransform.localPosition, refNodeTransform.localRotation);
                refNodeTransform =
                    ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.RotateObject, "characterpoint2");
                if (null != refNodeTransform)
                    ChangeLocalPosRot("characterpoint2", refNodeTransform.localPosition, refNodeTransform.localRotation);
            }
        }
    }

    /// <summary>
    /// SimulObject 가 소멸되었을 때 처리하는 루틴
    /// </summary>
    private void OnDestroySimulFacility()
    {
        // Destroying the GameObject leads to OnDestroy, which removes this facility from All.
        Object.Destroy( gameObject );
    }

    /// <summary>
    /// LinkSimulObject
    /// </summary>
    public override void LinkSimulObject( ION.Simulation.CSimulationObject simulobject )
    {
        // After the base link, the object is named from the unit's item index and the model for
        // the unit's current build state is loaded.
        base.LinkSimulObject( simulobject );

        if( SimulPlacementUnit != null )
            name = "Facility_" + SimulPlacementUnit.ItemIndex;
        else
            name = "Facility_Unknown";

        ChangeUnitBuildState( SimulPlacementUnit.FigureIndex, SimulPlacementUnit.StandardType, SimulPlacementUnit.StateType );
    }


    /// <summary>
    /// 테스트용 쉐도우 건물 회전
    /// </summary>
    public void RotateReverse()
    {
        // Roads are skipped because their rotation comes from their links. Others switch to
        // FORM_1DIR_V when IsRotated is true, otherwise to FORM_1DIR_H, and the model is
        // reapplied.
        if ( ION.Rule.UNIT_SORT_TYPE.UST_ROAD == m_UnitSortType )
            return;
        
        UnitRotateType = IsRotated ? ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_V : ION.Rule.UNIT_ROTATE_TYPE.FORM_1DIR_H;
        SettingRotate();
    }

    public void ResetRotate()
    {
        if( ION.Rule.UNIT_SORT_TYPE.UST_ROAD != m_UnitSortType )
        {
            // A saved original rotation is restored only if one exists; the slot is then cleared
            // to URT_ALL so that OriginRotate will accept a new save.
            if ( ION.Rule.UNIT_ROTATE_TYPE.URT_ALL != OriginRotate )
            {
                UnitRotateType = OriginRotate;
                SettingRotate();
            }
            OriginRotate = ION.Rule.UNIT_ROTATE_TYPE.URT_ALL;
        }
        else
        {
            // For roads, resetting means unlinking from all neighbours and reloading the unlinked
            // shape.
            RestoreLinkRoads();
        }
    }

    private void RefreshFacilityWorkAni()
    {
        // IDLE is played first, and work effects are then set for the roles that use work-state
        // animation.
        Animation_Play( ION.Rule.AniType.IDLE );
        if ( null != SimulPlacementUnit )
        {
            if ( true == IsEnableUseWorkStateAniRoleType( SimulPlacementUnit.RoleType ) )
            {
                if ( 0 < SimulPlacementUnit.SizeObserver() )
                {
                    // Each work overwrites the effect state, so the last work iterated decides it;
                    // for example, works [OPERATION, IDLE] switch the effect on and then off.
                    foreach ( ION.Simulation.CClientWork work in SimulPlacementUnit.IterateObserver() )
                    {
                        if ( work.StateType == ION.Rule.WORK_STATE_TYPE.WS_OPERATION ||
                             work.StateType == ION.Rule.WORK_STATE_TYPE.WS_FINISH )
                        {
                            WorkEffectOnOff( true );
                        }
                        else
                        {
                            WorkEffectOnOff( false );
                        }
                    }
                }
                else
                {
                    WorkEffectOnOff( false );
                }
            }
        }
    }

    protected override void OnLoadEnd()
    {
        base.OnLoadEnd();

        if ( null != SimulPlacementUnit )
            name = "Facility_" + SimulPlacementUnit.ItemIndex;
        else
            name = "Facility_Unknown";

        // The model part is searched again after each load, because ReLoadObject replaces the
        // model children.
        m_TileBaseObject = gameObject.GetComponentInChildren<TileBaseObject>();
        
        if( null == m_TileBaseObject )
            ION.Rule.CDebugRule.Error( "OnLoadEnd()  m_TileBaseObject is null............. : " + gameObject.name );

        if ( m_TileBaseObject )
        {
            if ( null != m_TileBaseObject.RotateObject )
            {
                // The rotated variant is moved under this facility with a zero local transform, so
                // both variants share the facility's origin.
                m_TileBaseObject.RotateObject.transform.parent = transform;
                m_TileBaseObject.RotateObject.transform.localPosition = Vector3.zero;
                m_TileBaseObject.RotateObject.transform.localRotation = Quaternion.identity;
            }
        }

        // Colliders are gathered again for the new model, and the IsCollEnalbe setter below
        // applies the remembered state to them.
        m_MeshColliders = gameObject.GetComponentsInChildren<MeshCollider>();

        IsCollEnalbe = m_bCollEnalbe;
        IsFront = m_bFront;

        // The simulation's rotate type wins over any local value once the model is loaded.
        if ( null != SimulPlacementUnit )
            UnitRotateType = SimulPlacementUnit.RotateType;

        SettingRotate();
        
        // EffectEvent is set by ChangeUnitBuildState and UpGradeFacility before a reload, so the
        // completion effect plays once, after the new model exists.
        if( true == EffectEvent )
        {
            GameMain.ObjectFactory.CreateEffectAttach( TempEffect.BuildComplete.FxName, gameObject, TempEffect.BuildComplete.NodeName );
            EffectEvent = false;
        }
        
        TrainerCheck();
        
        RefreshLinkInfo();

        RefreshFacilityWorkAni();

        // An upgrading unit gets the upgrade effect, and a running unit below 100 percent gets the
        // time-limit effect.
        if ( null != this.SimulPlacementUnit )
        {
            if ( ION.Rule.UNIT_STATE_TYPE.UST_UPGRADE == SimulPlacementUnit.StateType )
            {
                CreateUpGradeEffect();
            }
            else if ( ION.Rule.UNIT_STATE_TYPE.UST_RUN == SimulPlacementUnit.StateType && 100d > SimulPlacementUnit.StatePercent )
            {
                CreateTimeLimitEffect();
            }
        }
    }

    /// <summary>
    /// true 일때 카메라를 향하여 튀어나와 보이게 한다.
    /// </summary>
    public bool IsFront
    {
        set
        {
            // The flag is stored even without a model, and OnLoadEnd reapplies it after loading.
            m_bFront = value;

            if( m_TileBaseObject )
            {
                if ( m_bFront )
                {
                    // The base model, rotated model and plane are all pushed 100 units toward the
                    // render camera, along its negative forward direction, so they draw in front
                    // of the pick shadow; clearing the flag puts them back at zero.
                    Vector3 vZFighting = -ION.Rule.CSnapshotRule.FindRenderCamera().transform.forward * 100;

                    // to show pick shadow's z fighting
                    m_TileBaseObject.gameObject.transform.localPosition = vZFighting;
                    if ( m_TileBaseObject.RotateObject )
                        m_TileBaseObject.RotateObject.transform.localPosition = vZFighting;
                    if( m_FacilityPlane )
                        m_FacilityPlane.transform.localPosition = vZFighting;
                }
                else
                {
                    m_TileBaseObject.gameObject.transform.localPosition = Vector3.zero;
                    if ( m_TileBaseObject.RotateObject )
                        m_TileBaseObject.RotateObject.transform.localPosition = Vector3.zero;
                    if ( m_FacilityPlane )
                        m_FacilityPlane.transform.localPosition = Vector3.zero;
                }
            }
        }

        get
        {
            return m_bFront;
        }
    }

    /// <summary>
    /// 콜리젼 끄기(고정된 건물이 있을때 마우스에 방해가 될 경우.)
    /// </summary>
    public bool IsCollEnalbe
    {
        set
        {
            // The value is stored even before colliders exist, and only the colliders gathered at
            // the last load are switched.
            m_bCollEnalbe = value;
            if( null != m_MeshColliders )
            {
                foreach( MeshCollider col in m_MeshColliders )
                    col.enabled = m_bCollEnalbe;
            }
        }

        get
        {
            return m_bCollEnalbe;
        }
    }

    public void SetOnlyCollFacility()
    {
        // A snapshot of All is iterated, and only this facility keeps its colliders enabled.
        GameFacility[] facilityLst = All.ToArray();
        foreach( GameFacility refFac in facilityLst )
            refFac.IsCollEnalbe = ( refFac == this );
    }

    public bool AttachToSite( uint elpis_id, ushort site_id, bool bExcuteDirection )
    {
        string strNodeName = ElpisSiteNodeScript.FindData( elpis_id, site_id );
        // An empty node name means the site has no node, and false is returned. Otherwise true is
        // returned as soon as the coroutine starts, before the attach has finished.
        if ( 0 < strNodeName.Length )
        {
            StartCoroutine( AttachToNode( strNodeName, bExcuteDirection ) );
            return true;
        }
        return false;
    }

    public void SettingRotate()
    {
        // Ordinary facilities switch between their preloaded base and rotated models; roads
        // instead reload a directional model from the tables.
        if ( ION.Rule.UNIT_SORT_TYPE.UST_ROAD != m_UnitSortType )
        {
            if ( null != m_TileBaseObject && null != m_TileBaseObject.RotateObject )
            {
                // Exactly one of the two variants stays active, which WorkEffectOnOff, the
                // animation methods and FindNameNode rely on.
                m_TileBaseObject.gameObject.SetActive( !IsRotated );
                m_TileBaseObject.RotateObject.SetActive( IsRotated );
            }

            // Call AdjustNodeLocaltransform() for adjusting node's childnode
            AdjustNodeLocaltransform();
        }
        else
        {
            ION.Share.CUnitItemTable unitItemTable = null;
            ION.Share.CUnitItem unitItem = null;

            // The unit item is looked up by m_UnitIndex, and a failed lookup ends the method
            // before any reload.
            if ( ION.Share.CClientShareComponent.Instance.LookupTable( ION.Rule.TABLE_TYPE.UNIT_ITEM, ref unitItemTable )
                && false == unitItemTable.LookupData( m_UnitIndex, ref unitItem ) )
            {
                ION.Rule.CDebugRule.Error( "" );
                return;
            }

            ION.Share.CDirectionFigures DirFigure = ION.Share.CUnitDirectionFigureTable.FindData( unitItem.FigureIndex );
            if ( null != DirFigure )
            {
                string strSetPath = string.Empty;
                // URT_ALL selects the default model; any other rotate type uses its integer value
                // as an index into m_DirectionData.
                if ( (int)ION.Rule.UNIT_ROTATE_TYPE.URT_ALL == (int)UnitRotateType )
                {
                    strSetPath = DirFigure.m_DefaultData;
                }
                else
                {
                    strSetPath = DirFigure.m_DirectionData[ (int)UnitRotateType ];
                }

                // Before the load has finished, the path is compared with both pending reload
                // paths, so the same model is not requested twice; an empty path never triggers a
                // reload.
                if( true == IsLoadEnd )
                {
                    if( strSetPath != LoadPath && false == string.IsNullOrEmpty( strSetPath ) )
                        ReLoadObject( GameMain.AssetManager, strSetPath );
                }
                else
                {
                    if( strSetPath != ReloadPath && strSetPath != ReloadingPath && false == string.IsNullOrEmpty( strSetPath ) )
                        ReLoadObject( GameMain.AssetManager, strSetPath );
                }
            }
        }

        // Runs for every sort type after the model choice, so work effects match the active
        // variant.
        RefreshFacilityWorkAni();
    }

    public bool FindNameNode( ref Vector3 rPos )
    {
        // rPos is written only when the head node is found; otherwise it keeps the caller's value.
        Transform tm = FindNameNode();
        if ( null != tm )
        {
            rPos = tm.position;
            return true;
        }
        return false;
    }

    public Transform FindNameNode()
    {
        if (m_TileBaseObject)
        {
            Transform refNodeTransform = null;
            // The head node comes from the rotated model when IsRotated is true and that model
            // exists; otherwise it comes from the base model.
            if (IsRotated && null != m_TileBaseObject.RotateObject)
            {
                return ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.RotateObject, "Attach_Head");
            }
            refNodeTransform = ION.Rule.CSnapshotRule.This.FindChildNodeRecursively(m_TileBaseObject.gameObject, "Attach_Head");
            return refNodeTransform;
        }
        return null;
    }

    public bool ChangeUnitBuildState( uint idxBaseFigure, ION.Rule.UNIT_STANDARD_TYPE eUnitStandardType, ION.Rule.UNIT_STATE_TYPE eStateType )
    {
        // A state change makes the facility pickable, whether or not a model path is found.
        Pickable = true;
        string strReloadPath = string.Empty;
        // A completed unit uses its figure model, and any other state uses the build-state model
        // keyed by standard type and state.
        if ( eStateType == ION.Rule.UNIT_STATE_TYPE.UST_COMPLETE )
        {
            strReloadPath = ION.Share.CFigureTable.FindData( idxBaseFigure );
        }
        else
        {
            strReloadPath = ION.Share.BuildStateDataTable.This.FindData( eUnitStandardType, eStateType );            
        }

        // With no model path, nothing reloads and false is returned; the completion effect and
        // sound apply only when a reload happens.
        if ( false == string.IsNullOrEmpty( strReloadPath ) )
        {
            if ( eStateType == ION.Rule.UNIT_STATE_TYPE.UST_COMPLETE )
            {
                EffectEvent = true;
                if ( SimulPlacementUnit.SortType == ION.Rule.UNIT_SORT_TYPE.UST_FACILITY )
                {
                    ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Structure_Complete");
                }
            }
            ReLoadObject( GameMain.AssetManager, strReloadPath );
        }
        else
            return false;
        return true;
    }

    public void UpGradeStart()
    {
        // The one-shot start effect is separate from the looping upgrade effect created after it.
        GameMain.ObjectFactory.CreateEffectAttach( TempEffect.BuildingUpgradeStart, gameObject );
        ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Upgrade_Begin");
        CreateUpGradeEffect();
    }

    public bool UpGradeFacility()
    {
        // The looping upgrade effect is removed first, then a role-specific sound plays and the
        // unit's figure model is reloaded with the completion effect queued for OnLoadEnd.
        DestroyUpGradeEffect();

        if ( SimulPlacementUnit.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_FIELD )
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Upgrade_Field");
        }
        else if ( SimulPlacementUnit.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE )
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Structure_Complete");
        }

        string strReloadPath = string.Empty;
        strReloadPath = ION.Share.CFigureTable.FindData( SimulPlacementUnit.FigureIndex );
        if ( false == string.IsNullOrEmpty( strReloadPath ) )
        {
            EffectEvent = true;
            ReLoadObject( GameMain.AssetManager, strReloadPath );
        }
        else
            return false;
        return true;
    }

    private bool IsEnableUseWorkStateAniRoleType( ION.Rule.UNIT_ROLE_TYPE eRoleType )
    {
        // Units with these six roles show work state through the effect_onoff node; other roles
        // swap the whole model.
        switch( eRoleType )
        {
        case ION.Rule.UNIT_ROLE_TYPE.URT_PRODUCE:
        case ION.Rule.UNIT_ROLE_TYPE.URT_PROFITS:
        case ION.Rule.UNIT_ROLE_TYPE.URT_ENCHANT:
        case ION.Rule.UNIT_ROLE_TYPE.URT_EXCHANGE:
        case ION.Rule.UNIT_ROLE_TYPE.URT_SKILL:
        case ION.Rule.UNIT_ROLE_TYPE.URT_RECOVERY:
            return true;
        default:
            return false;
        }
    }

    public bool ChangeWorkState( uint idxBaseFigure, uint idxWork, ION.Rule.WORK_STATE_TYPE eWorkStateType )
    {
        // Operating or finishing work turns the effect on, IDLE turns it off, and any other state
        // leaves it unchanged.
        if ( true == IsEnableUseWorkStateAniRoleType( SimulPlacementUnit.RoleType ) )
        {
            if ( eWorkStateType == ION.Rule.WORK_STATE_TYPE.WS_OPERATION || eWorkStateType == ION.Rule.WORK_STATE_TYPE.WS_FINISH )
            {
                WorkEffectOnOff( true );
            }
            else if ( eWorkStateType == ION.Rule.WORK_STATE_TYPE.WS_IDLE )
            {
                WorkEffectOnOff( false );
            }
        }
        else
        {
            string strReloadPath = string.Empty;
            // Model-swapping roles return to the base figure when idle and otherwise load the
            // model for this work and state; a missing path is only logged.
            if ( eWorkStateType == ION.Rule.WORK_STATE_TYPE.WS_IDLE )
            {
                strReloadPath = ION.Share.CFigureTable.FindData( idxBaseFigure );
            }
            else
            {
                strReloadPath = ION.Share.WorkStateDataTable.This.FindData( idxWork, eWorkStateType );
            }

            if ( false == string.IsNullOrEmpty( strReloadPath ) )
            {
                ReLoadObject( GameMain.AssetManager, strReloadPath );
            }
            else
            {
                ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "error WorkTypeStateDataScript, idxWork : " + idxWork + "   eWorkStateType : " + eWorkStateType );
            }
        }
		//working Sound
		if(eWorkStateType == ION.Rule.WORK_STATE_TYPE.WS_OPERATION) {

			ION.Share.WorkSound work_sound = ION.Share.CWorkSoundDataTable.This.FindData(idxWork);

			if(work_sound != null) {

				ION_GameSoundManager.PlaySoundOneshot_ForUI(work_sound.START);
			}
		}
		else if(eWorkStateType == ION.Rule.WORK_STATE_TYPE.WS_IDLE) {

			ION.Share.WorkSound work_sound = ION.Share.CWorkSoundDataTable.This.FindData(idxWork);

			if(work_sound != null) {

				ION_GameSoundManager.PlaySoundOneshot_ForUI(work_sound.COMPLETE);
			}
		}
        return true;
    }


    /// <summary>
    /// 타일 찾기
    /// </summary>
    /// <param name="centerPos"></param>
    /// <param name="rTileIndex"></param>
    /// <returns></returns>
    /// <param name="bUsedAbsolute"> 점유 중인 타일을 포함하여 리스트 반환</param>
    public bool FindPosTiles( Vector3 centerPos, ref List<int> rTileIndex, bool bUsedAbsolute )
    {
        // The footprint is swapped when rotated: W=3, H=2 gives cx=2 and cy=3. The scan starts
        // half a footprint below and left of the centre, so a centre of (10,10) with cx=cy=2
        // samples x 9,10 and z 9,10.
        float x, y;
        int cx = IsRotated ? m_H : m_W;
        int cy = IsRotated ? m_W : m_H;
        x = centerPos.x - (float)cx * 0.5f;
        y = centerPos.z - (float)cy * 0.5f;
        Vector2 vPos = Vector2.zero;

        bool bRetFlag = true;

        // 리스트 체크
        for( int i = 0; i < cx; ++i )
        {
            for( int j = 0; j < cy; ++j )
            {
                vPos.x = x + i * 1f; // 기존 배치시 임시로 그리드를 정렬
                vPos.y = y + j * 1f;

                // Any sample that is off the map, not placeable or already used fails the
                // placement. Used tiles are still listed when bUsedAbsolute is set, and every free
                // tile is listed.
                int nX = 0;
                int nY = 0;
                #region 타일 범위 안에 포지션이 있고, 배치 타일인지 점유 중인 타일인지 구분
                // 배치 가능 타일인가
                
                if ( false == GameMain.TileMap.LookUpTile( vPos, ref nX, ref nY ) )
                    bRetFlag = false;
                
                else if ( false == GameMain.TileMap.IsPlaceableTile( nY ) )
                    bRetFlag = false;

                // 이미 점유된 타일인가
                else if ( true == GameMain.TileMap.IsUsedTile( nY ) )
                {
                    if( true == bUsedAbsolute )
                        rTileIndex.Add( nY );
                    bRetFlag = false;
                }

                else
                    rTileIndex.Add( nY );

                #endregion
            }
        }

        // 결과에 따른 작업
        // 정상타일
        if( bRetFlag )
        {
            // rTileIndex is appended to and not cleared, and its first entry becomes the anchor
            // tile; for a fresh list that is the i=0, j=0 corner.
            int firstIndex = rTileIndex.ToArray()[0];
            m_nFirstTile = firstIndex;
            Vector3 tempPosition = TileMap.GetTileCenterPoint( m_nFirstTile );
            // 중앙 맞추기
            tempPosition.x -= 0.5f;
            // The anchor tile centre is shifted to its corner and then by half the footprint; with
            // cx=2 the x position ends at the tile centre plus 0.5.
            tempPosition.z -= 0.5f;
            tempPosition.x += (0.5f * cx);
            tempPosition.z += (0.5f * cy);

            transform.position = tempPosition;
        }
        else
        {
            // On failure the facility follows the raw centre with no anchor tile.
            m_nFirstTile = -1;
            transform.position = centerPos;
        }

        // Road links are updated after the position is settled, for valid and invalid placements
        // alike.
        UpdateRoadLink( bRetFlag );
        return bRetFlag;
    }
    /// <summary>
    /// 포스 타일
    /// </summary>
    public void SetPosition_TempTile()
    {
        // Puts the facility at a fixed position with no anchor tile, the same state a failed
        // FindPosTiles leaves.
        Vector3 centerPos = new Vector3( 17.5f, 0f, 17.5f );
        m_nFirstTile = -1;
        transform.position = centerPos;
    }
    private IEnumerator AttachToNode( string nodename, bool bExcuteDirection )
    {
        // Searches the scene by name once per frame with no limit, until the node exists.
        while ( true )
        {
            AttachParent = GameObject.Find( nodename );
            if ( null != AttachParent )
                break;
            yield return null;
        }
        // The facility is parented with a zero local position, identity rotation and unit scale,
        // so it sits exactly on the node.
        transform.parent = AttachParent.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        // When requested, the direction effect is spawned and given the node and this facility.
        if ( true == bExcuteDirection )
        {
            GameObject direction = Instantiate( GameMain.AssetManager.LoadAsset( "Effects/Common/Facility_Event", typeof( GameObject ) ) ) as GameObject;
            direction.GetComponent< FacilityDirection >().AttachNode = AttachParent.transform;
            direction.GetComponent< FacilityDirection >().FacilityObject = gameObject;
        }
    }

    public ION.Simulation.CClientUnit SimulPlacementUnit
    {
        get
        {
            // The as-cast returns null when the linked simulation object is missing or is not a
            // CClientUnit.
            return m_SimulObject as ION.Simulation.CClientUnit;
        }
    }
}
