using UnityEngine;

public class EffectControl : MonoBehaviour 
{
	/// <summary>
	/// Every effect is destroyed 0.1 s after Start unless DestroyEffect schedules a different time
	/// before then.
	/// </summary>
	private float		m_TimeToDestroy = 0.1f;


	// Use this for initialization
	void Start () 
	{
		if(m_TimeToDestroy>0f)
		{
			Destroy(this.gameObject, m_TimeToDestroy);
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void DestroyEffect(float timeToDestroy)
	{
		m_TimeToDestroy = 0f;
		Destroy(this.gameObject, timeToDestroy );
	}
}
