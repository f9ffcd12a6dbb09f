/*
 * Explicit values 0 to 2 keep the numbers fixed even if members are reordered.
 */
namespace ION.Rule
{
    public enum TENDENCY_TYPE
    {
        STT_UNKNOWN		= 0,
        STT_FRIENDLY	= 1,
        STT_HOSTILE		= 2,
    }
}
