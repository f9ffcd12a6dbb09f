/*
 * Scrolls a wide target object horizontally with left and right buttons, using two TweenPosition
 * components that each head toward one end. Start adds both tweens disabled. Init computes the two
 * ends from the screen's half width and the object's width. Update hides each button once the
 * object is within SCREEN_BASE_WIDTH_DELTA of that end. Update does nothing until Init has run,
 * and the tween targets are unset before then.
 */
using UnityEngine;
using ION.Rule;


public class WorldMap_TableMoveMgr : MonoBehaviour 
{
	public GameObject	targetObject;
	public GameObject	btnLeft;
	public GameObject	btnRight;

	TweenPosition tweenLeft;
	TweenPosition tweenRight;

	float m_fLeft	= 0.0f;
	float m_fRight	= 0.0f;
	
	bool m_bStarted = false;
	bool m_bInited = false;
	

	//---------------------------------------------------------------------------------------------------
	void	Start()
	{
		if ( m_bStarted )	return;
		m_bStarted = true;

		// Tween Component 초기화
		tweenLeft = targetObject.AddComponent<TweenPosition>();
		// Each scroll to an end takes 0.4 seconds.
		tweenLeft.duration = 0.4f;		// 시간 설정
		tweenLeft.enabled = false;		// Play되지 않도록
		
		tweenRight = targetObject.AddComponent<TweenPosition>();
		tweenRight.duration = 0.4f;		// 시간 설정
		tweenRight.enabled = false;		// Play되지 않도록
	}
	public void Init()
	{
		if ( m_bInited )	return;
		m_bInited = true;
		
		// Init can run before Unity's Start, so it creates the tweens itself if needed.
		if ( m_bStarted == false )	Start();

		// 최소 , 최대치 계산
		m_fLeft = - CScreenRule.SCREEN_BASE_WIDTH_HALF;

        // The left end is minus the half width, and the right end is minus the object width plus
        // the half width. Example: half width 640 and width 2000 give a left end of -640 and a
        // right end of -1360.
        Vector2	vecObjectSize = UIHelper.GetObjectSize(targetObject.transform);
		m_fRight = -( vecObjectSize.x - CScreenRule.SCREEN_BASE_WIDTH_HALF );

		// 좌, 우 버튼에 대해 segment를 추가해줌. ( 왼쪽, 오른쪽 )
		Vector3	vecSegment = targetObject.transform.localPosition;
		// Only x differs between the two targets; y and z are kept from the position at the time
		// of Init.
		vecSegment.x = m_fLeft;		tweenLeft.to = vecSegment;	
		vecSegment.x = m_fRight;	tweenRight.to = vecSegment;	
	}

	//---------------------------------------------------------------------------------------------------
	void Update()
	{
		if ( m_bInited ) {
			Vector3 vecPosition = targetObject.transform.localPosition;
			// At or right of the left end minus delta, the left button hides. Example: left -640
			// and delta 10 hide it for x of -650 or more.
			if ( vecPosition.x >= ( m_fLeft - CScreenRule.SCREEN_BASE_WIDTH_DELTA ) ) {
				// SetActive is called only when the state changes, not every frame.
				if (NGUITools.GetActive(btnLeft) == true) {
					NGUITools.SetActive( btnLeft, false );
				}
			}
			else {
				if (NGUITools.GetActive(btnLeft) == false) {
					NGUITools.SetActive( btnLeft, true );
				}
			}

			// At or left of the right end plus delta, the right button hides.
			if ( vecPosition.x <= ( m_fRight + CScreenRule.SCREEN_BASE_WIDTH_DELTA ) ) {
				if (NGUITools.GetActive(btnRight) == true) {
					NGUITools.SetActive( btnRight, false );
				}
			}
			else{
				if (NGUITools.GetActive(btnRight) == false) {
					NGUITools.SetActive( btnRight, true );
				}
			}
		}
	}

	//---------------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------------
	void OnClick_Left()
	{
		tweenLeft.enabled = true;
		// The tween starts from the current position, so a click mid-scroll continues smoothly
		// from there. Reset then replays it forward.
		tweenLeft.from = targetObject.transform.localPosition;
		tweenLeft.Reset();
		tweenLeft.Play( true );
	}

	void OnClick_Right()
	{
		tweenRight.enabled = true;
		// Mirrors the left scroll, heading toward the right end.
		tweenRight.from = targetObject.transform.localPosition;
		tweenRight.Reset();
		tweenRight.Play( true );
	}
}
