namespace ION.Rule
{
    /// <summary>
    /// Answer of the web daemon to binding a guest account (eResultType).
    /// </summary>
    public enum BIND_RESULT_TYPE
    {
        UNKNOWN = 0,
        ENABLE_BIND,
        EXIST_ACCOUNT,
        REFUSAL_HUB,
    }
}
