/*
 * World-map area node that switches between open and locked visuals. It also handles an optional
 * unlock effect, a name label, an icon and a clear mark. Start runs lazily and only once, and
 * Open, Close and OpenAnimation call it first if needed, so they work even before Unity runs
 * Start. OpenAnimation hides both states and plays the effect; when the effect's animation ends,
 * AnimationEnd calls Open, which hides the effect and enables the collider. The collider is on
 * only while the node is open.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;

public class WorldMap_Object : MonoBehaviour
{
	public int idxArea;

    public GameObject openObject;
	public GameObject lockObject;
	
	public GameObject	prefabEffectObject;

	public GameObject	posMissionIcon;
	public GameObject	prefabMissionIcon;

	public GameObject	eventObject;
    public GameObject clearMark;

	public UILabel Text_Name;
	public Unit_IconBase	iconWorldMap;


	//---------------------------------------------------------------------------------------------------
	private AnimationAgent m_AniAgent = null;
	private bool m_bStarted = false;
	private bool m_bOpen = false;

	private GameObject m_EffectObject = null;
	private BoxCollider m_boxCollider = null;
	/// <summary>
	/// An icon index of 0 means no icon is applied in Start. The index must be set before Start
	/// runs to take effect.
	/// </summary>
	private uint	m_idxWorldMapIcon = 0;

	//---------------------------------------------------------------------------------------------------
	public uint	WorldMapIconIndex
	{
		get { return m_idxWorldMapIcon; }
		set { m_idxWorldMapIcon = value; }
	}
	//-----------------------------------------------------------------------------------------------
	public bool IsOpen
	{
		get { return m_bOpen; }
	}
	//-----------------------------------------------------------------------------------------------
	public uint AreaIndex
	{
		get { return (uint)idxArea; }
	}
	//---------------------------------------------------------------------------------------------------
	void Start()
	{
		if ( m_bStarted )	return;
		m_bStarted = true;
		
		m_boxCollider = GetComponent<BoxCollider>();	System.Diagnostics.Debug.Assert( m_boxCollider != null );

		// An area index of 0 is treated as unassigned; it is only logged, and setup continues.
		if ( AreaIndex == 0 ) {
			CDebugRule.Error( "Onject_AreaIndex.idxArea == 0  : " + name );
		}

		if ( openObject == null ) {
			CDebugRule.Error( "openObject is null : " + name + "    idxArea : " + idxArea );	
		}
		
		if ( prefabEffectObject != null ) {
			// The effect is created as a hidden child, and its animation-end callback opens the
			// node. The effect prefab must carry an AnimationAgent.
			m_EffectObject = NGUITools.AddChild( gameObject, prefabEffectObject );
			m_AniAgent = m_EffectObject.GetComponent<AnimationAgent>();
			NGUITools.SetActive_NullCheck( m_EffectObject , false );
			m_AniAgent.animationEndDelegate = new AnimationAgent.AnimationEndDelegate( AnimationEnd );
		}

        // The clear mark stays hidden until SetClear shows it.
        NGUITools.SetActive_NullCheck(clearMark, false);

		if ( Text_Name != null )
		{
			CAreaText rAreaText = null;
			if ( UITableHelper.instance.AreaTextTable.LookupData( AreaIndex, ref rAreaText ) == false ) {
				CDebugRule.Error();
				// A missing area text returns early, which also skips the icon setup below.
				return;
			}

			if ( Text_Name != null ) {
				Text_Name.text = rAreaText.Name;
			}
		}

		if ( iconWorldMap != null && WorldMapIconIndex != 0 ) {
			iconWorldMap.SetIconIndex(WorldMapIconIndex, true);
		}
	}

	//---------------------------------------------------------------------------------------------------
	public void Open()
	{
		// This lets Open run before Unity has called Start.
		if ( m_bStarted == false ) {
			Start();
		}

		NGUITools.SetActive( openObject, true );
		NGUITools.SetActive_NullCheck( lockObject, false );
		NGUITools.SetActive_NullCheck( m_EffectObject, false );

		// The collider is enabled together with the open state, and Close disables both again.
		m_boxCollider.enabled = true;
		m_bOpen = true;
	}
	//---------------------------------------------------------------------------------------------------
	public void Close()
	{
		if ( m_bStarted == false )
			Start();

		if ( openObject == null ) {
			CDebugRule.Error( "openObject is null ( name : " + name + ")" );
		}

		NGUITools.SetActive( openObject, false );
		NGUITools.SetActive_NullCheck( lockObject, true );
		NGUITools.SetActive_NullCheck( m_EffectObject, false );

		m_boxCollider.enabled = false;
		m_bOpen = false;
	}
	//---------------------------------------------------------------------------------------------------
	public void OpenAnimation()
	{
		// This does nothing on a node that is already open. Without an effect, the node opens at
		// once.
		if ( IsOpen )	return;

		if ( m_bStarted == false )
			Start();

		if ( m_EffectObject == null ) {
			Open();
			return;
		}
		
		// While the effect plays, both states are hidden and m_bOpen stays false until
		// AnimationEnd.
		NGUITools.SetActive( openObject, false );
		NGUITools.SetActive_NullCheck( lockObject, false );
		NGUITools.SetActive_NullCheck( m_EffectObject, true );

		#region 사운드 재생
		if (NGUI_Main.IsTest == false)
		{
			// The unlock sound plays only outside test mode.
			ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/New_Area_Unlocked");
		}
		#endregion
	}

	//---------------------------------------------------------------------------------------------------
	void AnimationEnd(string aniName)
	{
		// Any animation end on the effect opens the node, whatever its name.
		Open();
	}

    //---------------------------------------------------------------------------------------------------
    public void SetClear( bool bClear )
    {
        NGUITools.SetActive_NullCheck(clearMark, bClear);
    }
    public void SetClear()
    { 
        // With no argument, the node is marked as cleared.
        SetClear(true);
    }
}
