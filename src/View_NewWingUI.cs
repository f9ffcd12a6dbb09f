/*
 * Routes NGUI's generic events to this view while it is shown and releases them on hide. It hides
 * the tab group only on the wing select view and forwards selection focus changes to the current
 * view.
 */
using UnityEngine;

public class View_NewWingUI : View_MultiViewBase 
{
    public GameObject objTabGroup;

    public override void Show()
    {
        base.Show();

        UICamera.genericEventHandler = this.gameObject;
    }

    public override void Hide()
    {
        base.Hide();

        UICamera.genericEventHandler = null;
    }

    protected override void OnOpenView(MyUIUnit_MultiViewBase view)
    {
        base.OnOpenView(view);

        switch (view.UnitID)
        {
            case UI_UNIT_ID.View_NewWing_Select:
                NGUITools.SetActive(objTabGroup, false);
                break;

            default:
                NGUITools.SetActive(objTabGroup, true);
                break;
        }
    }

    /// <summary>
    /// Forwarded by SendMessage, so a current view without OnUIFocusChange simply ignores it.
    /// </summary>
    public void OnSelect(bool isSelcted)
    {
        m_currentView.SendMessage("OnUIFocusChange", isSelcted, SendMessageOptions.DontRequireReceiver);
    }
}
