// Stand-in for the SettlersEngine A* library's solver (its priority queue and node interfaces stand beside it in this folder).
using System.Collections.Generic;
using UnityEngine;

namespace SettlersEngine
{
    /// <summary>
    /// A* over a grid indexed [x, y]. A cell is a neighbour of the eight around it; the cells the
    /// path enters must be walkable for the caller's context, the start cell need not be. The
    /// step cost and the estimate to the goal come from the subclass.
    /// </summary>
    public abstract class SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
    {
        /// <summary>
        /// One grid cell during a search.
        /// </summary>
        public class PathNode
        {
            public int X { get; private set; }
            public int Y { get; private set; }
            public TPathNode UserContext { get; private set; }

            public PathNode(int nX, int nY, TPathNode rUserContext)
            {
                X = nX;
                Y = nY;
                UserContext = rUserContext;
            }
        }

        /// <summary>
        /// A place in the open list. A cell reached again more cheaply gets a new entry; the older
        /// one is skipped when it comes out.
        /// </summary>
        private class OpenEntry : IIndexedObject
        {
            public PathNode Node;
            public double F;
            public int Index { get; set; }
        }

        private class OpenEntryComparer : IComparer<OpenEntry>
        {
            public int Compare(OpenEntry a, OpenEntry b)
            {
                return a.F.CompareTo(b.F);
            }
        }

        private TPathNode[,] m_Grid;
        private PathNode[,] m_Nodes;
        private int m_nWidth;
        private int m_nHeight;

        public SpatialAStar(TPathNode[,] inGrid)
        {
            m_Grid = inGrid;
            m_nWidth = inGrid.GetLength(0);
            m_nHeight = inGrid.GetLength(1);
            m_Nodes = new PathNode[m_nWidth, m_nHeight];
            for (int x = 0; x < m_nWidth; x++)
            {
                for (int y = 0; y < m_nHeight; y++)
                {
                    m_Nodes[x, y] = new PathNode(x, y, inGrid[x, y]);
                }
            }
        }

        /// <summary>
        /// Estimated cost from inStart to inEnd.
        /// </summary>
        protected abstract double Heuristic(PathNode inStart, PathNode inEnd);

        /// <summary>
        /// Cost of the step between two neighbouring cells.
        /// </summary>
        protected abstract double NeighborDistance(PathNode inStart, PathNode inEnd);

        /// <summary>
        /// The grid cells from start to end, both included, or null when either lies outside the
        /// grid or no path joins them.
        /// </summary>
        public LinkedList<TPathNode> Search(Vector2 inStartNode, Vector2 inEndNode, TUserContext inUserContext)
        {
            int nStartX = (int)inStartNode.x;
            int nStartY = (int)inStartNode.y;
            int nEndX = (int)inEndNode.x;
            int nEndY = (int)inEndNode.y;
            if (!IsInside(nStartX, nStartY) || !IsInside(nEndX, nEndY))
            {
                return null;
            }

            PathNode rStart = m_Nodes[nStartX, nStartY];
            PathNode rEnd = m_Nodes[nEndX, nEndY];

            double[,] g = new double[m_nWidth, m_nHeight];
            bool[,] opened = new bool[m_nWidth, m_nHeight];
            bool[,] closed = new bool[m_nWidth, m_nHeight];
            PathNode[,] cameFrom = new PathNode[m_nWidth, m_nHeight];

            PriorityQueue<OpenEntry> rOpen = new PriorityQueue<OpenEntry>(new OpenEntryComparer());
            g[nStartX, nStartY] = 0;
            opened[nStartX, nStartY] = true;
            rOpen.Push(new OpenEntry { Node = rStart, F = Heuristic(rStart, rEnd) });

            while (rOpen.Count > 0)
            {
                PathNode rCurrent = rOpen.Pop().Node;
                if (closed[rCurrent.X, rCurrent.Y])
                {
                    continue;
                }
                if (rCurrent == rEnd)
                {
                    return Trace(cameFrom, rEnd);
                }
                closed[rCurrent.X, rCurrent.Y] = true;

                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        int x = rCurrent.X + dx;
                        int y = rCurrent.Y + dy;
                        if ((dx == 0 && dy == 0) || !IsInside(x, y) || closed[x, y])
                        {
                            continue;
                        }

                        PathNode rNeighbor = m_Nodes[x, y];
                        if (m_Grid[x, y] == null || !m_Grid[x, y].IsWalkable(inUserContext))
                        {
                            continue;
                        }

                        double dG = g[rCurrent.X, rCurrent.Y] + NeighborDistance(rCurrent, rNeighbor);
                        if (opened[x, y] && dG >= g[x, y])
                        {
                            continue;
                        }

                        opened[x, y] = true;
                        g[x, y] = dG;
                        cameFrom[x, y] = rCurrent;
                        rOpen.Push(new OpenEntry { Node = rNeighbor, F = dG + Heuristic(rNeighbor, rEnd) });
                    }
                }
            }

            return null;
        }

        private bool IsInside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < m_nWidth && y < m_nHeight;
        }

        private LinkedList<TPathNode> Trace(PathNode[,] cameFrom, PathNode rEnd)
        {
            LinkedList<TPathNode> rPath = new LinkedList<TPathNode>();
            for (PathNode rNode = rEnd; rNode != null; rNode = cameFrom[rNode.X, rNode.Y])
            {
                rPath.AddFirst(rNode.UserContext);
            }
            return rPath;
        }
    }
}
