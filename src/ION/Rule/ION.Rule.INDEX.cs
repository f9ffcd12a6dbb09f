namespace ION.Rule
{
    /// <summary>
    /// Checkbox IDs of the sub tabs of the wing extract view. The tabs are numbered like the kinds
    /// of extraction (EXTRACT_TYPE): the gem tab is the premium extraction.
    /// </summary>
    public enum INDEX
    {
        SUB_TAB_PREMIUM = (int)EXTRACT_TYPE.EXTRACT_PREMIUM,
    }
}
