/*
 * Holds one constant: the relative path string of the AniListTable table.
 */
namespace Strings
{
    public static class TablePath
    {
        public const string AniListTable = @"Table/AniListTable";
    }
}
