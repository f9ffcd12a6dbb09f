/*
 * Drives a follow camera rig made of a root that tracks m_TargetTransform, a child CameraOffset
 * that is pitched and yawed every frame, and a Camera under it. SetCameraSettting picks static
 * zoom limits, default zoom and yaw and pushes them to the one registered instance through
 * SetCurrent. In LateUpdate the current zoom eases toward m_CameraBackwardTarget, which
 * ZoomOutValue, ZooDefault and the absolute zoom mode change, and SetZoom applies it as
 * orthographic size or as pull-back distance. The followed position is clamped to GameMain's
 * camera rectangles, and scroll input adds an offset that fades once scrolling stops.
 */
using UnityEngine;
using ION;
using ION.Rule;

public class CameraControl : MonoBehaviour
{
	public delegate void Delegate_ChangeCameraZoom(float zoomRate);

	public CameraControl.Delegate_ChangeCameraZoom OnChangeCameraZoom;
	public Vector2 CheckPos = Vector2.zero;

	public static Camera ms_Camera;

	/// <summary>
	/// Chosen by SetCameraSettting; FIELD uses a perspective camera, every other value an
	/// orthographic one, and only TOWN zooms through orthographic size.
	/// </summary>
	public static CAMERA_SETTING ms_eCameraSetting = CAMERA_SETTING.CAM_SET_UNKNOWN;
	/// <summary>
	/// Static limits copied into each new instance's fields and, through SetCurrent, into the live
	/// one.
	/// </summary>
	private static float ZoomOutMin_Static = 3.0f;
	private static float ZoomOutMax_Static = 7.0f;
	private static float ZoomDefalut_Static = 5.0f;
	private static float RotateAngleY_Static = 0.0f;
	
		private static bool ms_bZoneCamera = false;
		/// <summary>
		/// Last instance to run Awake; SetCurrent applies settings only to it.
		/// </summary>
		private static CameraControl ms_This = null;
		public static Vector3 ms_CameraOffetValue = new Vector3(0.0f, 2.7272f, -3.3605f);


		public static void SetCameraSettting(CAMERA_SETTING eSetting, bool bZone)
		{
				if (eSetting == CAMERA_SETTING.CAM_SET_FIELD)
				{
						ZoomOutMin_Static = 1.5f;
						ZoomOutMax_Static = 4.0f;
						ZoomDefalut_Static = 2.2f;
				}
				else
				{
						ZoomOutMin_Static = 3.0f;
						ZoomOutMax_Static = 7.5f;

						if(!bZone)
						{
								// Default zoom grows with the tile map's row block count: 1 gives
								// 4.5, 2 gives 5.5, 3 gives 7.0, 4 gives 7.5, anything else 4.5.
								int nMaxCount = GameMain.TileMap.GetMaxBlockCount_Row_Line();
								CDebugRule.Log(LOG_TYPE.DEBUG, "SetCameraSettting nMaxCount : " + nMaxCount);

								switch(nMaxCount)
								{
										case 1:
												ZoomDefalut_Static = 4.5f;
												break;
										case 2:
												ZoomDefalut_Static = 5.5f;
												break;
										case 3:
												ZoomDefalut_Static = 7.0f;
												break;
										case 4:
												ZoomDefalut_Static = 7.5f;
												break;
										default:
												ZoomDefalut_Static = 4.5f;
												break;
								}
						}
						else
						{
								ZoomDefalut_Static = 4.5f;
						}
				}

				// Zone cameras use no yaw; others are turned 45 degrees.
				if(!bZone)
				{
						RotateAngleY_Static = 45;
				}
				else
				{
						RotateAngleY_Static = 0;
				}

				ms_eCameraSetting = eSetting;
				ms_bZoneCamera = bZone;

				// Without a live instance the values wait in the statics for the next one.
				SetCurrent();
		}

		private static void SetCurrent()
		{
				if(ms_This != null)
				{
						if (ms_eCameraSetting == CAMERA_SETTING.CAM_SET_FIELD)
						{
								ms_This.CameraTransform.camera.orthographic = false;
								ms_This.CameraTransform.camera.fieldOfView = 15.0f;
								ms_This.CameraTransform.camera.nearClipPlane = 5.0f;
								ms_This.CameraTransform.camera.farClipPlane = 55.0f;
								ms_This.m_CameraOffsetSave = ms_CameraOffetValue;
						}
						else
						{
								ms_This.CameraTransform.camera.orthographic = true;//카메라 설정
								ms_This.CameraTransform.camera.nearClipPlane = 350.0f;
								ms_This.CameraTransform.camera.farClipPlane = 600.0f;
								ms_This.CameraOffset.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						}

						// Resets current and target zoom together, so the change takes effect
						// without easing.
						ms_This.m_RoateOffsetY = RotateAngleY_Static;
						ms_This.m_CameraBackwardOffsetCurrent = ZoomDefalut_Static;
						ms_This.m_CameraBackwardTarget = ZoomDefalut_Static;
						ms_This.m_fZoomOutMinValue = ZoomOutMin_Static;//기본 확대 수치
						ms_This.m_fZoomOutMaxValue = ZoomOutMax_Static;//기본 축소 수치

						ms_This.SetZoom(ms_This.m_CameraBackwardOffsetCurrent);
				}
		}

