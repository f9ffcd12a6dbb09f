namespace ION.Math
{
    /// <summary>
    /// A point on a grid or a plane.
    /// </summary>
    public class TPoint2d<T>
    {
        private T m_tX;
        private T m_tY;

        public TPoint2d()
        {
        }

        public TPoint2d(T tX, T tY)
        {
            m_tX = tX;
            m_tY = tY;
        }

        public T X
        {
            get { return m_tX; }
            set { m_tX = value; }
        }

        public T Y
        {
            get { return m_tY; }
            set { m_tY = value; }
        }
    }
}
