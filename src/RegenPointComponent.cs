/*
 * Marks one regen point in an editor. Each frame it drops the object onto the Ground layer with a
 * downward raycast and writes the position and yaw into its RegenInfo. A coroutine watches m_Kind
 * and replaces the preview model and object name whenever the kind changes. The mob and text
 * tables are static and loaded once, by the first Awake, and all instances share them. A static
 * list of live instances lets ShowModel switch every preview on or off.
 */
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using UnityEngine;

public class RegenPointComponent : MonoBehaviour {

	static CMobDataTable ms_MobData = null;
	static CActorTextTable ms_ActorText = null;
	
	/// <summary>
	/// Starts at 0, so a kind of 0 never builds a model or renames the object.
	/// </summary>
	uint m_SaveKind = 0;
	GameObject m_Model = null;
	/// <summary>
	/// Base for MoveTemp and RestorePoint; both SavePoint and Apply record the current position
	/// here.
	/// </summary>
	Vector3 m_SavePoint;
	
	RegenInfo m_RegenPoint = new RegenInfo();	
	public RegenInfo regenPoint {  	get { return m_RegenPoint; }
									set { m_RegenPoint = value; } }
	
	static List<RegenPointComponent> ms_List = new List<RegenPointComponent>();
	static bool ms_bShowModel = true;
	
	public void SavePoint()
	{
		m_SavePoint = transform.position;
	}
	
	public void Apply()
	{
		m_SavePoint = transform.position;
	}
	
	public void MoveTemp(Vector3 offset)
	{
		transform.position = m_SavePoint + offset;
	}
	
	public void RestorePoint()
	{
		transform.position = m_SavePoint;
	}
	
	void UpdateKindModel( uint kind )
	{		
		if( m_SaveKind != kind )
		{
			if(m_Model != null)
			{
				Destroy( m_Model );
				m_Model = null;
			}
			
			CMobData mobData = new CMobData();
			
			// A kind missing from the mob table leaves no model, but the object is still renamed
			// below.
			if(ms_MobData.LookupData(kind, ref mobData ) == true)
			{
				m_Model = GameMain.ObjectFactory.CreateVisualCharacter( (uint)mobData.FigureIndex );
				
				GameActor gameActor = m_Model.GetComponent<GameActor>();				
				gameActor.SetSnapShotShow(ms_bShowModel);
				
				CSnapshotRule.AttachTo( gameObject.transform, m_Model.transform );
			}
			
			CActorText actorText = new CActorText();
			if( ms_ActorText.LookupData(kind, ref actorText) == true)
			{
				gameObject.name = actorText.Name;
			}
			else
			{
				gameObject.name = "RegenPoint(UnKown)";
			}
			
			// Recorded even when both lookups failed, so a failing kind is not retried every
			// frame.
			m_SaveKind = kind;	
		}
	}
	
	IEnumerator Conroutine_UpdateModel () 
	{	
		while( true )
		{		
			if( regenPoint != null )
			{
				UpdateKindModel( (uint) regenPoint.m_Kind );
			}
			
			yield return null;
		}
	}

	public static bool ShowModel
	{
		get { return ms_bShowModel; }
		set 
		{ 
			// Previews are only updated when the value actually changes; the flag is stored either
			// way.
			if( ms_bShowModel != value )
			{
				foreach(RegenPointComponent comp in ms_List)
				{
					if(comp.m_Model)
					{
						GameActor gameActor = comp.m_Model.GetComponent<GameActor>();
						gameActor.SetSnapShotShow(value);
					}
				}			
			}
			
			ms_bShowModel = value;
		}
	}
	
	void Awake()
	{
		ms_List.Add(this);
		
		// Both tables are created together, so checking one of them is enough.
		if(ms_MobData == null)
		{
			ms_MobData = new CMobDataTable();
			ms_MobData.Load("Table/MobDataTree");
			
			ms_ActorText = new CActorTextTable();
			ms_ActorText.Load("Table/Language/ActorTextTree_KR");
		}
	}
	
	void Start () 
	{
		StartCoroutine( Conroutine_UpdateModel() );
	}
	
	void Update () 
	{
		ApplyInfo();
	}
	
	void OnDestroy()
	{
		ms_List.Remove(this);
		
		Transform parent = transform.parent;
		
		if(parent)
		{	
			RegenGroupComponent regenGroup = parent.gameObject.GetComponent<RegenGroupComponent>();
			
			if(regenGroup != null)
			{
				// Removes this point's data from the group of its parent, if the parent has one.
				regenGroup.regenGroup.Remove(regenPoint);
			}
		}
	}
	
	public void SetRegenPoint ( RegenInfo regenPoint )
	{
		m_RegenPoint = regenPoint;
		transform.position = new Vector3(regenPoint.m_PosX, regenPoint.m_PosY, regenPoint.m_PosZ);
		transform.eulerAngles = new Vector3(0, regenPoint.m_DirAngle, 0);
	}
	
	public bool ApplyInfo()
	{		
		int value = 1 << LayerMask.NameToLayer("Ground");	
		// The ray starts one unit above the object, so ground lying slightly above it is still
		// found.
		Ray raycast = new Ray(transform.position + Vector3.up * 1f, -Vector3.up);
		RaycastHit hit;
		
		if (Physics.Raycast(raycast, out hit, Mathf.Infinity, value) == true)
		{
			Vector3 vNewPosition = hit.point;
		
			// Floors x and z to three decimals: 1.23456 becomes 1.234, and -1.23456 becomes
			// -1.235. The y value is kept exactly.
			vNewPosition.x = (float)System.Math.Floor(vNewPosition.x*1000)/1000;
			vNewPosition.z = (float)System.Math.Floor(vNewPosition.z*1000)/1000;
			
			transform.position = vNewPosition;
		}
		else
		{
			// With no ground hit, both the position and the RegenInfo stay unchanged.
			return false;
		}
		
		regenPoint.m_PosX = transform.position.x;
		regenPoint.m_PosY = transform.position.y;
		regenPoint.m_PosZ = transform.position.z;
		regenPoint.m_DirAngle = transform.eulerAngles.y;
		
		return true;
	}
}
