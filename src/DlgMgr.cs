/*
 * Keeps a registry of UI units keyed by UnitID and decides how they are shown, hidden, refreshed
 * and escaped. A static instance is set in Awake so dialogs can call back into it. AddDlg
 * registers only units whose IsDlg is true. A second table, filled by AddOpenedDlg, serves the
 * back-button search and the panel and inventory refreshes. OpenUnit applies each dialog's
 * OPEN_TYPE and white-background flag before showing it, and CloseUnit undoes that by returning to
 * the main dialog or closing the shared background. The main dialog's ID comes from the page
 * controller, and Unknown is read as "no main dialog".
 */
using System.Collections;
using UnityEngine;
using ION.Rule;
using System;

public class DlgMgr : MonoBehaviour
{
    /// <summary>
    /// Every registered dialog, keyed by UI_UNIT_ID. HideAllDlg, Refresh and MissionRefresh walk
    /// this table, and LookupUnit searches it.
    /// </summary>
    private Hashtable m_Dlgs = new Hashtable();
    /// <summary>
    /// Maintained only by AddOpenedDlg and RemoveOpenedDlg, apart from IsShow, so the methods that
    /// read it still check IsShow before acting.
    /// </summary>
    private Hashtable m_OpenedDlgs = new Hashtable();
    
