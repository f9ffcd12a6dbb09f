/*
 * Keeps this object, a child of the hero, above the hero and pulled back opposite the camera's
 * view direction. Start finds the parent's "CameraPoivot" child and its CameraControl. Without
 * one, LateUpdate does nothing.
 */
using UnityEngine;
using ION.Rule;

public class HeroLightControl : MonoBehaviour
{
    const float m_UpOffset = 3.7f;
    const float m_BackwardOffset = 3.7f;

    Transform m_ThisTransform;

    Transform m_HeroTransform;

    CameraControl m_CameraControl;

    void Awake()
    {
        m_ThisTransform = transform;
    }

	void Start ()
    {
        m_HeroTransform = transform.parent;

        Transform cameraPivotTansform = m_HeroTransform.FindChild("CameraPoivot");
        if (cameraPivotTansform != null)
        {
            m_CameraControl = cameraPivotTansform.GetComponent<CameraControl>();
        }
	}
	
	/// <summary>
	/// LateUpdate runs after the frame's Update calls, so it uses the hero's final position for the
	/// frame.
	/// </summary>
	void LateUpdate()
    {
        if (m_CameraControl != null)
        {
            m_ThisTransform.position = m_HeroTransform.position;
            try
            {
                // Example: with the hero at the origin, up = (0,1,0) and camera forward = (0,0,1),
                // the result is (0,3.7,-3.7).
                m_ThisTransform.position += m_HeroTransform.up * m_UpOffset
                  + m_CameraControl.m_CameraTransform.forward * (-m_BackwardOffset);
            }
            catch (System.Exception e)
            {
                // If the offset throws, the position stays at the hero's.
                CDebugRule.Log(LOG_TYPE.WARNING, m_ThisTransform.ToString());
                CDebugRule.Log(LOG_TYPE.WARNING, m_HeroTransform.ToString());
                CDebugRule.Log(LOG_TYPE.WARNING, m_CameraControl.ToString());
                CDebugRule.Log(LOG_TYPE.WARNING, m_CameraControl.m_CameraTransform.ToString());
                CDebugRule.Log(LOG_TYPE.WARNING, e.Message);
            }
        }
	}
}
