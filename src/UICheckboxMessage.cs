using UnityEngine;

/// <summary>
/// Tells target functionName, with this object, whenever the checkbox on this object changes state.
/// </summary>
[RequireComponent(typeof(UICheckbox))]
public class UICheckboxMessage : MonoBehaviour
{
    [HideInInspector]
    public GameObject target;
    public string functionName = "OnCheckboxChange";

    void OnActivate(bool isChecked)
    {
        if (!enabled || target == null || string.IsNullOrEmpty(functionName))
            return;

        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
