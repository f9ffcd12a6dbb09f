/*
 * Moves a dragon shadow in a straight line. Awake registers it in a static list and OnDestroy
 * removes it; DragonFlyManager reads that list to know when to spawn. Each frame it advances along
 * Dir at Speed, faces Dir, and destroys itself once MoveDistance is used up.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;

public class DragonShadow : MonoBehaviour 
{
	public static ArrayList ms_Shdow = new ArrayList();
	
	// private
	private Transform m_ThisTransform;
	private float m_fSpeed;
	private float m_fMoveDistance;
	private Vector3 m_Pos;
	private Vector3 ms_Dir = Vector3.right;
	
	public float Speed
	{
		get{return m_fSpeed;}
		set{m_fSpeed = value;}
	}
	
	public float MoveDistance
	{
		get{return m_fMoveDistance;}
		set{m_fMoveDistance = value;}
	}
	
	public Vector3 Dir
	{
		get{ return ms_Dir;}
		set{ ms_Dir = value;}
	}
	
	
	// Use this for initialization
	void Awake () 
	{
		ms_Shdow.Add(this);
		
		// local transform
		m_ThisTransform = transform;
	}
	
	public void SetPos(Vector3 vPos)
	{
		m_Pos   = vPos;
		// The rendered position is the logical point moved 55 units toward the camera along its
		// forward axis.
		m_ThisTransform.position   = vPos + ( -CameraControl.ms_Camera.transform.forward * 55);
	}
	
	void OnDestroy()
	{
		ms_Shdow.Remove(this);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 vMove= Dir*Time.deltaTime*m_fSpeed;
		
		SetPos(m_Pos +  vMove);
		
		m_ThisTransform.forward = Dir;
		
		// With the unit Dir set by DragonFlyManager, a 200-unit run at speed 20 lasts 10 seconds.
		m_fMoveDistance -= vMove.magnitude;
		if(m_fMoveDistance <= 0.0f )
		{
			GameObject.Destroy(gameObject);
		}
	}
}