		private bool m_bScrollMode = false;
		
	public bool ScrollMode
	{
		get { return m_bScrollMode; }
		set { m_bScrollMode = value; }
	}
	
	public void AddPos(Vector3 vPos)
	{
		// Outside scroll or free-camera mode the input is ignored; height is dropped so only
		// ground movement accumulates.
		if(m_bScrollMode || GameMain.ms_bFreeCamera)
		{
			vPos.y = 0.0f;
			m_AddPos += vPos;
		}
	}
	
	public static void CameraEnable(bool bEnable)
	{
		if (ms_Camera != null)
		{
			ms_Camera.enabled = bEnable;
		}
	}
		
		protected float m_RoateOffsetY = RotateAngleY_Static;
		protected float m_CameraBackwardOffsetCurrent = ZoomDefalut_Static;
		protected float m_CameraBackwardTarget = ZoomDefalut_Static;
		protected float m_fZoomOutMinValue = ZoomOutMin_Static;
		protected float m_fZoomOutMaxValue = ZoomOutMax_Static;
		private float m_FaceForwardRate = 4f;
		private float m_FixAngle = 35;
		public float m_ZoomDistance = 3f;
		private bool m_bUpdate = true;
		private Quaternion targetRotation = new Quaternion();
		private Vector3 m_AddPos = Vector3.zero;
		private Vector3 m_CameraOffsetSave = Vector3.zero;

	public float ZoomOutMaxValue
	{
		get { return m_fZoomOutMaxValue; }
	}

		private bool m_bAbsoulteZoomMode = false;
		public void AbsoluteZoomMode_Free()
		{
				if(m_bAbsoulteZoomMode)
				{
						m_CameraBackwardTarget = m_fSaveZoomValue;
				}

				m_bAbsoulteZoomMode = false;
		}

		/// <summary>
		/// Only the first call saves the manual zoom target, so repeated calls still restore the
		/// original when freed.
		/// </summary>
		public void AbsoluteZoomMode_Set(float fZoomValue)
		{
				if(!m_bAbsoulteZoomMode)
				{
						m_fSaveZoomValue = m_CameraBackwardTarget;
				}

				m_CameraBackwardTarget = fZoomValue;
				m_bAbsoulteZoomMode = true;
		}


	public float ZoomRate
	{
		// Normalized zoom: with limits 3 and 7.5, a current value of 5.25 gives 0.5; 0 is the
		// closest zoom and 1 the widest.
		get { return (m_CameraBackwardOffsetCurrent - m_fZoomOutMinValue) / (m_fZoomOutMaxValue-m_fZoomOutMinValue); }
	}

		float m_fSaveZoomValue;
		public float CameraBackwardTarget
		{ 
				get { return m_CameraBackwardTarget; }
				set { m_CameraBackwardTarget = value; }
		}
		public float CameraBackwardOffsetCurrent { get { return m_CameraBackwardOffsetCurrent; } }
	
	
			private Transform m_ThisTransform;
	 
	
	public Transform m_CameraTransform;
	private Transform m_TargetTransform;
		private bool m_isFaceForward;

		private Transform m_CameraOffset;

		private float m_CameraUpOffset = 0.0f;

	public Transform targetTransform
	{
		get { return m_TargetTransform; }
		set { m_TargetTransform = value; }
	}
	
	public bool isFaceForward
	{
		get { return m_isFaceForward; }
		set { m_isFaceForward = value; }
	}
	
	public Transform CameraOffset
	{
		get { return m_CameraOffset; }
		set { m_CameraOffset = value; }
	}
	
	public Transform CameraTransform
	{
		get { return m_CameraTransform; }
		set { m_CameraTransform = value; }
	}
	
