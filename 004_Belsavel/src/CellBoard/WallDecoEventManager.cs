/*
 * Relays drag, rotate and edit-mode callbacks from a wall decoration's GameObject to static
 * events, passing the IEditableGridItem found on that GameObject. Subscribers therefore hear about
 * every decoration through one shared set of events, without referencing individual objects.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.CellBoard
{
	public class WallDecoEventManager : MonoBehaviour
	{
		private IEditableGridItem _editableGridItem;

		public IEditableGridItem EditableGridItem
		{
			get
			{
				// The lookup is cached only once found; while no component is present, every
				// access searches again and yields null.
				if (_editableGridItem == null)
				{
					_editableGridItem = gameObject.GetComponent<IEditableGridItem>();
				}
			
				return _editableGridItem;
			}
		}
		
			
		public delegate void WallDecoDragCallback(IEditableGridItem cell, Vector3 position);
		public delegate void WallDecoRotateCallback(IEditableGridItem cell, Quaternion rotation);
		
		/// <summary>
		/// Each event starts with an empty handler, so raising it needs no null check even with no
		/// subscribers.
		/// </summary>
		public static event WallDecoDragCallback OnWallDecoDragStarted = (cell, pos) => {};
		public static event WallDecoDragCallback OnWallDecoDragUpdated = (cell, pos) => {};
		public static event WallDecoDragCallback OnWallDecoDragEnded = (cell, pos) => {};
		public static event WallDecoRotateCallback OnWallDecoRotated = (cell, rot) => {};
		
		
		public static event Action<IEditableGridItem> OnDidEnterWallDecoEditMode = _ => {};
		public static event Action<IEditableGridItem> OnWillLeaveWallDecoEditMode = _ => {};
		public static event Action<IEditableGridItem> OnDidLeaveWallDecoEditMode = _ => {};
		
		private void OnDragStarted(DraggableObject draggableObject)
		{
			OnWallDecoDragStarted(EditableGridItem, draggableObject.transform.position);
		}
		
		private void OnDragUpdated(DraggableObject draggableObject)
		{
			OnWallDecoDragUpdated(EditableGridItem, draggableObject.transform.position);
		}
		
		private void OnDragEnded(DraggableObject draggableObject)
		{
			// Drag events pass the world position, while rotation below passes localRotation.
			OnWallDecoDragEnded(EditableGridItem, draggableObject.transform.position);
		}
		
		private void OnObjectRotated(RotatableObject rotatableObject)
		{
			OnWallDecoRotated(EditableGridItem, rotatableObject.transform.localRotation);
		}

		private void DidEnterCellEditMode()
		{
			OnDidEnterWallDecoEditMode(EditableGridItem);
		}
		
		private void WillLeaveCellEditMode()
		{
			OnWillLeaveWallDecoEditMode(EditableGridItem);
		}
		
		private void DidLeaveCellEditMode()
		{
			OnDidLeaveWallDecoEditMode(EditableGridItem);
		}
	}
}