    /// <summary>
    /// Set in Awake, so the last DlgMgr to awaken is the one every caller reaches.
    /// </summary>
    public static DlgMgr instance
    {
        get;
        set;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A duplicate UnitID is logged and skipped before OnConnect, so the first unit stays and the
    /// duplicate is never connected or shown. Mgr units start visible and every other dialog starts
    /// hidden; units with IsDlg false are ignored.
    /// </summary>
    public void AddDlg(MyUIUnitBase[] dlgs)
    {
        foreach(MyUIUnitBase dlg in dlgs)
        {
            if (dlg.IsDlg)
            {
                if (m_Dlgs.ContainsKey(dlg.UnitID))
                {
                    CDebugRule.Error("UnitID Error : " + dlg.UnitID + "  >>>> " + dlg.name);
                    continue;
                }

                dlg.OnConnect();

                if (dlg.IsMgr)
                    dlg.SetShow();
                else
                    dlg.SetHide();

                m_Dlgs.Add(dlg.UnitID, dlg);
            }
        }
    }

    /// <summary>
    /// Disconnects each dialog and drops it from both tables. Removing an ID that is absent does
    /// nothing on a Hashtable.
    /// </summary>
    public void RemoveDlg(MyUIUnitBase[] dlgs)
    {
        foreach(MyUIUnitBase dlg in dlgs)
        {
            if (dlg.IsDlg)
            {
                dlg.OnDisconnect();
                m_Dlgs.Remove(dlg.UnitID);

                RemoveOpenedDlg(dlg);
            }
        }
    }

    /// <summary>
    /// A second add for the same UnitID only logs a warning and leaves the first entry in place.
    /// </summary>
    public void AddOpenedDlg(MyUIUnitBase dlg)
    {
        if(m_OpenedDlgs.Contains(dlg.UnitID))
        {
            CDebugRule.Log(LOG_TYPE.WARNING, "Aready exist in OpenedDlg : " + dlg.UnitID);
            return;
        }
        m_OpenedDlgs.Add(dlg.UnitID, dlg);
    }

    public void RemoveOpenedDlg(MyUIUnitBase dlg)
    {
        m_OpenedDlgs.Remove(dlg.UnitID);
    }

    public bool IsExistOpenedDlgWithOutMain()
    {
        MyUIUnitBase foundDlg = null;
        return IsExistOpenedDlgWithOutMain(ref foundDlg);
    }

    /// <summary>
    /// Returns the first opened dialog that is neither the main dialog nor, in test mode, the test
    /// dialog. With several candidates, the one found follows Hashtable enumeration order, not
    /// opening order. rDlg is left untouched when false is returned.
    /// </summary>
    public bool IsExistOpenedDlgWithOutMain(ref MyUIUnitBase rDlg)
    {
        UI_UNIT_ID mainUnitID = GetMainUnitID();
        foreach (MyUIUnitBase dlg in m_OpenedDlgs.Values)
        {
            if (dlg.UnitID != mainUnitID)
            {
                if (NGUI_Main.IsTest && dlg.UnitID == UI_UNIT_ID.Dlg_Test)
                    continue;

                rDlg = dlg;
                return true;
            }
        }
        return false;
    }

    public void CloseAllDlg()
    {
        CloseAllDlg(UI_UNIT_ID.Unknown);
    }

    public void CloseAllDlg(UI_UNIT_ID idDontCloseUnit)
    {
        HideAllDlg(idDontCloseUnit);
    }

    /// <summary>
    /// Hides every active non-Mgr dialog except idDontCloseUnit and the tutorial dialog. Passing
    /// Unknown keeps none but the tutorial.
    /// </summary>
    public void HideAllDlg(UI_UNIT_ID idDontCloseUnit)
    {
        if (Mgr_BuildMenu.instance) 
        {
            Mgr_BuildMenu.instance.CloseBuildMenu();
        }

        //1. 메인UI에서 열려진 UnitPopypMenu은 가려주면 안되고
        UI_UNIT_ID mainUnitID = GetMainUnitID();
        // When the main ID is Unknown, CloseAllDlg() also passes Unknown, the two match, and the
        // popup menus are left visible.
        if (idDontCloseUnit != mainUnitID && Mgr_UnitPopupMenu.instance) 
        {
            Mgr_UnitPopupMenu.instance.HideAll();
        }

        foreach (DictionaryEntry pair in m_Dlgs)
        {
            MyUIUnitBase dlg = pair.Value as MyUIUnitBase;            
            if (!dlg.IsMgr)
            {
                // Inactive dialogs are skipped, so SetHide is not called on them again.
                if (!dlg.IsObjectActive())
                    continue;

                if (idDontCloseUnit == UI_UNIT_ID.Unknown || dlg.UnitID != idDontCloseUnit)
                {
                    // 튜토리얼 UI는 항상 열린채로 있어야 한다. 닫지 않는다.
                    if (dlg.UnitID != UI_UNIT_ID.Dlg_Tutorial)
                        dlg.SetHide();
                }
            }
        }
    }


    public void ToggleDlg(UI_UNIT_ID idUnit)
    {
        ToggleDlg(idUnit, false);
    }

    /// <summary>
    /// Shows or hides directly with SetShow and SetHide, so unlike OpenUnit no OPEN_TYPE,
    /// white-background or IsCloseToMain handling applies. Unregistered IDs do nothing.
    /// </summary>
    public void ToggleDlg(UI_UNIT_ID idUnit, bool bFirstOpenMainDlg)
    {
        MyUIUnitBase dlg = null;
        if (LookupUnit(idUnit, ref dlg))
        {
            if (dlg.IsShow)
            {
                dlg.SetHide();
            }
            else
            {
                //메인 다이얼로그를 먼저 연다.
                if (bFirstOpenMainDlg)
                    OpenMainDlg();
                dlg.SetShow();
            }
        }
    }
       
    public void OpenUnit(UI_UNIT_ID idUnit)
    {
        OpenUnit(idUnit, null);
    }

    /// <summary>
    /// Returns the shown unit, or logs a warning and returns null when idUnit is not registered.
    /// </summary>
    public MyUIUnitBase OpenUnit(UI_UNIT_ID idUnit, object userData)
    {
        MyUIUnit_DLG.OPEN_TYPE openType = MyUIUnit_DLG.OPEN_TYPE.None;
        bool bBackground = false;

        MyUIUnitBase dlg = null;
        if (LookupUnit(idUnit, ref dlg))
        {
            //이미 열려져 있슴. 전체 내리지 말고 그냥 냅둠.
            if (dlg.IsShow)
            {
                // A dialog that is already visible only gets the new UserData and Show(). Other
                // dialogs are not closed and the background is not touched.
                dlg.UserData = userData;
                dlg.Show();
                return dlg;
            }

            // 팝업창 일 경우.
            MyUIUnit_DLG castDlg = dlg as MyUIUnit_DLG;
            // Units that are not MyUIUnit_DLG keep OPEN_TYPE.None and get no background.
            if (castDlg != null)
            {
                openType = castDlg.openType;
                bBackground = castDlg.WithWhiteBG;
            }

            //클리어 전체.
            switch (openType)
            {
                case MyUIUnit_DLG.OPEN_TYPE.ClearAll:
                    // Keeps idUnit itself while every other active non-Mgr dialog is hidden.
                    CloseAllDlg(idUnit);
                    break;

                case MyUIUnit_DLG.OPEN_TYPE.OpenMainMenu:
                    OpenMainDlg(); 
                    break;
            }

            //하얀 바탕 보라.
            if (bBackground)
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "Open UI_UNIT_ID.Dlg_Background");
                // The background is opened through this same method. CurrentDlg_UseBG remembers
                // which dialog asked for it, so CloseUnit can release it later.
                OpenUnit(UI_UNIT_ID.Dlg_Background);
                UISavedValue.CurrentDlg_UseBG = idUnit;
            }
            else 
            {
                // A dialog without the background closes it, unless it is the one recorded as
                // owning it. Example: A opened with the background, then B opened without it; B's
                // open hides the background.
                if (idUnit != UISavedValue.CurrentDlg_UseBG)
                    CloseBackground();
            }
            
            dlg.UserData = userData;
            // Only ClearAll dialogs are marked to return to the main dialog when closed.
            dlg.IsCloseToMain = (openType == MyUIUnit_DLG.OPEN_TYPE.ClearAll);
            dlg.SetShow();
            return dlg;
        }

