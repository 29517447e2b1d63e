// Stand-in for the A* Pathfinding Project asset: only the members the game's files call.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>One node of a scanned graph.</summary>
    public class GraphNode
    {
        internal readonly Vector3 position;
        internal readonly bool walkable;
        internal readonly List<GraphNode> connections = new List<GraphNode>();

        /// <summary>Connected group of walkable nodes (1 and up); 0 for unwalkable nodes.</summary>
        internal int area;

        internal GraphNode(int index, Vector3 position, bool walkable)
        {
            NodeIndex = index;
            this.position = position;
            this.walkable = walkable;
        }

        /// <summary>Number of the node among all nodes of the last scan.</summary>
        public int NodeIndex { get; private set; }
    }

    /// <summary>Result of a nearest-node lookup.</summary>
    public struct NNInfo
    {
        /// <summary>The node found, or null.</summary>
        public GraphNode node;
    }

    public static class PathUtilities
    {
        /// <summary>True when both nodes are walkable and connected to each other by walkable nodes.</summary>
        public static bool IsPathPossible(GraphNode node1, GraphNode node2)
        {
            return node1.walkable && node2.walkable && node1.area == node2.area;
        }
    }
}
