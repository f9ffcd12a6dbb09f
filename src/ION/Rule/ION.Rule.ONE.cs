namespace ION.Rule
{
    /// <summary>
    /// Named ones: a single count or level, and the neutral factor that a modifier is added to
    /// (1.0 + 0.2 gives 20% more).
    /// </summary>
    public static class ONE
    {
        public const int INDEX = 1;
        public const float POINT = 1.0f;
    }
}
