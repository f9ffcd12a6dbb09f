namespace ION.Rule
{
    /// <summary>
    /// Abilities a duration effect (dynashot) puts on an actor, named by the skill condition table (@TYPE).
    /// </summary>
    public enum DURANTION_ABILITY_TYPE
    {
        DUR_UNKNOWN = 0,
        DUR_READY,
        DUR_STUN,
        DUR_FROZEN,
        DUR_HOLD,
        DUR_SLIENT,
        DUR_BLIND,
        DUR_CONFUSED,
        DUR_BLEEDING,
        DUR_INJURED,
        DUR_LETHARGIC,
        DUR_NONRESISTING,
        DUR_ALL,
    }
}
