/*
 * Location kinds valued 0 to 2, so an unset field reads SLT_UNKNOWN.
 */
namespace ION.Rule
{
    public enum SKILL_LOCATION_TYPE
    {
        SLT_UNKNOWN,
        SLT_OBJECT,
        SLT_OBJECT_POSITION,
    }
}
