namespace ION.Rule
{
    /// <summary>
    /// Class of a battle avatar, named by the avatar table (PROP_CLASS_TYPE).
    /// </summary>
    public enum CLASS_TYPE
    {
        CLASS_UNKNOWN = 0,
        CLASS_QUESTER,
        CLASS_ARCHER,
        CLASS_ALL,
    }
}
