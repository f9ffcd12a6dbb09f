namespace ION.Rule
{
    /// <summary>
    /// Shop categories, named by the shop and goal tables; CATEGORY_MAX is their count and sizes the shop's view table.
    /// Gold, pearl (gems) and energy come first: the info bar's "+" buttons pass them as the cash shop's pages (Dlg_CashShop.Type 1-3).
    /// </summary>
    public enum CATEGORY_TYPE
    {
        CATEGORY_UNKNOWN = 0,
        CATEGORY_GOLD,
        CATEGORY_PEARL,
        CATEGORY_ENERGY,
        CATEGORY_RECOMMAND,
        CATEGORY_TOWN,
        CATEGORY_HOUSE,
        CATEGORY_FIELD,
        CATEGORY_FUNCTION,
        CATEGORY_MAX,
    }
}
