using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using UnityEngine;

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

		/// <summary>
		/// Speed-ups of this many seconds or fewer cost nothing.
		/// </summary>
		public int FreeSpeedupThreshold
		{
			get { return Data.freeSpeedupThreshold; }
		}

		public double SpeedupMultiplier
		{
			get { return Data.speedupMultiplier; }
		}

		public int MinSpeedupPrice
		{
			get { return Data.minSpeedupPrice; }
		}

		/// <summary>
		/// The level from which the user is offered gems to buy.
		/// </summary>
		public int HomeFavorButtonMinLevel
		{
			get { return Data.homeFavorButtonMinLevel; }
		}

		/// <summary>
		/// Seconds after which the city hall revenue stops growing.
		/// </summary>
		public long MaxRevenueAccumulationTime
		{
			get { return Data.maxRevenueAccumulationTime; }
		}

		/// <summary>
		/// Seconds the city hall revenue must grow before it can be collected.
		/// </summary>
		public long MinRevenueAccumulationTime
		{
			get { return Data.minRevenueAccumulationTime; }
		}

		public int RevenuePerTile
		{
			get { return Data.revenuePerTile; }
		}

		public int DailyRevenueBase
		{
			get { return Data.dailyRevenueBase; }
		}

		/// <summary>
		/// The most drop points the city hall revenue is split over; 0 means no limit.
		/// </summary>
		public int NumRevenuePositionCap
		{
			get { return Data.numRevenuePositionCap; }
		}

		public int TargetRevenueCoinsPerDoober
		{
			get { return Data.targetRevenueCoinsPerDoober; }
		}

		/// <summary>
		/// The gems the first sign-in to a social network gives.
		/// </summary>
		public int FacebookInitialLoginBonusFavor
		{
			get { return Data.facebookInitialLoginBonusFavor; }
		}

		public int TimedOrderSetRewardCurrencyId
		{
			get { return Data.timedOrderSetRewardCurrencyId; }
		}

		/// <summary>
		/// The tutorial that shows the first permit earned.
		/// </summary>
		public int PermitTutorialId
		{
			get { return Data.permitTutorialId; }
		}

		/// <summary>
		/// The timed order set's building once repaired.
		/// </summary>
		public int TimedOrderSetItemId
		{
			get { return Data.timedOrderSetItemId; }
		}

		/// <summary>
		/// Seconds a timed order set runs before it expires.
		/// </summary>
		public long TimedOrderSetTimeout
		{
			get { return Data.timedOrderSetTimeout; }
		}

		/// <summary>
		/// Seconds between a completed timed order set and the next.
		/// </summary>
		public long TimedOrderSetCooldown
		{
			get { return Data.timedOrderSetCooldown; }
		}

		public int TimedOrderSetCooldownFavorCost
		{
			get { return Data.timedOrderSetCooldownFavorCost; }
		}

		/// <summary>
		/// The reward currency a completed timed order set gives, by its reward tier.
		/// </summary>
		public Dictionary<int, int> TimedOrderSetBalloonSchedule
		{
			get { return Data.timedOrderSetBalloonSchedule == null ? new Dictionary<int, int>() : Data.timedOrderSetBalloonSchedule.data; }
		}

		/// <summary>
		/// Where the timed order set's citizens come from, on the ground.
		/// </summary>
		public Vector3 TimedOrderSetCitizenSpawnPoint
		{
			get { return new Vector3(Data.timedOrderSetCitizenSpawnPointX, 0, Data.timedOrderSetCitizenSpawnPointZ); }
		}

		public string OrderBoardFeatureKey
		{
			get { return Data.orderBoardFeatureKey; }
		}

		/// <summary>
		/// Seconds before the order after a discarded one can be delivered.
		/// </summary>
		public long OrderDiscardRefreshTime
		{
			get { return Data.orderDiscardRefreshTime; }
		}

		/// <summary>
		/// Seconds before the order after a delivered one can be delivered, from each city hall
		/// level on.
		/// </summary>
		public Dictionary<int, int> OrderSubmitRefreshTimePerCityHallLevelSchedule
		{
			get { return Data.orderSubmitRefreshTimePerCityHallLevelSchedule == null ? new Dictionary<int, int>() : Data.orderSubmitRefreshTimePerCityHallLevelSchedule.data; }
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

		/// <summary>
		/// The highest mastery level whose orders the business has completed; 0 before the first.
		/// </summary>
		public static int GetMasteryLevel(this AppCellMessage cell)
		{
			return MasteryStarUtils.GetMasteryStarsForNumberOfOrdersFromMasteryStarsSchedule(cell.completedOrders);
		}
	}
}
