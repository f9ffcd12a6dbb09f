/*
 * Forwards the dialog lifecycle to one TargetView. Init, Refresh, the three specific refreshes and
 * Hide each log the dialog name, run the base version, then the view's version when TargetView is
 * set. Show also makes this dialog the view's ParentDlg before showing it, then sends "OnClick" to
 * starter_Open if set, as if that object were clicked. LookupView delegates to the view and
 * returns false without one.
 */
using UnityEngine;

public class Dlg_ViewBase : MyUIUnit_DLG
{
	public View_PrefabBase TargetView;
	public GameObject starter_Open;

	/// <summary>
	/// Empty override, so the base Start is not run for this dialog.
	/// </summary>
	protected override void Start()
	{
	}

	public override void Show()
	{
		Debug.Log("Show() : " + name);
		base.Show();

		TargetView.ParentDlg = this;
		TargetView.Show();

		if (starter_Open != null)
		{
			// Runs whatever OnClick handler starter_Open has, after the view is already shown.
			starter_Open.SendMessage("OnClick");
		}
	}

	public override void Init()
	{
		Debug.Log("Init() : " + name);
		base.Init();
		if (TargetView != null)
		{
			TargetView.Init();
		}
	}

	public override void Refresh()
	{
		Debug.Log("Refresh() : " + name);
		base.Refresh();
		if (TargetView != null)
		{
			TargetView.Refresh();
		}
	}

	public override void RefreshInventory()
	{
		Debug.Log("RefreshInventory() : " + name);
		base.RefreshInventory();
		if (TargetView != null)
		{
			TargetView.RefreshInventory();
		}
	}

	public override void RefreshPanel()
	{
		Debug.Log("RefreshPanel() : " + name);
		base.RefreshPanel();
		if (TargetView != null)
		{
			TargetView.RefreshPanel();
		}
	}

	public override void RefreshMission()
	{
		Debug.Log("RefreshMission() : " + name);
		base.RefreshMission();
		if (TargetView != null)
		{
			TargetView.RefreshMission();
		}
	}

	public override void Hide()
	{
		Debug.Log("Hide() : " + name);
		base.Hide();
		if (TargetView != null)
		{
			TargetView.Hide();
		}
	}

	public override bool LookupView(UI_UNIT_ID unitID, ref MyUIUnitBase rUnit)
	{
		if (TargetView != null)
		{
			return TargetView.LookupView(unitID, ref rUnit);
		}
		else
		{
			return false;
		}
	}
} //public class Dlg_ViewBase : MyUIUnit_DLG
