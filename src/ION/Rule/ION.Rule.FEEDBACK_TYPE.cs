namespace ION.Rule
{
    /// <summary>
    /// Kinds of feedback of a socket link, named by the socket link table (@TYPE).
    /// </summary>
    public enum FEEDBACK_TYPE
    {
        FEEDBACK_UNKNOWN = 0,
        FEEDBACK_ALL,
    }
}
