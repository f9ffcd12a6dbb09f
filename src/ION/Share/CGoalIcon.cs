namespace ION.Share
{
    /// <summary>
    /// 목표 아이콘에 대한 설명입니다.
    /// </summary>
    public class CGoalIcon
    {
        /// <summary>
        /// Stays 0 unless PROP_ICON supplies an index.
        /// </summary>
        uint idxIcon;
        public CGoalIcon() { }
        public uint IconIndex
        {
            set { idxIcon = value; }
            get { return idxIcon; }
        }
    }
}
