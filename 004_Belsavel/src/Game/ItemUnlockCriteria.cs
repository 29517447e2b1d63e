using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game.Items;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// Met when the item must be unlocked for the user (it has an unlock price) before it is
	/// available at its city hall level.
	/// </summary>
	public class CriterionItemNeedsEarlyUnlock<T> : ICriterion<T>
		where T : ICellBoardItem
	{
		public bool IsCriterionMet(T cellBoardItem)
		{
			AppItem item = ItemFactory.LoadById<AppItem>(cellBoardItem.ItemId);
			return item.Message != null && (item.Message.unlockCost > 0 || item.Message.unlockFavorCost > 0);
		}
	}

	/// <summary>
	/// Met when the user holds the item's unlock.
	/// </summary>
	public class CriterionItemIsUnlocked<T> : ICriterion<T>
		where T : ICellBoardItem
	{
		public bool IsCriterionMet(T cellBoardItem)
		{
			return GameContextModel<BoardMessage, AppBoard>.Instance.UserUnlockedItems.Contains(cellBoardItem.ItemId);
		}
	}
}
