/*
 * Adds a main view to a multi-view dialog. Close returns to the main view when another view is
 * open and closes the dialog only from the main view. Each open shows the close button on the main
 * view and the back button on any other view.
 */
using UnityEngine;
using ION.Rule;

public class View_MultiView_BackType : View_MultiViewBase
{
    public int mainIndex;

    public GameObject Btn_Close;
    public GameObject Btn_Back;

    protected override void OnClick_Close()
    {
        if (m_currentView != GetView(mainIndex))
        {
            OpenView(mainIndex, false);
        }
        else
        {
            base.OnClick_Close();
        }
    }

    public override void OpenView(int nIndex, bool isRefresh)
    {
        base.OpenView(nIndex, isRefresh);

        if (mainIndex == nIndex)
        {
            NGUITools.SetActive(Btn_Close, true);
            NGUITools.SetActive(Btn_Back, false);
        }
        else
        {
            NGUITools.SetActive(Btn_Close, false);
            NGUITools.SetActive(Btn_Back, true);
        }
    }
}
