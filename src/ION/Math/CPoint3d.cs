using ION.Rule;

namespace ION.Math
{
    /// <summary>
    /// A point in the world, X and Z on the ground and Y up, as the simulation keeps it.
    /// </summary>
    public class CPoint3d
    {
        private float m_fX;
        private float m_fY;
        private float m_fZ;

        public CPoint3d()
        {
        }

        public CPoint3d(float fX, float fY, float fZ)
        {
            Set(fX, fY, fZ);
        }

        /// <summary>
        /// A copy of a point that came in a message.
        /// </summary>
        public CPoint3d(POINT_3D<float> pt3dPoint)
        {
            Set(pt3dPoint.x, pt3dPoint.y, pt3dPoint.z);
        }

        public float X
        {
            get { return m_fX; }
            set { m_fX = value; }
        }

        public float Y
        {
            get { return m_fY; }
            set { m_fY = value; }
        }

        public float Z
        {
            get { return m_fZ; }
            set { m_fZ = value; }
        }

        public void Set(float fX, float fY, float fZ)
        {
            m_fX = fX;
            m_fY = fY;
            m_fZ = fZ;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", m_fX, m_fY, m_fZ);
        }
    }
}
