/*
 * Gives its GameObject the fixed name AsyncLoadLevelCheck_UI_Town, then runs the base Awake.
 */
using UnityEngine;

public class AsyncLoadLevelCheck_UI_Town : AsyncLoadLevelCheck_UI
{
	protected void Awake()
	{
		gameObject.name = "AsyncLoadLevelCheck_UI_Town";
		base.Awake();
	}

	protected override void OnLoadEnd()
	{
		base.OnLoadEnd();
	}
}
