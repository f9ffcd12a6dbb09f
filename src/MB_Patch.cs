using UnityEngine;

public class MB_Patch : MonoBehaviour {
    public enum PATCH_MB_TYPE
    {
        Notice,
        ExitGame,
        DownLoad,
        GotoGalrarex,
    }

    private PATCH_MB_TYPE m_type;
    public UILabel textButton;
    public UILabel textMessage;

    // Update is called once per frame
    private void Update()
    {

    }

    public void SetButtonString(string btnName)
    {
        textButton.text = btnName;
    }

    /// <summary>
    /// The type is stored for the button handler, so each Open replaces what the single button
    /// does.
    /// </summary>
    public void Open(PATCH_MB_TYPE eType, string message )
    { 
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "MB_Patch::Open() eType : " + eType + "message : " + message);
        m_type = eType;
        textMessage.text = message;
        NGUITools.SetActive(this.gameObject, true);
    }


    /// <summary>
    /// Only Notice hides the dialog. GotoGalrarex and ExitGame both quit with the same NOTICE_FAIL
    /// reason. DownLoad opens the page but leaves the dialog open, so its button can be pressed
    /// again.
    /// </summary>
    private void OnClick_Close()
    {
        switch (m_type)
        {
            case PATCH_MB_TYPE.GotoGalrarex:
                {
                    GameMain.ExitGame(ION.Rule.GAME_EXIT_REASON.NOTICE_FAIL);
                    break;
                }
            case PATCH_MB_TYPE.ExitGame:
                {
                    GameMain.ExitGame(ION.Rule.GAME_EXIT_REASON.NOTICE_FAIL);
                    break;
                }
            case PATCH_MB_TYPE.Notice:
                {
                    Close();
                    break;
                }
            case PATCH_MB_TYPE.DownLoad:
                {
                    UnityEngine.Application.OpenURL(URLs.DOWNLOAD);
                    break;
                }
        }
    }

    void Close()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public bool IsOpen()
    {
        return NGUITools.GetActive(this.gameObject);
    }
}
