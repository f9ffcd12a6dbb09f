namespace ION.Rule
{
    /// <summary>
    /// What a damage came from, as the zone server reports it (ZTOC_COMBAT_DAMAGE.eDamageType):
    /// a plain attack, a skill, a duration effect (dynashot) or a reflected hit.
    /// </summary>
    public enum DAMAGE_TYPE
    {
        DAMAGE_UNKNOWN = 0,
        DAMAGE_COMBAT,
        DAMAGE_SKILL,
        DAMAGE_DYNASHOT,
        DAMAGE_REFLECT,
        DAMAGE_ALL,
    }
}
