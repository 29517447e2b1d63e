using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's constants ("AppConstants").
	/// </summary>
	public class AppConstants : GameContextModel<AppConstantsMessage, AppConstants>
	{
		/// <summary>
		/// The orders a business must have completed to reach each mastery level.
		/// </summary>
		public Dictionary<int, int> OrderAmountForMasteryStarSchedule
		{
			get { return Data.orderAmountForMasteryStarSchedule == null ? new Dictionary<int, int>() : Data.orderAmountForMasteryStarSchedule.data; }
		}
	}

	public static class AppCellMessageExtensions
	{
		/// <summary>
		/// A business is mastered once it has completed the orders of the highest mastery level.
		/// </summary>
		public static bool IsMastered(this AppCellMessage cell)
		{
			AppConstants constants = AppConstants.Instance;
			Dictionary<int, int> schedule = constants == null ? null : constants.OrderAmountForMasteryStarSchedule;
			return schedule != null && schedule.Count > 0 && cell.completedOrders >= schedule.Values.Max();
		}
	}
}
