/*
 * Shows a message with OK and Cancel buttons: Open stores the text and both callbacks, then
 * activates the dialog; each button handler runs its callback, if set, and then hides the dialog.
 */
using UnityEngine;

public class MB_Patch_OkCancel : MonoBehaviour {
   public delegate void CB_Function();
    CB_Function CB_Ok;
    CB_Function CB_Cancel;

    public UILabel textMessage;
    public UILabel textButtonOK;
    public UILabel textButtonCancel;

    // Update is called once per frame
    private void Update()
    {

    }

    public void SetButtonString(string strOk, string strCancel)
    {
        textButtonOK.text = strOk;
        textButtonCancel.text = strCancel;
    }

    public void Open(string strMessage, CB_Function okFunction, CB_Function cancelFuncion)
    {
        textMessage.text = strMessage;
        // Either callback may be null; its button then only closes the dialog.
        CB_Ok = okFunction;
        CB_Cancel = cancelFuncion;

        NGUITools.SetActive(this.gameObject, true);
    }


    private void OnClick_OK()
    {
        if (CB_Ok != null)
        {
            // Runs before Close, so the callback still finds IsOpen true.
            CB_Ok();
        }
        Close();
    }

    private void OnClick_Cancel()
    {
        if (CB_Cancel != null)
        {
            CB_Cancel();
        }
        Close();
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
