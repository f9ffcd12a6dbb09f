namespace Strings
{
    /// <summary>
    /// Path strings for monster and NPC resources; as const values they are copied into each
    /// calling assembly at build time, so callers must be rebuilt after a change.
    /// </summary>
    public static class CharacterPath
    {
        public const string Monster01 = "Characters/Monster/mon_de_b";
        public const string Monster02 = "Characters/Monster/mon_de_n1";
        public const string Monster03 = "Characters/Monster/mon_de_n2";

		public const string Npc = "Characters/NPC/npc_farmer_L1";

    }
}
