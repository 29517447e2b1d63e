using System;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Finishes the user's expansions and tells the board features, which grow into the new area.
	/// </summary>
	public static class BoardExpansionFeatureModel
	{
		public static event Action<int> OnExpansionAdded = delegate { };

		/// <summary>
		/// Finishes an expansion that has matured: it is marked done, the server is told and the
		/// board grows. False when the user has no such expansion, or it is unripe or done.
		/// </summary>
		public static bool CompleteExpansion(int expansionId)
		{
			UserExpansionMessage expansion = SharedBoard.Instance.UserExpansion(expansionId);
			if (expansion == null || !expansion.IsMature() || expansion.IsComplete())
			{
				return false;
			}
			expansion.ExpansionState = UserExpansionMessage.UserExpansionState.DONE;
			ChangeEventController.Instance.AddChangeEvent(new ClickToFinishExpansionChangeEventMessage(expansionId));
			OnExpansionAdded(expansionId);
			return true;
		}
	}
}
