namespace ION.Rule
{
    /// <summary>
    /// Kinds of gacha (random box), named by the gacha tables.
    /// </summary>
    public enum GACHA_TYPE
    {
        GACHA_UNKNOWN = 0,
        GACHA_SILVER,
        GACHA_GOLD,
        GACHA_JEWEL,
        GACHA_ALL,
    }
}
