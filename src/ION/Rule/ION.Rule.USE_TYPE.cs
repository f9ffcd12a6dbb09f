/*
 * Values 0 to 5, with USE_ALL at 6.
 */
namespace ION.Rule
{
    public enum USE_TYPE
    {
        USE_UNKNOWN,
        USE_EMPTY_HAND,
        USE_ONE_HAND,
        USE_TWO_HAND,
        USE_BOTH_HAND,
        USE_WEAR,

        USE_ALL,
    }
}
