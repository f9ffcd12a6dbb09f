// The Unity stand-in: UnityEngine.Camera. Draws nothing; holds its settings and converts between world,
// viewport and screen points for real (orthographic or perspective, on the fixed Screen).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Conversions use only the transform's position and rotation and the fixed Screen size.
    /// pixelRect scales rect by that size, and aspect falls back to its width over height until a
    /// value is set.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private bool m_Orthographic;
        [SerializeField]
        private float m_OrthographicSize = 5f;
        [SerializeField]
        private float m_FieldOfView = 60f;
        [SerializeField]
        private float m_NearClipPlane = 0.3f;
        [SerializeField]
        private float m_FarClipPlane = 1000f;
        [SerializeField]
        private float m_Depth;
        [SerializeField]
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField]
        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        private float m_Aspect = -1f;

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float near { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float far { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }

        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
            set { m_Rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                {
                    return m_Aspect;
                }
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Running())
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera current
        {
            // Always null, since no camera renders here, and Unity gives a camera only while it is
            // rendering.
            get { return null; }
        }

        public static Camera[] allCameras
        {
            get { return Running().ToArray(); }
        }

        private static List<Camera> Running()
        {
            List<Camera> list = new List<Camera>();
            foreach (Object o in FindObjectsOfType(typeof(Camera)))
            {
                Camera c = (Camera)o;
                if (c.isActiveAndEnabled)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        // the point in the camera's own frame (position and rotation only, as Unity's view matrix)
        private Vector3 ToLocal(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        private Vector3 ToWorld(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = ToLocal(position);
            if (m_Orthographic)
            {
                return new Vector3((p.x / (m_OrthographicSize * aspect) + 1f) * 0.5f, (p.y / m_OrthographicSize + 1f) * 0.5f, p.z);
            }
            float tan = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = p.z == 0f ? 1E-05f : p.z;
            return new Vector3((p.x / (z * tan * aspect) + 1f) * 0.5f, (p.y / (z * tan) + 1f) * 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float x = position.x * 2f - 1f;
            float y = position.y * 2f - 1f;
            if (m_Orthographic)
            {
                return ToWorld(new Vector3(x * m_OrthographicSize * aspect, y * m_OrthographicSize, position.z));
            }
            float tan = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return ToWorld(new Vector3(x * position.z * tan * aspect, y * position.z * tan, position.z));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (m_Orthographic)
            {
                Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
                return new Ray(origin, transform.rotation * Vector3.forward);
            }
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            // The perspective ray starts at the camera position, where Unity starts it on the near
            // plane; the direction is the same.
            return new Ray(transform.position, near - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
