namespace ION.Rule
{
    /// <summary>
    /// Kinds of extraction work.
    /// </summary>
    public enum EXTRACT_TYPE
    {
        EXTRACT_UNKNOWN = 0,
        EXTRACT_COMMON,
        EXTRACT_PREMIUM,
        EXTRACT_ALL,
    }
}
