/*
 * Projects a facility's name node into base-screen coordinates each LateUpdate. It derives z from
 * the projected height plus the viewport x. A frame is skipped when there is no render camera or
 * no name node position.
 */
using UnityEngine;
using ION.Rule;

public class Base_PositionFollowUI : MonoBehaviour
{
	private GameObject m_TargetObject;

	private Vector3 posTarget = new Vector3();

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

	protected virtual void Start()
	{		
	}

	protected virtual void Update()
	{
	}

	protected virtual void LateUpdate()
	{
		if (TargetObject != null)
		{
			SetPosition();
		}
	}

	public virtual void SetPosition()
	{
		if (TargetObject == null)
			return;

		Camera renderCamera = CSnapshotRule.FindRenderCamera();
		if (renderCamera == null)
			return;

		GameObject targetObj = TargetObject;
		GameFacility targetFacility = targetObj.GetComponent<GameFacility>();
		// The target must carry a GameFacility.
		if (!targetFacility.FindNameNode(ref posTarget))
			return;

		posTarget = renderCamera.WorldToViewportPoint(posTarget);
		// Viewport x is kept before scaling, so it is still in 0..1 when it is added into z.
		float z = posTarget.x;
		posTarget.x *= CScreenRule.SCREEN_BASE_WIDTH;
		posTarget.y *= CScreenRule.SCREEN_BASE_HEIGHT;
		posTarget.x -= CScreenRule.SCREEN_BASE_WIDTH_HALF;
		posTarget.y -= CScreenRule.SCREEN_BASE_HEIGHT_HALF;
		// A point at the top of the screen gives y / half-height = 1, so z = 1 + viewport x. At
		// the bottom it gives -1 + viewport x.
		posTarget.z = (posTarget.y / CScreenRule.SCREEN_BASE_HEIGHT_HALF) + z;

		PostPosition(ref posTarget);

		this.transform.localPosition = posTarget;
	}

	protected virtual void PostPosition(ref Vector3 targetPos)
	{
	}	
}
