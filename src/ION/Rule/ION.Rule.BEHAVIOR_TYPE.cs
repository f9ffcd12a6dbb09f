namespace ION.Rule
{
    /// <summary>
    /// What an avatar is doing.
    /// </summary>
    public enum BEHAVIOR_TYPE
    {
        BEHAVIOR_UNKNOWN = 0,
        BEHAVIOR_STANDBY,
        BEHAVIOR_WANDER,
        BEHAVIOR_HUNTING,
        BEHAVIOR_TRAINING,
        BEHAVIOR_LEARNING,
        BEHAVIOR_CHANGING,
        BEHAVIOR_ALL,
    }
}
