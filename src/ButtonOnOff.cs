using UnityEngine;

/// <summary>
/// A button shown on or off: the on look and the off look are swapped, and only an on button takes
/// touches.
/// </summary>
public class ButtonOnOff : MonoBehaviour
{
    public GameObject objOn;
    public GameObject objOff;

    public void SetOnOff(bool bOn)
    {
        if (objOn != null) NGUITools.SetActive(objOn, bOn);
        if (objOff != null) NGUITools.SetActive(objOff, !bOn);

        Collider rCollider = GetComponent<Collider>();
        if (rCollider != null)
        {
            rCollider.enabled = bOn;
        }
    }
}
