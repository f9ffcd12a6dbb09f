/*
 * Keeps this scene object registered in ToolData.ms_EventPointList while it exists. Each frame it
 * drops the object onto the Ground layer and copies the resulting position and yaw into its
 * EventPointInfo. SetEventPointInfo works the other way, placing the object from stored data, and
 * the next Update then grounds it again and writes the adjusted values back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class EventPointComponent : MonoBehaviour
{
	private EventPointInfo m_EventPointInfo = new EventPointInfo();



	public EventPointInfo EventPointInfo
	{

		get { return m_EventPointInfo; }
		set { m_EventPointInfo = value; }
	}

	void Start ()
	{
		// The Contains check keeps the object from being listed twice.
		if (ToolData.ms_EventPointList.Contains (gameObject) == false) {
			ToolData.ms_EventPointList.Add (gameObject);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		ApplyInfo();
	}

	// Destroy
	void OnDestroy()
	{
		ToolData.ms_EventPointList.Remove( gameObject );		
	}

	public void	SetEventPointInfo(EventPointInfo regenPoint)
	{
		m_EventPointInfo = regenPoint;
		transform.position = new Vector3(regenPoint.m_PosX, regenPoint.m_PosY, regenPoint.m_PosZ);
		// Only yaw is restored, so pitch and roll are always reset to zero.
		transform.eulerAngles = new Vector3(0,regenPoint.m_DirAngle,0);
	}

	public bool ApplyInfo()
	{
		// 타일 높이에 맞게 조정.
		int layerMask = 1 << LayerMask.NameToLayer("Ground");	
		
		// The ray starts one unit above the current position and points straight down, so a point
		// lying up to one unit below the ground surface still finds it.
		Ray ray = new Ray(transform.position + Vector3.up * 1.0f, -Vector3.up);
		RaycastHit hit;                
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
		{
			transform.position = hit.point;
		}
		else
		{
			// With no ground hit, the stored info keeps its previous values.
			return false;
		}

		// 좌표를 Data에 Apply.
		EventPointInfo.m_PosX	=	transform.position.x;
		EventPointInfo.m_PosY	=	transform.position.y;
		EventPointInfo.m_PosZ	=	transform.position.z;
		// Unity reports eulerAngles.y in the 0 to 360 range, so a stored -90 comes back as 270.
		EventPointInfo.m_DirAngle	=	transform.rotation.eulerAngles.y;
		
		return true;		
	}
}
