/// <summary>
/// Abnormal conditions an actor can be under. AbilityEffectScript registers a duration effect
/// under each value, in the same key space as the ability indices (1000 and up), so the values
/// stay below 1000.
/// </summary>
public enum ALC : uint
{
    ALC_NONE = 0,
    ALC_INJURED,
    ALC_DARKNESS,
    ALC_WEAKEN,
    ALC_UNARMED,
    ALC_STUN,
    ALC_CONFUSION,
    ALC_SILENCE,
    ALC_FROZEN,
    ALC_BOUND,
}
