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

		/// <summary>
		/// Whether citizens and cars go about the town.
		/// </summary>
		public bool CitizenEnabled
		{
			get { return Data.citizenEnabled; }
		}

		/// <summary>
		/// How many of them may be out, by the number of road tiles on the board.
		/// </summary>
		public SpawnLimitMessage[] CitizenSpawnSchedule
		{
			get { return Data.citizenSpawnSchedule == null || Data.citizenSpawnSchedule.values == null ? new SpawnLimitMessage[0] : Data.citizenSpawnSchedule.values; }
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
