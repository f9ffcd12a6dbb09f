// The Unity stand-in: UnityEngine.NavMeshPath, the corners of a path.
namespace UnityEngine
{
    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners
        {
            get { return m_Corners; }
        }

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
        }
    }
}
