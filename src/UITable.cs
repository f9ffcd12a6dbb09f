// NGUI replacement: UITable, lays out its active children one after the other by their own sizes (in columns when set)
// and places itself in its panel. It stands in src, not in stubs/Plugins, because it uses the game's Aligne.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the active children (sorted by name when sorted is set), each as large as its widgets, with padding
/// between them; then puts the table where aligne says in the panel (aligneWhenSmall when the content fits). It tells
/// its object and the objects above it OnTableReposition(table) after a layout.
/// </summary>
public class UITable : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up,
    }

    /// <summary>
    /// Children per row; 0 puts them all in one row.
    /// </summary>
    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    /// <summary>
    /// Where the table sits in its panel when the content is larger than the clip rectangle (None: at its start).
    /// </summary>
    public Aligne aligne = Aligne.None;

    /// <summary>
    /// Where the table sits when the content fits inside the clip rectangle.
    /// </summary>
    public Aligne aligneWhenSmall = Aligne.None;

    /// <summary>
    /// While set, a layout leaves the table where it is scrolled to.
    /// </summary>
    public bool NoRepositionSelf = false;

    public string functionName_Reposition = "OnTableReposition";

    Vector3 mStartPosition;
    bool mStartSet = false;

    void Awake()
    {
        if (!mStartSet)
        {
            mStartSet = true;
            mStartPosition = transform.localPosition;
        }
    }

    void Start()
    {
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Lays out the children and places the table in its panel.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        Layout();
        if (!NoRepositionSelf) PlaceSelf();
        Notify();
    }

    /// <summary>
    /// Lays out the children and leaves the table where it is.
    /// </summary>
    public void RepositionKeepSelf()
    {
        repositionNow = false;
        Layout();
        Notify();
    }

    /// <summary>
    /// The box holding the table's widgets, in the table's space.
    /// </summary>
    public Bounds GetBounds()
    {
        return NGUIMath.CalculateRelativeWidgetBounds(transform);
    }

    /// <summary>
    /// Whether the content is wider or taller than the clip rectangle of the panel above (never, without one).
    /// </summary>
    public bool IsBoundOver()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null) return false;

        Vector4 clip = panel.clipRange;
        if (clip.z <= 0f || clip.w <= 0f) return false;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, transform);
        return b.size.x > clip.z || b.size.y > clip.w;
    }

    /// <summary>
    /// Writes the table's layout state to the log.
    /// </summary>
    public void DebugShow()
    {
        Bounds b = GetBounds();
        Debug.Log("UITable " + name + " : children " + List().Count + ", bounds " + b.center + " size " + b.size +
            ", position " + transform.localPosition + ", aligne " + aligne + ", aligneWhenSmall " + aligneWhenSmall);
    }

    List<Transform> List()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform child = myTrans.GetChild(i);
            if (child != null && child.gameObject && (!hideInactive || child.gameObject.activeSelf)) list.Add(child);
        }

        if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
        return list;
    }

    void Layout()
    {
        List<Transform> children = List();
        if (children.Count == 0) return;

        float xOffset = 0f;
        float yOffset = 0f;

        int cols = columns > 0 ? children.Count / columns + 1 : 1;
        int rows = columns > 0 ? columns : children.Count;

        Bounds[,] bounds = new Bounds[cols, rows];
        Bounds[] boundsRows = new Bounds[rows];
        Bounds[] boundsCols = new Bounds[cols];

        int x = 0;
        int y = 0;

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);
            bounds[y, x] = b;

            boundsRows[x].Encapsulate(b);
            boundsCols[y].Encapsulate(b);

            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
            }
        }

        x = 0;
        y = 0;

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            Bounds b = bounds[y, x];
            Bounds br = boundsRows[x];
            Bounds bc = boundsCols[y];

            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x;
            pos.x += b.min.x - br.min.x + padding.x;

            if (direction == Direction.Down)
            {
                pos.y = -yOffset - b.extents.y - b.center.y;
                pos.y += (b.max.y - b.min.y - bc.max.y + bc.min.y) * 0.5f - padding.y;
            }
            else
            {
                pos.y = yOffset + b.extents.y - b.center.y;
                pos.y -= (b.max.y - b.min.y - bc.max.y + bc.min.y) * 0.5f - padding.y;
            }

            xOffset += br.max.x - br.min.x + padding.x * 2f;
            t.localPosition = pos;

            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
                xOffset = 0f;
                yOffset += bc.size.y + padding.y * 2f;
            }
        }
    }

    /// <summary>
    /// Puts the table back to its start, then moves it so its content sits as aligne (or aligneWhenSmall) says inside
    /// the panel's clip rectangle.
    /// </summary>
    void PlaceSelf()
    {
        if (!mStartSet) Awake();

        SpringPosition sp = GetComponent<SpringPosition>();
        if (sp != null) sp.enabled = false;

        transform.localPosition = mStartPosition;

        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null) return;

        Vector4 clip = panel.clipRange;
        if (clip.z <= 0f || clip.w <= 0f) return;

        Aligne how = IsBoundOver() ? aligne : aligneWhenSmall;
        if (how == Aligne.None) return;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, transform);
        float left = clip.x - clip.z * 0.5f;
        float right = clip.x + clip.z * 0.5f;
        float top = clip.y + clip.w * 0.5f;
        float bottom = clip.y - clip.w * 0.5f;

        Vector3 shift = Vector3.zero;

        if (how == Aligne.Left || how == Aligne.TopLeft || how == Aligne.BottomLeft) shift.x = left - b.min.x;
        else if (how == Aligne.Right || how == Aligne.TopRight || how == Aligne.BottomRight) shift.x = right - b.max.x;
        else if (how == Aligne.Center) shift.x = clip.x - b.center.x;

        if (how == Aligne.Top || how == Aligne.TopLeft || how == Aligne.TopRight) shift.y = top - b.max.y;
        else if (how == Aligne.Bottom || how == Aligne.BottomLeft || how == Aligne.BottomRight) shift.y = bottom - b.min.y;
        else if (how == Aligne.Center) shift.y = clip.y - b.center.y;

        transform.localPosition = mStartPosition + shift;
    }

    /// <summary>
    /// Sends OnTableReposition, with the table's object, to it and to each object above it.
    /// </summary>
    void Notify()
    {
        if (string.IsNullOrEmpty(functionName_Reposition)) return;

        for (Transform t = transform; t != null; t = t.parent)
        {
            t.gameObject.SendMessage(functionName_Reposition, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
