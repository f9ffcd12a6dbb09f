// NGUI replacement: UICheckbox, a toggle (or, with a radio root, one of a group of which one is checked).
using UnityEngine;

/// <summary>
/// A checkbox: a click toggles it and its event receiver is told the new state through activeMessage.
/// A click on a box that is already checked sends clickMessage first (the "double check").
/// </summary>
public class UICheckbox : MonoBehaviour
{
    /// <summary>
    /// The checkbox whose message is being sent.
    /// </summary>
    static public UICheckbox current;

    /// <summary>
    /// The state the box takes when it starts and when it is reset.
    /// </summary>
    public bool startsChecked = true;

    /// <summary>
    /// The boxes under this transform that share it as their root form one radio group: checking one unchecks the
    /// others, and a click does not uncheck a checked one.
    /// </summary>
    [HideInInspector]
    public Transform radioButtonRoot;

    [HideInInspector]
    public GameObject eventReceiver;

    /// <summary>
    /// Sent to the event receiver with the new state (a bool) when the state changes.
    /// </summary>
    public string activeMessage = "OnActivate";

    /// <summary>
    /// Sent to the event receiver with this object when a checked box is clicked again.
    /// </summary>
    public string clickMessage;

    /// <summary>
    /// A number the users give each box (a tab index, a mission index ...).
    /// </summary>
    public int ID = 0;

    bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (radioButtonRoot == null || value || !mStarted) Set(value, true);
        }
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked, true);
    }

    void OnClick()
    {
        if (!enabled) return;

        if (mChecked && !string.IsNullOrEmpty(clickMessage) && eventReceiver != null)
        {
            current = this;
            eventReceiver.SendMessage(clickMessage, gameObject, SendMessageOptions.DontRequireReceiver);
            current = null;

            // The handler may have reset the box; then the click has been dealt with.
            if (!mChecked) return;
        }
        isChecked = !mChecked;
    }

    /// <summary>
    /// Puts the box back to startsChecked and tells the receiver, as at its start; a box not started yet is left to
    /// its start (a state set before then is its start state, as a new box's).
    /// </summary>
    public void ForceReset()
    {
        if (!mStarted) return;
        mChecked = !startsChecked;
        Set(startsChecked, true);
    }

    /// <summary>
    /// Puts the box back to startsChecked without telling anyone.
    /// </summary>
    public void ForceReset_NoAction()
    {
        mChecked = startsChecked;
    }

    /// <summary>
    /// Tells the receiver the present state again.
    /// </summary>
    public void Refresh()
    {
        Notify();
    }

    void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            return;
        }

        if (mChecked == state) return;

        if (radioButtonRoot != null && state)
        {
            UICheckbox[] cbs = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);

            for (int i = 0, imax = cbs.Length; i < imax; ++i)
            {
                UICheckbox cb = cbs[i];
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false, true);
            }
        }

        mChecked = state;
        if (notify) Notify();
    }

    void Notify()
    {
        if (eventReceiver == null || string.IsNullOrEmpty(activeMessage)) return;

        UICheckbox prev = current;
        current = this;
        eventReceiver.SendMessage(activeMessage, mChecked, SendMessageOptions.DontRequireReceiver);
        current = prev;
    }
}
