namespace ION.Rule
{
    /// <summary>
    /// Shop categories, named by the shop and goal tables; CATEGORY_MAX is their count and sizes the shop's view table.
    /// </summary>
    public enum CATEGORY_TYPE
    {
        CATEGORY_UNKNOWN = 0,
        CATEGORY_RECOMMAND,
        CATEGORY_TOWN,
        CATEGORY_HOUSE,
        CATEGORY_FIELD,
        CATEGORY_FUNCTION,
        CATEGORY_GOLD,
        CATEGORY_PEARL,
        CATEGORY_ENERGY,
        CATEGORY_MAX,
    }
}
