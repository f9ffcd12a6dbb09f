namespace Strings
{
    /// <summary>
    /// Layer and tag name strings; string equality in C# is case-sensitive by default, so each must
    /// be used exactly as declared.
    /// </summary>
    public static class LayerAndTag
    {
        public const string Default = "Default";
        public const string Ground = "Ground";
        public const string Player = "Player";
        public const string NonPlayer = "NonPlayer";
        public const string UI = "UI";
        public const string NGUI = "NGUI";
    }
}
