namespace SettlersEngine
{
    /// <summary>
    /// A node reports whether it is walkable for a context of the caller's chosen type.
    /// </summary>
    public interface IPathNode<TUserContext>
    {
        bool IsWalkable(TUserContext inContext);
    }
}
