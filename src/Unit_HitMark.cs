/*
 * Moves one floating mark in UI space above a world object or point, and destroys it when done.
 * Start turns the target into a centred screen position, then runs one of two animations. With
 * UseHitAni, a pair of coroutines pops the mark in, lifts it and fades it on unscaled real time.
 * Without it, LateUpdate waits delayTime, lifts the mark linearly on scaled frame time, optionally
 * re-tracks a followed target, then fades it. Subclasses supply the visuals through the empty
 * virtual methods, and SetTarget and SetPosition start the mark themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;

// 히트 마크용 베이스클래스
// - 인스턴스로 올리면 안됨.
// - 사용법 : 
//		1. 프리팹에 스크립트를 넣어 씬에 올려야함.
//		2. 설정
//		3. 대상 + SetTarget(..), 위치 + SetPosition(..) 설정
// - 1개 짜리 폰트는 왼쪽으로 쏠림.

public class Unit_HitMark : MonoBehaviour {
    
    public float height;			// 높이
	public float duringTimeMax;		// 지속시간
    public float delayTime;			// 지연시간
    public float hideTimeMax;		// 사라지는 지속시간
	
	
	//==================================================================================
	// property
	//==================================================================================
	private bool m_bOffsetAdd = false;
	/// <summary>
	/// Read only by the pop-in coroutine, where it adds 20 to both the start height and the rise.
	/// </summary>
	public bool IsOffsetAdd {
		get {
			return m_bOffsetAdd;
		}
		set {
			m_bOffsetAdd = value;
		}
	}

	/// <summary>
	/// Screen-space start point, relative to the UI centre, recalculated from the target or given position.
	/// </summary>
	private Vector3 sorcePosition = Vector3.zero;
	/// <summary>
	/// Offset added to every computed source position; subclasses set it, for example to centre a
	/// number label.
	/// </summary>
	protected Vector3 m_firstPostion = Vector3.zero;

	/// <summary>
	/// Remaining fade time, counting down from hideTimeMax to zero; alpha is its ratio to
	/// hideTimeMax.
	/// </summary>
	private float m_hideTime = 0;
	/// <summary>
	/// Elapsed rise time, compared against duringTimeMax by both animation paths.
	/// </summary>
	private float m_accumduringtime = 0.0f;
	
	private GameObject m_TargetObject = null;
	virtual public GameObject			TargetObject	{ 
		get { return m_TargetObject; }
	}
	
	private bool m_bIsFollow;
	public bool IsFollow {
		get {
			return m_bIsFollow;
		}
		set {
			m_bIsFollow = value;
		}
	}
								
	//==================================================================================
	// MonoBehaviour, Update
	//==================================================================================
	
	private Transform m_ThisTransform = null;
	
	private bool m_bUseHit = true;
	/// <summary>
	/// True by default. It selects the coroutine animation, and LateUpdate returns at once while it
	/// is set.
	/// </summary>
	public bool UseHitAni {
		get {
       		return m_bUseHit;
		}
		set {
			m_bUseHit = value;
		}
	}
	
	private float m_fMainUpdateSaveTime = 0.0f;
	private float m_fAlphaUpateSaveTime = 0.0f;
	/// <summary>
	/// Length of the pop-in phase, 20% of duringTimeMax.
	/// </summary>
	private float m_fMaxTimepos = 0.0f;
	
	private Vector3 m_TransTargetPostion = Vector3.zero;
	private Vector3 m_TargetScale = Vector3.zero;
	/// <summary>
	/// Share of the rise covered during pop-in; the remaining 70% happens while the mark shrinks
	/// away.
	/// </summary>
	private float m_fMaxPosRate = 0.3f;
	
	/// <summary>
	/// Stops Start from running twice, since SetTarget and SetPosition call it directly and Unity
	/// calls it again later.
	/// </summary>
	private bool m_bStarted = false;
	private bool m_bSetStartPosition = false;

	virtual public void Start() {
		if ( true == m_bStarted ) {
			return;
		}
		m_bStarted = true;
		
		// Cached before CalcSourcePosition, which reads its z.
		m_ThisTransform = transform;
		
		// hideTimeMax is the divisor in the fade ratio, so it must be positive.
		CDebugRule.Assert(string.Empty, hideTimeMax > 0);
		
		m_hideTime = hideTimeMax;
		m_accumduringtime = 0.0f;
		
		CalcSourcePosition();
		
		if ( UseHitAni == true ) {
			SetStartPosition();

			m_TargetScale = m_ThisTransform.localScale;
			m_fMaxTimepos = duringTimeMax * 0.2f; // 타려면 에니메이션 파일을 바꿔야 한다..
			m_fMaxPosRate = 0.3f;
			StartCoroutine(Coroutine_UpdateNormal());
		} else {
			// With a delay, the mark keeps the position it was created at until LateUpdate's delay
			// runs out.
			if( delayTime <= 0.0f ) {
				SetStartPosition();
			}
		}		
	}
	
	private void Update() {
	}
	
   	IEnumerator Coroutine_UpdateNormal()
   	{
		if ( IsOffsetAdd ){
			sorcePosition.y += 20;
			height += 20;
		}
		m_ThisTransform.localPosition = sorcePosition;
		
		m_TransTargetPostion = sorcePosition;
		m_TransTargetPostion.y += height; 
		
		m_fMainUpdateSaveTime = Time.realtimeSinceStartup;
		// Scale starts at zero so the mark grows in instead of appearing at full size.
		m_ThisTransform.localScale = Vector3.zero;
		while( m_accumduringtime < duringTimeMax ) {
			// Real time rather than Time.deltaTime, so this path runs at the same speed whatever
			// the time scale.
			float fDeltaTime = Time.realtimeSinceStartup - m_fMainUpdateSaveTime;
			m_accumduringtime += fDeltaTime;
			
			// Example with duringTimeMax 1: until 0.2 s, fSin goes from 0 to 1 while the mark
			// grows to full scale and climbs to 30% of height. After that, fSin equals cos(t·90°):
			// at 0.2 s the mark is at about 95% scale and 33% height, and at 1 s it reaches full
			// height at zero scale.
			if( m_accumduringtime <= m_fMaxTimepos ) {
				float fSin = Mathf.Sin(m_accumduringtime / m_fMaxTimepos * 90 * Mathf.Deg2Rad);
				float fPosRate = fSin * m_fMaxPosRate;
				m_ThisTransform.localPosition = Vector3.Lerp(sorcePosition, m_TransTargetPostion, fPosRate);
				m_ThisTransform.localScale = Vector3.Lerp(Vector3.zero, m_TargetScale, fSin);
				
			} else {
				float fSin = Mathf.Sin(m_accumduringtime / duringTimeMax * 90 * Mathf.Deg2Rad + (Mathf.PI/2.0f));
				Vector3 startPos = Vector3.Lerp(sorcePosition, m_TransTargetPostion, m_fMaxPosRate);
				m_ThisTransform.localPosition = Vector3.Lerp(startPos, m_TransTargetPostion, 1 - fSin);
				m_ThisTransform.localScale = Vector3.Lerp(m_TargetScale, Vector3.zero, 1 - fSin);
			}
			
			m_fMainUpdateSaveTime = Time.realtimeSinceStartup;
			yield return null;
		} 
		
		// The fade starts only after the rise loop ends, and it destroys the object when the
		// remaining time reaches zero.
		StartCoroutine(Coroutine_UpdateAlpha());
   	}
	
	IEnumerator Coroutine_UpdateAlpha()
   	{
		m_fAlphaUpateSaveTime = Time.realtimeSinceStartup;
		while( m_hideTime > 0.0f ) {
			float fDeltaTime = Time.realtimeSinceStartup - m_fAlphaUpateSaveTime;
			m_hideTime -= fDeltaTime;
			
			// Example: with hideTimeMax 0.5 and 0.25 s left, alpha is 0.5.
			DecreaseAlpha( m_hideTime / hideTimeMax );
			
			m_fAlphaUpateSaveTime = Time.realtimeSinceStartup;
			yield return null;
		} 
		
		GameObject.Destroy(gameObject);
   	}
	
	private void LateUpdate()
	{
		// The coroutines drive this mark, so the per-frame path is skipped.
		if ( true == m_bUseHit ) {
			return;
		}
		
		// delayTime is consumed in place, so the value copied from the preset is not kept.
		if ( delayTime > 0.0f ) {
			delayTime -= Time.deltaTime;
			return;
		}

		if ( false == m_bSetStartPosition ) {
			SetStartPosition();
		}

		// Checked before advancing, so the last faded frame is drawn once and the object is
		// removed on the next frame; in test mode the mark loops instead.
		if ( m_accumduringtime > duringTimeMax && m_hideTime <= 0.0f ) {
			if ( GUIControllerBase.IsTest ) {
				m_hideTime = hideTimeMax;
				m_accumduringtime = 0.0f;
				m_ThisTransform.localPosition = m_firstPostion;

				ResetAlpha();
			} else {
				GameObject.Destroy(gameObject);
			}
			return;
		}
		
		// In test mode the current x is kept and the baseline y is reset to zero. A followed
		// target is re-projected every frame; otherwise the position from Start is reused.
		if ( GUIControllerBase.IsTest ) {
			sorcePosition = m_ThisTransform.localPosition;
			sorcePosition.y = 0;
		} else if ( IsFollow && TargetObject != null ) {
			CalcSourcePosition();
		}
		
		Vector3 vecPos = sorcePosition;
		
		if ( m_accumduringtime < duringTimeMax ) {
			m_accumduringtime += Time.deltaTime;
			// Linear rise: when half of duringTimeMax has elapsed, the mark is half of height
			// above its source.
			vecPos.y += height * (m_accumduringtime / duringTimeMax);
			m_ThisTransform.localPosition = vecPos;
		} else {
			vecPos.y += height;
			m_ThisTransform.localPosition = vecPos;
			
			m_hideTime -= Time.deltaTime;
			
			DecreaseAlpha( m_hideTime / hideTimeMax );
		}
	}
	
	//==================================================================================
	// World Object의 3D Position -> UI Position을 구함.
	//==================================================================================
	private void CalcSourcePosition() {
		// Without a target or a given point there is nothing to project, so the previous source
		// position stays.
		if ( TargetObject == null && false == m_bPositionSet ) {
			return;
		}
		
		Camera cam = CSnapshotRule.FindRenderCamera();
		if ( null == cam ) {
			return;
		}
		
		if ( TargetObject != null ) {
			m_targetPosition = GetTargetPosition( TargetObject );
		}
		// Viewport coordinates run from 0 to 1 starting at the bottom-left. Scaling by the base
		// screen size and subtracting half of it moves the origin to the centre. Example: viewport
		// x 0.75 becomes a quarter of the base width right of centre.
		sorcePosition = cam.WorldToViewportPoint( m_targetPosition );
	
		sorcePosition.x *= CScreenRule.SCREEN_BASE_WIDTH;
		sorcePosition.y *= CScreenRule.SCREEN_BASE_HEIGHT;
		sorcePosition.x -= CScreenRule.SCREEN_BASE_WIDTH_HALF;
		sorcePosition.y -= CScreenRule.SCREEN_BASE_HEIGHT_HALF;
		// Keeps the depth the manager assigned rather than the viewport depth.
		sorcePosition.z = m_ThisTransform.localPosition.z;
		
		sorcePosition += m_firstPostion;
	}

	//==================================================================================
	// Virtual
	//==================================================================================
	virtual public void DecreaseAlpha(float deltaAlpha) {
	}
	
	protected virtual void ResetAlpha() {
	}
	
	//==================================================================================
	// set target
	//==================================================================================
	public void SetTarget(GameObject target) {
		m_TargetObject = target;
		
		if ( false == m_bStarted ) {
			Start();
		}
	}

	private Vector3 m_targetPosition;
	private bool m_bPositionSet = false;
	/// <summary>
	/// Fixed world point used when no target is set; if a target is also set, CalcSourcePosition
	/// uses the target instead.
	/// </summary>
	public void SetPosition(Vector3 pos) {
		m_targetPosition = pos;
		m_bPositionSet = true;
		
		if ( false == m_bStarted ) {
			Start();
		}
	}
	
	//==================================================================================
	// virtual function
	//==================================================================================
	virtual public void SetNumber(int nNumber) {
	}
	virtual public void SetNumberFont(UIFont newFont) {
	}
	virtual public void SetSprite(string spriteName) {
	}
	
	//==================================================================================
	// 2011. 01. 05
	//==================================================================================
	public void SetFollow(bool bFollow) {
		IsFollow = bFollow;
	}
	//==================================================================================
	// 2011. 01. 03
	// Common : 밖으로 나올 펑션...
	//==================================================================================
	public static Vector3 GetTargetPosition(GameObject go) {
		// Facilities use their name node and actors their Attach_Condition node. Any other object
		// type, or a missing node, gives the world origin.
		Transform node = null;
		
		ION_Object facilityObject = go.GetComponent<ION_Object>();
		if( facilityObject.Object_Type == SNAPSHOT_TYPE.Type_Facility ) {
			GameFacility actor = (ION_Object)facilityObject as GameFacility;
			node = actor.FindNameNode();
			
		} else if( facilityObject.Object_Type == SNAPSHOT_TYPE.Type_Actor ) {
			GameActor actor = (ION_Object)facilityObject as GameActor;
			node=actor.FindNode( "Attach_Condition" );
		}
		
		if ( null == node ) {
			return Vector3.zero;
		}
		return node.position;
	}
	
	/// <summary>
	/// Records that the start position has been applied, so LateUpdate applies it only once.
	/// </summary>
	private void SetStartPosition() {
		m_ThisTransform.localPosition = sorcePosition;
		m_bSetStartPosition = true;
	}
}
