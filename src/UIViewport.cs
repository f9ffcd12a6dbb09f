/*
 * In each LateUpdate, projects topLeft and bottomRight through sourceCamera into screen space. It
 * sets this camera's normalized viewport rect to that area and scales orthographicSize by the rect
 * height. If no sourceCamera is assigned, Start uses the main camera, or else the last active
 * camera found other than this one.
 */
using UnityEngine;

/// <summary>
/// This ortho-camera will have the viewport set to the transformed area between two specified transforms,
/// with the transformation matching that of the specified source camera.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    void Start()
    {
        mCam = camera;

        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;

            if (sourceCamera == null)
            {
                Camera[] cams = NGUITools.FindActive<Camera>();

                foreach (Camera cam in cams)
                {
                    if (cam != camera)
                        sourceCamera = cam;
                }
            }
        }
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector2 minp = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector2 maxp = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // The rect origin is bottom-left, so y comes from bottomRight. On a 1000x500 screen,
            // minp (100,400) and maxp (300,150) give x 0.1, y 0.3, width 0.2 and height 0.5, so
            // fullSize 1 yields size 0.5.
            Rect rect = new Rect(minp.x / Screen.width, maxp.y / Screen.height,
                (maxp.x - minp.x) / Screen.width, (minp.y - maxp.y) / Screen.height);

            float size = fullSize * rect.height;

            // Values are written only when they differ from the current ones.
            if (rect != mCam.rect)
                mCam.rect = rect;

            if (mCam.orthographicSize != size)
                mCam.orthographicSize = size;
        }
    }
}
