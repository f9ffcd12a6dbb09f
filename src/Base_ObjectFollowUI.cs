/*
 * Keeps a UI element over a world object. Each LateUpdate it projects an anchor transform through
 * the render camera into base-screen coordinates centered on the screen middle. The anchor is
 * looked up once and cached. Setting TargetObject clears that cache and fetches the target's
 * GameActor. Targets with a GameActor are followed only after all of its parts have loaded.
 * Subclasses can adjust the point in PostPosition before it is applied, and the scale can track
 * the camera zoom.
 */
using System;
using UnityEngine;
using ION.Rule;

public class Base_ObjectFollowUI : MonoBehaviour
{
	private GameActor m_IONObj;
	private GameObject m_TargetObject;	
	private bool m_bLoaded = false;
	private Transform m_TargetTransform;
	public bool IsUseNamePosition = true;
	public bool IncludeZPosition = true;
	public bool IncludeZoom;
	public bool IsUseNamecardNode = true;

	private Vector3 posTarget = new Vector3();
	private Vector3 sizeVector = new Vector3();
	private float m_CurrentZoom = -1;

	public virtual GameObject TargetObject
	{
		get
		{
			return m_TargetObject;
		}
		set
		{
			m_TargetObject = value;
			// Clearing the cached anchor makes the next SetPosition look it up again for the new
			// target.
			m_TargetTransform = null;

			if (m_TargetObject != null)
			{
				m_IONObj = m_TargetObject.GetComponent<GameActor>();
			}
			else
				m_IONObj = null;
		}
	}

	public bool IsLoaded
	{
		get
		{
			return m_bLoaded;
		}
		set
		{
			m_bLoaded = value;
		}
	}

	public float CurrentZoom
	{
		get
		{
			return m_CurrentZoom;
		}
		set
		{
			m_CurrentZoom = value;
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
			// Targets without a GameActor are followed at once.
			if (m_IONObj == null || m_IONObj.AllPartsLoadEnd)
			{
				SetPosition();
			}
		}
	}

	public virtual void SetPosition()
	{
		if (TargetObject == null)
			return;

		Camera renderCamera = CSnapshotRule.FindRenderCamera();
		if (renderCamera == null)
			return;

		// The anchor transform is resolved once and then reused until the target changes.
		if (m_TargetTransform == null)
		{
			if (IsUseNamePosition)
			{
				ION_Object obj = TargetObject.GetComponent<ION_Object>();

				if (obj.Object_Type == SNAPSHOT_TYPE.Type_Facility)
				{
					GameFacility FacilityObj = obj as GameFacility;
					m_TargetTransform = FacilityObj.FindNameNode();
				}
				else if (obj.Object_Type == SNAPSHOT_TYPE.Type_Actor)
				{
					GameActor actorObj = obj as GameActor;
					if (IsUseNamecardNode)
						m_TargetTransform = actorObj.FindNode("Attach_NameCard");
					else
						m_TargetTransform = actorObj.FindNode("Attach_Condition");

					// An actor missing the chosen attach node falls back to its root transform.
					if (m_TargetTransform == null)
						m_TargetTransform = actorObj.transform;
				}
			}
			else
			{
				m_TargetTransform = TargetObject.transform;
			}
		}		

		// This is reached when a facility has no name node or the object is neither a facility nor
		// an actor. The cache stays empty, so the lookup and warning repeat every frame.
		if (m_TargetTransform == null)
		{
			CDebugRule.Log(LOG_TYPE.WARNING, "Check Object : " + TargetObject.name);
			return;
		}

		// Viewport values in 0..1 become centered base-screen units, so viewport (0.5, 0.5) maps
		// to (0, 0).
		posTarget = renderCamera.WorldToViewportPoint(m_TargetTransform.position);
		posTarget.x *= CScreenRule.SCREEN_BASE_WIDTH;
		posTarget.y *= CScreenRule.SCREEN_BASE_HEIGHT;
		posTarget.x -= CScreenRule.SCREEN_BASE_WIDTH_HALF;
		posTarget.y -= CScreenRule.SCREEN_BASE_HEIGHT_HALF;
		
		if (IncludeZPosition)
			posTarget.z = (TargetObject.transform.localPosition.x) + TargetObject.transform.localPosition.z;
		else
			posTarget.z = this.transform.localPosition.z;

		PostPosition(ref posTarget);

		this.transform.localPosition = posTarget;

		if (IncludeZoom)
		{
			float currentZoom = ElpisCommandController.ElpisCommandControl.CameraControl.ZoomRate;
			// CurrentZoom starts at -1, so the first pass always sets the scale. After that, the
			// scale is only rewritten when the zoom changes.
			if (currentZoom != CurrentZoom)
			{
				CurrentZoom = currentZoom;
				// A zoom rate of 1 gives a scale of 0.6, 0 gives 1.0, and 0.5 gives 0.8.
				float x = (1.0f - currentZoom) * 0.4f + 0.6f;
				sizeVector.x = x;
				sizeVector.y = x;
				sizeVector.z = 1.0f;

				this.transform.localScale = sizeVector;
			}
		}
	}

	protected virtual void PostPosition(ref Vector3 targetPos)
	{
	}	
}
