/*
 * Shape values 0 to 5, with SHAPE_UNKNOWN as the zero default.
 */
namespace ION.Rule
{
    public enum SKILL_SHAPE_TYPE
    {
        SHAPE_UNKNOWN,
        SHAPE_PROJECTTILE,
        SHAPE_PHYSICAL,
        SHAPE_INVOKE,
        SHAPE_EFFECT,
        SHAPE_INVOKE_BULLET,
    }
}
