/*
 * Two values: SKP_UNKNOWN (0, the default) and SKP_COMBAT (1).
 */
namespace ION.Rule
{
    public enum SKILL_PROPERTY
    {
        SKP_UNKNOWN,
        SKP_COMBAT,
    }
}
