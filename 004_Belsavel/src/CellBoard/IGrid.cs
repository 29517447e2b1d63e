using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.ThousandAndOne.Math;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Something that covers a rectangle of grid slots: Size slots from GridPosition towards +x and
	/// +z (grid y is board z), at GridRotation degrees.
	/// </summary>
	public interface IGridObject
	{
		IntVector2 GridPosition { get; }
		IntVector2 Size { get; }
		int GridRotation { get; }
	}

	public interface IGridSlot
	{
		bool ContainsObject { get; }
		bool IsValid { get; }
		Vector3 TransformPosition { get; }
	}

	/// <summary>
	/// The slots of the board: which are inside its valid areas and which objects cover them.
	/// </summary>
	public interface IGrid
	{
		float SlotSize { get; }
		void SetParent(Transform parent);
		void SetupWithBoundingRects(IntRect boundingRect, IntRect[] validRects);
		void ExpandWithBoundingRect(IntRect rect);
		bool IsObjectPlacementValid(IGridObject gridObject);
		Vector3 GetObjectPositionInGrid(IGridObject gridObject);
		void ObjectPlacedOnGrid(IGridObject gridObject);
		void ObjectRemovedFromGrid(IGridObject gridObject);
		List<IGridSlot> GetSlotsAdjacentToObject(IGridObject gridObject, int layer = 0, bool ring = false);
		List<IGridSlot> GetSlotsOccupiedByObject(IGridObject gridObject);
		IGridSlot GetSlotAtPosition(IntVector2 position);
	}

	public class GridObject : IGridObject
	{
		public GridObject(IntVector2 gridPosition, int gridRotation, IntVector2 size)
		{
			GridPosition = gridPosition;
			GridRotation = gridRotation;
			Size = size;
		}

		public IntVector2 GridPosition { get; private set; }

		public IntVector2 Size { get; private set; }

		public int GridRotation { get; private set; }
	}

	public static class GridObjectExtensions
	{
		/// <summary>
		/// True when the two footprints share an edge without overlapping.
		/// </summary>
		public static bool IsAdjacentToGridObject(this IGridObject a, IGridObject b)
		{
			int aX2 = a.GridPosition.x + a.Size.x, aY2 = a.GridPosition.y + a.Size.y;
			int bX2 = b.GridPosition.x + b.Size.x, bY2 = b.GridPosition.y + b.Size.y;
			bool xOverlap = a.GridPosition.x < bX2 && b.GridPosition.x < aX2;
			bool yOverlap = a.GridPosition.y < bY2 && b.GridPosition.y < aY2;
			bool xTouch = aX2 == b.GridPosition.x || bX2 == a.GridPosition.x;
			bool yTouch = aY2 == b.GridPosition.y || bY2 == a.GridPosition.y;
			return (xTouch && yOverlap) || (yTouch && xOverlap);
		}
	}
}
