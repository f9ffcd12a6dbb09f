/*
 * Shows the right-hand dungeon button group and runs the base Refresh on the first Update after
 * creation and after each Show.
 */
using UnityEngine;

public class View_Dungeon_RightButtons : MyUIUnitBase
{
	public override void Show()
	{
		base.Show();
		this.m_bRefresh = true;
	}

	protected override void Update()
	{
		base.Update();
		if (this.m_bRefresh)
		{
			this.Refresh();
			this.m_bRefresh = false;
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		this.m_bRefresh = false;
	}

	private bool m_bRefresh = true;

	public GameObject Btn_OpenFreindAdd;
}
