// NGUI replacement: UIPopupList, a choice among named items; a new selection is shown and told to the event receiver.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the items and the chosen one; choosing sends functionName with the chosen item to the event receiver.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();

    /// <summary>
    /// The label that shows the chosen item.
    /// </summary>
    public UILabel textLabel;

    [HideInInspector]
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";

    [SerializeField] string mSelectedItem;

    /// <summary>
    /// The chosen item; setting another one shows it and tells the event receiver.
    /// </summary>
    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;

            mSelectedItem = value;
            if (textLabel != null) textLabel.text = value;

            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void Start()
    {
        if (textLabel != null && !string.IsNullOrEmpty(mSelectedItem)) textLabel.text = mSelectedItem;
    }
}
