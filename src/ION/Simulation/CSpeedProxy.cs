/*
 * Groups five float speed values behind plain properties. SetSpeed assigns all five at once, and
 * the default constructor leaves them at zero. The constructor's walk, run, attack, attack-delay
 * and casting arguments map in order onto TOS, TDS, TAS, TAD and TCC. Per the field comments, the
 * units are metres per second for walking and running, attacks per second for TAS, and seconds for
 * TAD and TCC. No value is range-checked.
 */
using ION.Rule;

namespace ION.Simulation
{
    public class CSpeedProxy
    {
        private float m_fTOS;   // 걷기이동속도 (m/s)
        private float m_fTDS;   // 뛰기이동속도 (m/s)
        private float m_fTAS;   // 공격속도 (times/s)
        private float m_fTAD;   // 공격준비시간 (s)
        private float m_fTCC;   // 시전시간 (s)

        public CSpeedProxy()
        {

        }

        public CSpeedProxy(float fWalkSpeed, float fRunSpeed, float fAttackSpeed,
            float fAttackDelay, float fCastingSpeed)
        {
            SetSpeed(fWalkSpeed, fRunSpeed, fAttackSpeed, fAttackDelay, fCastingSpeed);
        }

        public float TOS
        {
            get { return m_fTOS; }
            set { m_fTOS = value; }
        }

        public float TDS
        {
            get { return m_fTDS; }
            set { m_fTDS = value; }
        }

        public float TAS
        {
            get { return m_fTAS; }
            set { m_fTAS = value; }
        }

        public float TAD
        {
            get { return m_fTAD; }
            set { m_fTAD = value; }
        }

        public float TCC
        {
            get { return m_fTCC; }
            set { m_fTCC = value; }
        }

        public void SetSpeed(float fTOS, float fTDS, float fTAS, float fTAD, float fTCC)
        {
            TOS = fTOS;
            TDS = fTDS;
            TAS = fTAS;
            TAD = fTAD;
            TCC = fTCC;
        }
    }
}
