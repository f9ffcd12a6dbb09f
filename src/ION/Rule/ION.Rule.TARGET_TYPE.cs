namespace ION.Rule
{
    /// <summary>
    /// Target kinds 0 to 2, with TARGET_ALL at 3.
    /// </summary>
    public enum TARGET_TYPE
    {
        TARGET_UNKNOWN,
        TARGET_LAND,
        TARGET_AVATAR,
        TARGET_ALL,
    }
}
