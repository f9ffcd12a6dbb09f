namespace ION.Rule
{
    /// <summary>
    /// AI kinds of a mob; AI_NONE runs no AI.
    /// </summary>
    public enum AI_TYPE
    {
        AI_NONE = 0,
        AI_01,
    }
}
