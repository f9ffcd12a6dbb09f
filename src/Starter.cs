using UnityEngine;

/// <summary>
/// Makes sure the game is created when this scene is entered without going through the main scene
/// first.
/// </summary>
public class Starter : MonoBehaviour
{
    void Awake()
    {
        // .. GameMain 이전 씬에서 왔을 수도 있으니 한번 확인해주자..
        if (NGUI_Main.Instance.PageController == null)
        {
            NGUI_Main.CreateGame();
        }
    }
}
