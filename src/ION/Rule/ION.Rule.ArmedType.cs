namespace ION.Rule
{
    /// <summary>
    /// Whether an animation clip holds the weapon in hand, named by the animation table (@ARMED_INFO).
    /// </summary>
    public enum ArmedType
    {
        UNKNOWN = 0,
        ARMED,
        UNARMED,
    }
}
