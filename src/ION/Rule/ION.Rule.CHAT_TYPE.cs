namespace ION.Rule
{
    /// <summary>
    /// Channels of a chat line.
    /// </summary>
    public enum CHAT_TYPE
    {
        CHAT_UNKNOWN = 0,
        CHAT_ZONE,
        CHAT_ALL,
    }
}
