namespace ION.Rule
{
    /// <summary>
    /// Currencies of store products, named by the product table (@CURRENCY).
    /// </summary>
    public enum CURRENCY_TYPE
    {
        UNKNOWN = 0,
        KRW,
        USD,
        LEBI,
    }
}
