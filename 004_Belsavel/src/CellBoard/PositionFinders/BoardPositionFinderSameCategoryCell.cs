/*
 * Picks a spot for a new cell next to cells of the same item category, trying them in order of
 * distance from the board center. With no such cells, it falls back to the nearest free position
 * from the board center. When every such cell is surrounded, it asks for the nearest free position
 * around the first sorted cell.
 */
namespace Belsavel.CellBoard.PositionFinders
{
    using System.Collections.Generic;
    using Core;
    using UnityEngine;
    using S8Debug = Core.Debug;

    public class BoardPositionFinderSameCategoryCell : IBoardPositionFinder
    {
        public TransformData? GetRecommendedPointForNewItem(Cell cell, BoardManager boardManager)
        {
            // Rotatable cells take the rotation of the cell they join; other cells keep their own.
            bool cellMatchesRotation = cell.CanRotateCell();
            Cell[] validCells = Cell.GetCellsWithCategory(cell.item.Category);
            if (validCells.IsEmpty())
            {
                Vector3? validPosition = boardManager.GetNearestFreePositionFromPoint(boardManager.BoardCenter);
                // Rotatable cells get only a position here, with no rotation passed.
                if (cellMatchesRotation)
                {
                    return TransformData.MakeNullable(validPosition);
                }
                else
                {
                    return TransformData.MakeNullable(validPosition, cell.transform.rotation);
                }
            }

            List<Cell> sortedCells = new List<Cell>(validCells);
            sortedCells.Sort(Cell.CompareCellsByDistanceToBoardCenter);
            // The first cell with any free adjacent slot wins, using the first slot listed.
            foreach (Cell orderedCell in sortedCells)
            {
                Vector3[] freePositions = boardManager.GetFreePositionsAdjacentToCell(orderedCell);
                if (freePositions.IsEmpty())
                {
                    continue;
                }
                Quaternion rotation = !cellMatchesRotation ? cell.transform.rotation : orderedCell.transform.rotation;
                return new TransformData(freePositions.GetFirst(), rotation);
            }

            // When all cells are full, return next to the closest one
            Cell firstCell = sortedCells.GetFirst();
            // The position may be null when no free slot is found around that cell.
            Vector3? freePosition = boardManager.GetNearestFreePositionFromCell(firstCell);
            Quaternion defaultRotation = !cellMatchesRotation ? cell.transform.rotation : firstCell.transform.rotation;
            return TransformData.MakeNullable(freePosition, defaultRotation);
        }
    }
}
