namespace ION.Rule
{
    /// <summary>
    /// Why an item was created, sent by the daemons as a number (eCauseType).
    /// </summary>
    public enum CAUSE_TYPE
    {
        CAUSE_UNKNOWN = 0,
        CAUSE_GACHA,
    }
}
