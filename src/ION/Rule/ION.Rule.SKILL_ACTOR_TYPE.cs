/*
 * Actor kinds valued 0 to 3, with SAT_UNKNOWN as the zero default.
 */
namespace ION.Rule
{
    public enum SKILL_ACTOR_TYPE
    {
        SAT_UNKNOWN,
        SAT_PC,
        SAT_MOB,
        SAT_CHARACTER,
    }
}
