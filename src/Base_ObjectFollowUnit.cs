/*
 * Places this object in world space at a facility's name node, or at the target's position for
 * other objects. It is shifted by -0.4 on x and z, plus a subclass offset divided by 100.
 * CheckLoadEnd waits until that anchor exists, then positions the object, shrinks it, turns it
 * toward the camera and sets IsLoaded. LateUpdate repositions every frame whether or not loading
 * has finished.
 */
using UnityEngine;
using ION.Rule;

public class Base_ObjectFollowUnit : MonoBehaviour
{
	private GameObject m_TargetObject;	
	private bool m_bLoaded = false;

	private Vector3 posTarget = new Vector3();
	private Vector3 posOffset = new Vector3();

	public virtual GameObject TargetObject
	{
		get
		{
			return m_TargetObject;
		}
		set
		{
			m_TargetObject = value;
		}
	}

	public bool IsLoaded
	{
		get
		{
			return m_bLoaded;
		}
	}

	protected virtual void Start()
	{		
	}

	public bool CheckLoadEnd()
	{
		if( TargetObject != null )
		{
			var facility = TargetObject.GetComponent<GameFacility>();
			Transform targetTransform = null;

			// A target that is not a facility is ready at once. A facility is ready only after
			// IsLoadEnd, and only if its name node is found.
			if(!facility)
				targetTransform = TargetObject.transform;
			else if(facility.IsLoadEnd)
				targetTransform = facility.FindNameNode();

			if(targetTransform != null)
			{
				SetPosition();	
				// Each successful call divides the current scale by 100 again.
				transform.localScale = transform.localScale / 100;
				var currentCam = CSnapshotRule.FindRenderCamera();

				if(currentCam)
				{
					Vector3 camPos = currentCam.transform.position;
					transform.LookAt(camPos);
					// LookAt aims forward at the camera, and the 180-degree yaw then turns forward
					// away from it.
					transform.Rotate(new Vector3(0f, 180, 0f));
				}

				m_bLoaded = true;
				return true;
			}
		}
		return false;
	}

	protected virtual void Update()
	{
	}

	protected virtual void LateUpdate()
	{		
		SetPosition();
	}

	public virtual void SetPosition()
	{
		if (TargetObject == null)
			return;

		var itemFacility = TargetObject.GetComponent<GameFacility>();
		if(!itemFacility || !itemFacility.FindNameNode(ref posTarget))
			posTarget = TargetObject.transform.position;

		posTarget.z = posTarget.z - 0.4f;
		posTarget.x = posTarget.x - 0.4f;
		
		posOffset = Vector3.zero;
		PostPosition(ref posOffset);

		// The subclass offset is divided by 100, so (50, 0, 0) moves the object 0.5 along x.
		posOffset = posOffset / 100;
		this.transform.position = posTarget + posOffset;
	}

	protected virtual void PostPosition(ref Vector3 targetPos)
	{
	}
}
