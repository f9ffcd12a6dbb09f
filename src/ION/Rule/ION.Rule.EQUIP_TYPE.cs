namespace ION.Rule
{
    /// <summary>
    /// Equipment slots, named by item tables (@TYPE, @SLOT). EMPTY_SLOT (0) is a slot with no type; EQUIP_ALL stands for any slot.
    /// </summary>
    public enum EQUIP_TYPE
    {
        EMPTY_SLOT = 0,
        EQUIP_WEAPON,
        EQUIP_SHIELD,
        EQUIP_HELMET,
        EQUIP_ARMOR,
        EQUIP_COSTUME,
        EQUIP_ACCESSARY,
        EQUIP_NECKLACE,
        EQUIP_EARRING,
        EQUIP_RING,
        EQUIP_ALL,
    }
}
