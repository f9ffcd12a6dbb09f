/*
 * Runs the base animation setup, then starts hidden. The write-only IsOn shows or hides the whole
 * object.
 */
using UnityEngine;

public class NewMarkMgr : BangBangAni 
{
	protected override void Start() 
	{
		base.Start();

		bSelf	= true;

		IsOn 	= false;
	}

	public bool IsOn
	{
		set 
		{
			NGUITools.SetActive(gameObject, value);
		}
	}
}
