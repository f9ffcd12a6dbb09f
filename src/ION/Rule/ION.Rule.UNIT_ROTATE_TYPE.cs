/*
 * Rotation steps take 0 to 3 and the FORM_ shapes take 4 to 14 in the same value space, with
 * URT_ALL at 15; comparing against the FORM_ range therefore also needs the enum order kept.
 */
namespace ION.Rule
{
    public enum UNIT_ROTATE_TYPE
    {
        ROTATE_NONE,
        ROTATE_90,
        ROTATE_180,
        ROTATE_270,

        FORM_1DIR_V,
        FORM_1DIR_H,
        FORM_2DIR_LEFT_UP,
        FORM_2DIR_LEFT_DOWN,
        FORM_2DIR_RIGHT_UP,
        FORM_2DIR_RIGHT_DOWN,
        FORM_3DIR_UP,
        FORM_3DIR_DOWN,
        FORM_3DIR_LEFT,
        FORM_3DIR_RIGHT,
        FORM_4DIR,

        URT_ALL,
    }
}
