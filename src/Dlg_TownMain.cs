using UnityEngine;


/// <summary>
/// This is the main frame dlg for a town page
/// </summary>
public class Dlg_TownMain : MyUIUnit_DLG, IMainDlg
{
	public View_TownMenuBar TownMenuBar;

	/// <summary>
	/// Remembers the hide request so Show() keeps the menu bar hidden after the dialog reopens.
	/// </summary>
	private bool m_bHideMainMenuBar = false;

	public override void Show()
	{
		base.Show();

		if( m_bHideMainMenuBar )
		{
			TownMenuBar.SetHide();
		}
		else
		{
			TownMenuBar.SetShow();
		}
	}

	public void CloseMainMenuBar()
	{
		TownMenuBar.SetHide();
		m_bHideMainMenuBar = true;
	}

	public void OpenMainMenuBar()
	{
		// While the dialog is hidden only the flag changes, and the bar is shown on the next
		// Show().
		if( IsShow )
		{
			TownMenuBar.SetShow();
		}
		m_bHideMainMenuBar = false;
	}
}
