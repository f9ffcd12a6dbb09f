namespace ION.Rule
{
    /// <summary>
    /// Where an ability of an item comes from, named by the item tables (@SORT).
    /// </summary>
    public enum ABILITY_SORT_TYPE
    {
        BST_UNKNOWN = 0,
        BST_EQUIPMENT,
        BST_MASTERY,
        BST_DURATION,
        BST_ALL,
    }
}
