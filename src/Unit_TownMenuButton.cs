/*
 * Toggles a town menu button's clear and new marker sprites and plays its switch tween, skipping
 * any piece not assigned in the inspector.
 */
using UnityEngine;

public class Unit_TownMenuButton : MonoBehaviour
{
	public UISprite NewMark = null;
	public UISprite ClearMark = null;
	public UISwitchTween TweenSwitch = null;
	
	void Start()
	{

	}

	void Update()
	{

	}

	public void SetMark(bool bClear, bool bNew)
	{
		if (ClearMark != null)
		{
			UIHelper.SetShow_Sprite(ClearMark, bClear);
		}

		if (NewMark != null)
		{
			UIHelper.SetShow_Sprite(NewMark, bNew);
		}
	}

	public void Ani(bool bSet)
	{
		if (TweenSwitch != null)
		{
			TweenSwitch.Play(bSet);
		}
	}
}
