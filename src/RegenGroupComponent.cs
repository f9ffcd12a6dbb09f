/*
 * Groups regen point objects under one parent for an editing tool. SavePoint, Apply, MoveTemp and
 * RestorePoint are passed on to each direct child that has a RegenPointComponent. While this
 * object is ToolData.CurRegenGroupObject, Update pins it to the origin with no rotation or scale,
 * and adopts any root-level object tagged "RegenPoint", adding that object's RegenInfo to the
 * group.
 */
using ION.Rule;
using UnityEngine;

public class RegenGroupComponent : MonoBehaviour {

	Transform thisTransform;
	RegenGroup m_RegenGroup = new RegenGroup();
	
	public RegenGroup regenGroup	{   get { return m_RegenGroup; } 
										set { m_RegenGroup = value; } }
	
	void Start() 
	{
		thisTransform = transform;
	}
	
	void OnDestroy()
	{
		// Takes this group out of the tool's records when the object is destroyed.
		ToolData.RemoveRegenGroup(gameObject);
	}
	
	public void SavePoint()
	{
		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			RegenPointComponent regenPointComponent = child.gameObject.GetComponent<RegenPointComponent>();
			
			if(regenPointComponent != null)
			{
				regenPointComponent.SavePoint();
			}
		}
	}
	
	public void Apply()
	{		
		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			RegenPointComponent regenPointComponent = child.gameObject.GetComponent<RegenPointComponent>();
			
			if(regenPointComponent != null)
			{
				regenPointComponent.Apply();
			}
		}
	}
	
	public void MoveTemp(Vector3 offset)
	{
		// Each child moves relative to its saved point, so repeated calls replace the offset
		// instead of adding up.
		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			RegenPointComponent regenPointComponent = child.gameObject.GetComponent<RegenPointComponent>();
			
			if(regenPointComponent != null)
			{
				regenPointComponent.MoveTemp(offset);
			}
		}
	}
	
	public void RestorePoint()
	{
		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			RegenPointComponent regenPointComponent = child.gameObject.GetComponent<RegenPointComponent>();
			
			if(regenPointComponent != null)
			{
				regenPointComponent.RestorePoint();
			}
		}
	}
	
	void Update() 
	{
		if(ToolData.CurRegenGroupObject == gameObject)
		{
			// An identity transform makes each child's local position equal its world position.
			thisTransform.position = Vector3.zero;
			thisTransform.rotation = Quaternion.identity;	
			thisTransform.localScale = Vector3.one;
		
			
			GameObject[] regenPointObjArray = GameObject.FindGameObjectsWithTag("RegenPoint");
			
			foreach(GameObject regenPointObj in regenPointObjArray)
			{
				RegenPointComponent regenPointComponent = regenPointObj.GetComponent<RegenPointComponent>();
				
				// Only objects with no parent are adopted, so each point is added to the group
				// once.
				if(regenPointComponent != null && regenPointObj.transform.parent == null)
				{	
					regenPointObj.transform.parent = transform;
					regenGroup.Add(regenPointComponent.regenPoint);
					
					CDebugRule.Log( LOG_TYPE.DEBUG , regenPointComponent.ToString() );
				}
			}
		}
	}
}
