namespace ION.Rule
{
    /// <summary>
    /// Numbers of the failure points inside one handler, handed to CSimulationException as its
    /// code: the first check that fails throws ONE, the next TWO, and so on.
    /// </summary>
    public enum FAIL : ushort
    {
        ONE = 1,
        TWO = 2,
        THREE = 3,
        FOUR = 4,
        FIVE = 5,
        SIX = 6,
        SEVEN = 7,
        EIGHT = 8,
        NINE = 9,
        TEN = 10,
        ELEVEN = 11,
    }
}
