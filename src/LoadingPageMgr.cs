/*
 * Keeps one LoadingPage per LOADING_TYPE, gathered from its children in Start, and tracks which
 * type is current. Show hides any other current page at once and shows the requested one. Hide
 * only reserves a hide that LateUpdate carries out, so a Show later in the same frame cancels it.
 * Progress and text calls go to the first page found shown.
 */
using UnityEngine;
using System.Collections;

public class LoadingPageMgr : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the last instance that woke.
    /// </summary>
    static public LoadingPageMgr instance{
        get;
        set;
    }

    public enum LOADING_TYPE
    {
        Unknown = -1,

        Normal = 1,
        Simple = 2,
        Random = 3,
        Image = 4,
    }

    private bool m_reservedHide = false;

	Hashtable                   m_mapPage       = new Hashtable();
    LOADING_TYPE                m_currentLoadingType = LOADING_TYPE.Unknown;


    void Awake() {
        instance = this;
    }

	// Use this for initialization
	bool m_bStarted;
	void Start () 
    {
		if(m_bStarted){
			return;
		}
		m_bStarted = true;
		
		LoadingPage[] pageArray = GetComponentsInChildren<LoadingPage>();
		
		foreach(LoadingPage iterLoadingPage in pageArray){
			// Hashtable.Add throws on a duplicate key, so no two child pages may share a
			// loadingType.
			m_mapPage.Add(iterLoadingPage.loadingType, iterLoadingPage);
		}

        // Pages are actually hidden only in the first LateUpdate.
        Hide();
    }

    public bool IsShow()
    {
        // Unknown marks that no page is current.
        return ( m_currentLoadingType != LOADING_TYPE.Unknown );
    }

    public bool IsShow(LOADING_TYPE eType)
    {
        // Needs a page registered for eType; otherwise the lookup yields null.
        LoadingPage loadingPage = m_mapPage[eType] as LoadingPage;

        return loadingPage.IsShow;
    }

    public void Show(LOADING_TYPE eType)
    {
        if (m_bStarted == false)
        {
            Start();
        }

        m_reservedHide = false;

        // Showing the type that is already current returns early, so its page and its tip are not
        // shown again.
        if (m_currentLoadingType == eType)
        {
            return;
        }
        if (m_currentLoadingType != LOADING_TYPE.Unknown)
        {
            Hide_impl();
        }

        LoadingPage loadingPage = m_mapPage[eType] as LoadingPage;

        loadingPage.Show();

        if (loadingPage.IsShowTip == true)
        {
            Mgr_Tip.Tip(UITableHelper.instance.GetTipRandom());
        }

        m_currentLoadingType = eType;
    }

    public void Hide()
    {
        m_reservedHide = true;
    }

    void Hide_impl()
    {
        if (m_bStarted == false)
        {
            Start();
        }

        Mgr_Tip.ClearTip();

        foreach (LoadingPage iterLoad in m_mapPage.Values)
        {
            if (iterLoad.IsShow)
            {
                iterLoad.Hide();
            }
        }

        m_currentLoadingType = LOADING_TYPE.Unknown;
    }

    void LateUpdate()
    {
        if (m_reservedHide)
        {
            Hide_impl();
            m_reservedHide = false;
        }
    }

    public void SetLoadingMax(float fMax)
    {
        foreach (LoadingPage iterLoad in m_mapPage.Values)
        {
            if (iterLoad.IsShow)
            {
                iterLoad.SetLoadingMax(fMax);
                break;
            }
        }
    }

    public void SetLoadingCurrent(float fCurrent)
    {
        foreach (LoadingPage iterLoad in m_mapPage.Values)
        {
            if (iterLoad.IsShow)
            {
                iterLoad.SetLoadingCurrent(fCurrent);
                break;
            }
        }
    }

    public void SetLoadingText(uint idxMessage)
    {
        // Ignored while no page is current, so the message lookup is skipped.
        if (m_currentLoadingType == LOADING_TYPE.Unknown)
        {
            return;
        }

        string msg = UIHelper.STR(idxMessage);
        foreach (LoadingPage iterLoad in m_mapPage.Values)
        {
            if (iterLoad.IsShow)
            {
                iterLoad.SetLoadingText(msg);
                break;
            }
        }
    }
}
