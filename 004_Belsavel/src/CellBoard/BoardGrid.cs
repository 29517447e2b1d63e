using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.ThousandAndOne.Math;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A slot of the board grid: one tile, valid when inside the board's open area; it can be tinted.
	/// </summary>
	public class GridSlot : IGridSlot
	{
		private readonly BoardGrid _grid;

		public GridSlot(BoardGrid grid, IntVector2 position, bool isValid)
		{
			_grid = grid;
			Position = position;
			IsValid = isValid;
		}

		public IntVector2 Position { get; private set; }

		public bool IsValid { get; internal set; }

		public IGridObject Object { get; internal set; }

		public bool ContainsObject
		{
			get { return Object != null; }
		}

		public Vector3 TransformPosition
		{
			get { return _grid.SlotPosition(Position); }
		}

		public bool IsHighlighted { get; private set; }

		public Color HighlightColor { get; private set; }

		public void HighlightSlot(Color color)
		{
			IsHighlighted = true;
			HighlightColor = color;
		}

		public void UnhighlightSlot()
		{
			IsHighlighted = false;
		}
	}

	/// <summary>
	/// The board's grid of one-unit slots over its bounding rectangle; slots outside the valid
	/// areas cannot be built on.
	/// </summary>
	public class BoardGrid : IGrid
	{
		/// <summary>
		/// The layer the grid is drawn on, shown while the board is edited.
		/// </summary>
		public const string kGridLayerName = "Grid";

		private readonly Dictionary<IntVector2, GridSlot> _slots = new Dictionary<IntVector2, GridSlot>();
		private readonly Dictionary<IGridObject, List<GridSlot>> _placed = new Dictionary<IGridObject, List<GridSlot>>();
		private Transform _parent;
		private IntRect _boundingRect;

		/// <summary>
		/// Raised before the slots are thrown away for a new layout.
		/// </summary>
		public event Action OnWillDestroyGrid = delegate { };

		public float SlotSize
		{
			get { return 1f; }
		}

		public void SetParent(Transform parent)
		{
			_parent = parent;
		}

		public void SetupWithBoundingRects(IntRect boundingRect, IntRect[] validRects)
		{
			OnWillDestroyGrid();
			_slots.Clear();
			_placed.Clear();
			_boundingRect = boundingRect;
			AddSlots(boundingRect, validRects);
		}

		/// <summary>
		/// Grows the grid over a newly opened area, keeping what is placed.
		/// </summary>
		public void ExpandWithBoundingRect(IntRect rect)
		{
			AddSlots(rect, new[] { rect });
			int xMin = Math.Min(_boundingRect.x, rect.x), yMin = Math.Min(_boundingRect.y, rect.y);
			int xMax = Math.Max(_boundingRect.x + _boundingRect.width, rect.x + rect.width);
			int yMax = Math.Max(_boundingRect.y + _boundingRect.height, rect.y + rect.height);
			_boundingRect = new IntRect(xMin, yMin, xMax - xMin, yMax - yMin);
		}

		public GridSlot GetSlot(IntVector2 position)
		{
			GridSlot slot;
			_slots.TryGetValue(position, out slot);
			return slot;
		}

		public IGridSlot GetSlotAtPosition(IntVector2 position)
		{
			return GetSlot(position);
		}

		/// <summary>
		/// Every slot of the footprint exists, is valid and is free or covered by the object itself.
		/// </summary>
		public bool IsObjectPlacementValid(IGridObject gridObject)
		{
			foreach (IntVector2 position in Footprint(gridObject))
			{
				GridSlot slot = GetSlot(position);
				if (slot == null || !slot.IsValid || (slot.ContainsObject && slot.Object != gridObject))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The object's position moved inside the bounding rectangle, on the board's axes.
		/// </summary>
		public Vector3 GetObjectPositionInGrid(IGridObject gridObject)
		{
			int x = Mathf.Clamp(gridObject.GridPosition.x, _boundingRect.x, _boundingRect.x + _boundingRect.width - gridObject.Size.x);
			int z = Mathf.Clamp(gridObject.GridPosition.y, _boundingRect.y, _boundingRect.y + _boundingRect.height - gridObject.Size.y);
			return new Vector3(x, 0, z);
		}

		/// <summary>
		/// Marks the slots under the object as covered by it, freeing those it covered before.
		/// </summary>
		public void ObjectPlacedOnGrid(IGridObject gridObject)
		{
			ObjectRemovedFromGrid(gridObject);
			var slots = new List<GridSlot>();
			foreach (IntVector2 position in Footprint(gridObject))
			{
				GridSlot slot = GetSlot(position);
				if (slot != null)
				{
					slot.Object = gridObject;
					slots.Add(slot);
				}
			}
			_placed[gridObject] = slots;
		}

		public void ObjectRemovedFromGrid(IGridObject gridObject)
		{
			List<GridSlot> slots;
			if (_placed.TryGetValue(gridObject, out slots))
			{
				foreach (GridSlot slot in slots.Where(s => s.Object == gridObject))
				{
					slot.Object = null;
				}
				_placed.Remove(gridObject);
			}
		}

		public List<IGridSlot> GetSlotsOccupiedByObject(IGridObject gridObject)
		{
			return Footprint(gridObject).Select(GetSlot).Where(slot => slot != null).Cast<IGridSlot>().ToList();
		}

		/// <summary>
		/// The slots around the footprint at distance layer + 1: all of them up to that distance, or
		/// with ring only those at it; row by row from the lowest, those beside a side before those
		/// off a corner.
		/// </summary>
		public List<IGridSlot> GetSlotsAdjacentToObject(IGridObject gridObject, int layer = 0, bool ring = false)
		{
			int distance = layer + 1;
			int x0 = gridObject.GridPosition.x, y0 = gridObject.GridPosition.y;
			int x1 = x0 + gridObject.Size.x - 1, y1 = y0 + gridObject.Size.y - 1;
			var result = new List<IGridSlot>();
			for (int y = y0 - distance; y <= y1 + distance; y++)
			{
				for (int x = x0 - distance; x <= x1 + distance; x++)
				{
					int away = Math.Max(Math.Max(x0 - x, x - x1), Math.Max(y0 - y, y - y1));
					GridSlot slot = GetSlot(IntVector2.Of(x, y));
					if (slot != null && away > 0 && (!ring || away == distance))
					{
						result.Add(slot);
					}
				}
			}
			return result.OrderBy(slot => IsOffCorner(((GridSlot)slot).Position, x0, y0, x1, y1)).ToList();
		}

		private static bool IsOffCorner(IntVector2 position, int x0, int y0, int x1, int y1)
		{
			return (position.x < x0 || position.x > x1) && (position.y < y0 || position.y > y1);
		}

		internal Vector3 SlotPosition(IntVector2 position)
		{
			var local = new Vector3(position.x * SlotSize, 0, position.y * SlotSize);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		private void AddSlots(IntRect rect, IntRect[] validRects)
		{
			for (int x = rect.x; x < rect.x + rect.width; x++)
			{
				for (int y = rect.y; y < rect.y + rect.height; y++)
				{
					IntVector2 position = IntVector2.Of(x, y);
					bool isValid = validRects.Any(r => x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height);
					GridSlot slot = GetSlot(position);
					if (slot == null)
					{
						_slots[position] = new GridSlot(this, position, isValid);
					}
					else
					{
						slot.IsValid |= isValid;
					}
				}
			}
		}

		private static IEnumerable<IntVector2> Footprint(IGridObject gridObject)
		{
			for (int x = 0; x < gridObject.Size.x; x++)
			{
				for (int y = 0; y < gridObject.Size.y; y++)
				{
					yield return IntVector2.Of(gridObject.GridPosition.x + x, gridObject.GridPosition.y + y);
				}
			}
		}
	}
}
