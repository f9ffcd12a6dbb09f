/*
 * While this object exists, Start switches off the GameObject of every other camera not tagged
 * "UICamera", and OnDestroy switches the same captured objects back on.
 */
using UnityEngine;

public class HeroCamera : MonoBehaviour
{
    Camera[] cameras = new Camera[0];

    void Start()
    {
        cameras = Camera.allCameras;
        for (int i = 0; i < cameras.Length; ++i)
        {
            if (cameras[i].gameObject != this.gameObject && cameras[i].gameObject.tag != "UICamera")
                cameras[i].gameObject.active = false;
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < cameras.Length; ++i)
        {
            // The null check skips cameras destroyed since Start.
            if (cameras[i] != null && cameras[i].gameObject != this.gameObject && cameras[i].gameObject.tag != "UICamera")
                cameras[i].gameObject.active = true;
        }
    }
}
