namespace ION.Rule
{
    /// <summary>
    /// Sorts of duration effects, named by the AI table and sent by the zone server as numbers.
    /// </summary>
    public enum DURATION_SORT_TYPE
    {
        DST_UNKNOWN = 0,
        DST_BUFF,
        DST_DEBUFF,
        DST_ALL,
    }
}
