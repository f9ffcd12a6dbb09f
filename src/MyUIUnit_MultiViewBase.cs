/*
 * Panel inside a multi-view container that shows and hides by setting its local x to 0 or 10000
 * rather than deactivating. Child panels found at Start move with it. Start runs once, triggered
 * lazily by Init, OnInit, Show_Move or Hide_Move. Start caches the children and, if Parent was not
 * assigned, takes the container from the parent transform. IsActive needs both the base IsShow and
 * the last move having been Show_Move.
 */
using UnityEngine;


public class MyUIUnit_MultiViewBase : MyUIUnitBase
{
	protected bool					m_bStarted;

	protected bool					m_bShowMove;


	protected bool					m_bAlreadyInit;

	protected bool					m_bWorking;

	MyUIUnit_MultiView_Child[]					m_children;

	protected View_MultiViewBase				m_ParentMultiView;

	public bool IsStarted
	{
		get
		{
			return m_bStarted;
		}
	}

	public bool IsActive
	{
		get
		{
			return IsShow && m_bShowMove;
		}
	}

	public bool IsAlreadyInit
	{
		get
		{
			return m_bAlreadyInit;
		}
		set
		{
			m_bAlreadyInit = value;
		}
	}

	public bool IsWorking
	{
		get
		{
			return m_bWorking;
		}
		set
		{
			m_bWorking = value;
		}
	}

	public View_MultiViewBase Parent
	{
		get
		{
			return m_ParentMultiView;
		}
		set
		{
			m_ParentMultiView = value;
		}
	}
	
	protected override void Start()
	{
		if( m_bStarted )
			return;

		m_bStarted = true;

		base.Start ();

		// Collected once, so children added after Start are not moved with this panel.
		m_children = GetComponentsInChildren<MyUIUnit_MultiView_Child>();

		if( m_ParentMultiView == null )
			m_ParentMultiView = transform.parent.GetComponent<View_MultiViewBase>();
	}

	public override void Init()
	{
		if( false == m_bStarted )
			Start();

		base.Init();

		m_bAlreadyInit = true;
	}

	public virtual void OnInit()
	{
		if( false == m_bStarted )
			Start();
	}

	public virtual void Show_Move()
	{
		if( false == m_bStarted )
			Start();

		Vector3		v3	= transform.localPosition;
		v3.x	= 0;
		transform.localPosition	= v3;

		if( m_children != null )
		{
			foreach( MyUIUnit_MultiView_Child child in m_children )
				child.Show_Move();
		}

		m_bShowMove = true;
	}

	public virtual void Hide_Move()
	{
		if( false == m_bStarted )
			Start();

		Vector3		v3	= transform.localPosition;
		v3.x	= 10000.0f;
		transform.localPosition	= v3;

		if( m_children != null )
		{
			foreach( MyUIUnit_MultiView_Child child in m_children )
				child.Hide_Move();
		}

		m_bShowMove = false;
	}

	public virtual void Show_MoveWithActive()
	{
		// Activated first so the move and any lazy Start run on an active object.
		NGUITools.SetActive( gameObject, true );
		Show_Move();
	}

	public virtual void Hide_MoveWithActive()
	{
		// Moves out before deactivating, so it re-enters hidden until Show_Move runs.
		Hide_Move();
		NGUITools.SetActive( gameObject, false );
	}

	public override void Close()
	{
		FindDlgThenClose();
	}

}
