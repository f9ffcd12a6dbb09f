/*
 * Moves the object through two hops and, when clicked, returns it toward TargetPos. A state value
 * chooses the per-frame step. First rises and falls along a parabola from the saved start while
 * drifting right at xRate per second. Second makes a smaller hop from where First ended and then
 * goes idle. Finish snaps back to the start and slerps toward the target. Each state resets
 * m_accumTime when it begins.
 */
using UnityEngine;

public class PositionAni : MonoBehaviour 
{
	enum AniType
	{
		AniType_None = 0,
		AniType_First,
		AniType_Second,
		AniType_Finish,
	}

	/// <summary>
	/// Horizontal drift in world units per second during both hops.
	/// </summary>
	public float xRate = 40;
	public float firstAni_deltaY = 10;
	public float firstAni_depthY = 1.2f;
	public float firstAni_MaxTime = 0.8f;
	public float secondAni_MaxTime = 0.2f;
	public float secondAni_deltaY = 4;

	public Transform TargetPos;


	float firstAni_yRate;

	Vector3 savePosition;

	float m_accumTime;

	AniType m_eAniType = AniType.AniType_None;

	Vector3 sourcePosition;

	float SecondAni_yRate;




	// Use this for initialization
	void Start () 
	{
		savePosition = transform.position;
		// Worked example: 10 * 2 / 0.8 * 1.2 = 30. Without depthY, the hop would land back at its
		// start height exactly at MaxTime. With depthY, the parabola input reaches 24 instead of
		// 20, so the hop ends 96 units below its start.
		firstAni_yRate = firstAni_deltaY * 2 / firstAni_MaxTime * firstAni_depthY;

		// Worked example: 4 * 2 / 0.2 = 40. At 0.2 s the input is 8 and ApearFunc(8, 4) is 0, so
		// this hop lands level with its start.
		SecondAni_yRate = secondAni_deltaY * 2 / secondAni_MaxTime;

		m_accumTime = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{

		switch (m_eAniType) 
		{
			case AniType.AniType_First:
				Update_First();
				break;

			case AniType.AniType_Second:
				Update_Second();
				break;
		
			case AniType.AniType_Finish:
				Update_Finish();
				break;
		}


	}

	void Update_First()
	{
		m_accumTime += Time.deltaTime;
		if ( m_accumTime > firstAni_MaxTime )
		{
			m_accumTime = firstAni_MaxTime;
		}

		float dtY = ApearFunc(m_accumTime * firstAni_yRate, firstAni_deltaY);
		Vector3 newPos = sourcePosition;
		newPos.x += xRate * m_accumTime;
		newPos.y += dtY;
		transform.position = newPos;

		// An exact comparison works because the clamp above sets the time to exactly
		// firstAni_MaxTime.
		if ( m_accumTime == firstAni_MaxTime )
		{
			StartSecondAni();
		}
	}
	
	void Update_Second()
	{
		m_accumTime += Time.deltaTime;
		// The position moves only during the first secondAni_MaxTime seconds. The state ends once
		// the time reaches the clamp at firstAni_MaxTime.
		if ( m_accumTime >= firstAni_MaxTime )
		{
			m_accumTime = firstAni_MaxTime;
		}

		if ( m_accumTime <= secondAni_MaxTime )
		{
			float dtY = ApearFunc(m_accumTime * SecondAni_yRate, secondAni_deltaY);
			Vector3 newPos = sourcePosition;
			newPos.x += xRate * m_accumTime;
			newPos.y += dtY;
			transform.position = newPos;
		}

		if ( m_accumTime == firstAni_MaxTime )
		{
			StopAni();
		}
	}

	void Update_Finish()
	{
		m_accumTime += Time.deltaTime * 0.8f;
		if ( m_accumTime >= 1)
		{
			m_accumTime = 1;
		}

		// The slerp starts from the current position each frame while the factor rises by 0.8 per
		// second. Once the factor reaches 1, the object sits exactly on the target.
		transform.position = Vector3.Slerp(transform.position, TargetPos.position, m_accumTime);
	}

	float ApearFunc(float dt, float deltaY)
	{
		// This equals 2*deltaY*dt - dt*dt, which is zero at 0 and at 2*deltaY and peaks at deltaY
		// squared when dt is deltaY. With deltaY 10 the peak is 100.
		return -(dt - 2 * deltaY) * dt;
	}

	void StartFirstAni()
	{
		sourcePosition	= savePosition;
		m_eAniType = AniType.AniType_First;
		m_accumTime = 0;
	}

	void StartSecondAni()
	{
		sourcePosition	= transform.position;
		m_eAniType = AniType.AniType_Second;
		m_accumTime = 0;
	}

	void StartFinishAni()
	{
		sourcePosition		= savePosition;
		m_eAniType	= AniType.AniType_Finish;
		transform.position	= sourcePosition;
		m_accumTime 		= 0;
	}

	void StopAni()
	{
		m_eAniType		= AniType.AniType_None;
	}

	void OnClick()
	{
		StartFinishAni();
	}


}
