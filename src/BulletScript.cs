/*
 * Flies a projectile to its target and triggers the hit on arrival. ShootBullet stores owner,
 * target and mode and sets the flying state. Update then either moves the bullet by speed toward a
 * transform, or counts down and jumps to a fixed point. Arrival switches to the crash state, which
 * in the same frame spawns the optional effect, calls the overridable OnBulletCrash and, by
 * default, destroys the object.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class BulletScript : MonoBehaviour
{
		public enum BULLET_STATE
		{
				BULLET_STATE_UNKNOWN = 0 ,
				BULLET_STANDBY,
				BULLET_STATE_FLY,
				BULLET_STATE_CRASH            ,
		}

		public enum BULLET_TYPE
		{
				BULLET_TYPE_UNKNOWN = 0 ,
				BULLET_TYPE_TARGET_MOVE,
				BULLET_TYPE_TIME_FIX            ,
		}

		public static string ms_BulletTargetNode = "Bip01 Spine1";
		protected bool m_bCrashDestroy = true;
		private GameObject m_Owner = null;
		private GameObject m_Target = null;
		public GameObject m_EffectObject = null;
		private BULLET_TYPE m_eType = BULLET_TYPE.BULLET_TYPE_UNKNOWN;
		protected BULLET_STATE m_eBulletState = BULLET_STATE.BULLET_STATE_UNKNOWN;

	 
	/// <summary>
	/// Seconds left before a TIME_FIX bullet lands; taken from ShootBullet's fValue.
	/// </summary>
	public float m_fRemain = 0;
		public float m_fSpeed = 0.0f;
		
		private Transform m_ThisTransform = null;
		public Transform m_TargetTransform = null;
		private Vector3 m_TargetPoint;
		private float m_fDistance = 0.0f;

		private CSimulationIdentity m_SkillIdentity;

		public CSimulationIdentity SkillIdentity
		{
			get
			{
				return m_SkillIdentity;
			}
			set
			{
				m_SkillIdentity = value;
			}
		}

		private uint m_SkillIndex;

		public uint SkillIndex
		{
			get
			{
				return m_SkillIndex;
			}
			set
			{
				m_SkillIndex = value;
			}
		}

		private int m_nSkillLevel;

		public int SkillLevel
		{
			get
			{
				return m_nSkillLevel;
			}
			set
			{
				m_nSkillLevel = value;
			}
		}

	public GameObject Owner
	{
		get { return m_Owner; }
		set { m_Owner = value; }
	}
	public GameObject Target
	{
		get { return m_Target; }
		set { m_Target = value; }
	}
	
	private Transform m_DistanceCheckTransform; 
	public Transform DistanceCheckTransform
	{
		get{return m_DistanceCheckTransform;}
		set{m_DistanceCheckTransform = value;}
	}

	/// <summary>
	/// fValue is read as a flight time for TIME_FIX and as a speed for TARGET_MOVE; for any other
	/// type neither target argument is stored.
	/// </summary>
	public void ShootBullet(GameObject owner, GameObject targetObject, BULLET_TYPE eType, Transform target, Vector3 TargetPos , float fValue )
	{
		Owner = owner;
		Target = targetObject;
		m_eType = eType;
		m_eBulletState = BULLET_STATE.BULLET_STATE_FLY;
		if ( m_eType == BULLET_TYPE.BULLET_TYPE_TIME_FIX)
		{
			m_fRemain = fValue;
			m_TargetPoint = TargetPos;
		}
		else if ( m_eType == BULLET_TYPE.BULLET_TYPE_TARGET_MOVE)
		{
			m_TargetTransform = target;
			m_fSpeed = fValue;
		}
    }
    
    void Awake()
    {
    		m_ThisTransform = transform;
    }
    
    protected virtual void Start()
    {
    		if(m_EffectObject != null && m_EffectObject.GetComponent<EffectAniAgent>() == null)
    		{
    			CDebugRule.Error("BulletScript  EffectObject have not EffectAniAgent!!!.........");
    		}

			m_DistanceCheckTransform = m_ThisTransform;
    }
	
	protected virtual void Update ()
	{
		// A bullet still in the unknown state is destroyed on its first Update, so it must be shot
		// or put in another state before then.
		if (m_eBulletState == BULLET_STATE.BULLET_STATE_UNKNOWN)
		{
			Destroy(gameObject);
			return;
		}
		
		if (m_eBulletState == BULLET_STATE.BULLET_STATE_FLY)
	 	{
			if ( m_eType == BULLET_TYPE.BULLET_TYPE_TARGET_MOVE ) 
			{
				if(m_TargetTransform != null)
				{					
						float fMove = m_fSpeed * Time.deltaTime;
					
					m_ThisTransform.LookAt(m_TargetTransform);

						Vector3 normal = (m_TargetTransform.position - m_ThisTransform.position);
						normal.Normalize();

						Vector3 vMove = normal * fMove;

						// With the check transform on the root, fNetDistance is just the step
						// length: speed 10 and a 0.05 s frame give a 0.5 step, so a remaining
						// distance of 0.3 snaps to the target and crashes.
						m_fDistance = Vector3.Distance(m_DistanceCheckTransform.position, m_TargetTransform.position);
						float fNetDistance = Vector3.Distance(m_DistanceCheckTransform.position, m_ThisTransform.position + vMove);

						if(fNetDistance >= m_fDistance)
						{
								m_ThisTransform.position = m_TargetTransform.position;
								// Offsets the root by the check node's local position so that
								// node, rather than the root, is the part brought to the target.
								m_ThisTransform.position -= m_DistanceCheckTransform.localPosition;
								m_eBulletState = BULLET_STATE.BULLET_STATE_CRASH;
						}
						else
						{
								m_ThisTransform.position += vMove;
						}
				}
				else
				{
					// A lost target removes the bullet without crash handling, so no skill or
					// damage is applied.
					Destroy(gameObject);
				}
		  	}
			else if ( m_eType == BULLET_TYPE.BULLET_TYPE_TIME_FIX ) 
			{
				// No movement happens in between: 0.5 s at 30 frames per second waits about 15
				// frames, then the bullet jumps to the point.
				m_fRemain -= Time.deltaTime;
				if ( m_fRemain <= 0 )
				{
					m_ThisTransform.position = m_TargetPoint;
					m_eBulletState = BULLET_STATE.BULLET_STATE_CRASH;
				}
			}
		}
		if (m_eBulletState == BULLET_STATE.BULLET_STATE_CRASH)
		{
			if (m_EffectObject != null)
			{
				GameObject clone = Instantiate(m_EffectObject ) as GameObject;
				// Falls back to the fixed point when no target transform is set.
				clone.transform.position = (m_TargetTransform != null) ? m_TargetTransform.position : m_TargetPoint;	
      }
      
      OnBulletCrash();

      if (m_bCrashDestroy == true)
      {
			    Destroy(gameObject);
			  }
		}
	}

	protected virtual void OnBulletCrash()
	{
		// Clearing the identity after the call makes the skill fire at most once per bullet; the
		// owner must carry an ActorController.
		if ( m_SkillIdentity != null && m_Owner != null && m_Target != null )
		{
			m_Owner.GetComponent<ActorController>().OnSkillInvokeTime( m_SkillIdentity , m_SkillIndex , m_nSkillLevel, m_Target );
			m_SkillIdentity = null;
		}
	}
}
