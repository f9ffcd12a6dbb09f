/*
 * States valued 0 to 10 in declaration order, so each *_REQUEST name is exactly one below the
 * state it names (for example SS_START_REQUEST 3, SS_START 4), and SS_ALL is 11.
 */
namespace ION.Rule
{
    public enum SKILL_STATE
    {
        SS_UNKNOWN,
        SS_IDLE,
        SS_MOVE,
        SS_START_REQUEST,
        SS_START,
        SS_STARTLOOP,
        SS_INVOKE_REQUEST,
        SS_INVOKE,
        SS_INVOKE_LOOP,
        SS_COMPLETE_REQUEST,
        SS_COMPLETE,
        SS_ALL,
    }
}
