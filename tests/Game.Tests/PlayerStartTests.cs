// Tests of the start path: the first scene comes up in-process, the code opens the login page for the
// platform (the PC page on a desktop, the hub's page on a phone), and a sign-in loads the account and
// enters its town against the server stand-in.
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class PlayerStartTests
{
    private const string InfoBar = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/View_TownInfoBar";

    [Fact]
    public void PcLoginEntersTheTownAndTheScreenShowsItsLabels()
    {
        GameClient.Start();
        Assert.False(PlayerScene.Find(GameClient.LoginForHub).activeInHierarchy);
        // The nickname's accounts come back in the login list, one row with its account key each; a tap on it signs in.
        Assert.True(GameClient.LoginWith("Starter01"));
        string strRow = PlayerScene.PathOf(PlayerScene.Find(GameClient.LoginList + "/Grid_ID").transform.GetChild(0).gameObject);
        // The town loads without its facilities missing their tile base or a unit of its list without an ID.
        Assert.DoesNotContain(GameClient.Errors(() =>
        {
            GameClient.PickAccount(0);
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town, 30f));
            Assert.True(GameClient.RunUntil(() => !UISavedValue.IsNewLogin, 10f));
        }), e => e.Contains("GameFacility::OnLoadEnd") || e.Contains("DlgMgr::AddDlg"));
        Assert.Equal("Starter01", ION.CClientOption.Instance.Nickname);
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        Assert.Equal(Server.Program.World.LookupNickname("Starter01").pkLand, rLand.Self.Object);
        // The town's main dialog shows the info bar in the frame after it opens.
        Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains(InfoBar + "/textGold \"" + rLand.Money.Gold + "\"\n"), 5f));
        string strScreen = PlayerScene.Screen();
        Assert.DoesNotContain(strRow, strScreen);
        // The day's first login opens the daily bonus.
        Assert.Equal(UI_UNIT_ID.Dlg_Popup, Mgr_EventBox.CurrentBoxID);
        Assert.Contains(InfoBar + "/textGem \"" + rLand.Money.Gem + "\"\n", strScreen);
        Assert.Contains(InfoBar + "/textEnergy \"" + rLand.Ep.Current + "/" + rLand.Ep.Maximum + "\"\n", strScreen);
    }

    [Fact]
    public void PcLoginWithBothFieldsEmptyShowsThePagesMessage()
    {
        GameClient.Start();
        Assert.True(GameClient.RunUntil(() => PlayerScene.Find(GameClient.LoginForPC).activeInHierarchy, 10f));
        Assert.False(PlayerScene.Find(GameClient.LoginForHub).activeInHierarchy);

        PlayerScene.Execute("tap " + GameClient.LoginForPC + " OnClick_Login", PlayerLoop.RunFrames);

        Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 5f));
        View_MessageBox rBox = PlayerScene.Find("UIRoot/Dlg_MessageBox/View_MessageBox").GetComponent<View_MessageBox>();
        Assert.True(GameClient.RunUntil(() => rBox.Text_Message.text == UIHelper.STR(200016u), 2f), rBox.Text_Message.text);
        Assert.IsType<NGUI_PageController_Login>(NGUI_Main.Instance.PageController);
    }

    [Fact]
    public void LoginWithTheServerDownShowsTheErrorAndStaysOnTheLoginPage()
    {
        GameClient.Start();
        Server.Program.Stop();
        try
        {
            PlayerScene.Execute("type " + GameClient.LoginForPC + "/ID nobody", PlayerLoop.RunFrames);
            PlayerScene.Execute("tap " + GameClient.LoginForPC + " OnClick_Login", PlayerLoop.RunFrames);

            Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 10f));
            View_MessageBox rBox = PlayerScene.Find("UIRoot/Dlg_MessageBox/View_MessageBox").GetComponent<View_MessageBox>();
            GameClient.RunUntil(() => rBox.Text_Message.text != string.Empty, 1f);
            // The web connection's failure comes back as the server-closed message.
            Assert.Equal(UIHelper.STR(33u), rBox.Text_Message.text);
            Assert.IsType<NGUI_PageController_Login>(NGUI_Main.Instance.PageController);
        }
        finally
        {
            Server.Program.Start(new string[0]);
        }
    }
}

/// <summary>The phone's start in a process of its own: the hub's sign-in leaves the client's web queue as a phone's, not as the PC login's tests need it.</summary>
public class PlayerStartHubTests
{
    [Fact]
    public void HubGuestOnAPhoneEntersTheTown()
    {
        {
            GameClient.Start("--platform", "Android");
            // A first-time player gets the guest button only; its tap signs in through the hub and starts the game.
            Assert.True(GameClient.RunUntil(() => !PlayerScene.Find(GameClient.LoginForHub + "/Obj_HubPlay").activeInHierarchy, 10f));
            Assert.False(PlayerScene.Find(GameClient.LoginForPC).activeInHierarchy);
            PlayerScene.Execute("tap " + GameClient.LoginForHub + " OnClick_MainPage_GuestPlay", PlayerLoop.RunFrames);

            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town, 30f));
            Assert.True(GameClient.RunUntil(() => !UISavedValue.IsNewLogin, 10f));
            Assert.True(ION.CClientOption.Instance.IsGuest);
            Assert.False(CClientSimulationComponent.Instance.Land.AvatarInventory.IsEmptyContent());
        }
    }
}
