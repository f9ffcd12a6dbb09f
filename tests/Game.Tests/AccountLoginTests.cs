// The account jobs from the start, through the player: the login list, logout and account deletion through
// the town's option view and its boxes, sign-in by account key; bind and change, and the hub and Kakao
// sign-in, at the request the sign-in SDK would make (its stand-in can't reach the hub's servers).
using ION;
using ION.Rule;
using ION.Simulation;
using ION.Task;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class AccountLoginTests
{
    private const string Town = "UIRoot/NGUIMainCamera/NGUI_PageController_Town";
    private const string Option = Town + "/Dlg_Option/View_Option";

    private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

    private static string Execute(string strLine)
    {
        return PlayerScene.Execute(strLine, PlayerLoop.RunFrames);
    }

    /// <summary>Opens the option view from the town's menu bar and taps one of its buttons, then the box's confirm (right) button.</summary>
    private static void OptionThenConfirm(string strButton)
    {
        Assert.Equal(string.Empty, Execute("tap " + Town + "/Dlg_TownMain/TownMenuBar OpenOption"));
        Assert.True(GameClient.RunUntil(() => GameClient.Shown(Option), 5f));
        Assert.Equal(string.Empty, Execute("tap " + Option + " " + strButton));
        Assert.True(GameClient.RunUntil(() => GameClient.Shown("UIRoot/Dlg_MessageBox/View_MB_TwoButton"), 5f));
        Assert.Equal(string.Empty, Execute("tap UIRoot/Dlg_MessageBox/View_MB_TwoButton OnClick_Right"));
    }

    private static string RowText()
    {
        return PlayerScene.Find(GameClient.LoginList + "/Grid_ID").transform.GetChild(0).GetComponent<Icon_LoginList>().textLoginID.text;
    }

    [Fact]
    public void LogoutGoesToTheLoginPageAndTheListSignsTheSameAccountInAgain()
    {
        GameClient.EnterTown();
        uint pkAccount = CClientOption.Instance.AccountKey;

        OptionThenConfirm("OnClick_LoginPage");
        Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Login && GameClient.Shown(GameClient.LoginForPC), 10f));
        Assert.Equal(0u, CClientOption.Instance.AccountKey);
        Assert.False(Simulation.IsExistHome());
        // The page fills the ID field with the nickname it saved.
        Assert.Equal(GameClient.Nickname, PlayerScene.Find(GameClient.LoginForPC + "/ID").GetComponent<UIInput>().text);

        Assert.True(GameClient.TapLogin());
        Assert.Equal(pkAccount.ToString(), RowText());
        GameClient.PickAccount(0);
        Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && Simulation.Land != null, 30f));
        Assert.Equal(pkAccount, CClientOption.Instance.AccountKey);
    }

    [Fact]
    public void DeletingTheAccountThroughItsBoxGivesTheNicknameANewAccount()
    {
        GameClient.EnterTown();
        uint pkAccount = CClientOption.Instance.AccountKey;

        OptionThenConfirm("OnClick_Remove");
        string strBox = "UIRoot/Dlg_MessageBox/View_MB_DeleteUser";
        Assert.True(GameClient.RunUntil(() => GameClient.Shown(strBox), 5f));
        Assert.Equal(string.Empty, Execute("type " + strBox + "/inputText LittleLegends"));
        Assert.Equal(string.Empty, Execute("tap " + strBox + " OnClick_DeleteUser"));

        Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Login, 10f));
        Assert.True(GameClient.RunUntil(() => Server.Program.World.LookupAccount(pkAccount).strNickname == string.Empty, 5f));
        Assert.True(GameClient.TapLogin());
        Assert.NotEqual(pkAccount.ToString(), RowText());
    }

    [Fact]
    public void DeletingWithTheWrongWordIsRefusedWithTheBoxsMessage()
    {
        GameClient.EnterTown();

        OptionThenConfirm("OnClick_Remove");
        string strBox = "UIRoot/Dlg_MessageBox/View_MB_DeleteUser";
        Assert.True(GameClient.RunUntil(() => GameClient.Shown(strBox), 5f));
        Execute("type " + strBox + "/inputText littlelegends");
        Execute("tap " + strBox + " OnClick_DeleteUser");

        Assert.True(GameClient.RunUntil(() => PlayerScene.Screen().Contains("UIRoot/SystemMessageLine/Text_Message \"" + UIHelper.STR(410010032u) + "\""), 5f));
        Assert.True(PlayerScene.Find(strBox).activeInHierarchy);
        Assert.True(Simulation.IsExistHome());
    }

    [Fact]
    public void PcLoginByAccountKeyEntersThatAccountsTown()
    {
        GameClient.Start();
        Assert.True(GameClient.RunUntil(() => PlayerScene.Find(GameClient.LoginForPC).activeInHierarchy, 10f));
        Execute("type " + GameClient.LoginForPC + "/Account 90001");
        Execute("tap " + GameClient.LoginForPC + " OnClick_Login");

        Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && Simulation.Land != null, 30f));
        Assert.Equal(90001u, CClientOption.Instance.AccountKey);
        Assert.Equal(Server.Program.World.LookupAccount(90001).pkLand, Simulation.Land.Self.Object);
    }

    /// <summary>The box the town page shows once the account is bound (bound to the user; sign in again), closed, back to the login page.</summary>
    private static void CloseTheBoundBox(string strUser)
    {
        Assert.True(GameClient.RunUntil(() => PlayerScene.Find("UIRoot/Dlg_MessageBox/View_MessageBox") != null
            && PlayerScene.Find("UIRoot/Dlg_MessageBox/View_MessageBox").GetComponent<View_MessageBox>().Text_Message.text == UIHelper.STR(410100006u, strUser), 10f));
        Execute("tap UIRoot/Dlg_MessageBox/View_MessageBox OnClick_Close");
        Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Login, 10f));
    }

    [Fact]
    public void AccountChangeToAFreeUserBindsTheGuestToIt()
    {
        GameClient.EnterTownAsHubGuest();
        uint pkAccount = CClientOption.Instance.AccountKey;
        // The hub's script sends this once the hub gives the guest a user id (its stand-in can't: that needs the hub's
        // servers); the town page binds the user when the server allows it.
        Assert.True(Simulation.SendAccountChange(MARKET_TYPE.UNKNOWN, CClientOption.Instance.User, "hub-free-1", string.Empty));

        CloseTheBoundBox("hub-free-1");
        Assert.Equal("hub-free-1", Server.Program.World.LookupAccount(pkAccount).strUser);
        Assert.False(Server.Program.World.LookupAccount(pkAccount).bGuest);
    }

    [Fact]
    public void AccountChangeToAUserAnotherAccountHoldsAsksWhichDataToKeep()
    {
        GameClient.EnterTownAsHubGuest();
        uint pkAccount = CClientOption.Instance.AccountKey;
        Server.Program.World.CreateAccount(0, "Other").strUser = "hub-other-1";
        // Another account holds the user: the server refuses the change and the town page asks which data to keep.
        Assert.True(Simulation.SendAccountChange(MARKET_TYPE.UNKNOWN, CClientOption.Instance.User, "hub-other-1", string.Empty));
        string strPopup = "UIRoot/Dlg_Popup/View_Popup_GuestToHub";
        Assert.True(GameClient.RunUntil(() => GameClient.Shown(strPopup), 10f));
        Assert.NotEqual("hub-other-1", Server.Program.World.LookupAccount(pkAccount).strUser);

        // Keeping this guest's data binds the user to it.
        Execute("tap " + strPopup + " OnClick_UseGuestData");
        Assert.True(GameClient.RunUntil(() => GameClient.Shown("UIRoot/Dlg_MessageBox/View_MB_TwoButton"), 5f));
        Execute("tap UIRoot/Dlg_MessageBox/View_MB_TwoButton OnClick_Right");
        CloseTheBoundBox("hub-other-1");
        Assert.Equal("hub-other-1", Server.Program.World.LookupAccount(pkAccount).strUser);
    }

    [Fact]
    public void HubAndKakaoSignInOpenTheirUsersLands()
    {
        GameClient.Start();
        NGUI_Main.Instance.InitMainTable();
        Assert.True(GameClient.RunUntil(() => UITableHelper.instance.IsAllReadyTable, 10f));
        // The requests the sign-in pages make after the SDK's sign-in: the hub's stand-in can't reach the hub's servers, and
        // the login page never chooses the Kakao page (it shows the PC page or the hub's).
        Assert.True(CClientTaskComponent.Instance.ConnectDomain());
        Assert.True(CClientTaskComponent.Instance.Auth("HubPlayer", MARKET_TYPE.UNKNOWN, 'U', string.Empty, "hub-user-1", "device-1", "session-1"));
        Assert.True(GameClient.RunUntil(() => CClientOption.Instance.User == "hub-user-1" && Simulation.Land != null, 10f));
        Assert.Equal("HubPlayer", CClientOption.Instance.Nickname);

        NGUI_Main.Instance.GotoLoginPage();
        Assert.True(CClientTaskComponent.Instance.Auth("카카오친구", MARKET_TYPE.UNKNOWN, 'U', string.Empty, "kakao-user-1", string.Empty, "client", "token", "1.0"));
        Assert.True(GameClient.RunUntil(() => CClientOption.Instance.User == "kakao-user-1" && Simulation.Land != null, 10f));
        // The request escapes the name for the wire; the login answer's reader turns it back.
        Assert.Equal("카카오친구", CClientOption.Instance.Nickname);
        NGUI_Main.Instance.GotoLoginPage();
    }
}
