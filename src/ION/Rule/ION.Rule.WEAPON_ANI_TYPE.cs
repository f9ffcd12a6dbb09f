/*
 * NONE aliases WAT_UNKNOWN (0), so both names match a default value; the weapon kinds run 1 to 6.
 */
namespace ION.Rule
{
    public enum WEAPON_ANI_TYPE
    {
        WAT_UNKNOWN,
        WAT_EMPTY_HAND,
        WAT_ONE_HAND_SWORD,
        WAT_TWO_HAND_SWORD,
        WAT_DAGGER,
        WAT_STICK,
        WAT_BOW,

        NONE = WAT_UNKNOWN,
    }
}
