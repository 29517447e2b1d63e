using Belsavel.CellBoard;
using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// Criteria of checking if an item is missing from the cell board
	/// </summary>
	public class OnBoardMissingItemCriterion<T> : ICriterion<T>
		where T : ICellBoardUtils
	{
		private int _unownedItemId;

		/// <summary>
		/// Check if the cell board is missing the given item
		/// </summary>
		/// <param name="unownedItemId">Unowned item id.</param>
		public OnBoardMissingItemCriterion(int unownedItemId)
		{
			_unownedItemId = unownedItemId;
		}

		#region ICriterion implementation

		/// <summary>
		/// True when the item is absent from the counts or its count is zero or below.
		/// </summary>
		public bool IsCriterionMet(T cellBoardUtils)
		{
			var itemCounts = cellBoardUtils.GetOnBoardItemCounts();
			return !itemCounts.ContainsKey(_unownedItemId) || itemCounts[_unownedItemId] <= 0;
		}

		#endregion
	}
}
