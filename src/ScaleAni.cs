/*
 * Pulses the object's x and y scale in a cycle of duringTime frames, adding |frame mod duringTime
 * - halfTime| * rateScale to the original scale. With 30 and 1.2, the offset falls from 0.1 at
 * frame 0 to 0 at frame 15, then rises again. Reset restores the scale and stops the pulse.
 */
using UnityEngine;
using System;

public class ScaleAni : MonoBehaviour 
{
	public bool IsSelf = true;
	public int duringTime = 30;
	public float MaxScale = 1.2f;

	int halfTime;
	float rateScale;
	Vector3 sourceScale;
	Vector3 sourcePos;

	// Use this for initialization
	protected virtual void Start () 
	{
		sourceScale = transform.localScale;

		halfTime = duringTime / 2;

		rateScale = (MaxScale - 1) / duringTime;
	}

	// Update is called once per frame
	protected virtual void Update () 
	{
		int curTime = Time.frameCount % duringTime;


		if (IsSelf)
		{
			Vector3 newScale = sourceScale;
			float scale = Math.Abs(curTime - halfTime) * rateScale;
			newScale.x += scale;
			newScale.y += scale;
			transform.localScale = newScale;
		}
	}

	public void Reset()
	{
		transform.localScale = sourceScale;
		IsSelf = false;
	}
}
