/*
 * Three actor states valued 0 to 2, with SAS_UNKNOWN as the zero default.
 */
namespace ION.Rule
{
    public enum SKILL_ACTOR_STATE
    {
        SAS_UNKNOWN,
        SAS_ALIVE,
        SAS_DEATH,
    }
}
