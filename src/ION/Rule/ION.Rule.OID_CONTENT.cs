namespace ION.Rule
{
    /// <summary>
    /// Object numbers of the inventory identities (type INVENTORY): the same number means the same
    /// kind of inventory on whichever owner holds it. CClientObjectFactory gives each inventory
    /// its number, and each inventory checks on creation that it got its own.
    /// </summary>
    public enum OID_CONTENT : uint
    {
        CELL = 1,
        FOLLOWER = 6,
        AVATAR = 7,
        COOLTIME = 8,
        DYNASHOT = 9,
        CHEST = 13,
        ENEMY = 18,
    }
}
