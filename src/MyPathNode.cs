using UnityEngine;
using SettlersEngine;

/// <summary>
/// Grid cell whose walkability depends only on IsDont; the context is ignored.
/// </summary>
public class MyPathNode : IPathNode<object>
{
    public MyPathNode()
    { }

    public int X { get; set; }
    public int Y { get; set; }
    public bool IsDont { get; set; }

    public bool IsWalkable (object unused)
    {
        return !IsDont;
    }

}

///
/// This is a specific solver implementation. I've chosen A as the basis for this solver. You could also use Best-First, Dijkstra or GenericTree exactly
/// the same way.
///
/// The reason why we are deriving from SpatialAStar<T,P> and providing the same type parameters back as type parameters is because we can actually derive further
/// and add even more specialization if needed. For example if we wanted our world to also take into consideration of an IUnit that is trying to path, we could
/// change the 'object' to 'IUnit' and add a IUnit parameter to the IsWalkable() signature above.
///
public class MySolver<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
{
    public MySolver(TPathNode[,] inGrid)
        : base(inGrid)
    { }

    /// <summary>
    /// Manhattan distance, e.g. (1,2) to (4,6) gives 3 + 4 = 7.
    /// </summary>
    protected override double Heuristic (PathNode inStart, PathNode inEnd)
    {
        return Mathf.Abs(inStart.X - inEnd.X) + Mathf.Abs(inStart.Y - inEnd.Y);
    }

    /// <summary>
    /// For adjacent cells this gives 1 straight and 2 diagonal, so diagonal steps cost two straight
    /// steps.
    /// </summary>
    protected override double NeighborDistance (PathNode inStart, PathNode inEnd)
    {
        return Heuristic(inStart, inEnd);
    }

}
