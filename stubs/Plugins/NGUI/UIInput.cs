// NGUI replacement: UIInput, a text field: it takes typed keys while it has the focus and submits its text on Enter.
using UnityEngine;

/// <summary>
/// A text field shown through its label; Enter sends the submit message to the event receiver.
/// </summary>
public class UIInput : MonoBehaviour
{
    /// <summary>
    /// The input that is submitting, while its submit message is sent.
    /// </summary>
    static public UIInput current;

    public UILabel label;
    public int maxChars = 0;

    /// <summary>
    /// Whether the device keyboard hides its own text field (only the label shows what is typed).
    /// </summary>
    public bool hideInput = false;

    [HideInInspector]
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    string mText = "";
    string mDefaultText = "";
    string mStartText = "";
    bool mSelected = false;

    /// <summary>
    /// The text shown while the field is empty and has no focus.
    /// </summary>
    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = (value != null) ? value : "";
            UpdateLabel();
        }
    }

    /// <summary>
    /// The text the field is filled with before anything is typed; setting it fills the field.
    /// </summary>
    public string startText
    {
        get { return mStartText; }
        set
        {
            mStartText = (value != null) ? value : "";
            text = mStartText;
        }
    }

    /// <summary>
    /// The typed text.
    /// </summary>
    public string text
    {
        get { return mText; }
        set
        {
            mText = (value != null) ? value : "";
            if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
            UpdateLabel();
        }
    }

    /// <summary>
    /// Whether the field has the input focus.
    /// </summary>
    public bool selected
    {
        get { return mSelected; }
        set
        {
            if (value)
            {
                if (UICamera.selectedObject != gameObject) UICamera.selectedObject = gameObject;
                else if (!mSelected) OnSelect(true);
            }
            else if (UICamera.selectedObject == gameObject)
            {
                UICamera.selectedObject = null;
            }
            else if (mSelected)
            {
                OnSelect(false);
            }
        }
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        UpdateLabel();
    }

    void OnSelect(bool isSelected)
    {
        if (mSelected == isSelected) return;
        mSelected = isSelected;
        UpdateLabel();
    }

    void OnDisable()
    {
        if (mSelected) selected = false;
    }

    /// <summary>
    /// Takes typed characters: a backspace removes the last one, Enter submits, any other character is added while
    /// there is room. Only a field with the focus takes keys.
    /// </summary>
    public void Append(string input)
    {
        if (!mSelected || string.IsNullOrEmpty(input)) return;

        for (int i = 0; i < input.Length; ++i)
        {
            char c = input[i];

            if (c == '\b')
            {
                if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
            }
            else if (c == '\r' || c == '\n')
            {
                UpdateLabel();
                Submit();
                // The submit handler may have moved the focus away.
                if (!mSelected) return;
            }
            else if (c >= ' ')
            {
                if (maxChars == 0 || mText.Length < maxChars) mText += c;
            }
        }
        UpdateLabel();
    }

    void Submit()
    {
        current = this;
        GameObject target = (eventReceiver != null) ? eventReceiver : gameObject;
        if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        current = null;
    }

    void UpdateLabel()
    {
        if (label == null) return;

        if (string.IsNullOrEmpty(mText) && !mSelected) label.text = mDefaultText;
        else label.text = mText;
    }
}
