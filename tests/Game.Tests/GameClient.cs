// Test harness (not a Unity or game type): the server stand-in in this process and the client's first scene, shared by all tests.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Use: <c>NGUI_PageController_Town town = GameClient.EnterTown();</c> at the start of a job test (the client is then in the town of a fresh account; later calls return at once).
/// </summary>
public static class GameClient
{
    private static bool ms_bServer;

    /// <summary>The path of the hub sign-in page's object (its guest play button sends OnClick_MainPage_GuestPlay there).</summary>
    public const string LoginForHub = "UIRoot/NGUIMainCamera/NGUI_PageController_Login/LoginForHub";

    /// <summary>Opens the first scene afresh (new PlayerPrefs, so a new guest) with the player's start arguments and runs it to the login page.</summary>
    public static NGUI_PageController_Login Start(params string[] args)
    {
        // The ports are the client's own (its tables name them); another test run on this machine may hold them for a while.
        Stopwatch rWait = Stopwatch.StartNew();
        while (!ms_bServer)
        {
            try
            {
                Server.Program.Start(new string[0]);
                ms_bServer = true;
            }
            catch (Exception) when (rWait.Elapsed.TotalSeconds < 120)
            {
                try { Server.Program.Stop(); } catch (Exception) { }
                Thread.Sleep(1000);
            }
        }
        // The client's components outlive the scene in this process: the page leaves first, taking its handlers off them.
        if (NGUI_Main.Instance != null)
        {
            NGUI_Main.Instance.DestroyPage();
        }
        PlayerLoop.Reset();
        // So do the event boxes' queue and the open box's id: a new process has none.
        Mgr_EventBox.CurrentBoxID = UI_UNIT_ID.Unknown;
        Mgr_EventBox.ClearEventBox();
        PlayerLoop.Quiet = true;
        PlayerLoop.DataFolder = Path.Combine(Path.GetTempPath(), "GameClient-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N"));
        // The client's option outlives the scene in this process: read it from the new PlayerPrefs as a new process does.
        ION.CClientOption.Instance.Load(string.Empty);
        PlayerScene.Start(args);
        RunUntil(() => NGUI_Main.Instance != null && NGUI_Main.Instance.PageController is NGUI_PageController_Login, 10f);
        return NGUI_Main.Instance.PageController as NGUI_PageController_Login;
    }

    /// <summary>The path of the PC sign-in page's object (its ID field takes the nickname, its Login button sends OnClick_Login there).</summary>
    public const string LoginForPC = "UIRoot/NGUIMainCamera/NGUI_PageController_Login/LoginForPC";

    /// <summary>The path of the login list the page opens with the nickname's accounts (one Icon_LoginList row each under Grid_ID).</summary>
    public const string LoginList = "UIRoot/NGUIMainCamera/NGUI_PageController_Login/Dlg_LoginList/View_LoginList";

    /// <summary>The nickname EnterTown signed in with last.</summary>
    public static string Nickname;

    /// <summary>Brings the client into its town once (Start, then the PC page: a fresh nickname typed, Login, the account
    /// picked in the login list, until the town has loaded and the land is ready on the server); returns the town page with
    /// its main dialog shown and no box open.</summary>
    public static NGUI_PageController_Town EnterTown(bool bCollectDaily = true)
    {
        if (NGUI_Main.IsLive && NGUI_Main.Instance.PageController is NGUI_PageController_Town && !UISavedValue.IsNewLogin)
        {
            // A test before may have left a box open: it is closed, as a player would.
            if (Mgr_EventBox.CurrentBoxID != UI_UNIT_ID.Unknown)
            {
                Mgr_EventBox.CloseEventBox();
                PlayerLoop.RunFrames(3);
            }
            return (NGUI_PageController_Town)NGUI_Main.Instance.PageController;
        }
        Start();
        Nickname = "P" + Guid.NewGuid().ToString("N").Substring(0, 12);
        if (!LoginWith(Nickname))
        {
            throw new InvalidOperationException("the login page opened no login list for " + Nickname);
        }
        PickAccount(0);
        RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town, 30f);
        RunUntil(() => !UISavedValue.IsNewLogin, 10f);
        // The town's main dialog (its info bar) shows in the frame after it opens.
        RunUntil(MainShown, 5f);
        if (bCollectDaily) { CollectDaily(); }
        return NGUI_Main.Instance.PageController as NGUI_PageController_Town;
    }

    /// <summary>The day's first login opens the daily bonus: collected, as a player closes it.</summary>
    public static void CollectDaily()
    {
        if (RunUntil(() => Shown(DailyBonus), 2f))
        {
            PlayerScene.Execute("tap " + DailyBonus + " OnClick_Close", PlayerLoop.RunFrames);
            RunUntil(() => ION.CClientOption.Instance.DailyIndex == 0 && !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Popup), 5f);
        }
    }

    public const string DailyBonus = "UIRoot/Dlg_Popup/View_Popup_DailyBonus";

    private static bool MainShown()
    {
        MyUIUnitBase rMain = null;
        return DlgMgr.instance.LookupUnit(UI_UNIT_ID.TownMain_DLG, ref rMain) && rMain.IsShow;
    }

    /// <summary>Brings a fresh client into its town as a hub guest on a phone (the hub's sign-in page and its guest play; only
    /// that page attaches the device's SDK modules: hub, billing, ads, offerwall, push, analytics); returns the town page.</summary>
    public static NGUI_PageController_Town EnterTownAsHubGuest()
    {
        {
            Start("--platform", "Android");
            RunUntil(() => DRATADEXHub2Script.This != null && DRATADEXHub2Script.This.IsStateSetComplete, 10f);
            PlayerScene.Execute("tap " + LoginForHub + " OnClick_MainPage_GuestPlay", PlayerLoop.RunFrames);
            if (!RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && !UISavedValue.IsNewLogin, 30f))
            {
                throw new InvalidOperationException("the hub guest did not reach the town");
            }
            // The hub's friend list can't be had (its stand-in answers as a device without the hub): the client says so in a box.
            if (RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 2f))
            {
                PlayerScene.Execute("tap UIRoot/Dlg_MessageBox/View_MessageBox OnClick_Close", PlayerLoop.RunFrames);
            }
            RunUntil(MainShown, 5f);
            CollectDaily();
            return NGUI_Main.Instance.PageController as NGUI_PageController_Town;
        }
    }

    /// <summary>On the PC login page: types the nickname into the (empty) ID field and taps Login; waits for the login list.</summary>
    public static bool LoginWith(string strNickname)
    {
        RunUntil(() => PlayerScene.Find(LoginForPC) != null && PlayerScene.Find(LoginForPC).activeInHierarchy, 10f);
        PlayerScene.Execute("type " + LoginForPC + "/ID " + strNickname, PlayerLoop.RunFrames);
        return TapLogin();
    }

    /// <summary>On the PC login page: taps Login with what the fields hold; waits for the login list.</summary>
    public static bool TapLogin()
    {
        PlayerScene.Execute("tap " + LoginForPC + " OnClick_Login", PlayerLoop.RunFrames);
        return RunUntil(() => PlayerScene.Find(LoginList + "/Grid_ID") != null && PlayerScene.Find(LoginList + "/Grid_ID").transform.childCount > 0, 20f);
    }

    /// <summary>Taps the row of the login list (its account); the page then signs that account in.</summary>
    public static void PickAccount(int nRow)
    {
        Transform rRow = PlayerScene.Find(LoginList + "/Grid_ID").transform.GetChild(nRow);
        PlayerScene.Execute("tap " + PlayerScene.PathOf(rRow.gameObject), PlayerLoop.RunFrames);
    }

    /// <summary>Whether the object at the path is on screen and, if it is a view, started (its Start fills it in the frame after it
    /// opens; a player taps it once it has been drawn).</summary>
    public static bool Shown(string strPath)
    {
        GameObject go = PlayerScene.Find(strPath);
        return go != null && go.activeInHierarchy && (go.GetComponent<View_PrefabBase>() == null || go.GetComponent<View_PrefabBase>().IsStarted);
    }

    /// <summary>The errors the client logs while the job runs.</summary>
    public static System.Collections.Generic.List<string> Errors(Action fnJob)
    {
        System.Collections.Generic.List<string> ltError = new System.Collections.Generic.List<string>();
        Application.RegisterLogCallback((strCondition, strStack, eType) => { if (eType == LogType.Error) ltError.Add(strCondition); });
        try { fnJob(); } finally { Application.RegisterLogCallback(null); }
        return ltError;
    }

    /// <summary>Runs frames in real time (the servers answer on other threads) until the condition holds or the seconds pass; tells whether it holds.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        Stopwatch rClock = Stopwatch.StartNew();
        while (!condition())
        {
            if (rClock.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            PlayerLoop.Step();
            Thread.Sleep(2);
        }
        return true;
    }
}
