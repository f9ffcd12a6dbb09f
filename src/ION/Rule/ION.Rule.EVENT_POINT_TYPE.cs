namespace ION.Rule
{
    /// <summary>
    /// The kind of a group of event points (EventPointTable's TYPE attribute).
    /// </summary>
    public enum EVENT_POINT_TYPE
    {
        UNKNOWN,
    }
}