	private void Init ( ref Transform CameraOffset , ref Transform CameraTransform )
	{
		targetRotation.eulerAngles = new Vector3(m_FixAngle, m_RoateOffsetY, 0.0f); 
		CameraOffset.localRotation = targetRotation;

		if (ms_eCameraSetting == CAMERA_SETTING.CAM_SET_FIELD)
		{
				CameraTransform.camera.orthographic = false;
				CameraTransform.camera.fieldOfView = 15.0f;
				CameraTransform.camera.nearClipPlane = 5.0f;
				CameraTransform.camera.farClipPlane = 55.0f;
				m_CameraOffsetSave = ms_CameraOffetValue;
		}
		else
		{
				CameraTransform.camera.orthographic = true;//카메라 설정
				CameraTransform.camera.nearClipPlane = 350.0f;
				CameraTransform.camera.farClipPlane = 600.0f;
				CameraOffset.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}

		SetZoom(m_CameraBackwardOffsetCurrent);
	}
	
	
	private void Awake ( ) 
	{
		// GameMain.ms_HeroCameraControl stays null until Start, which is what IsStartOK checks.
		ms_This = this;
		GameMain.ms_HeroCameraControl = null;
		m_ThisTransform = transform;
		m_CameraOffset = transform.FindChild("CameraOffset");
		
		if ( m_CameraOffset )
		{
			m_CameraTransform = m_CameraOffset.Find("Camera");
			ms_Camera = m_CameraTransform.camera;
		}
		Init ( ref m_CameraOffset , ref m_CameraTransform );
	}
	
	private void Start ( ) 
	{
		// Moves the audio listener from GameMain's object to the camera, so GameMain's object no
		// longer holds one alongside it.
		if(GameMain.This.gameObject.GetComponent<AudioListener>() != null)
		{
			Destroy(GameMain.This.gameObject.GetComponent<AudioListener>());
		}
	
		gameObject.AddComponent<AudioListener>();
		
		GameMain.ms_HeroCameraControl = this;
	}
	
	public bool IsStartOK()
	{
		return (GameMain.ms_HeroCameraControl == this);
	}
	
	private void OnDestroy() 
	{
		if(GameMain.This != null && GameMain.This.gameObject.GetComponent<AudioListener>() != null)
		{
			DestroyImmediate(GameMain.This.gameObject.GetComponent<AudioListener>());
		}
	}
	
	private void LateUpdate()
	{
		if(m_bUpdate)
		{
			CameraUpdate();
		}
	}
	
	private void SetZoom(float ZoomValue)
	{
			if (ms_eCameraSetting == CAMERA_SETTING.CAM_SET_TOWN)
			{
					CameraTransform.camera.orthographicSize = ZoomValue;

					if(OnChangeCameraZoom != null)
					{
							OnChangeCameraZoom(ZoomRate);
					}
			}
			else
			{
					// Pulls the offset back along its forward axis: zoom 2.2 times m_ZoomDistance
					// 3 places it 6.6 units behind the saved offset.
					Vector3 backward = (-m_CameraOffset.forward * ZoomValue * m_ZoomDistance);
					m_CameraOffset.localPosition = m_CameraOffsetSave + backward;
			}
	}

	private void CheckPos_CameraZoneUpdate(Vector3 vPos)
	{
		CheckPos.x = vPos.x;
		CheckPos.y = vPos.z;

		// Searches only once the point has left the current rectangle; the first area containing
		// it becomes current, and its camera range is swapped in if one is registered under its
		// name. If none matches, the old rectangle is kept.
		if(!CSnapshotRule.PosInRect(CheckPos, GameMain.ms_CharPosCheck))
		{
			foreach(CameraZoneArea.Info Area in GameMain.ms_CharPosCheckList)
			{
				if(CSnapshotRule.PosInRect(CheckPos, Area.m_Range))
				{
					GameMain.ms_CharPosCheck = Area.m_Range;

					if(GameMain.ms_CameraRangeList.ContainsKey(Area.CameraZoneName))
					{
						GameMain.ms_CameraRange = GameMain.ms_CameraRangeList[Area.CameraZoneName];
					}

					break;
				}
			}
		}
	}
	
