using System;
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Game
{
	/// <summary>
	/// An item a timed order asks for, and how many.
	/// </summary>
	public class ItemRequirement
	{
		private readonly int _requiredCount;

		public ItemRequirement(int itemId, int requiredCount)
		{
			ItemId = itemId;
			_requiredCount = requiredCount;
		}

		public int ItemId { get; private set; }

		public int GetRequiredCount()
		{
			return _requiredCount;
		}
	}

	/// <summary>
	/// An order of the timed order set.
	/// </summary>
	public interface IAppTimedOrder
	{
		bool IsFulfilled { get; }
		List<ItemRequirement> GetRequirements();
	}

	/// <summary>
	/// The timed order set's orders as the required-item badges read them: the orders of the set
	/// running and whether they are fulfilled. Running the set (starting it, delivering, the
	/// cooldown) belongs to the orders area; until it comes, no set runs.
	/// </summary>
	public class AppTimedOrderSetManager : Singleton<AppTimedOrderSetManager>
	{
		public static event Action OnOrderSetStarted = delegate { };
		public static event Action OnOrderFulfilled = delegate { };

		private readonly List<IAppTimedOrder> _orders = new List<IAppTimedOrder>();

		/// <summary>
		/// Badges show while a set runs.
		/// </summary>
		public bool ShouldShowBadges()
		{
			return _orders.Count > 0;
		}

		public List<IAppTimedOrder> GetUnfulfilledOrders()
		{
			return _orders.Where(order => !order.IsFulfilled).ToList();
		}
	}
}
