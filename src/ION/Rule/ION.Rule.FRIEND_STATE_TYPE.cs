namespace ION.Rule
{
    /// <summary>
    /// State of a friendship, sent by the daemons as a number (eStateType): asked for, or admitted.
    /// </summary>
    public enum FRIEND_STATE_TYPE
    {
        FS_UNKNOWN = 0,
        FS_REQUEST,
        FS_ADMIT,
        FS_ALL,
    }
}
