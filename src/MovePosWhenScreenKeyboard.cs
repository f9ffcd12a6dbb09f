/*
 * Raises the target transforms while an NGUI input field has focus, so they stay above the
 * on-screen keyboard. Update works out whether input is focused, and SetMove applies or undoes a
 * single vertical shift, then notifies eventObject.
 */
using UnityEngine;
using ION.Rule;

public class MovePosWhenScreenKeyboard : MonoBehaviour
{

    public Transform[] arrayTarget = new Transform[0];
    public float offsetY;
    /// <summary>
    /// Static, so it is shared by every instance; once it is above 1, focus is judged by the
    /// selected object having a UIInput rather than by the keyboard being visible.
    /// </summary>
    public static float KeyboardHeight = 0;

    private bool bOn = false;
    public GameObject eventObject = null;
    public string eventFunction = "OnMovePosWhenScreenKeyboard";
    /// <summary>
    /// Stores the applied shift, so lowering undoes exactly the amount that raising added even if
    /// KeyboardHeight changes in between.
    /// </summary>
    private float m_fKeyboardHeight;

    void Start()
    {
    }

    void Update ()
    {
        if (KeyboardHeight <= 1.0f && TouchScreenKeyboard.visible)
        {
            KeyboardHeight = 380f;
        }

        bool bSelected = false;

        if (KeyboardHeight > 1.0f)
        {
            bSelected = (null != UICamera.selectedObject && null != UICamera.selectedObject.GetComponent<UIInput>() ? true : false);
        }
        else
        {
            bSelected = TouchScreenKeyboard.visible;
        }

        if (false == bOn && bSelected)
        {
            SetMove(true);
        }
        else if (bOn && false == bSelected)
        {
            SetMove(false);
        }
	}

    void SetMove(bool isSelected)
    {
        if (bOn == isSelected)
            return;
        bOn = isSelected;

        if (isSelected)
        {
            // Example: KeyboardHeight 380 and offsetY 20 give 400, which is added to each target
            // and later subtracted; a height below 1 uses 374 plus offsetY.
            m_fKeyboardHeight = ((KeyboardHeight >= 1.0f) ? KeyboardHeight : 374f) + offsetY;
        }

        CDebugRule.Log(LOG_TYPE.DEBUG, "Keyboard Move Selected : " + isSelected + "    Height : " + m_fKeyboardHeight);

        foreach (Transform trans in arrayTarget)
        {
            Vector3 vec = trans.localPosition;
            if (isSelected)
            {
                vec.y += m_fKeyboardHeight;
            }
            else
            {
                vec.y -= m_fKeyboardHeight;
            }
            trans.localPosition = vec;
        }

        // The message carries this GameObject so the receiver knows which mover changed; having no
        // receiver is not an error.
        if (null != eventObject)
            eventObject.SendMessage(eventFunction, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
