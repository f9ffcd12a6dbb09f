namespace ION.Rule
{
    /// <summary>
    /// State of the arena's target unit as the arena shows it: idle, its health in three steps, dead.
    /// </summary>
    public enum ARENA_TARGET_UNIT_STATE
    {
        ARENA_STATE_NONE = 0,
        ARENA_STATE_TARGET_IDLE,
        ARENA_STATE_TARGET_HP_STATE_1,
        ARENA_STATE_TARGET_HP_STATE_2,
        ARENA_STATE_TARGET_HP_STATE_3,
        ARENA_STATE_TARGET_DIE,
    }
}
