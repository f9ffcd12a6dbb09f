namespace ION.Rule
{
    /// <summary>
    /// Conditions of a mob's AI rule, named by the AI table.
    /// </summary>
    public enum AI_CONDITION
    {
        AI_CONDITION_UNKNOWN = 0,
        AI_CONDITION_SERIES,
        AI_CONDITION_PHP,
        AI_CONDITION_DURATION,
        AI_CONDITION_DAMAGE_OVER,
        AI_CONDITION_LEVEL_GAP,
        AI_CONDITION_SEARCH_HP,
        AI_CONDITION_ALL,
    }
}
