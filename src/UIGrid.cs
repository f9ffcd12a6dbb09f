// NGUI replacement: UIGrid, lays out its active children in cells of a fixed size and scrolls to a chosen cell. It stands
// in src, not in stubs/Plugins, because it uses the game's Aligne.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the active children in cells (sorted by name when sorted is set), aligns them when they fit inside the
/// panel, and scrolls so that the focused cell is at the start. It tells its object and the objects above it
/// OnGridReposition after a layout and OnGridLerpFinish(focus index) after a scroll.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    /// <summary>
    /// Cells per line; 0 puts every cell on one line.
    /// </summary>
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    public bool hideInactive = true;

    /// <summary>
    /// Where the cells sit when they all fit inside the panel (None: from the grid's start).
    /// </summary>
    public Aligne aligne = Aligne.None;

    /// <summary>
    /// Centres the cells on the grid's origin.
    /// </summary>
    public bool aligneCenter = false;

    public string functionName_Reposition = "OnGridReposition";
    public string functionName_LerpFinish = "OnGridLerpFinish";

    /// <summary>
    /// The cell (counted from 1) the next layout scrolls to; 0 for none.
    /// </summary>
    public int FocusItemIndex = 0;

    Vector3 mStartPosition;
    bool mStartSet = false;
    int mFocusTarget = 0;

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

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// The position the grid scrolls from (its first cell at the panel's start).
    /// </summary>
    public void SetStartPosition(Vector3 pos)
    {
        mStartSet = true;
        mStartPosition = pos;
    }

    /// <summary>
    /// Scrolls back to the start.
    /// </summary>
    public void ResetPosition()
    {
        if (!mStartSet) Awake();

        SpringPosition sp = GetComponent<SpringPosition>();
        if (sp != null) sp.enabled = false;

        transform.localPosition = mStartPosition;
    }

    /// <summary>
    /// Whether all the cells fit inside the clip rectangle of the panel above (always, without one).
    /// </summary>
    public bool IsSmallEntry
    {
        get
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel == null) return true;

            Vector4 clip = panel.clipRange;
            if (clip.z <= 0f || clip.w <= 0f) return true;

            Vector2 size = ContentSize(ActiveChildren().Count);
            return size.x <= clip.z && size.y <= clip.w;
        }
    }

    /// <summary>
    /// Lays out the cells, scrolls back to the start (then to FocusItemIndex when it is set) and tells the receivers.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        if (!mStartSet) Awake();
        transform.localPosition = mStartPosition;

        Layout();

        if (FocusItemIndex > 0 && !IsSmallEntry) MoveToCell(FocusItemIndex);

        Notify(functionName_Reposition, null);
    }

    /// <summary>
    /// Lays out the cells and leaves the grid where it is scrolled to.
    /// </summary>
    public void RepositionKeepSelf()
    {
        repositionNow = false;
        Layout();
        Notify(functionName_Reposition, null);
    }

    /// <summary>
    /// Scrolls so that the cell (counted from 1) is at the start, then tells the receivers OnGridLerpFinish with it.
    /// When all the cells fit, nothing scrolls.
    /// </summary>
    public void SetFocusIndex(int index)
    {
        List<Transform> list = ActiveChildren();
        if (index < 1 || index > list.Count) return;

        if (IsSmallEntry)
        {
            Notify(functionName_LerpFinish, index);
            return;
        }

        if (!mStartSet) Awake();

        mFocusTarget = index;
        SpringPosition sp = SpringPosition.Begin(gameObject, FocusPosition(index), 13f);
        sp.onFinished = OnFocusArrived;
    }

    void OnFocusArrived()
    {
        Notify(functionName_LerpFinish, mFocusTarget);
    }

    /// <summary>
    /// The cell (counted from 0) that is at the start at the grid's present scroll, from 0 up to the number of cells.
    /// </summary>
    public int PositionToIndex()
    {
        if (!mStartSet) Awake();

        Vector3 moved = mStartPosition - transform.localPosition;
        int count = ActiveChildren().Count;
        int index;

        if (ScrollsHorizontally()) index = (cellWidth != 0f) ? Mathf.RoundToInt(moved.x / cellWidth) : 0;
        else index = (cellHeight != 0f) ? Mathf.RoundToInt(-moved.y / cellHeight) : 0;

        if (maxPerLine > 0) index *= maxPerLine;
        return Mathf.Clamp(index, 0, count);
    }

    void MoveToCell(int index)
    {
        transform.localPosition = FocusPosition(index);
    }

    Vector3 FocusPosition(int index)
    {
        Vector3 cell = CellPosition(index - 1);
        Vector3 pos = mStartPosition;

        if (ScrollsHorizontally()) pos.x -= cell.x;
        else pos.y -= cell.y;
        return pos;
    }

    bool ScrollsHorizontally()
    {
        // One line of cells scrolls along the line; several lines scroll across them.
        if (arrangement == Arrangement.Horizontal) return maxPerLine <= 0;
        return maxPerLine > 0;
    }

    Vector3 CellPosition(int i)
    {
        int x = (maxPerLine > 0) ? i % maxPerLine : i;
        int y = (maxPerLine > 0) ? i / maxPerLine : 0;

        return (arrangement == Arrangement.Horizontal) ?
            new Vector3(cellWidth * x, -cellHeight * y, 0f) :
            new Vector3(cellWidth * y, -cellHeight * x, 0f);
    }

    Vector2 ContentSize(int count)
    {
        if (count == 0) return Vector2.zero;

        int along = (maxPerLine > 0) ? Mathf.Min(count, maxPerLine) : count;
        int lines = (maxPerLine > 0) ? (count + maxPerLine - 1) / maxPerLine : 1;

        return (arrangement == Arrangement.Horizontal) ?
            new Vector2(along * cellWidth, lines * cellHeight) :
            new Vector2(lines * cellWidth, along * cellHeight);
    }

    List<Transform> ActiveChildren()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }

        if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
        return list;
    }

    void Layout()
    {
        List<Transform> list = ActiveChildren();
        Vector2 size = ContentSize(list.Count);
        Vector3 shift = Vector3.zero;

        if (aligneCenter)
        {
            shift.x = -(size.x - cellWidth) * 0.5f;
            shift.y = (size.y - cellHeight) * 0.5f;
        }
        else if (aligne != Aligne.None && IsSmallEntry)
        {
            shift = AligneShift(size);
        }

        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            Vector3 pos = CellPosition(i) + shift;
            pos.z = t.localPosition.z;
            t.localPosition = pos;
        }
    }

    /// <summary>
    /// How far the cells move to sit as aligne says: inside the panel's clip rectangle when there is one, else
    /// around the grid's first cell.
    /// </summary>
    Vector3 AligneShift(Vector2 size)
    {
        float left = 0f;
        float right = cellWidth;
        float top = 0f;
        float bottom = -cellHeight;

        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null && panel.clipRange.z > 0f && panel.clipRange.w > 0f)
        {
            Vector4 clip = panel.clipRange;
            Vector3 origin = panel.transform.InverseTransformPoint(transform.TransformPoint(new Vector3(-cellWidth * 0.5f, cellHeight * 0.5f, 0f)));
            left = clip.x - clip.z * 0.5f - origin.x;
            right = clip.x + clip.z * 0.5f - origin.x;
            top = clip.y + clip.w * 0.5f - origin.y;
            bottom = clip.y - clip.w * 0.5f - origin.y;
        }

        Vector3 shift = Vector3.zero;

        if (aligne == Aligne.Left || aligne == Aligne.TopLeft || aligne == Aligne.BottomLeft) shift.x = left;
        else if (aligne == Aligne.Right || aligne == Aligne.TopRight || aligne == Aligne.BottomRight) shift.x = right - size.x;
        else if (aligne == Aligne.Center || aligne == Aligne.Top || aligne == Aligne.Bottom) shift.x = (left + right - size.x) * 0.5f;

        if (aligne == Aligne.Top || aligne == Aligne.TopLeft || aligne == Aligne.TopRight) shift.y = top;
        else if (aligne == Aligne.Bottom || aligne == Aligne.BottomLeft || aligne == Aligne.BottomRight) shift.y = bottom + size.y;
        else if (aligne == Aligne.Center || aligne == Aligne.Left || aligne == Aligne.Right) shift.y = (top + bottom + size.y) * 0.5f;

        return shift;
    }

    /// <summary>
    /// Sends the message to the grid's object and to each object above it.
    /// </summary>
    void Notify(string funcName, object param)
    {
        if (string.IsNullOrEmpty(funcName)) return;

        for (Transform t = transform; t != null; t = t.parent)
        {
            t.gameObject.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
        }
    }
}
