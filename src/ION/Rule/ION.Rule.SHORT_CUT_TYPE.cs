/*
 * Shortcut kinds numbered from zero in declaration order, so Unknown is the default value 0 and
 * OPEN_MISSION is 12.
 */
namespace ION.Rule
{
    public enum SHORT_CUT_TYPE
    {
        Unknown,
        OPEN_SHOP,
        OPEN_MAIN,
        CLICK_UNIT,
        CLICK_UNIT2,
        CLICK_UNIT_ROLE_TYPE,
        OPEN_MENU,
        OPEN_FIELD,
        OPEN_DUNGEON,
        OPEN_TRAINING,
        CLICK_AVATAR,
        OPEN_INVENTORY,
        OPEN_MISSION,
    }
}
