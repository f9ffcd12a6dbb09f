/*
 * Lays this plane under a GameFacility and resizes it each frame to the facility's W and H. It
 * turns the plane 90 degrees when the facility is rotated. SetFacility(null) detaches and hides
 * the plane. Animation calls go to an AnimationAgent on the same object when there is one.
 */
using UnityEngine;
using ION.Rule;

public class Facility_Plane : MonoBehaviour 
{
	private GameFacility m_Facility;

	private AnimationAgent m_AniAgent;

	
	private Vector3 RotationBuffer = Vector3.zero;
	private Vector3 ScaleBuffer = Vector3.one;


	public void SetFacility(GameFacility facility)
	{
		// Reparenting and activation happen only when the facility changes, so passing the same
		// facility again leaves the transform as it is.
		if( facility != m_Facility)
		{
			if(facility != null)
			{
				gameObject.SetActive( true );
				transform.parent = facility.transform;
				transform.localPosition = Vector3.zero;
				UpdateFacilityInfo( facility );
			}
			else
			{
				transform.parent = null;
				gameObject.SetActive( false );
			}
		}

		m_Facility = facility;
	}


	void Awake()
	{
		m_AniAgent = GetComponent<AnimationAgent>();
	}
	void Start ()
	{
	}
	
	void Update ()
	{
		if(m_Facility != null)
		{
			UpdateFacilityInfo( m_Facility );
		}
	}



	void UpdateFacilityInfo( GameFacility facility )
	{
		// The scale is 1.3 times the facility size. For example, W 2 and H 3 give a local scale of
		// 2.6, 1, 3.9, and Y stays at its starting value of 1.
		ScaleBuffer.x = 1.3f * facility.W;
		ScaleBuffer.z = 1.3f * facility.H;
		transform.localScale = ScaleBuffer;

		if(facility.IsRotated)
		{
			RotationBuffer.y = 90.0f;
		}
		else
		{
			RotationBuffer.y = 0.0f;
		}
		transform.localEulerAngles = RotationBuffer;
	}

	public void ChangeRenderOrder()
	{

	}

	public void ResetRenderOrder()
	{
	}

	public bool AniPlay( AniType eType )
	{
		// Without an AnimationAgent, AniPlay returns false and AniStop does nothing.
		if(m_AniAgent)
			return m_AniAgent.Animation_Play( eType);
		return false;
	}

	public void AniStop(AniType eType)
	{
		if(m_AniAgent)
			m_AniAgent.Animation_Stop( eType);
	}


}
