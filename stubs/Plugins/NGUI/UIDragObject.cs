// NGUI replacement: UIDragObject, moves a target (a list, a grid) as the touch on this object drags, and springs it back
// inside its panel's clip rectangle when let go.
using UnityEngine;

/// <summary>
/// Drags the target by the touch's movement (scaled per axis); on release it keeps it inside the panel and tells the
/// event receiver the drag ended.
/// </summary>
public class UIDragObject : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// How much of the drag moves the target on each axis (zero locks an axis).
    /// </summary>
    public Vector3 scale = Vector3.one;

    /// <summary>
    /// Whether the target is kept inside the clip rectangle of the panel above it.
    /// </summary>
    public bool restrictWithinPanel = false;

    /// <summary>
    /// Sent to when a drag ends: functionName_FinishDrag with the target, and, when the target springs back into the
    /// panel, functionName_SpringEnd with the spring once it arrives.
    /// </summary>
    [HideInInspector]
    public GameObject eventReceiver;
    public string functionName_FinishDrag = "OnFinishDrag";
    public string functionName_SpringEnd = "OnEnd_SpringPosition";

    bool mPressed = false;
    bool mDragged = false;

    /// <summary>
    /// Takes the settings of another drag object (its target, scale, panel restriction and receiver).
    /// </summary>
    public void Copy(UIDragObject source)
    {
        if (source == null) return;

        target = source.target;
        scale = source.scale;
        restrictWithinPanel = source.restrictWithinPanel;
        eventReceiver = source.eventReceiver;
        functionName_FinishDrag = source.functionName_FinishDrag;
        functionName_SpringEnd = source.functionName_SpringEnd;
    }

    void OnPress(bool pressed)
    {
        if (!enabled || target == null) return;

        if (pressed)
        {
            mPressed = true;
            mDragged = false;

            // A new touch stops the spring that was pulling the target back.
            SpringPosition sp = target.GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
        }
        else if (mPressed)
        {
            mPressed = false;
            if (restrictWithinPanel) ConstrainToPanel();

            if (mDragged)
            {
                mDragged = false;
                GameObject receiver = (eventReceiver != null) ? eventReceiver : gameObject;
                if (!string.IsNullOrEmpty(functionName_FinishDrag))
                {
                    receiver.SendMessage(functionName_FinishDrag, target, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!enabled || target == null) return;

        mDragged = true;

        Vector3 offset = new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
        target.localPosition = target.localPosition + offset;
    }

    void ConstrainToPanel()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(target.gameObject);
        if (panel == null) return;

        Vector4 clip = panel.clipRange;
        if (clip.z <= 0f || clip.w <= 0f) return;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, target);

        float halfW = clip.z * 0.5f;
        float halfH = clip.w * 0.5f;
        Vector2 minArea = new Vector2(clip.x - halfW, clip.y - halfH);
        Vector2 maxArea = new Vector2(clip.x + halfW, clip.y + halfH);

        // Content larger than the area may sit anywhere that leaves no gap inside the area.
        float contentX = b.size.x;
        float contentY = b.size.y;
        if (contentX > clip.z)
        {
            float diff = contentX - clip.z;
            minArea.x -= diff;
            maxArea.x += diff;
        }
        if (contentY > clip.w)
        {
            float diff = contentY - clip.w;
            minArea.y -= diff;
            maxArea.y += diff;
        }

        Vector3 offset = Vector3.zero;
        if (b.min.x < minArea.x) offset.x += minArea.x - b.min.x;
        if (b.max.x > maxArea.x) offset.x -= b.max.x - maxArea.x;
        if (b.min.y < minArea.y) offset.y += minArea.y - b.min.y;
        if (b.max.y > maxArea.y) offset.y -= b.max.y - maxArea.y;

        offset.x *= (scale.x != 0f) ? 1f : 0f;
        offset.y *= (scale.y != 0f) ? 1f : 0f;
        if (offset.sqrMagnitude < 0.0001f) return;

        SpringPosition sp = SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
        sp.eventReceiver = (eventReceiver != null) ? eventReceiver : gameObject;
        sp.callWhenFinished = functionName_SpringEnd;
    }
}
