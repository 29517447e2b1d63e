using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game.CellBoard.PositionFinders
{
    /// <summary>
    /// A class to find the recommended position for placing a new item that prioritizes placing
    /// the item next to a road if possible.
    /// </summary>
    public class BoardPositionFinderRoadConnection : IBoardPositionFinder
    {
        /// <summary>
        /// Returns a recommended TransformData (null when none) for a new cell that will be placed on the board.
        /// </summary>
        /// <param name="cell">The cell that will be placed.</param>
        /// <param name="boardManager">A reference to the board manager.</param>
        public TransformData? GetRecommendedPointForNewItem(Cell cell, BoardManager boardManager)
        {
            return GetRecommendedPointForNewItem(cell.Size, cell.Rotation, boardManager);
        }

        /// <summary>
        /// Returns a recommended TransformData (null when none) for a new cell that will be placed on the board.
        /// </summary>
        /// <param name="size">The size of the cell that will be placed.</param>
        /// <param name="rotation">The rotation of the cell that will be placed.</param>
        /// <param name="boardManager">A reference to the board manager.</param>
        /// <param name="forceConnectivity">(Optional) a boolean that will return null if we're unable to find a free space for the new item that is connected to a road.</param>
        public TransformData? GetRecommendedPointForNewItem(IntVector2 size, Quaternion rotation, BoardManager boardManager, bool forceConnectivity = false)
        {
            // The camera focus point is used twice: to order roads and to order candidate
            // footprints, so the chosen spot is near what the player is looking at.
            var cameraLookatPosition = BoardManager.Instance.GetBoardLookatPosition(Camera.main);
            var roads = new List<Cell>(Cell.GetCellsWithCategory(AppCategory.ROAD, 0));
            // Roads are tried nearest-first, and the first road that yields any valid footprint
            // wins, so a farther road with a closer footprint is never considered.
            SortRoadCellsFromPosition(ref roads, cameraLookatPosition);

            // Iterate through roads until we find a valid spot to place the new item
            for (var i = 0; i < roads.Count; i++)
            {
                var road = roads[i] as AppCell;
                // Roads not linked into the network are skipped; placing beside them would not
                // give the building a road connection.
                if (!road.IsRoadConnected)
                {
                    continue;
                }

                // Candidates are collected per road only; a fresh list for each road means results
                // from earlier roads never carry over.
                var gridTestCases = new List<GridTestCase>();
                var freeAdjacentPositions = boardManager.GetFreePositionsAdjacentToCell(road, 0);
                foreach (Vector3 position in freeAdjacentPositions)
                {
                    var adjacentGridPosition = BoardManager.Instance.GetBoardPoint(position);

                    var gridTestCase = IntVector2.Zero;
                    var tempSizeForRotation = size;
                    // Width and height are extents minus one, so a 1x1 item has zero offset and
                    // yields exactly one candidate per side.
                    var width = tempSizeForRotation.x - 1;
                    var height = tempSizeForRotation.y - 1;

                    // Generate test cases
                    var isBelowRoad = adjacentGridPosition.y < road.GridPosition.y;
                    var isAboveRoad = adjacentGridPosition.y > road.GridPosition.y;
                    var isLeftOfRoad = adjacentGridPosition.x < road.GridPosition.x;
                    var isRightOfRoad = adjacentGridPosition.x > road.GridPosition.x;

                    // Only one side is handled per free position; the checks run in the order
                    // bottom, top, right, left, so a diagonal neighbour takes the first matching
                    // branch.
                    if (isBelowRoad)
                    {
                        // Below the road the footprint's top row must touch the road, so its
                        // origin is shifted down by height; e.g. size 3x2 at (5,4) starts at (5,3)
                        // and slides x from 5 to 3.
                        gridTestCase = IntVector2.Of(adjacentGridPosition.x, adjacentGridPosition.y - height);
                        // Sliding the origin left across the full width covers every placement
                        // whose footprint still includes the adjacent tile.
                        while (gridTestCase.x >= adjacentGridPosition.x - width)
                        {
                            AddTestCaseIfValid(ref gridTestCases, gridTestCase, 0, tempSizeForRotation, true);
                            gridTestCase -= IntVector2.Of(1, 0);
                        }
                    }
                    else if (isAboveRoad)
                    {
                        gridTestCase = IntVector2.Of(adjacentGridPosition.x, adjacentGridPosition.y);
                        while (gridTestCase.x >= adjacentGridPosition.x - width)
                        {
                            AddTestCaseIfValid(ref gridTestCases, gridTestCase, 0, tempSizeForRotation, true);
                            gridTestCase -= IntVector2.Of(1, 0);
                        }
                    }
                    else if (isRightOfRoad)
                    {
                        // Right of the road the origin stays on the adjacent column and slides
                        // down by height so every vertical placement touching that tile is tried.
                        gridTestCase = IntVector2.Of(adjacentGridPosition.x, adjacentGridPosition.y);
                        while (gridTestCase.y >= adjacentGridPosition.y - height)
                        {
                            AddTestCaseIfValid(ref gridTestCases, gridTestCase, 0, tempSizeForRotation, true);
                            gridTestCase -= IntVector2.Of(0, 1);
                        }
                    }
                    else if (isLeftOfRoad)
                    {
                        // Left of the road the origin is shifted left by width so the footprint's
                        // right edge touches the road.
                        gridTestCase = IntVector2.Of(adjacentGridPosition.x - width, adjacentGridPosition.y);
                        while (gridTestCase.y >= adjacentGridPosition.y - height)
                        {
                            AddTestCaseIfValid(ref gridTestCases, gridTestCase, 0, tempSizeForRotation, true);

                            gridTestCase -= IntVector2.Of(0, 1);
                        }
                    }
                }

                if (gridTestCases.Count > 0)
                {
                    // Take the first test case and just return it
                    SortTestCasesFromPosition(ref gridTestCases, cameraLookatPosition);
                    // After sorting, the first entry is the candidate closest to the camera focus;
                    // only its grid position is used, and the caller's rotation is returned
                    // unchanged.
                    var placement = gridTestCases.GetFirst().gridObject;
                    var boardPosition = new Vector3(placement.GridPosition.x, 0.0f, placement.GridPosition.y);
                    return new TransformData(boardPosition, rotation);
                }
            }

            // With forced connectivity the caller receives null rather than a spot that is off the
            // road network.
            if (forceConnectivity)
                return null;
            else
            {
                // If we didn't find a spot preferring connectivities - just return a non-connected spot near the focal point on the camera
                var nonConnectedPosition = boardManager.GetNearestFreePositionFromPoint(cameraLookatPosition);
                // This fallback ignores roads entirely and may still be null if the board has no
                // free position.
                return TransformData.MakeNullable(nonConnectedPosition);
            }
        }

        /// <summary>
        /// A candidate is kept only when its origin slot exists, is empty and valid, and the whole
        /// footprint passes the grid's placement check.
        /// </summary>
        private void AddTestCaseIfValid(ref List<GridTestCase> testCases, IntVector2 position, int rotation, IntVector2 size, bool isPreferredRotation)
        {
            var grid = BoardManager.Instance.Grid;
            var gridSlot = grid.GetSlotAtPosition(position);
            if (gridSlot != null && !gridSlot.ContainsObject && gridSlot.IsValid)
            {
                // Rotation is wrapped to 0 once it reaches 360; values above 360 are not reduced
                // further.
                if (rotation >= 360)
                {
                    rotation = 0;
                }

                var testCase = new GridTestCase();
                testCase.gridObject = new GridObject(position, rotation, size);
                testCase.isPreferredRotation = isPreferredRotation;
                if (grid.IsObjectPlacementValid(testCase.gridObject))
                {
                    testCases.Add(testCase);
                }
            }
        }

        private void SortTestCasesFromPosition(ref List<GridTestCase> testCases, Vector3 position)
        {
            testCases.Sort((x, y) =>
            {
                // Preferred-rotation candidates sort first, because the comparison is reversed (y
                // against x) so true comes before false.
                var compareRotation = y.isPreferredRotation.CompareTo(x.isPreferredRotation);
                if (compareRotation != 0)
                {
                    return compareRotation;
                }

                Vector3 xVector = new Vector3(x.gridObject.GridPosition.x, 0, x.gridObject.GridPosition.y);
                Vector3 yVector = new Vector3(y.gridObject.GridPosition.x, 0, y.gridObject.GridPosition.y);
                // Squared distances are compared, which gives the same order as real distance
                // without a square root.
                var compareX = Vector3.SqrMagnitude(xVector - position);
                var compareY = Vector3.SqrMagnitude(yVector - position);
                return compareX.CompareTo(compareY);
            });
        }

        private void SortRoadCellsFromPosition(ref List<Cell> roadCells, Vector3 position)
        {
            roadCells.Sort((x, y) => {
                var compareX = Vector3.SqrMagnitude(x.Position - position);
                var compareY = Vector3.SqrMagnitude(y.Position - position);
                return compareX.CompareTo(compareY);
            });
        }

        class GridTestCase
        {
            public GridObject gridObject;
            public bool isPreferredRotation;
        }

        private int GetRotationFromPositionToCell(Vector3 position, Cell cell)
        {
            // Calculate rotation to look at the cell
            var qRotation = Quaternion.LookRotation(cell.transform.position - position);
            var eulerRotation = qRotation.eulerAngles;
            var yRotation = eulerRotation.y;

            // Round y to nearest multiple of 90
            yRotation = Mathf.Round(yRotation / 90.0f) * 90.0f;
            return Mathf.RoundToInt(yRotation);
        }
    }
}
