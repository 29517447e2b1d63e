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
	/// Shows a bouncing arrow at a target until dismissed (see BouncingArrow).
	/// </summary>
	public class BouncingArrowViewController
	{
		private readonly Transform _target;
		private readonly Direction _direction;
		private readonly Vector3 _offset;
		private readonly bool _destroyIfTargetLost;
		private readonly Vector3 _worldSpaceOffset;
		private GameObject _arrow;

		public BouncingArrowViewController(Transform target, Direction direction, Vector3 offset, bool destroyIfTargetLost, Vector3 worldSpaceOffset)
		{
			_target = target;
			_direction = direction;
			_offset = offset;
			_destroyIfTargetLost = destroyIfTargetLost;
			_worldSpaceOffset = worldSpaceOffset;
		}

		/// <summary>
		/// Puts the arrow up at its target.
		/// </summary>
		public static void Present(BouncingArrowViewController controller)
		{
			controller._arrow = new GameObject("BouncingArrow " + controller._direction);
			BouncingArrow arrow = controller._arrow.AddComponent<BouncingArrow>();
			arrow.Target = controller._target;
			arrow.Offset = controller._offset;
			arrow.WorldSpaceOffset = controller._worldSpaceOffset;
			arrow.DestroyIfTargetLost = controller._destroyIfTargetLost;
			arrow.transform.rotation = Quaternion.Euler(0, 0, controller._direction == Direction.Right ? 90 : controller._direction == Direction.West ? -90 : 0);
			arrow.Follow();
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

	/// <summary>
	/// An arrow on the screen, turned the way it points (down unless to the right or west), kept
	/// on the screen point of its target: the world offset is added before the target is seen
	/// through the main camera, the offset after. Once the target is gone the arrow stays where it
	/// was, or goes too when DestroyIfTargetLost.
	/// </summary>
	public class BouncingArrow : MonoBehaviour
	{
		public Transform Target { get; set; }
		public Vector3 Offset { get; set; }
		public Vector3 WorldSpaceOffset { get; set; }
		public bool DestroyIfTargetLost { get; set; }

		public void Follow()
		{
			if (Target == null)
			{
				if (DestroyIfTargetLost)
				{
					Destroy(gameObject);
				}
				return;
			}
			transform.position = Camera.main.WorldToScreenPoint(Target.position + WorldSpaceOffset) + Offset;
		}

		private void LateUpdate()
		{
			Follow();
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
