using UnityEngine;

/// <summary>
/// Turns its object to face the main camera each frame. A locked axis keeps the object's own
/// rotation around that axis.
/// </summary>
public class BillboardScript : MonoBehaviour
{
    public bool Lock_X = false;
    public bool Lock_Y = false;
    public bool Lock_Z = false;

    void LateUpdate()
    {
        Camera rCamera = Camera.main;
        if (rCamera == null)
        {
            return;
        }

        Vector3 vCamera = rCamera.transform.eulerAngles;
        Vector3 vOwn = transform.eulerAngles;

        transform.eulerAngles = new Vector3(
            Lock_X ? vOwn.x : vCamera.x,
            Lock_Y ? vOwn.y : vCamera.y,
            Lock_Z ? vOwn.z : vCamera.z);
    }
}
