namespace ION.Rule
{
    /// <summary>
    /// Tab values form contiguous groups, 1 to 4 for function tabs, 5 to 8 for decoration and 9 to
    /// 11 for equipment, so a group can be tested as a range; TAB_ALL is 12.
    /// </summary>
    public enum TAB_TYPE
    {
        TAB_UNKNOWN,

        TAB_FUNCTION_COMMON,
        TAB_FUNCTION_MASTERY,
        TAB_FUNCTION_PROFIT,
        TAB_FUNCTION_TREE,

        TAB_DECORATION_COMMON,
        TAB_DECORATION_NATURE,
        TAB_DECORATION_ROAD,
        TAB_DECORATION_UNUSUAL,

        TAB_EQUIPMENT_WEAPON,
        TAB_EQUIPMENT_ARMOR,
        TAB_EQUIPMENT_ETC,

        TAB_ALL,
    }
}
