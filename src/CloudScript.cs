/*
 * Moves a cloud across the map. Awake registers it in a static list and OnDestroy removes it,
 * which lets ShowCloud toggle every live cloud. Each frame, the logical position m_Pos moves along
 * CloudeGenerator.ms_WndDir at Speed, and the remaining MoveDistance shrinks until the cloud
 * destroys itself. OnClick disables the collider and plays the DIE animation, and
 * CloudDisappearEnd destroys the object.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;

public class CloudScript : MonoBehaviour 
{
	/// <summary>
	/// CloudeGenerator reads this count to cap how many clouds are alive.
	/// </summary>
	public static ArrayList ms_Clouds = new ArrayList();
	
	// private
	private Transform m_ThisTransform;
	private float m_fSpeed;
	private float m_fMoveDistance;
	private Vector3 m_Pos;
	
	public Vector3 Pos
	{
		get{return m_Pos;}
		set
		{
			SetPos(value);
		}
	}
	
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
	
	public static void ShowCloud(bool bShow)
	{
		foreach(CloudScript cloud in ms_Clouds)
		{
			cloud.gameObject.SetActive(bShow);
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		ms_Clouds.Add(this);
		
		// local transform
		m_ThisTransform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void SetPos(Vector3 vPos)
	{
		m_Pos   = vPos;
		// The rendered position is the logical point pulled 50 units back along the camera's
		// forward, toward the camera.
		m_ThisTransform.position   = vPos + ( -CameraControl.ms_Camera.transform.forward * 50);
	}
	
	// Update is called once per frame
	void Update () 
	{		
		Vector3 vMove= CloudeGenerator.ms_WndDir*Time.deltaTime*m_fSpeed;
		
		SetPos(m_Pos +  vMove );
		
		// Distance is consumed by how far the cloud actually moves: with a unit wind, speed 1.0
		// and distance 30, the cloud lasts about 30 seconds.
		m_fMoveDistance -= vMove.magnitude;
		if(m_fMoveDistance <= 0.0f )
		{
			GameObject.Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{
		ms_Clouds.Remove(this);
	}

	public void OnClick()
	{
		// Only the first collider found in the hierarchy is disabled.
		Collider clon = GetComponentInChildren<Collider>();
		clon.enabled = false;
		GetComponent<AnimationAgent>().Animation_Play(ION.Rule.AniType.DIE);
	}

	void CloudDisappearEnd()
	{
		GameObject.Destroy(gameObject);
	}
}
