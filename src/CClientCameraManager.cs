/*
 * Holds camera state for the presentation layer: per-zone camera bounds, trigger areas for the
 * character position, registered UI cameras and free or forced camera flags. AddCameraRange fills
 * a two-entry Rect array per zone name, and AddCharPosCheck registers trigger areas. Given the
 * character position, UpdateCameraRange switches MinCameraRange and MaxCameraRange to the array of
 * the zone whose area contains it. IsSelectedUI asks every registered UI camera whether a pointer
 * is over UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Presentation;
using ION.Simulation;
using ION.Rule;

public class CClientCameraManager : CPresentationManager
{
    /// <summary>
    /// Entry 0 of the active array, while MaxCameraRange reads entry 1; both give default Rects
    /// until UpdateCameraRange picks a zone, and again after RemoveCameraRange.
    /// </summary>
    public Rect MinCameraRange{ get{ return m_aCameraRange[ 0 ]; } }
    public Rect MaxCameraRange{ get{ return m_aCameraRange[ 1 ]; } }
    
    // map Rect -> 원근별 최대/최소 좌표값
    private Dictionary< string, Rect[] > ms_mapCameraRange = new Dictionary< string, Rect[] >();
    
    public string CameraMapName{ get{ return m_strCameraMapName; } set{ m_strCameraMapName = value; } }
    private string m_strCameraMapName = string.Empty;
    
    public Rect RectCharPosCheck{ get{ return m_rtCharPosCheck; } set{ m_rtCharPosCheck = value; } }
    
    public string CharPosCheckMapName{ get{ return m_strCharPosCheckMapName; } set{ m_strCharPosCheckMapName = value; } }
    
    public float FreeCameraKeyMoveSpeed{ get{ return m_nFreeCameraKeyMoveSpeed; } set{ m_nFreeCameraKeyMoveSpeed = value; } }
    
    /// <summary>
    /// Either a fresh two-entry array or the very array stored in ms_mapCameraRange for the current
    /// zone; being the same reference, later AddCameraRange calls for that zone change the active
    /// bounds too.
    /// </summary>
    private Rect[] m_aCameraRange = new Rect[ 2 ];
    private List< CameraZoneArea.Info > m_ltCharPosCheck = new List< CameraZoneArea.Info >();
    private Rect m_rtCharPosCheck = new Rect();
    private string m_strCharPosCheckMapName = string.Empty;
    
    #region Camera Frag
    public bool IsFreeCamera { get{ return m_bFreeCamera; } set { m_bFreeCamera = value; } }
    private bool m_bFreeCamera = false;
	
    public bool IsForceCameraMode { get{ return m_bForceCameraMode; } set { m_bForceCameraMode = value; } }
    private bool m_bForceCameraMode = false;
    #endregion
    
    #region Public Methods
    public override bool Connect ( CClientPresentationComponent rPresentationComponent )
    {
        return base.Connect( rPresentationComponent );
    }
    
    public override void Disconnect()
    {
        base.Disconnect();
    }
    
    /// <summary>
    /// Non-generic list of UICamera objects; AddUICamera can add the same camera twice, and
    /// ArrayList.Remove drops only the first occurrence.
    /// </summary>
    private ArrayList m_NGUICameras = new ArrayList();
    
    public void AddUICamera(UICamera cam)
    {
        m_NGUICameras.Add(cam);
    }
    public void RemoveUICamera(UICamera cam)
    {
        m_NGUICameras.Remove(cam);
    }
    
    public bool IsSelectedUI()
    {
        foreach(UICamera iter in m_NGUICameras)
        {
            if(iter.DidAnyPointerHitUI())
                return true;
        }
        return false;
    }
    

    /// <summary>
    /// nMinMaxIndex must be 0 (min) or 1 (max), or the array index throws. Rect is a struct, so its
    /// fields are changed in place through the array element. Center is set after width and height
    /// because setting center moves x and y around the current size; for example, width 10 and then
    /// center (0,0) gives x -5.
    /// </summary>
    public void AddCameraRange( string strZoneName, int nMinMaxIndex, float fWidth, float fHeight, Vector2 v2Center )
    {
        if ( ms_mapCameraRange.ContainsKey( strZoneName ) )
        {            
            ms_mapCameraRange[ strZoneName ][ nMinMaxIndex ].width = fWidth;
            ms_mapCameraRange[ strZoneName ][ nMinMaxIndex ].height = fHeight;
            ms_mapCameraRange[ strZoneName ][ nMinMaxIndex ].center = v2Center;
            return;         
        }
        
        // A new zone starts with two default Rects, so the entry not named by nMinMaxIndex stays
        // zero-sized until its own call.
        ms_mapCameraRange.Add( strZoneName, new Rect[ 2 ] );
        ms_mapCameraRange[ strZoneName ][ nMinMaxIndex ].width = fWidth;
        ms_mapCameraRange[ strZoneName ][ nMinMaxIndex ].height = fHeight;
        ms_mapCameraRange[ strZoneName ][ nMinMaxIndex ].center = v2Center;
    }

    public void RemoveCameraRange()
    {
        ms_mapCameraRange.Clear();
        // Replaced rather than left pointing at a zone array, so MinCameraRange and MaxCameraRange
        // fall back to default Rects.
        m_aCameraRange = new Rect[ 2 ];
    }

    public void AddCharPosCheck( CameraZoneArea.Info rInfo )
    {
        m_ltCharPosCheck.Add( rInfo );
    }

    public void RemoveCharPosCheckList()
    {
        m_ltCharPosCheck.Clear();
        m_rtCharPosCheck.Set( 0.0f, 0.0f, 0.0f, 0.0f );
    }

    public void UpdateCameraRange( Vector2 v2Check )
    {
        // Exits early while the position stays inside the current trigger area; the registered
        // areas are scanned only after the position leaves it.
        if ( CSnapshotRule.PosInRect( v2Check, m_rtCharPosCheck ) ) return;

        // The first area in registration order that contains the point wins. If none does, the
        // current area and bounds stay as they are. If the area's zone has no bounds, the area
        // still becomes current but the old bounds remain.
        foreach ( CameraZoneArea.Info info in m_ltCharPosCheck )
        {
            if ( CSnapshotRule.PosInRect( v2Check, info.m_Range ) )
            {
                m_rtCharPosCheck = info.m_Range;
                if ( ms_mapCameraRange.ContainsKey( info.CameraZoneName ) )
                {
                    m_aCameraRange = ms_mapCameraRange[ info.CameraZoneName ];
                }
                break;
            }
        }
    }
    #endregion
    
    #region Private Methods
    private float m_nFreeCameraKeyMoveSpeed = 3.0f;
    #endregion
}
