/*
 * Runs the assigned action's Execute when this object is selected and its Undo when it is
 * deselected; with no action set, both are ignored.
 */
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.Actions
{
	public class PerformActionOnSelectedBehaviour : MonoBehaviour , ISelectionSubscriber
	{
		public IGameAction Action { private get; set;}

		public void OnManagedSelection()
		{
			if (Action != null)
			{
				Action.Execute();
			}
		}

		public void OnManagedDeselection()
		{
			if (Action != null)
			{
				Action.Undo();
			}
		}

		public bool IsActive()
		{
			return enabled;
		}
	}
}
