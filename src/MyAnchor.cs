/*
 * Places this object once at a side or corner of the UI camera's pixel rectangle, converted to
 * world space, then adds a fixed offset and the local position of an optional offsetTarget. Update
 * keeps searching the parents for a camera until one is found, and after that the position is
 * never recomputed.
 */
using UnityEngine;

public class MyAnchor : MonoBehaviour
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

	public Camera uiCamera;			// Custom camera on which the rectangle is based
	public Side side = Side.Center;	// Side to attach to
    public Vector2 offset;

    public Transform offsetTarget;

	Transform mTrans;
	bool m_bSet = false;

	void Update ()
    {
        if (!m_bSet)
        {
            uiCamera = NGUITools.FindInParents<Camera>(gameObject);
            if (null != uiCamera)
            {
                Set();
                m_bSet = true;
            }
        }
	}

	/// <summary>
	/// Update the anchor's position.
	/// </summary>

	void Set()
	{
		mTrans = transform;
        float z = transform.localPosition.z;

		// Center uses the middle of the rectangle; for example, with a 0..800 by 0..600 rect,
		// TopRight gives (800, 600) and Center gives (400, 300).
		Rect pixelRect = uiCamera.pixelRect;
		float x = (pixelRect.xMin + pixelRect.xMax) * 0.5f;
		float y = (pixelRect.yMin + pixelRect.yMax) * 0.5f;
		Vector3 v = new Vector3(x, y, 0f);

		if (side != Side.Center)
		{
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
				v.x = pixelRect.xMax;
			else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
				v.x = x;
			else v.x = pixelRect.xMin;

			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft)
				v.y = pixelRect.yMax;
			else if (side == Side.Left || side == Side.Center || side == Side.Right)
				v.y = y;
			else v.y = pixelRect.yMin;
		}

		// Orthographic cameras get whole-pixel screen points.
		if (uiCamera != null && uiCamera.orthographic)
		{
            v.x = Mathf.RoundToInt(v.x);
            v.y = Mathf.RoundToInt(v.y);
		}

		v = uiCamera.ScreenToWorldPoint(v);

        // The offsets are applied only when the world position actually moves, and the original
        // local z is restored afterwards.
        if (mTrans.position.x != v.x || mTrans.position.y != v.y)
        {
            mTrans.position = v;

            Vector3 pos = mTrans.localPosition;

            pos.x += offset.x;
            pos.y += offset.y;
            pos.z = z;

            if (offsetTarget != null)
            {
                pos.x += offsetTarget.transform.localPosition.x;
                pos.y += offsetTarget.transform.localPosition.y;
            }

            mTrans.localPosition = pos;
        }
	}
}
