// Stand-in for the A* Pathfinding Project asset: only the members the game's files call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>How much is logged about each path; the stand-in logs nothing.</summary>
    public enum PathLog
    {
        None
    }

    /// <summary>How many pathfinding threads to run; the stand-in computes paths on the main thread.</summary>
    public enum ThreadCount
    {
        Four
    }

    /// <summary>The graphs of an AstarPath.</summary>
    public class AstarData
    {
        internal NavGraph[] graphs = new NavGraph[0];

        /// <summary>Creates a graph of the given NavGraph type and appends it to the graphs.</summary>
        public NavGraph AddGraph(Type type)
        {
            NavGraph graph = (NavGraph)Activator.CreateInstance(type);
            Array.Resize(ref graphs, graphs.Length + 1);
            graphs[graphs.Length - 1] = graph;
            return graph;
        }
    }

    /// <summary>
    /// Holds the graphs, scans them, and computes the paths seekers request: the paths queued before
    /// this component's Update are searched there, in request order, on the main thread.
    /// </summary>
    public class AstarPath : MonoBehaviour
    {
        /// <summary>The last AstarPath woken, until it is destroyed.</summary>
        public static AstarPath active;

        /// <summary>Raised at the end of each Scan.</summary>
        public static event Action<AstarPath> OnLatePostScan;

        public readonly AstarData astarData = new AstarData();

        /// <summary>Kept as set; nothing is logged.</summary>
        public PathLog logPathResults;

        /// <summary>Kept as set; paths are searched on the main thread.</summary>
        public ThreadCount threadCount;

        /// <summary>Kept as set; every queued path is searched in one Update.</summary>
        public float maxFrameTime = 10f;

        /// <summary>How far, in the graph's plane, a point may lie from the node GetNearest or a path end uses.</summary>
        public float maxNearestNodeDistance = 100f;

        private static readonly Queue<Action> safeUpdates = new Queue<Action>();

        private readonly Queue<Path> queue = new Queue<Path>();

        public NavGraph[] graphs
        {
            get { return astarData.graphs; }
        }

        /// <summary>
        /// Runs the callback at the start of the active AstarPath's next Update, before the paths
        /// queued there, as the asset does once its pathfinding threads have paused.
        /// </summary>
        public static void RegisterSafeUpdate(Action callback)
        {
            safeUpdates.Enqueue(callback);
        }

        private void Awake()
        {
            active = this;
        }

        private void OnDestroy()
        {
            if (active == this)
            {
                active = null;
                safeUpdates.Clear();
            }
        }

        /// <summary>
        /// Rebuilds every graph's nodes from the colliders in the scene, numbers the nodes, groups
        /// the walkable ones into connected areas, then raises OnLatePostScan.
        /// </summary>
        public void Scan()
        {
            int nextIndex = 0;
            foreach (NavGraph graph in graphs)
            {
                graph.Scan(ref nextIndex);
            }
            int nextArea = 1;
            foreach (NavGraph graph in graphs)
            {
                foreach (GraphNode node in graph.nodes)
                {
                    if (node.walkable && node.area == 0)
                    {
                        FloodFill(node, nextArea++);
                    }
                }
            }
            if (OnLatePostScan != null)
            {
                OnLatePostScan(this);
            }
        }

        /// <summary>The node nearest to the position (walkable or not), or no node when none lies within maxNearestNodeDistance.</summary>
        public NNInfo GetNearest(Vector3 position)
        {
            return new NNInfo { node = Nearest(position, false) };
        }

        internal void Enqueue(Path path)
        {
            queue.Enqueue(path);
        }

        private void Update()
        {
            for (int count = safeUpdates.Count; count > 0; count--)
            {
                safeUpdates.Dequeue()();
            }
            // Paths requested from a callback wait for the next Update.
            for (int count = queue.Count; count > 0; count--)
            {
                Path path = queue.Dequeue();
                Search(path);
                path.seeker.Complete(path);
            }
        }

        private static void FloodFill(GraphNode start, int area)
        {
            Queue<GraphNode> open = new Queue<GraphNode>();
            start.area = area;
            open.Enqueue(start);
            while (open.Count > 0)
            {
                foreach (GraphNode next in open.Dequeue().connections)
                {
                    if (next.area == 0)
                    {
                        next.area = area;
                        open.Enqueue(next);
                    }
                }
            }
        }

        private GraphNode Nearest(Vector3 position, bool walkableOnly)
        {
            GraphNode best = null;
            float bestDistance = float.PositiveInfinity;
            foreach (NavGraph graph in graphs)
            {
                float distance;
                GraphNode node = graph.GetNearest(position, maxNearestNodeDistance, walkableOnly, out distance);
                if (node != null && distance < bestDistance)
                {
                    best = node;
                    bestDistance = distance;
                }
            }
            return best;
        }

        /// <summary>
        /// A* from the walkable node nearest the start to the one nearest the end, over the node
        /// connections with straight-line costs; fills vectorPath with the node positions, or sets
        /// error when an end has no node or the end cannot be reached.
        /// </summary>
        private void Search(Path path)
        {
            GraphNode start = Nearest(path.startPoint, true);
            GraphNode end = Nearest(path.endPoint, true);
            if (start == null || end == null)
            {
                path.error = true;
                return;
            }
            Dictionary<GraphNode, float> cost = new Dictionary<GraphNode, float> { { start, 0f } };
            Dictionary<GraphNode, GraphNode> parent = new Dictionary<GraphNode, GraphNode>();
            HashSet<GraphNode> closed = new HashSet<GraphNode>();
            PriorityQueue<GraphNode, (float, int)> open = new PriorityQueue<GraphNode, (float, int)>();
            open.Enqueue(start, (Vector3.Distance(start.position, end.position), start.NodeIndex));
            GraphNode node;
            while (open.TryDequeue(out node, out _) && node != end)
            {
                if (!closed.Add(node))
                {
                    continue;
                }
                foreach (GraphNode next in node.connections)
                {
                    float g = cost[node] + Vector3.Distance(node.position, next.position);
                    float old;
                    if (!closed.Contains(next) && (!cost.TryGetValue(next, out old) || g < old))
                    {
                        cost[next] = g;
                        parent[next] = node;
                        open.Enqueue(next, (g + Vector3.Distance(next.position, end.position), next.NodeIndex));
                    }
                }
            }
            if (node != end)
            {
                path.error = true;
                return;
            }
            for (; node != start; node = parent[node])
            {
                path.vectorPath.Add(node.position);
            }
            path.vectorPath.Add(start.position);
            path.vectorPath.Reverse();
        }
    }
}
