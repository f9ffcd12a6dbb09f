namespace ION.Rule
{
    /// <summary>
    /// Parts of a character's figure, named by the figure tables.
    /// </summary>
    public enum CharacterFigurePartsType
    {
        TYPE_UNKNOWN = 0,
        TYPE_HAIR,
        TYPE_FACE,
        TYPE_BODY,
        TYPE_BACK,
        TYPE_WEAPON0,
        TYPE_WEAPON1,
        TYPE_SHIELD,
    }
}
