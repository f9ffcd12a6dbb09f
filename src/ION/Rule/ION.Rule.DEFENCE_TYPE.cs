namespace ION.Rule
{
    /// <summary>
    /// Outcome of a defence against an attack: failure (the hit lands), miss, dodge or resistance.
    /// </summary>
    public enum DEFENCE_TYPE
    {
        DEFENCE_UNKNOWN = 0,
        DEFENCE_FAILURE,
        DEFENCE_MISS,
        DEFENCE_DODGE,
        DEFENCE_RESISTANCE,
        DEFENCE_ALL,
    }
}
