/*
 * Sample screen that exercises the offer wall plugin through eight stacked buttons drawn with
 * Unity's immediate-mode GUI. Start attaches and creates the plugin with logging on. The buttons
 * then initialize it against the live or test server, with or without a reward callback, finish a
 * reward, show the wall, destroy it, or destroy it and quit. Both callback classes only log what
 * they receive, and pause and resume events are passed on to the plugin.
 */
using UnityEngine;

public class OfferwallSampleScripts : MonoBehaviour
{
    private DRATADEXOfferwallPlugin offerwallPlugin;

    private const int btnNum = 5;
    /// <summary>
    /// Both statics take the larger of the two screen dimensions and are fixed when the class is
    /// first used. On a 1920 × 1080 screen both are 1920.
    /// </summary>
    private static int screenW = Screen.width > Screen.height ? Screen.width : Screen.height;
    private static int screenH = Screen.height > Screen.width ? Screen.height : Screen.width;
    private static int btnWidth = 250;
    private static int btnHeight = 100;

    /// <summary>
    /// On that 1920 × 1080 screen, integer division gives btnX = 960 − 250 = 710 and btnY = 384 −
    /// 100 = 284.
    /// </summary>
    private int btnX = screenW / 2 - btnWidth;
    private int btnY = screenH / 5 - btnHeight;

    private int computePosY(int i)
    {
        // Buttons stack with no gap between them; with btnY = 284, button i = 3 starts at 284 +
        // 300 = 584.
        return btnY + (btnHeight * i);
    }

    private class OfferwallCallback : DRATADEXOfferwallCallback
    {
        public void onOfferwallCallback(int result)
        {
            switch (result)
            {
                case -11:  // offerwall 열림.
                    Debug.Log("onOfferwallCallback result : OFFERWALL_OPEN " + result);
                    break;
                case -12: // offerwall 닫힘.
                    Debug.Log("onOfferwallCallback result : OFFERWALL_CLOSE " + result);
                    break;
                case -13: // offerwall 닫힘. (네트워크 이상에 의한 닫힘.)
                    Debug.Log("onOfferwallCallback result : OFFERWALL_NETWORK_DISCONNECT " + result);
                    break;
                default:
                    Debug.Log("onOfferwallCallback result : error " + result);
                    break;
            }
        }
    }

    private class OfferwallRewardCallback : DRATADEXOfferwallRewardCallback
    {
        public void onOfferwallRewardCallback(int error, string errorMessage, int result, string eventID, string assetCode, int assetAmount)
        {
            // Only the result code picks the label. Error and the other fields are written out
            // afterwards for every code, including unlisted ones.
            switch (result)
            {
                case 4:  // 리워드가 성공 사용자에게 리워드 송금 되었습니다.
                    Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_SUCCESS");
                    break;
                case 2: // 리워드가 성공여부에 대한 내용을 사용자에게 알렸습니다.
                    Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_FINISH");
                    break;
                case 3: // 리워드가 진행중입니다.
                    Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_IN_PROGRESS");
                    break;
                case 1: // 리워드가 이뤄지지 않았습니다.
                    Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_CANCEL");
                    break;
                default:
                    Debug.Log("onOfferwallRewardCallback result : Not defined state");
                    break;
            }
            Debug.Log("\n error: " + error.ToString() +
                "\n errorMessage: " + errorMessage +
                "\n result: " + result.ToString() +
                "\n eventID: " + eventID +
                "\n assetCode: " + assetCode +
                "\n assetAmount: " + assetAmount.ToString());
        }
    }

    private OfferwallCallback offerwallCallback;
    private OfferwallRewardCallback offerwallRewardCallback;

    // Use this for initialization
    void Start()
    {
        offerwallCallback = new OfferwallCallback();
        offerwallRewardCallback = new OfferwallRewardCallback();
        offerwallPlugin = gameObject.AddComponent<DRATADEXOfferwallPlugin>();
        offerwallPlugin.createPlugin();
        offerwallPlugin.setLogged(true);
        Debug.Log(offerwallPlugin.getVersion());
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause == true)
        {
            offerwallPlugin.onActivityPaused();
        }
        else
        {
            offerwallPlugin.onActivityResumed();
        }
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame, so index restarts at 0 on each call. The
        // post-increment gives the buttons rows 0 to 7 in the order they are drawn.
        int index = 0;

        // GUI.Button returns true only on the event where the button is clicked, so each action
        // runs once per click.
        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "initialize_Live_Server"))
        {
            Debug.Log("initialize_Live_Server");
            offerwallPlugin.initialize("uid", false, offerwallCallback);
        }

        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "initialize_Test_Server"))
        {
            Debug.Log("initialize_Test_Server");
            offerwallPlugin.initialize("uid", true, offerwallCallback);
        }

        // initializeEx also registers offerwallRewardCallback, so reward results reach its log.
        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "initializeEx_Live_Server"))
        {
            Debug.Log("initializeEx_Live_Server");
            // [in]uid : userID, [in]test : 실섭, 테섭 설정,
            // [in]offerwallCallback : OfferwallCallback, [in]offerwallRewardCallback : OfferwallRewardCallback
            offerwallPlugin.initializeEx("uid", false, offerwallCallback, offerwallRewardCallback);
        }

        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "initializeEx_Test_Server"))
        {
            Debug.Log("initializeEx_Test_Server");
            // [in]uid : userID, [in]test : 실섭, 테섭 설정,
            // [in]offerwallCallback : OfferwallCallback, [in]offerwallRewardCallback : OfferwallRewardCallback
            offerwallPlugin.initializeEx("uid", true, offerwallCallback, offerwallRewardCallback);
        }

        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "rewardFinish"))
        {
            Debug.Log("rewardFinish");
            offerwallPlugin.rewardFinish();
        }

        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "show"))
        {
            Debug.Log("show");
            offerwallPlugin.show();
        }

        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "destroy"))
        {
            Debug.Log("destroy");
            offerwallPlugin.destroy();
        }

        if (GUI.Button(new Rect(btnX, computePosY(index++), btnWidth, btnHeight), "Exit"))
        {
            Debug.Log("Exit");
            // The plugin is destroyed before Application.Quit, which ends the app on a device and
            // does nothing in the editor.
            offerwallPlugin.destroy();
            Application.Quit();
        }

    }

}
