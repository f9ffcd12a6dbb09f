// NGUI replacement: UIAnchor, keeps its object at a side or corner of the UI camera's view.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    /// <summary>
    /// The camera whose view the object is anchored to.
    /// </summary>
    public Camera uiCamera = null;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;

    Transform mTrans;

    void Awake()
    {
        mTrans = transform;
    }

    void Update()
    {
        if (uiCamera == null) return;

        Vector3 v = new Vector3(0.5f, 0.5f, 0f);

        if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft) v.x = 0f;
        else if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) v.x = 1f;

        if (side == Side.Bottom || side == Side.BottomLeft || side == Side.BottomRight) v.y = 0f;
        else if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight) v.y = 1f;

        v.x += relativeOffset.x;
        v.y += relativeOffset.y;

        Vector3 pos = uiCamera.ViewportToWorldPoint(v);
        pos.z = mTrans.position.z;

        if (mTrans.position != pos) mTrans.position = pos;
    }
}
