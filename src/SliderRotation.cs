/*
 * Rotates a target about local Y by slider value: 0.5 keeps the Start rotation, 0 adds 180
 * degrees, and 1 subtracts 180.
 */
using UnityEngine;

public class SliderRotation : MonoBehaviour {
	public Transform TargetObject;
	Vector3 m_firstRotation;
	// Use this for initialization
	void Start () {
		if(TargetObject == null) TargetObject = transform;

		m_firstRotation = TargetObject.localEulerAngles;
	}
	

	void OnSliderChange(float sliderValue) 
	{
		TargetObject.localEulerAngles = m_firstRotation + new Vector3(0.0f, -360.0f * (sliderValue - 0.5f));
	}
}
