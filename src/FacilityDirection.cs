/*
 * Adds a reveal delay to CameraDirection. While a facility object is set and FacilityAppearTime is
 * above zero, the object's mesh renderers are hidden every frame, and they are all shown once the
 * countdown runs out.
 */
using UnityEngine;

public class FacilityDirection : CameraDirection {


	public float FacilityAppearTime = 1.0f;
	GameObject m_FacilityObject = null;
	public GameObject FacilityObject 
	{
		get { return m_FacilityObject;}
		set { m_FacilityObject = value;}
	}

	// Use this for initialization
	new void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	new void Update () {
		base.Update();
		// The countdown runs only while time remains, so the renderers are switched on once. For
		// example, 1.0 seconds with 0.3-second frames stays hidden at 0.7, 0.4 and 0.1, and shows
		// at -0.2.
		if(m_FacilityObject != null && FacilityAppearTime > 0.0f)
		{
			FacilityAppearTime -=Time.deltaTime;

			if(FacilityAppearTime <= 0.0f)
			{
				MeshRenderer[] meshRenderers = m_FacilityObject.GetComponentsInChildren<MeshRenderer>();
				if(meshRenderers != null)
				{
					foreach ( MeshRenderer mr in meshRenderers)
					{
						mr.enabled = true;
					}
				}
			}
			else
			{
				MeshRenderer[] meshRenderers = m_FacilityObject.GetComponentsInChildren<MeshRenderer>();
				if(meshRenderers != null)
				{
					foreach ( MeshRenderer mr in meshRenderers)
					{
						mr.enabled = false;
					}
				}
			}
		}
	}

}
