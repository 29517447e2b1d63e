// Stand-in for the A* Pathfinding Project asset: only the members the game's files call.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    /// <summary>A path request and, once searched, its result.</summary>
    public class Path
    {
        internal readonly Vector3 startPoint;
        internal readonly Vector3 endPoint;
        internal readonly Seeker seeker;
        internal readonly OnPathDelegate callback;

        internal Path(Vector3 start, Vector3 end, Seeker seeker, OnPathDelegate callback)
        {
            startPoint = start;
            endPoint = end;
            this.seeker = seeker;
            this.callback = callback;
        }

        /// <summary>Positions of the path's nodes from start to end; empty when the search failed.</summary>
        public List<Vector3> vectorPath = new List<Vector3>();

        /// <summary>True when no path was found.</summary>
        public bool error { get; internal set; }
    }

    /// <summary>Requests paths from the active AstarPath for the object it is on.</summary>
    public class Seeker : MonoBehaviour
    {
        /// <summary>Called with each finished path before its StartPath callback; it may replace vectorPath.</summary>
        public OnPathDelegate postProcessPath;

        private int pending;

        /// <summary>
        /// Queues a path from start to end; the active AstarPath searches it in its next Update and
        /// then postProcessPath and the callback get it. With no active AstarPath, the path fails at once.
        /// </summary>
        public void StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            Path path = new Path(start, end, this, callback);
            pending++;
            if (AstarPath.active)
            {
                AstarPath.active.Enqueue(path);
                return;
            }
            path.error = true;
            Complete(path);
        }

        /// <summary>True when every path this seeker requested has been returned.</summary>
        public bool IsDone()
        {
            return pending == 0;
        }

        /// <summary>Hands a finished path on; a destroyed seeker gets no callbacks.</summary>
        internal void Complete(Path path)
        {
            pending--;
            if (!this)
            {
                return;
            }
            if (postProcessPath != null)
            {
                postProcessPath(path);
            }
            if (path.callback != null)
            {
                path.callback(path);
            }
        }
    }
}
