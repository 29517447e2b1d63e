/*
 * Keeps an A* grid graph sized to the board and rescans it whenever the board changes. HandleAwake
 * creates the AstarPath component with one GridGraph and subscribes to board, cell and expansion
 * events. Events that change the board's extent recompute the graph's center and size before
 * rescanning, while cell additions, moves and collider removals only rescan. After each scan a
 * static event tells other code that the graph is current.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{

  public class BoardPathfinder : BoardFeature
  {
    public SharedBoard Model { get { return GameContextModel<BoardMessage, SharedBoard>.Instance; } }

    public const string kPathfinderLayerName = "Pathfinder";

    [SerializeField]
    [DisableInspectorOnPlay]
    private float maxClimb = 0.4f;

    private AstarPath _pathfinder;
    private GridGraph _graph;

    [DisableInspectorOnPlayAttribute]
    [SerializeField]
    private bool scanOnFrameEnd = false;

    public LayerMask pathfindingLayers;
    private bool _scanScheduled = false;

    protected override void HandleAwake()
    {
      _pathfinder = gameObject.AddComponent<AstarPath>();
      _pathfinder.astarData.AddGraph(typeof(GridGraph));
      // The graph just added is the first in the list, so the settings below apply to it.
      _graph = (GridGraph) _pathfinder.graphs.GetFirst();

      _pathfinder.logPathResults = PathLog.None;
      _pathfinder.threadCount = ThreadCount.Four;
      _pathfinder.maxFrameTime = 10;
      _pathfinder.maxNearestNodeDistance = 0.5f;
      _graph.cutCorners = false;
      _graph.neighbours = NumNeighbours.Four;
      _graph.collision.type = ColliderType.Sphere;
      _graph.maxClimb = maxClimb;
      // The layer mask is copied here at Awake, so later changes to pathfindingLayers do not reach
      // the graph.
      _graph.collision.heightMask = pathfindingLayers;
      BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
      BoardManager.OnCellAddedToBoard += HandleOnCellAddedToBoard;
      Cell.CellColliderRemoved += HandleOnCellColliderRemoved;
      BoardExpansionFeatureModel.OnExpansionAdded += HandleOnExpansionAdded;
      BoardManager.OnCellTransformDidChange += HandleOnCellTransformChanged;
      AstarPath.OnLatePostScan += OnLatePostScan;
    }

    override protected void HandleStart() {
      RescanGraph();
    }

    protected override void HandleOnDestroy() {
      BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;
      BoardManager.OnCellAddedToBoard -= HandleOnCellAddedToBoard;
      Cell.CellColliderRemoved -= HandleOnCellColliderRemoved;
      BoardExpansionFeatureModel.OnExpansionAdded -= HandleOnExpansionAdded;
      BoardManager.OnCellTransformDidChange -= HandleOnCellTransformChanged;
      AstarPath.OnLatePostScan -= OnLatePostScan;
    }

    /// <summary>
    /// Centers the graph on the model's center shifted by half a unit on x and z, and sizes it from
    /// the bounding rect scaled by node size. Example: center (5,3) with a 10x8 rect and node size
    /// 1 gives center (4.5,0,2.5) and size 10x8.
    /// </summary>
    protected void RecalculateGraphDimensions()
    {
      var boardRect = Model.BoundingRect;
      var center = Model.Center;

      var offset = new Vector3( -0.5f, 0, -0.5f );

      _graph.center = new Vector3( center.x, 0, center.y ) + offset;
      _graph.unclampedSize = new Vector2( boardRect.width, boardRect.height ) * _graph.nodeSize;
    }

    protected override void ReloadData() {
    }

    private void HandleOnInitialCellsAddedToBoard(List<Cell> cells) {
      ResetGraphDimensions();
    }

    private void HandleOnCellAddedToBoard(Cell cell) {
      RescanGraph();
    }

    private void HandleOnCellColliderRemoved()
    {
      RescanGraph();
    }
    
    private void HandleOnCellTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
    {
      RescanGraph();
    }

    private void HandleOnExpansionAdded(int expansionId) {
      ResetGraphDimensions();
    }

    /// <summary>
    /// Both this event and the one it forwards are static, so subscribers hear scans of every
    /// pathfinder instance.
    /// </summary>
    private void OnLatePostScan(AstarPath script)
    {
      _onBoardPathfinderUpdate();
    }

    /// <summary>
    /// With scanOnFrameEnd set, repeated requests within one frame share a single end-of-frame
    /// scan. The flag clears only after that scan has been queued.
    /// </summary>
    protected void RescanGraph()
    {
      if(scanOnFrameEnd)
      {
        if( !_scanScheduled )
        {
          StartCoroutine( LateRescanGraph() );
          _scanScheduled = true;
        }
      }
      else
      {
        ImmediateRescanGraph();
      }
    }

    private void ImmediateRescanGraph()
    {
      // The scan is queued through RegisterSafeUpdate, not run directly, so it happens when the
      // pathfinding library allows graph changes.
      AstarPath.RegisterSafeUpdate( delegate() {
        AstarPath.active.Scan();
      } );
    }

    private IEnumerator LateRescanGraph()
    {
      yield return new WaitForEndOfFrame();
      ImmediateRescanGraph();
      _scanScheduled = false;
    }

    private static event Action _onBoardPathfinderUpdate = delegate{};
    public static event Action OnBoardPathfinderUpdate
    {
      add    { _onBoardPathfinderUpdate += value; }
      remove { _onBoardPathfinderUpdate -= value; }
    }

    protected void ResetGraphDimensions()
    {
      RecalculateGraphDimensions();
      RescanGraph();
    }

  }

}
