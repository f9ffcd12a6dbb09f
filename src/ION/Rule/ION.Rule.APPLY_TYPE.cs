namespace ION.Rule
{
    /// <summary>
    /// How an enchantment or weapon is applied, named by the item tables.
    /// </summary>
    public enum APPLY_TYPE
    {
        APPLY_UNKNOWN = 0,
        APPLY_STICK,
        APPLY_MARBLE,
        APPLY_ALL,
    }
}
