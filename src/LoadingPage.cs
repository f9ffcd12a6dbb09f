/*
 * One loading screen that LoadingPageMgr finds among its children and addresses by loadingType.
 * Show and Hide switch the object's active state and move it horizontally, to x 0 when shown and x
 * 10000 when hidden. They also drive the optional loading bar and clear the description label. The
 * progress and text setters do nothing when their widget is unassigned.
 */
using UnityEngine;

public class LoadingPage : MonoBehaviour 
{

    public LoadingPageMgr.LOADING_TYPE      loadingType;

    public Dlg_LoadingBar                   LoadingBar;
    public UILabel                          Text_Description;

    public bool                             IsShowTip;

    /// <summary>
    /// Starts true, so a page reports itself as shown until Hide first runs.
    /// </summary>
    bool                                    m_bShow = true;

    public bool IsShow
    {
        get { return m_bShow; }
    }

    void Awake(){
    }

    public virtual void Show()
    {
        m_bShow = true;

        NGUITools.SetActive(gameObject, true);

        Vector3 pos = transform.localPosition;
        pos.x = 0;
        transform.localPosition = pos;

        if (LoadingBar != null)
        {
            LoadingBar.SetShow();
            // With a loading bar present, showing resets the shared server percent to 0 and flags
            // loading on the main UI.
            NGUI_Main.Instance.ServerLoadingPercent = 0.0f;

            NGUI_Main.Instance.IsLoading = true;
        }

        UIHelper.ClearLabel(Text_Description);
    }

    public virtual void Hide()
    {
        m_bShow = false;

        Vector3 pos = transform.localPosition;
        pos.x = 10000;
        transform.localPosition = pos;

        NGUITools.SetActive(gameObject, false);

        if (LoadingBar != null)
        {
            LoadingBar.SetHide();
        }

        UIHelper.ClearLabel(Text_Description);
    }

    public virtual void SetLoadingMax(float fMax)
    {
        if (LoadingBar != null)
        {
            LoadingBar.SetLoadingMax(fMax);
        }
    }

    public virtual void SetLoadingCurrent(float fCurrent)
    {
        if (LoadingBar != null)
        {
            LoadingBar.SetLoadingCurrent(fCurrent);
        }
    }

    public virtual void SetLoadingText(string text)
    {
        if (Text_Description != null)
        {
            Text_Description.text = text;
        }
    }
}
