namespace ION.Rule
{
    /// <summary>
    /// Object numbers as the unit, work, union and socket inventories name them: SOT_UNDEFINED is
    /// an empty object key (no avatar on a work); the *_INVENTORY members are the inventory
    /// numbers CClientObjectFactory gives (see OID_CONTENT).
    /// </summary>
    public enum SIMULATION_OBJECT_TYPE : uint
    {
        SOT_UNDEFINED = 0,
        SOT_UNIT_INVENTORY = 2,
        SOT_WORK_INVENTORY = 3,
        SOT_UNION_INVENTORY = 12,
        SOT_SOCKET_INVENTORY = 21,
    }
}