	public void CameraUpdate()
	{
		if(m_ThisTransform != null)
		{
			// Keeps the rig root unrotated so pitch and yaw come only from CameraOffset.
			m_ThisTransform.forward = Vector3.forward;
		}
		
		
		if ( m_CameraOffset )
		{
			targetRotation.eulerAngles = new Vector3(m_FixAngle, m_RoateOffsetY, 0.0f); 
			m_CameraOffset.localRotation = targetRotation;
		}
		
		if (m_CameraBackwardTarget != m_CameraBackwardOffsetCurrent )
		{
			// Eases the current zoom toward the target by a fraction of 4 × deltaTime each frame,
			// reapplying it at every step.
			m_CameraBackwardOffsetCurrent = Mathf.Lerp(m_CameraBackwardOffsetCurrent, m_CameraBackwardTarget, m_FaceForwardRate * Time.deltaTime);
			
			SetZoom(m_CameraBackwardOffsetCurrent);
		}

		if ( m_TargetTransform != null)
		{
				Vector3 vNewTargetPos = m_TargetTransform.position;
				
				CheckPos_CameraZoneUpdate(vNewTargetPos);
				
				// The allowed area widens as the camera zooms in: with RealRect.xMax 20,
				// CameraRange.xMax 26 and ZoomRate 0.25, the margin is 6 × 0.75 = 4.5, so x may
				// reach 24.5; fully zoomed out the margin is 0. ms_CameraRange must hold at least
				// two rectangles.
				float fRatePos = 1.0f - ZoomRate;
				Rect RealRect		= GameMain.ms_CameraRange[0];
				Rect CameraRange	= GameMain.ms_CameraRange[1];
				float fMargineX		= (CameraRange.xMax - RealRect.xMax) * fRatePos;
				float fMargineY		= (CameraRange.yMax - RealRect.yMax) * fRatePos;


				vNewTargetPos.x = Mathf.Clamp(vNewTargetPos.x , RealRect.xMin - fMargineX , RealRect.xMax + fMargineX);
				vNewTargetPos.z = Mathf.Clamp(vNewTargetPos.z , RealRect.yMin - fMargineY , RealRect.yMax + fMargineY);

			if(!ms_bZoneCamera)
			{
					// Non-zone cameras also clamp the followed transform itself.
					m_TargetTransform.position = vNewTargetPos;
			}
				
				if(m_bScrollMode || GameMain.ms_bFreeCamera)
				{
					vNewTargetPos += m_AddPos;
					vNewTargetPos.x = Mathf.Clamp(vNewTargetPos.x , RealRect.xMin - fMargineX , RealRect.xMax + fMargineX);
					vNewTargetPos.z = Mathf.Clamp(vNewTargetPos.z , RealRect.yMin - fMargineY , RealRect.yMax + fMargineY);
				}
				else if(m_AddPos != Vector3.zero)
				{
					// After scrolling ends the extra offset decays toward zero, losing about a
					// sixth of itself each frame at 60 fps.
					m_AddPos = Vector3.Lerp(m_AddPos, Vector3.zero, 10.0f * Time.deltaTime);
					vNewTargetPos += m_AddPos;
					vNewTargetPos.x = Mathf.Clamp(vNewTargetPos.x , RealRect.xMin - fMargineX , RealRect.xMax + fMargineX);
					vNewTargetPos.z = Mathf.Clamp(vNewTargetPos.z , RealRect.yMin - fMargineY , RealRect.yMax + fMargineY);
				}
				
					m_ThisTransform.position = vNewTargetPos;
	
			if (ms_eCameraSetting != CAMERA_SETTING.CAM_SET_FIELD)
			{
					// Pulls the orthographic rig 500 units back along the view, inside its 350 to
					// 600 clip range, so the target lies between the clip planes.
					m_ThisTransform.position += m_CameraTransform.up * m_CameraUpOffset + m_CameraTransform.forward * -500.0f;
			}
		}
	}
	
	public void AddRotateOffsetY( float fAngle )
	{
		// 카메라 방향점이 있으면... 회전 방지
		if (CameraDirection.IsExistDirection())
		{
			return;
		}

		m_RoateOffsetY += fAngle;
		
		// Wraps once: 350 plus 20 becomes 10; steps of up to 360 degrees keep the angle within 0
		// to 360.
		if (m_RoateOffsetY > 360.0f)
		{
			m_RoateOffsetY -= 360.0f;
		}
		else if (m_RoateOffsetY < 0.0f)
			m_RoateOffsetY += 360.0f;
	}
	
	
	public void ZoomOutValue(float fValue)
	{
		// Input is scaled by 10 for orthographic and 5 for perspective cameras, so 0.1 moves an
		// orthographic target by 1; the result is then clamped to the zoom limits.
		if(CameraTransform.camera.orthographic)
		{
			fValue *= 10.0f;
		}
		else
		{
				fValue *= 5.0f;
		}

		// 카메라 방향점이 있으면... 줌 방지
		if (CameraDirection.IsExistDirection() || m_bAbsoulteZoomMode)
		{
			return;
		}

		float fValueTarget = m_CameraBackwardTarget + fValue;

		m_CameraBackwardTarget = Mathf.Clamp(fValueTarget, m_fZoomOutMinValue, m_fZoomOutMaxValue) ;
	}
	
		public void ZooDefault()
		{
				// Resets to the widest allowed zoom, which CameraUpdate then eases in.
				m_CameraBackwardTarget = m_fZoomOutMaxValue;
				m_CameraBackwardTarget = Mathf.Clamp(m_CameraBackwardTarget, m_fZoomOutMinValue, m_fZoomOutMaxValue);
		}
}
