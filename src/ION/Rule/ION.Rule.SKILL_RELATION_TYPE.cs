/*
 * Relation values 0 to 2, with SRT_UNKNOWN as the zero default.
 */
namespace ION.Rule
{
    public enum SKILL_RELATION_TYPE
    {
        SRT_UNKNOWN,
        SRT_FORCE,
        SRT_ENEMY,
    }
}
