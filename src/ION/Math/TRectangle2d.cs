/*
 * Holds a rectangle as two corner points, built from left/top and right/bottom, and returns those
 * point objects themselves, so callers can change the corners through them.
 */
namespace ION.Math
{
    /// <summary>
    /// An axis-aligned rectangle from its lowest corner (Infimum) to its highest (Supremum).
    /// </summary>
    public class TRectangle2d<T>
    {
        private TPoint2d<T> m_pt2dInfimum = new TPoint2d<T>();
        private TPoint2d<T> m_pt2dSupremum = new TPoint2d<T>();

        /// <summary>
        /// The default rectangle holds two point objects whose coordinates are default(T), such as
        /// 0 for int.
        /// </summary>
        public TRectangle2d()
        {
        }

        public TRectangle2d(T tLeft, T tTop, T tRight, T tBottom)
        {
            m_pt2dInfimum = new TPoint2d<T>(tLeft, tTop);
            m_pt2dSupremum = new TPoint2d<T>(tRight, tBottom);
        }

        public TPoint2d<T> Infimum
        {
            get { return m_pt2dInfimum; }
        }

        public TPoint2d<T> Supremum
        {
            get { return m_pt2dSupremum; }
        }
    }
}
