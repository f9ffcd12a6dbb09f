namespace ION.Rule
{
    /// <summary>
    /// Named zeros: the first index of an array, a zero amount, and a zero factor.
    /// </summary>
    public static class ZERO
    {
        public const int INDEX = 0;
        public const int VALUE = 0;
        public const float POINT = 0.0f;
    }
}