        CDebugRule.Log(LOG_TYPE.WARNING, "Can't Found Dlg : " + idUnit);
        return null;
    }

    public void CloseBackground()
    {
        MyUIUnitBase resultUnit = null;
        if( LookupUnit(UI_UNIT_ID.Dlg_Background, ref resultUnit) )
        {
            resultUnit.SetHide();
        }
    }

    public void CloseUnit(UI_UNIT_ID idUnit)
    {
        MyUIUnitBase dlg = null;
        if (LookupUnit(idUnit, ref dlg))
        {
            // OpenMainDlg runs CloseAllDlg with the main ID. That also hides this dialog when it
            // is a non-Mgr dialog other than the main or tutorial one, so SetHide is not called on
            // this path.
            if (dlg.IsCloseToMain)
            {
                //메인 UI 열어준다.
                OpenMainDlg();
            }
            else
            {
                // Mgr은 SetHide함수 여러번 호출이 되는경우가 있다. BG를 닫으면 Mgr이 닫힐경우가 있다.
                if (Mgr_EventBox.IsEmptyQueue && !dlg.IsMgr && dlg.IsDlg && idUnit != UI_UNIT_ID.Dlg_Background && idUnit == UISavedValue.CurrentDlg_UseBG)
                {
                    // Closed only when no event box is queued and this plain dialog is the
                    // recorded background owner, so closing another dialog leaves the owner's
                    // background up.
                    CloseBackground();
                }

                dlg.SetHide();
            }
        }
    }

    /// <summary>
    /// Succeeds only for a shown Dlg_PrefabBase and hands back its current TargetView.
    /// </summary>
    public bool Lookup_PrefabbaseView(UI_UNIT_ID idDlg, ref View_PrefabBase rView)
    {
        MyUIUnitBase dlg = null;
        if(LookupUnit(idDlg, ref dlg))
        {
            Dlg_PrefabBase prefabBaseDlg = dlg as Dlg_PrefabBase;
            if(prefabBaseDlg != null && prefabBaseDlg.IsShow)
            {
                rView = prefabBaseDlg.TargetView;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// rUnit is written only on success, which is why callers initialise it to null.
    /// </summary>
    public bool LookupUnit(UI_UNIT_ID idUnit, ref MyUIUnitBase rUnit)
    {
        if (m_Dlgs.ContainsKey(idUnit))
        {
            rUnit = m_Dlgs[idUnit] as MyUIUnitBase;
            return true;
        }

        return false;
    }

    /// <summary>
    /// The steps run in order: hide other dialogs, open the main one, restore popup menus, open the
    /// test dialog in test mode, and notify the page controller last. An Unknown main ID stops
    /// right after the log line.
    /// </summary>
    public void OpenMainDlg()
    {
        UI_UNIT_ID idMainDlg = GetMainUnitID();

        CDebugRule.Log(LOG_TYPE.DEBUG, "OpenMainDlg() : " + idMainDlg);
        if (idMainDlg == UI_UNIT_ID.Unknown)
        {
            return;
        }
        CloseAllDlg(idMainDlg);

        OpenUnit(idMainDlg);

        if (Mgr_UnitPopupMenu.instance != null)
        {
            Mgr_UnitPopupMenu.instance.ShowAll();
        }

        if (NGUI_Main.IsTest)
        {
            OpenUnit(UI_UNIT_ID.Dlg_Test);
        }

        NGUI_Main.Instance.PageController.OnOpenMainDlg();
    }

    /// <summary>
    /// With no main dialog (Unknown) this reports true, which lets BackMenu fall through to the
    /// exit prompt.
    /// </summary>
    public bool IsOpenMainDlg()
    {
        UI_UNIT_ID idMainDlg = GetMainUnitID();
        if (idMainDlg == UI_UNIT_ID.Unknown)
        {
            return true;
        }

        return IsOpen(idMainDlg);
    }


    /// <summary>
    /// Only flags shown dialogs with IsSetRefresh instead of refreshing them now; hidden ones stay
    /// unflagged. Does nothing while NGUI_Main is not live.
    /// </summary>
    public void Refresh()
    {
        if (!NGUI_Main.IsLive)
            return;

        foreach (DictionaryEntry pair in m_Dlgs)
        {
            MyUIUnitBase dlg = pair.Value as MyUIUnitBase;
            if (dlg.IsShow)
                dlg.IsSetRefresh = true;
        }
    }

    public void Refresh(UI_UNIT_ID idUnit)
    {
        if (!NGUI_Main.IsLive)
            return;

        MyUIUnitBase foundDlg = null;
        if (LookupUnit(idUnit, ref foundDlg))
        {
            if (foundDlg.IsShow)
                foundDlg.IsSetRefresh = true;
        }
    }

    public void RefreshMainDlg()
    {
        if (!NGUI_Main.IsLive)
            return;

        UI_UNIT_ID idAnchor = GetMainUnitID();
        if (idAnchor != UI_UNIT_ID.Unknown)
            Refresh(idAnchor);
    }

    /// <summary>
    /// Unlike Refresh, this calls RefreshMission at once on every shown registered dialog.
    /// </summary>
    public void MissionRefresh()
    {
        if (!NGUI_Main.IsLive)
            return;

        //업적 체크시 여러 UI가 갱신되어야 할것 같기에....
        foreach (DictionaryEntry pair in m_Dlgs)
        {
            MyUIUnitBase dlg = pair.Value as MyUIUnitBase;
            if (dlg.IsShow)
                dlg.RefreshMission();
        }
    }

    /// <summary>
    /// Outside a live NGUI_Main, an error is logged and Unknown is returned, which the methods here
    /// treat as "no main dialog".
    /// </summary>
    public UI_UNIT_ID GetMainUnitID()
    {
        if (NGUI_Main.IsLive)
        {
            return NGUI_Main.Instance.PageController.GetMainUnitID();
        }

        CDebugRule.Error();
        return UI_UNIT_ID.Unknown;
    }

    /// <summary>
    /// False both for unregistered IDs and for registered but hidden ones. In the hidden case rUnit
    /// is still set.
    /// </summary>
    public bool IsOpen(UI_UNIT_ID idUnit, ref MyUIUnitBase rUnit)
    {
        if (LookupUnit(idUnit, ref rUnit))
            return rUnit.IsShow;

        return false;
    }
    public bool IsOpen(UI_UNIT_ID idUnit)
    {
        MyUIUnitBase dlg = null;
        return IsOpen(idUnit, ref dlg);
    }

    /// <summary>
    /// Walks only the opened-dialog table, not every registered dialog.
    /// </summary>
    public void RefreshPanel()
    {
        foreach (MyUIUnitBase dlg in m_OpenedDlgs.Values)
        {
            if (dlg.IsShow)
                dlg.RefreshPanel();
        }
    }

    public void RefreshInventory()
    {
        foreach (MyUIUnitBase dlg in m_OpenedDlgs.Values)
        {
            if(dlg.IsShow)
                dlg.RefreshInventory();
        }
    }

    /// <summary>
    /// Back handling in priority order: do nothing while the loading page shows, then let the event
    /// box escape, then escape a non-main opened dialog, then reopen a hidden main dialog, and only
    /// with the main dialog showing open the exit prompt.
    /// </summary>
    public void BackMenu()
    {
        if (LoadingPageMgr.instance != null && LoadingPageMgr.instance.IsShow())
        {
            // 로딩씬이 다 사라질때까지 뒤로가기 방지
            return;
        }

        if (false == Mgr_EventBox.EscapeEventBox())
        {
            MyUIUnitBase dlgWithOutMain = null;
            if (IsExistOpenedDlgWithOutMain(ref dlgWithOutMain))
            {
                dlgWithOutMain.Escape();
            }
            else if (false == IsOpenMainDlg())
            {
                OpenMainDlg();
            }
            else
            { 
                UIOpenHelper.OpenMB_ExitGame();
            }
        }
    }

    /// <summary>
    /// False when the dialog is unregistered or its own LookupView finds nothing.
    /// </summary>
    public bool LookupView(UI_UNIT_ID idDlg, UI_UNIT_ID idView, ref MyUIUnitBase rView)
    {
        MyUIUnitBase dlg = null;
        if (LookupUnit(idDlg, ref dlg))
        {
            if (dlg.LookupView(idView, ref rView))
                return true;
        }

        return false;
    }

    public struct Config
    {
        public DLG_TYPE eType;
        public object UserData;
    }

    public enum DLG_TYPE
    {
        LEVEL_UP,
    }
}
