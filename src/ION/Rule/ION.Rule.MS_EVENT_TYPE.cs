namespace ION.Rule
{
    /// <summary>
    /// Messages the client raises itself for events the server would refuse. Each is the string
    /// index of the message text (MessageBoxMgr.MB_Error(uint)), the same index as the server's
    /// result code for that refusal.
    /// </summary>
    public static class MS_EVENT_TYPE
    {
        public const uint MSET_GUEST_DISABLED_EVENT = (uint)SYSTEM_MESSAGE_TYPE.FRIEND_GUEST;
        public const uint MSET_OVER_30_FRIEND_EVENT = (uint)SYSTEM_MESSAGE_TYPE.FRIEND_EXCEED;
    }
}
