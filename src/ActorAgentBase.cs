/*
 * Base for agents that need their ActorController. Start looks for it on this object, then on the
 * parent, then on the grandparent, and leaves it null if none has one, so subclasses that override
 * Start need to call base.Start.
 */
using UnityEngine;

using ION;
using ION.Rule;

public class ActorAgentBase : MonoBehaviour
{
	protected ActorController	m_ActorController;
	
	public ActorController	ActorController
	{
		set
		{
			m_ActorController	= value;
		}
		
		get
		{
			return	m_ActorController;
		}
	}
	
	protected virtual void Start()
	{
		m_ActorController = this.GetComponent<ActorController>();
		
		// 잘못된 위치에서 검색될 경우 ActorController가 부모에 존재할수 있기에 추가한다.
		if(m_ActorController == null && transform.parent != null)
		{
			m_ActorController = transform.parent.GetComponent<ActorController>();
			
			if(m_ActorController == null && transform.parent.parent != null)
				m_ActorController = transform.parent.parent.GetComponent<ActorController>();
		}
	}
}
