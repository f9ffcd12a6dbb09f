/*
 * Runs a camera cut-scene object, and only one may exist at a time: Start destroys any earlier
 * instance held in the static list and then registers this one. If an attach node is set, it hangs
 * this object under the node, reparents the hero camera to where this object's own camera sat, and
 * removes that Camera component. Update counts down LiveTime, spawns the optional effect after its
 * delay, and detaches the hero camera once time runs out. LateUpdate then eases the hero camera
 * back to the hero's camera offset and destroys this object. OnDestroy snaps the camera under the
 * offset and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraDirection : MonoBehaviour 
{
	// effectpath는 이펙트 prefab url
	// 연출이 끝나고 카메라가 되돌아오는 시간

	public float LiveTime = 2.0f;
	public float EffectExcuteDelay = 1.0f;
	public string EffectPath = string.Empty;

	public float CameraReturnTime = 1.0f;

	protected Camera m_Camera = null;

	private GameObject m_HeroCamra = null;

	private bool m_bCameraCameBack = false;
	private float m_CameraReturnElapseTime = 0.0f;
	private bool m_bInfinite = false;

	private Animation[] m_aAni = null;

	protected Transform m_AttachNode = null;

	public Transform AttachNode
	{
		get{ return m_AttachNode; }
		set{ m_AttachNode = value; }
	}
	/// <summary>
	/// After any Start has run, this holds only the newest direction, because Start clears out all
	/// earlier entries first.
	/// </summary>
	protected static List<CameraDirection> ms_DirectionList = new List<CameraDirection>();
	public static bool IsExistDirection()
	{
		return ms_DirectionList.Count > 0;
	}

	// Use this for initialization
	protected void Start () 
	{
		m_Camera = GetComponentInChildren<Camera>();
		m_aAni = GetComponentsInChildren<Animation >();

		if(ms_DirectionList.Count > 0)
		{
			// The loop iterates over a copy, because OnDestroy removes entries from the list while
			// the loop runs.
			foreach(CameraDirection direction in ms_DirectionList.ToArray())
			{
				// OnDestroy is called directly so the hero camera is restored at once. When the
				// engine calls it again later, the Contains check skips it because the entry is
				// already gone.
				direction.OnDestroy();
				Destroy(direction.gameObject);
			}

			ms_DirectionList.Clear();
		}

		ms_DirectionList.Add(this);
		// This is captured once, before Update starts decrementing LiveTime, so a starting value
		// of zero or less keeps the direction alive until something else destroys it.
		m_bInfinite = LiveTime<=0.0f;

		if(GameMain.ms_Hero!=null)
		{
			m_HeroCamra = GameMain.ms_Hero.GetComponentInChildren<CameraControl>().CameraTransform.gameObject;
		}

		if(m_AttachNode!=null)
		{
			// 카메라매니져 <- 카메라연출 <-<- 카메라, 히어로카메라
			ION.Rule.CSnapshotRule.AttachTo(m_AttachNode, transform);

			// The hero camera is detached from its current parent before being attached under the
			// parent of this object's camera.
			m_HeroCamra.transform.parent = null;
			ION.Rule.CSnapshotRule.AttachTo(m_Camera.transform.parent, m_HeroCamra.transform);
			// 카메라 연출의 카메라는 지워버림
			GameObject.Destroy(m_Camera);
		}
	}

	// Update is called once per frame
	protected void Update () 
	{
		if(LiveTime>0.0f)		// 0이면 무한대
		{
			LiveTime -= Time.deltaTime;
		}

		// 이펙트 실행
		if(EffectPath.Length>0)
		{
			if(EffectExcuteDelay>0.0f)
			{
				EffectExcuteDelay -= Time.deltaTime;
			}
				
			if(EffectExcuteDelay<=0.0f)
			{
				GameObject go = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, EffectPath);
				if(m_AttachNode!=null)
				{
					ION.Rule.CSnapshotRule.AttachTo(m_AttachNode, go.transform);
				}

				// Clearing the path makes the effect spawn only once.
				EffectPath =string.Empty;
			}
		}

		// The flag makes this run once. Detaching the hero camera here is what starts the return
		// blend in LateUpdate.
		if(!m_bInfinite && LiveTime<=0.0f && m_bCameraCameBack == false)
		{
			m_bCameraCameBack = true;
			m_SavePosition = m_HeroCamra.transform.position;
			m_SaveQuternion = m_HeroCamra.transform.rotation;
			m_HeroCamra.transform.parent = null;
		}
	}
	private Vector3 m_SavePosition;
	private Quaternion m_SaveQuternion;

	private void LateUpdate()
	{
		if(m_bCameraCameBack && GameMain.ms_Hero!=null)
		{
			m_CameraReturnElapseTime += Time.deltaTime;

			if(CameraReturnTime>0.0f)
			{
				float fTimeRate = m_CameraReturnElapseTime / CameraReturnTime;
				// The rate is elapsed / T / T². For T=1 and 0.5s elapsed, t=0.5. For T=2 and 1s
				// elapsed, t=0.5×0.25=0.125. Each frame lerps from the current pose, so the camera
				// closes in gradually, and Lerp clamps t at 1.
				fTimeRate *= 1.0f / (CameraReturnTime*CameraReturnTime);

				m_HeroCamra.transform.position = Vector3.Lerp(m_HeroCamra.transform.position 
				                        , GameMain.ms_Hero.GetComponentInChildren<CameraControl>().CameraOffset.position 
				                        , fTimeRate);
				m_HeroCamra.transform.rotation = Quaternion.Lerp(m_HeroCamra.transform.rotation 
				                        , GameMain.ms_Hero.GetComponentInChildren<CameraControl>().CameraOffset.rotation 
				                        , fTimeRate);
			}

			// If CameraReturnTime is zero or less, no blending happens and the object is destroyed
			// on the first LateUpdate after the return starts.
			if(m_CameraReturnElapseTime>= CameraReturnTime)
			{
				GameObject.Destroy(gameObject);
			}
		}
	}

	private void OnDestroy()
	{
		if(ms_DirectionList.Contains(this))
		{
			if(GameMain.ms_Hero!=null)
			{
				// The camera is parked exactly on the offset with zero local position and identity
				// rotation.
				m_HeroCamra.transform.parent = GameMain.ms_Hero.GetComponentInChildren<CameraControl>().CameraOffset;
				m_HeroCamra.transform.localPosition = Vector3.zero;
				m_HeroCamra.transform.localRotation = Quaternion.identity;
			}

			ms_DirectionList.Remove(this);
		}
	}


}
