// Test harness (not a Unity or game type): the server stand-in in this process and the client's first scene, shared by all tests.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Use: <c>NGUI_PageController_Town town = GameClient.EnterTown();</c> at the start of a job test (the client is then a guest in its own town; later calls return at once).
/// </summary>
public static class GameClient
{
    private static bool ms_bServer;

    /// <summary>The path of the hub sign-in page's object (its guest play button sends OnClick_MainPage_GuestPlay there).</summary>
    public const string LoginForHub = "UIRoot/NGUIMainCamera/NGUI_PageController_Login/LoginForHub";

    /// <summary>Opens the first scene afresh (new PlayerPrefs, so a new guest) and runs it to the login page.</summary>
    public static NGUI_PageController_Login Start()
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
        PlayerLoop.Reset();
        PlayerLoop.Quiet = true;
        PlayerLoop.DataFolder = Path.Combine(Path.GetTempPath(), "GameClient-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N"));
        PlayerScene.Start();
        RunUntil(() => NGUI_Main.Instance != null && NGUI_Main.Instance.PageController is NGUI_PageController_Login, 10f);
        return NGUI_Main.Instance.PageController as NGUI_PageController_Login;
    }

    /// <summary>Brings the client into its town once (Start, then the hub page's guest play, until the town has loaded
    /// and the land is ready on the server); returns the town page.</summary>
    public static NGUI_PageController_Town EnterTown()
    {
        if (NGUI_Main.IsLive && NGUI_Main.Instance.PageController is NGUI_PageController_Town && !UISavedValue.IsNewLogin)
        {
            return (NGUI_PageController_Town)NGUI_Main.Instance.PageController;
        }
        Start();
        RunUntil(() => DRATADEXHub2Script.This != null && DRATADEXHub2Script.This.IsStateSetComplete, 10f);
        PlayerScene.Execute("tap " + LoginForHub + " OnClick_MainPage_GuestPlay", PlayerLoop.RunFrames);
        RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town, 30f);
        RunUntil(() => !UISavedValue.IsNewLogin, 10f);
        // The hub's friend list can't be had (the sign-in stand-in answers as a device without the hub): close the
        // client's box about it, as a player would, so a test starts with no box open.
        if (RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 2f))
        {
            PlayerScene.Execute("tap UIRoot/Dlg_MessageBox/View_MessageBox OnClick_Close", PlayerLoop.RunFrames);
            RunUntil(() => !Mgr_EventBox.IsOpenedEventBox(), 2f);
        }
        return NGUI_Main.Instance.PageController as NGUI_PageController_Town;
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
