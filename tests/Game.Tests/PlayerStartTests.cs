// Tests of the start path: the first scene comes up in-process, the code opens the login page (the hub
// sign-in page), and a guest's sign-in loads the account and enters its town against the server stand-in.
using ION.Simulation;
using UnityEngine;
using Xunit;

public class PlayerStartTests
{
    [Fact]
    public void FirstSceneCreatesTheGameAndOpensTheLoginPage()
    {
        NGUI_PageController_Login rLogin = GameClient.Start();

        GameObject root = PlayerScene.Find("UIRoot");
        Assert.NotNull(root);
        Assert.Same(root.GetComponent<NGUI_Main>(), NGUI_Main.Instance);
        Assert.NotNull(GameObject.Find("Game_Main").GetComponent<GameMain>());
        Assert.NotNull(rLogin);
        Assert.True(UITableHelper.instance != null);
        Assert.Contains("UIRoot/NGUIMainCamera/NGUI_PageController_Login\n", PlayerScene.Screen());
    }

    [Fact]
    public void GuestSignInLoadsTheAccountAndEntersTheTown()
    {
        GameClient.Start();
        // A first-time player gets the guest button only; its tap signs in through the hub and starts the game.
        Assert.True(GameClient.RunUntil(() => !PlayerScene.Find(GameClient.LoginForHub + "/Obj_HubPlay").activeInHierarchy, 10f));
        Assert.True(PlayerScene.Find(GameClient.LoginForHub + "/Obj_GuestPlay").activeInHierarchy);
        Assert.Equal(string.Empty, PlayerScene.Execute("tap " + GameClient.LoginForHub + " OnClick_MainPage_GuestPlay", PlayerLoop.RunFrames));

        Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town, 30f));
        Assert.True(GameClient.RunUntil(() => NGUI_Main.IsLive, 5f));
        Assert.NotNull(PlayerScene.Find("ElpisBaseLoad"));
        Assert.NotNull(CClientSimulationComponent.Instance.Land);
        Assert.False(CClientSimulationComponent.Instance.Land.AvatarInventory.IsEmptyContent());
        Assert.Null(PlayerScene.Find(GameClient.LoginForHub));

        // The town's background loads its units, hero camera and seats, then the page tells the server the land is ready.
        Assert.True(GameClient.RunUntil(() => !UISavedValue.IsNewLogin, 10f));
        Assert.True(GameMain.ms_HeroCameraControl.IsStartOK());
    }

    [Fact]
    public void SignInWithTheServerDownShowsTheErrorAndStaysOnTheLoginPage()
    {
        GameClient.Start();
        Assert.True(GameClient.RunUntil(() => !PlayerScene.Find(GameClient.LoginForHub + "/Obj_HubPlay").activeInHierarchy, 10f));
        Server.Program.Stop();
        try
        {
            PlayerScene.Execute("tap " + GameClient.LoginForHub + " OnClick_MainPage_GuestPlay", PlayerLoop.RunFrames);

            Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 10f));
            View_MessageBox rBox = PlayerScene.Find("UIRoot/Dlg_MessageBox/View_MessageBox").GetComponent<View_MessageBox>();
            GameClient.RunUntil(() => rBox.Text_Message.text != string.Empty, 1f);
            // The web connection's failure comes back as the server-closed message, whose box leads to the login page again.
            Assert.Equal(UIHelper.STR(33u), rBox.Text_Message.text);
            Assert.IsType<NGUI_PageController_Login>(NGUI_Main.Instance.PageController);
            Assert.False(PlayerScene.Find(GameClient.LoginForHub + "/Obj_GuestPlay").activeInHierarchy);

            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/Dlg_MessageBox/View_MessageBox OnClick_Close", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(GameClient.LoginForHub + "/Obj_GuestPlay") != null
                && PlayerScene.Find(GameClient.LoginForHub + "/Obj_GuestPlay").activeInHierarchy
                && !PlayerScene.Find(GameClient.LoginForHub + "/Obj_HubPlay").activeInHierarchy, 10f));
            Assert.Equal(UI_UNIT_ID.Unknown, Mgr_EventBox.CurrentBoxID);
        }
        finally
        {
            Server.Program.Start(new string[0]);
        }
    }
}
