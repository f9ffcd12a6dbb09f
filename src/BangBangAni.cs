/*
 * Makes a bobbing offset with a triangle wave driven by the frame count. It always updates OffsetY
 * and moves this object by it only when bSelf is set. A FollowTarget, when set, re-bases the rest
 * position each frame.
 */
using System;
using UnityEngine;

public class BangBangAni : MonoBehaviour
{
	public bool bSelf = false;

	public Transform FollowTarget;
	public Vector3 sourcePos;

	public int duringTime = 60;

	private int halfTime;

	public float MaxY = 40;

	private float RateY;
	public float OffsetY{get;set;}

	// Use this for initialization
	protected virtual void Start ()
	{
		halfTime = duringTime /2;
		sourcePos = this.transform.localPosition;
		RateY = MaxY / duringTime;
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		if(FollowTarget != null)
		{
			this.transform.position = FollowTarget.position;
			sourcePos = this.transform.localPosition;
		}

		int rate = Time.frameCount % duringTime;

		// With duringTime 60 and MaxY 40, RateY is about 0.667. A remainder of 0 gives an offset
		// of 20, and a remainder of 30 gives 0, so the peak offset is half of MaxY.
		OffsetY = Math.Abs(rate - halfTime)  * RateY;

		if(bSelf)
		{
			Vector3 pos = sourcePos;
			pos.y -= OffsetY;
			this.transform.localPosition = pos;
		}
	}
}
