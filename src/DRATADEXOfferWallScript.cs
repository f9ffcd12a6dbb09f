/*
 * Sets up an offer wall plugin when the object wakes and lets other code initialize it with a user
 * ID and then open it. Awake attaches and creates the DRATADEXOfferwallPlugin component with
 * logging on. Init then initializes it with the uid, the test-server flag from VersionSetting and
 * a callback that logs open, close and disconnect codes. Show opens the wall without checking
 * whether Init has run.
 */
using UnityEngine;

public class DRATADEXOfferWallScript : MonoBehaviour
{
    private static DRATADEXOfferwallPlugin offerwallPlugin;

    private class OfferwallCallback : DRATADEXOfferwallCallback
    {
        public void onOfferwallCallback(int result)
        {
            // -11 to -13 are the expected codes; anything else is logged as an error together with
            // its value.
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
    private static OfferwallCallback offerwallCallback;

    // UID
    public string mUid;

    void Awake()
    {
        offerwallCallback = new OfferwallCallback();
        offerwallPlugin = gameObject.AddComponent<DRATADEXOfferwallPlugin>();
        offerwallPlugin.createPlugin();
        offerwallPlugin.setLogged(true);
        Debug.Log(offerwallPlugin.getVersion());
    }

    // Use this for initialization
    void Start()
    {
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

    public void Init(string uid)
    {
        // uid must not be null, because its Length is read for this log line before initialization
        // happens.
        Debug.Log("OfferWall Init / uid : " + uid + " len" + uid.Length);
        Debug.Log("OfferWall Init / UIHelper.uid : " + UIHelper.GetUID());
        Debug.Log("OfferWall Init / uid : " + uid + " test:");

        //test : 테스트 서버 접속 유무 설정.
        offerwallPlugin.initialize(uid, VersionSetting.ms_bOfferWallTestServer, offerwallCallback);
    }

    public void Show()
    {
        offerwallPlugin.show();
    }

}
