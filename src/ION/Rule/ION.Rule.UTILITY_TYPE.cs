/*
 * Values 0 to 2, with UTILITY_ALL at 3.
 */
namespace ION.Rule
{
    public enum UTILITY_TYPE
    {
        UTILITY_UNKNOWN,
        UTILITY_ENERGY,
        UTILITY_POTION,
        UTILITY_ALL,
    }
}
