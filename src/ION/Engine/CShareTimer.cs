using System;

namespace ION.Engine
{
    /// <summary>
    /// The clock shared by all components. The facade ticks it once a frame, so every component
    /// sees the same Now during that frame.
    /// </summary>
    public class CShareTimer : CBaseObject
    {
        private static CShareTimer s_rInstance = null;
        private DateTime m_dtNow = DateTime.Now;

        private CShareTimer()
        {
        }

        public static CShareTimer Instance
        {
            get
            {
                if (s_rInstance == null)
                {
                    s_rInstance = new CShareTimer();
                }
                return s_rInstance;
            }
        }

        /// <summary>
        /// Local time at the last Tick.
        /// </summary>
        public DateTime Now
        {
            get { return m_dtNow; }
        }

        public void Tick()
        {
            m_dtNow = DateTime.Now;
        }
    }
}
