using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// Reads the mastery schedule: how many orders a business must complete for each star, and
	/// what a mastered business earns.
	/// </summary>
	public static class MasteryStarUtils
	{
		private static Dictionary<int, int> Schedule
		{
			get { return GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderAmountForMasteryStarSchedule; }
		}

		/// <summary>
		/// The stars (mastery levels) reached with this many orders, e.g. 8 with {1: 3, 2: 8, 3: 15}
		/// gives 2.
		/// </summary>
		public static int GetMasteryStarsForNumberOfOrdersFromMasteryStarsSchedule(int orders)
		{
			return Schedule.Where(level => orders >= level.Value).Select(level => level.Key).DefaultIfEmpty(0).Max();
		}

		/// <summary>
		/// The orders that take a business to the last star.
		/// </summary>
		public static int GetMaxNumberOfOrdersFromMasteryStarsSchedule()
		{
			return Schedule.Values.DefaultIfEmpty(0).Max();
		}

		/// <summary>
		/// The orders between the level before and this one, e.g. 5 for level 2 of {1: 3, 2: 8}; 0
		/// past the last level.
		/// </summary>
		public static int GetAdditionalOrdersForMasteryLevel(int level)
		{
			int orders, previous;
			if (!Schedule.TryGetValue(level, out orders))
			{
				return 0;
			}
			Schedule.TryGetValue(level - 1, out previous);
			return orders - previous;
		}

		/// <summary>
		/// A mastered business earns the revenue per tile for each tile it covers.
		/// </summary>
		public static int GetDailyRevenueWhenMastered(ulong cellId)
		{
			AppCellMessage cell = GameContextModel<BoardMessage, AppBoard>.Instance.GetCellById(cellId);
			IntVector2 size = ItemFactory.LoadById<ICellBoardItem>(cell.BaseCell.itemId).Size;
			return GameContextModel<AppConstantsMessage, AppConstants>.Instance.RevenuePerTile * size.x * size.y;
		}
	}
}
