// NGUI replacement: UIWidget, the base of every drawn UI element (colour, depth, pivot, size). Nothing is drawn.
using UnityEngine;

/// <summary>
/// A UI element: it keeps its colour, depth and pivot, and knows its size relative to its scale.
/// </summary>
public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mDepth = 0;

    protected Transform mTrans;
    protected bool mChanged = true;

    /// <summary>
    /// The widget's colour; alpha is its transparency.
    /// </summary>
    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                mChanged = true;
            }
        }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            color = c;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                mChanged = true;
            }
        }
    }

    /// <summary>
    /// The point of the widget its transform's position stands for.
    /// </summary>
    public virtual Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot != value)
            {
                mPivot = value;
                mChanged = true;
            }
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    /// <summary>
    /// The widget's size in units of its local scale (a sprite is 1 by 1; its scale gives its pixels).
    /// </summary>
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    /// <summary>
    /// Where the widget's top-left corner sits relative to its pivot, in units of relativeSize:
    /// x runs from pivotOffset.x to pivotOffset.x + 1 and y from pivotOffset.y - 1 to pivotOffset.y.
    /// </summary>
    public Vector2 pivotOffset
    {
        get
        {
            Vector2 v = Vector2.zero;

            if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;

            if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;

            return v;
        }
    }

    /// <summary>
    /// Tells the widget that it must be rebuilt.
    /// </summary>
    public virtual void MarkAsChanged()
    {
        mChanged = true;
    }

    /// <summary>
    /// Sets the scale to the widget's natural pixel size and rounds the position to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        t.localPosition = pos;

        Vector3 scale = t.localScale;
        t.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
    }

    protected virtual void OnEnable()
    {
        mChanged = true;
    }
}
