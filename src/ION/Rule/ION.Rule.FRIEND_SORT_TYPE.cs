namespace ION.Rule
{
    /// <summary>
    /// Sorts of friends in the friend inventory: avatars of other players, and NPC friends.
    /// </summary>
    public enum FRIEND_SORT_TYPE
    {
        FST_UNKNOWN = 0,
        FST_AVATAR,
        FST_NPC,
        FST_ALL,
    }
}
