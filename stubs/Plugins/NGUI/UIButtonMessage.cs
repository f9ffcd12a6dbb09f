// NGUI replacement: UIButtonMessage, sends a message to a target when its button is clicked.
using UnityEngine;

/// <summary>
/// On a click, calls functionName on the target (this object when not set), with this object as the argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    [HideInInspector]
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;

        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
