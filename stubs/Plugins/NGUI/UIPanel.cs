// NGUI replacement: UIPanel, the owner of a group of widgets and of the rectangle they are clipped to.
using UnityEngine;

/// <summary>
/// Groups the widgets under it; with a clip range, only the part inside that rectangle shows.
/// </summary>
public class UIPanel : MonoBehaviour
{
    [SerializeField] Vector4 mClipRange = Vector4.zero;

    /// <summary>
    /// The clip rectangle in the panel's space: its centre in x and y, its width and height in z and w.
    /// A zero width or height clips nothing.
    /// </summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set
        {
            if (mClipRange != value)
            {
                mClipRange = value;
                refreshNow = true;
            }
        }
    }

    /// <summary>
    /// Setting it true rebuilds every widget of the panel.
    /// </summary>
    public bool refreshNow
    {
        get { return false; }
        set
        {
            if (!value) return;

            UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget w in widgets) w.MarkAsChanged();
        }
    }

    /// <summary>
    /// Whether any part of the widget lies inside the clip rectangle (always, when the panel does not clip).
    /// </summary>
    public bool IsVisible(UIWidget w)
    {
        if (w == null) return false;
        if (!w.gameObject.activeInHierarchy) return false;
        if (mClipRange.z <= 0f || mClipRange.w <= 0f) return true;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, w.cachedTransform);

        float halfW = mClipRange.z * 0.5f;
        float halfH = mClipRange.w * 0.5f;

        return b.max.x >= mClipRange.x - halfW && b.min.x <= mClipRange.x + halfW &&
               b.max.y >= mClipRange.y - halfH && b.min.y <= mClipRange.y + halfH;
    }
}
