namespace ION.Network
{
    /// <summary>
    /// One connection of a network manager, kept per daemon type.
    /// </summary>
    public interface INetworkHandler
    {
        ushort MagicIndex { get; set; }
        void Close();
    }
}
