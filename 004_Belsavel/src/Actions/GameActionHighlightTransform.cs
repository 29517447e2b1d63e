/*
 * Marks a transform with a bouncing arrow. Execute may first clear the current selection, then
 * gets or adds a BouncingArrowBehaviour on the target and copies every setting held by this action
 * onto it. Undo destroys that component. Stop does nothing, so the arrow stays until Undo or its
 * own dismissal settings remove it.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.Actions
{
	public class GameActionHighlightTransform : IGameAction 
	{
		private Transform _transform;
		private float     _dismissDuration;
		private bool      _dismissOnAnyTouch;
		private Direction _direction;
		private Vector3   _offset;
		private bool      _selectionManagerDeselect;
		private bool      _destroyIfTargetLost;
		private Vector3   _worldSpaceOffset;

		/// <summary>
		/// Remembered from Execute so Undo can destroy the same component; null before Execute,
		/// after Undo, or when the target was null.
		/// </summary>
		private BouncingArrowBehaviour _bouncingArrowBehaviour;

		public GameActionHighlightTransform(Transform transform,
											bool dissmissOnAnyTouch = true,
											float duration = 0,
											Direction direction = Direction.Down,
											Vector3 offset = default(Vector3),
											bool selectionManagerDeselect = true,
											bool destroyIfTargetLost = false,
											Vector3 worldSpaceOffset = default(Vector3)) 
		{
			_transform                = transform;
			_dismissDuration          = duration;
			_dismissOnAnyTouch        = dissmissOnAnyTouch;
			_direction                = direction;
			_offset                   = offset;
			_selectionManagerDeselect = selectionManagerDeselect;
			_destroyIfTargetLost      = destroyIfTargetLost;
			_worldSpaceOffset         = worldSpaceOffset;
		}
		
		public void Execute()
		{
			if (_transform == null)
			{
				return;
			}

			if (_selectionManagerDeselect)
			{
				Singleton<SelectionManager>.Instance.Deselect();
			}

			// Reuses an arrow component already on the target if one is found, so repeated Execute
			// calls overwrite its settings.
			_bouncingArrowBehaviour = _transform.gameObject.GetOrAddComponent<BouncingArrowBehaviour>();
			_bouncingArrowBehaviour.AutomaticDismissDuration = _dismissDuration;
			_bouncingArrowBehaviour.DismissOnAnyTouch        = _dismissOnAnyTouch;
			_bouncingArrowBehaviour.Direction                = _direction;
			_bouncingArrowBehaviour.Offset                   = _offset;
			_bouncingArrowBehaviour.DestroyIfTargetLost      = _destroyIfTargetLost;
			_bouncingArrowBehaviour.WorldSpaceOffset         = _worldSpaceOffset;
		}

		public void Stop()
		{
		}

		public void Undo()
		{
			// Undo without a prior Execute, or a second Undo, finds null and does nothing.
			if (_bouncingArrowBehaviour != null)
			{
				Object.Destroy(_bouncingArrowBehaviour);
				_bouncingArrowBehaviour = null;
			}
		}
	}
}
