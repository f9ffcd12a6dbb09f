namespace ION.Rule
{
    /// <summary>
    /// Life condition of an actor, sent by the daemons as a number (eConditionType).
    /// </summary>
    public enum CONDITION_TYPE
    {
        CONDITION_UNKNOWN = 0,
        CONDITION_HEALTH,
        CONDITION_DEATH,
        CONDITION_SUSPENSION,
        CONDITION_METAMORPHOSIS,
        CONDITION_ALL,
    }
}
