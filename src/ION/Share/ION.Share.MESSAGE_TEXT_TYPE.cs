/*
 * Message text kinds 0 to 3, with NONE as the zero default.
 */
namespace ION.Share
{
    public enum MESSAGE_TEXT_TYPE
    {
        NONE,
        ERROR,
        ASK,
        OK,
    }
}
