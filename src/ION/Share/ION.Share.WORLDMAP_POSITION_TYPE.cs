/*
 * Values start at 1, so a zero default matches neither DUNGEON nor FIELD.
 */
namespace ION.Share
{
    public enum WORLDMAP_POSITION_TYPE
    {
        DUNGEON = 1,
        FIELD = 2
    }
}
