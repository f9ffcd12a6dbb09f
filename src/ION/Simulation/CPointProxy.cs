/*
 * Tracks a current value against a maximum and offers several ways to change it: unclamped,
 * clamped to the range 0 to Maximum, clamped to a limit the caller gives, or changed while
 * reporting the amount that passed a bound. LIMIT_POINT values are copied in and out through
 * SetPoint and GetPoint. The setters never enforce 0 <= Current <= Maximum. Only the Bound and
 * Over methods and the single-argument Offset methods clamp, so GetPercent, GetRemain and the Is
 * checks can see values outside that range.
 */
using ION.Rule;

namespace ION.Simulation
{
    public class CPointProxy
    {
        private int m_uMaximum;
        private int m_uCurrent;

        public CPointProxy()
        {
            Maximum = 0;
            Current = 0;
        }

        public CPointProxy(LIMIT_POINT sLimitPoint)
        {
            SetPoint(sLimitPoint);
        }

        public CPointProxy(int uMaximum, int uCurrent)
        {
            SetPoint(uMaximum, uCurrent);
        }

        public int Maximum
        {
            get { return m_uMaximum; }
            set { m_uMaximum = value; }
        }

        public int Current
        {
            get { return m_uCurrent; }
            set { m_uCurrent = value; }
        }

        public void SetPoint(LIMIT_POINT sLimitPoint)
        {
            Maximum = sLimitPoint.uMaximum;
            Current = sLimitPoint.uCurrent;
        }

        public void SetPoint(int uMaximum, int uCurrent)
        {
            Maximum = uMaximum;
            Current = uCurrent;
        }

        public void GetPoint(ref LIMIT_POINT rLimitPoint)
        {
            rLimitPoint.uMaximum = Maximum;
            rLimitPoint.uCurrent = Current;
        }

        /// <summary>
        /// Unclamped, so Current may go past Maximum here, or below zero in DecreasePoint.
        /// </summary>
        public void IncreasePoint(int uPoint)
        {
            m_uCurrent += uPoint;
        }

        public void DecreasePoint(int uPoint)
        {
            m_uCurrent -= uPoint;
        }

        /// <summary>
        /// Returns how far uPoint is above Current, e.g. Current 30 and uPoint 50 give 20; the
        /// result is negative when uPoint is below Current.
        /// </summary>
        public int OffsetPoint(int uPoint)
        {
            return uPoint - m_uCurrent;
        }

        public void IncreaseBound(int uPoint)
        {
            m_uCurrent += uPoint;
            if (m_uCurrent > m_uMaximum)
            {
                m_uCurrent = m_uMaximum;
            }
        }

        public void DecreaseBound(int uPoint)
        {
            m_uCurrent -= uPoint;
            if (m_uCurrent < 0)
            {
                m_uCurrent = 0;
            }
        }

        public void IncreaseOver(int uPoint, int uLimit)
        {
            m_uCurrent += uPoint;
            if (m_uCurrent > uLimit)
            {
                m_uCurrent = uLimit;
            }
        }

        public void DecreaseOver(int uPoint, int uLimit)
        {
            m_uCurrent -= uPoint;
            if (m_uCurrent < uLimit)
            {
                m_uCurrent = uLimit;
            }
        }

        /// <summary>
        /// Clamps at Maximum and returns the excess, e.g. Maximum 100, Current 90 and uPoint 25
        /// leave Current at 100 and return 15; returns 0 when nothing overflows.
        /// </summary>
        public int IncreaseOffset(int uPoint)
        {
            var uOffset = 0;

            m_uCurrent += uPoint;
            if (m_uCurrent > m_uMaximum)
            {
                uOffset = m_uCurrent - m_uMaximum;
                m_uCurrent = m_uMaximum;
            }

            return uOffset;
        }

        /// <summary>
        /// Clamps at zero and returns the shortfall, e.g. Current 10 and uPoint 25 leave Current at
        /// 0 and return 15.
        /// </summary>
        public int DecreaseOffset(int uPoint)
        {
            var uOffset = 0;

            m_uCurrent -= uPoint;
            if (m_uCurrent < 0)
            {
                uOffset = -m_uCurrent;
                m_uCurrent = 0;
            }

            return uOffset;
        }

        /// <summary>
        /// Unlike the single-argument overload, this leaves Current above Maximum; the excess goes
        /// to uOffset and true signals the overflow.
        /// </summary>
        public bool IncreaseOffset(int uPoint, out int uOffset)
        {
            CDebugRule.Assert(uPoint >= 0);

            m_uCurrent += uPoint;
            if (m_uCurrent > m_uMaximum)
            {
                uOffset = m_uCurrent - m_uMaximum;
                return true;
            }

            uOffset = 0;
            return false;
        }

        /// <summary>
        /// Leaves Current negative on underflow, puts the magnitude in uOffset and returns true,
        /// e.g. Current 10 and uPoint 25 give -10, uOffset 15.
        /// </summary>
        public bool DecreaseOffset(int uPoint, out int uOffset)
        {
            CDebugRule.Assert(uPoint >= 0);

            m_uCurrent -= uPoint;
            if (m_uCurrent < 0)
            {
                uOffset = 0 - m_uCurrent;
                return true;
            }

            uOffset = 0;
            return false;
        }

        public float GetPercent()
        {
            // A Maximum of zero yields 0 instead of dividing by zero; the ratio is above 1 when
            // Current exceeds Maximum.
            return m_uMaximum == 0 ? 0.0f : (float)m_uCurrent / (float)m_uMaximum;
        }

        public int GetRemain()
        {
            // Negative when Current is already above Maximum.
            return m_uMaximum - m_uCurrent;
        }

        public bool IsEmptyPoint()
        {
            return m_uCurrent <= 0 ? true : false;
        }

        public bool IsFullPoint()
        {
            return m_uCurrent >= m_uMaximum ? true : false;
        }

        public bool IsEnoughPoint(int uPoint)
        {
            return m_uCurrent >= uPoint ? true : false;
        }

        public bool IsOverPoint(int uPoint)
        {
            // True when adding uPoint would take Current past Maximum, e.g. Maximum 100, Current
            // 95 and uPoint 6 give true, while uPoint 5 gives false.
            return m_uMaximum < m_uCurrent + uPoint ? true : false;
        }

        public bool IsOverPoint()
        {
            // Same test as IsFullPoint.
            return m_uCurrent >= m_uMaximum ? true : false;
        }
    }
}
