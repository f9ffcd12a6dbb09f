namespace SettlersEngine
{
    /// <summary>
    /// Exposes a readable and writable integer Index.
    /// </summary>
    public interface IIndexedObject
    {
        int Index { get; set; }
    }
}
