/*
 * Wraps an A* Seeker on a game object to request paths, shifting every computed path point by a
 * fixed offset. It also offers a static check for whether two world points are connected on the
 * active graph.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Pathfinding;

using Belsavel.Core;

namespace Belsavel.CellBoard {

public class PathfindingAgent : MonoBehaviour {
  private Seeker _seeker;
  public Vector3 pathOffset = default(Vector3);

  /// <summary>
  /// Returns false when no graph is active, when either point has no nearest node, or when both
  /// points map to the same node unless allowSameNode is set.
  /// </summary>
  public static bool PathExists(Vector3 pointA, Vector3 pointB, bool allowSameNode = false) {
    if (AstarPath.active == null) {
      return false;
    }

    var nearestNodeA = AstarPath.active.GetNearest(pointA);
    var node1 = nearestNodeA.node;

    var nearestNodeB = AstarPath.active.GetNearest(pointB);
    var node2 = nearestNodeB.node;

    var pathPossible = false;

    if (node1 != null && node2 != null) {
      // Allow for agents to move around the same cell.
      if (allowSameNode || node1.NodeIndex != node2.NodeIndex)
      {
        pathPossible = PathUtilities.IsPathPossible(node1, node2);
      }
    }

    return pathPossible;
  }

  private void Awake() {
    this._seeker = this.gameObject.GetOrAddComponent<Seeker>();
    // Hooking postProcessPath passes every path this seeker finishes through the offset before
    // callers see it.
    this._seeker.postProcessPath += this.PostProcessPath;
  }

  /// <summary>
  /// Builds a new point list with pathOffset added to each point. Example: an offset of (0,0.5,0)
  /// turns (2,0,3) into (2,0.5,3).
  /// </summary>
  private void PostProcessPath(Path p) {
    var vectorPath = p.vectorPath;
    var newVectorPath = new List<Vector3>();
    for (var i = 0; i < vectorPath.Count; i++) {
      Vector3 pos;
      {
        var pathVector = vectorPath[i];
        pos = new Vector3(pathVector.x + this.pathOffset.x,
                          vectorPath[i].y + this.pathOffset.y,
                          vectorPath[i].z + this.pathOffset.z);
      }
      newVectorPath.Add(pos);
    }
    p.vectorPath = newVectorPath;
  }

  public void RequestPathToPosition(Vector3 destination, Action<Vector3[]> onPathCalculated, Action onPathNotFound) {
    // If our destination is our current position, return empty path AI will immediately consider itself there.
    if (destination.EqualsVector3(this.transform.position)) {
      onPathCalculated(new Vector3[0]);
      return;
    }

    // A path with an error goes to onPathNotFound. A found path's points are passed on as an
    // array.
    this._seeker.StartPath(this.transform.position, destination, delegate(Path path) {
      if (path.error) {
        onPathNotFound();
        return;
      }
      onPathCalculated(path.vectorPath.ToArray());
    });
  }

  /// <summary>
  /// True while the seeker still has a path in progress.
  /// </summary>
  public bool IsRequestingPath () {
    return !this._seeker.IsDone();
  }
}
}
