using UnityEngine;
using ION.Rule;

/// <summary>
/// Stretches its widget over the whole screen in UI units. UIHelper.SetUIRootScreenSize calls
/// SetSize after the base screen size has been worked out from the real aspect ratio.
/// </summary>
public class AutoSizeToScreenSize : MonoBehaviour
{
    public void SetSize()
    {
        Vector3 vScale = transform.localScale;
        vScale.x = CScreenRule.SCREEN_BASE_WIDTH;
        vScale.y = CScreenRule.SCREEN_BASE_HEIGHT;
        transform.localScale = vScale;
    }
}
