using Belsavel.GameModes;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Puts an item into its edit mode while the user has it selected: its object hears
	/// "UserDidEnterCellEditMode" and "DidEnterCellEditMode" when it is selected,
	/// "WillLeaveCellEditMode", "UserDidLeaveCellEditMode" and "DidLeaveCellEditMode" when it is let
	/// go, and "UpdateMaterials" as it is dragged, so its look follows where it may go. Selected
	/// while the board is being designed, the item is moved in EditableItemEditMode until let go.
	/// </summary>
	public class EditableItemEditModeHandler : MonoBehaviour
	{
		public bool IsSelected
		{
			get { return SelectionManager.IsInstantiated() && SelectionManager.Instance.IsSelected(gameObject); }
		}

		private void OnSelected()
		{
			if (GameMode.IsActive(typeof(BoardDesignMode)))
			{
				GameModeManager.Instance.EnableGameMode<EditableItemEditMode>();
			}
			SendMessage("UserDidEnterCellEditMode", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("DidEnterCellEditMode", SendMessageOptions.DontRequireReceiver);
		}

		private void OnDeselected()
		{
			BroadcastMessage("WillLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);
			SendMessage("UserDidLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("DidLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);
			if (GameMode.IsActive(typeof(EditableItemEditMode)))
			{
				GameModeManager.Instance.EnablePreviousGameMode();
			}
		}

		/// <summary>
		/// While the board is being designed, a tap on the item selects it for editing.
		/// </summary>
		private void BoardDesignModeOnObjectTapEnded(TappableObject tappableObject)
		{
			SelectionManager.Instance.SelectObject(gameObject);
		}

		private void EditableItemEditModeOnObjectTapEnded(TappableObject tappableObject)
		{
			SelectionManager.Instance.SelectObject(gameObject);
		}

		private void OnDragUpdated(DraggableObject draggableObject)
		{
			SendMessage("UpdateMaterials", false, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Once let go the item stands where it was committed, or back where it was.
		/// </summary>
		private void OnDragEnded(DraggableObject draggableObject)
		{
			SendMessage("UpdateMaterials", false, SendMessageOptions.DontRequireReceiver);
		}
	}
}
