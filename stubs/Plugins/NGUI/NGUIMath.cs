// NGUI replacement: NGUIMath, the bounds of the widgets under a transform.
using UnityEngine;

static public class NGUIMath
{
    /// <summary>
    /// The box holding every widget under the transform (itself included), in the transform's own space.
    /// With no widget it is an empty box at the origin.
    /// </summary>
    static public Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// <summary>
    /// The box holding every widget under child (itself included), in root's space.
    /// </summary>
    static public Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>(true);
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        Matrix4x4 toLocal = root.worldToLocalMatrix;
        bool found = false;

        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            UIWidget w = widgets[i];
            if (!w.gameObject.activeInHierarchy) continue;
            found = true;

            Vector2 size = w.relativeSize;
            Vector2 offset = w.pivotOffset;
            Transform toWorld = w.cachedTransform;

            float x0 = offset.x * size.x;
            float x1 = (offset.x + 1f) * size.x;
            float y0 = (offset.y - 1f) * size.y;
            float y1 = offset.y * size.y;

            Encapsulate(ref vMin, ref vMax, toLocal.MultiplyPoint3x4(toWorld.TransformPoint(new Vector3(x0, y0, 0f))));
            Encapsulate(ref vMin, ref vMax, toLocal.MultiplyPoint3x4(toWorld.TransformPoint(new Vector3(x0, y1, 0f))));
            Encapsulate(ref vMin, ref vMax, toLocal.MultiplyPoint3x4(toWorld.TransformPoint(new Vector3(x1, y0, 0f))));
            Encapsulate(ref vMin, ref vMax, toLocal.MultiplyPoint3x4(toWorld.TransformPoint(new Vector3(x1, y1, 0f))));
        }

        if (!found) return new Bounds(Vector3.zero, Vector3.zero);

        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }

    static void Encapsulate(ref Vector3 vMin, ref Vector3 vMax, Vector3 v)
    {
        vMin = Vector3.Min(v, vMin);
        vMax = Vector3.Max(v, vMax);
    }
}
