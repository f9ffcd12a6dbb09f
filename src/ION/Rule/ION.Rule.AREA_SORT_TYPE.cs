namespace ION.Rule
{
    /// <summary>
    /// Sorts of area, named by the area table.
    /// </summary>
    public enum AREA_SORT_TYPE
    {
        RST_UNKNOWN = 0,
        RST_FIELD,
        RST_DUNGEON,
        RST_ARENA,
        RST_ALL,
    }
}
