namespace ION.Rule
{
    /// <summary>
    /// A mob's talk entry of the talk tables: how likely it talks (m_fRate), how long the line
    /// stays (m_fKeepTime), and the group of lines it picks from (m_idxGroup).
    /// </summary>
    public class TALK_INFO
    {
        public float m_fKeepTime;
        public float m_fRate;
        public uint m_idxGroup;
    }
}
