// Tests of the host's part (stand-in for the Unity player): the first scene comes up in-process and
// the code loads the login page.
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerStartTests
{
    [Fact]
    public void FirstSceneCreatesTheGameAndOpensTheLoginPage()
    {
        PlayerLoop.Reset();
        PlayerLoop.DataFolder = Path.Combine(Path.GetTempPath(), "PlayerStartTests");

        PlayerScene.Start();

        GameObject root = PlayerScene.Find("UIRoot");
        Assert.NotNull(root);
        Assert.NotNull(root.GetComponent<NGUI_Main>());
        Assert.NotNull(root.GetComponent<Starter>());
        Assert.Same(root.GetComponent<NGUI_Main>(), NGUI_Main.Instance);
        Assert.NotNull(GameObject.Find("Game_Main").GetComponent<GameMain>());

        Assert.True(PlayerLoop.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Login, 300));
        Assert.Contains("UIRoot/NGUIMainCamera/NGUI_PageController_Login\n", PlayerScene.Screen());
    }
}
