using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// While a cell is dragged, tints the grid slots under it: green where it may go, red where not.
	/// </summary>
	public class HighlightGridOnCellDrag : MonoBehaviour
	{
		private IGrid _grid;
		private System.Collections.Generic.List<IGridSlot> _highlighted = new System.Collections.Generic.List<IGridSlot>();

		public void SetGrid(IGrid grid)
		{
			_grid = grid;
		}

		private void Awake()
		{
			CellEventManager.OnCellDragUpdated += HandleCellDragUpdated;
			CellEventManager.OnCellDragEnded += HandleCellDragEnded;
		}

		private void OnDestroy()
		{
			CellEventManager.OnCellDragUpdated -= HandleCellDragUpdated;
			CellEventManager.OnCellDragEnded -= HandleCellDragEnded;
		}

		private void HandleCellDragUpdated(IEditableGridItem item, Vector3 position)
		{
			Unhighlight();
			if (_grid == null)
			{
				return;
			}
			Color color = _grid.IsObjectPlacementValid(item) ? Color.green : Color.red;
			_highlighted = _grid.GetSlotsOccupiedByObject(item);
			foreach (IGridSlot slot in _highlighted)
			{
				((GridSlot)slot).HighlightSlot(color);
			}
		}

		private void HandleCellDragEnded(IEditableGridItem item, Vector3 position)
		{
			Unhighlight();
		}

		private void Unhighlight()
		{
			foreach (IGridSlot slot in _highlighted)
			{
				((GridSlot)slot).UnhighlightSlot();
			}
			_highlighted.Clear();
		}
	}

	/// <summary>
	/// Holds the entities (game objects of the entity system) an item brings with its cell.
	/// </summary>
	public class MultiEntityItem : MonoBehaviour
	{
		public int[] Entities { get; private set; }

		public void InitializeWithEntities(int[] entities)
		{
			Entities = entities;
		}
	}

	/// <summary>
	/// Shows a bouncing arrow over a target until dismissed.
	/// </summary>
	public class BouncingArrowViewController
	{
		private readonly Transform _target;
		private readonly Direction _direction;
		private readonly Vector3 _offset;
		private readonly Vector3 _worldSpaceOffset;
		private GameObject _arrow;

		public BouncingArrowViewController(Transform target, Direction direction, Vector3 offset, bool destroyIfTargetLost, Vector3 worldSpaceOffset)
		{
			_target = target;
			_direction = direction;
			_offset = offset;
			_worldSpaceOffset = worldSpaceOffset;
		}

		/// <summary>
		/// Puts the arrow up over its target.
		/// </summary>
		public static void Present(BouncingArrowViewController controller)
		{
			controller._arrow = new GameObject("BouncingArrow " + controller._direction);
			controller._arrow.transform.position = controller._target.position + controller._worldSpaceOffset + controller._offset;
		}

		public void Dismiss()
		{
			if (_arrow != null)
			{
				UnityEngine.Object.Destroy(_arrow);
				_arrow = null;
			}
		}
	}
}

namespace Belsavel.Core.MeshMerge
{
	/// <summary>
	/// Merges the meshes of a cell's art for drawing; the cell only looks it up.
	/// </summary>
	public class MeshMergeController : MonoBehaviour
	{
	}
}
