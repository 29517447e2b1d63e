using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.OrderBoard;

namespace Belsavel.Game
{
	/// <summary>
	/// A business taking orders: the order manager tells it how its order stands.
	/// </summary>
	public interface IOrderActionDelegate
	{
		/// <summary>Its order cannot be delivered yet.</summary>
		void SetOrderRefreshing();
		/// <summary>Its order can be delivered once its items are in storage.</summary>
		void SetOrderActive();
		/// <summary>Its order's items are in storage.</summary>
		void SetOrderRequirementsMet();
		/// <summary>Its order was delivered or discarded.</summary>
		void SetOrderCompleted();
		AppCell GetCell();
		/// <summary>The hash of its order; null when it has none. Setting it refreshes its state.</summary>
		string ActiveOrderHash { get; set; }
	}

	/// <summary>
	/// The user's business orders ("Orders").
	/// </summary>
	public class AppOrderList : GameContextModel<UserBufferedOrdersMessage, AppOrderList>
	{
		public List<AppOrderMessage> Orders
		{
			get { return Data.orders ?? (Data.orders = new List<AppOrderMessage>()); }
		}
	}

	/// <summary>
	/// A business order: the items it asks for from storage, what it pays, and when it can be
	/// delivered.
	/// </summary>
	public class AppOrder
	{
		private readonly AppOrderMessage _message;

		public AppOrder(AppOrderMessage message)
		{
			_message = message;
		}

		public string Hash
		{
			get { return _message.baseOrder.hash; }
		}

		public OrderMessage BaseOrder
		{
			get { return _message.baseOrder; }
		}

		public long ReadyTime
		{
			get { return _message.baseOrder.readyTime; }
		}

		public bool PreviousOrderWasDiscarded
		{
			get { return _message.orderDiscardComponentMessage != null && _message.orderDiscardComponentMessage.fromDiscard; }
		}

		public bool IsReady
		{
			get { return ReadyTime <= TimeUtils.Now; }
		}

		/// <summary>
		/// How many of each item it asks for are not in storage.
		/// </summary>
		public Dictionary<int, int> MissingItems
		{
			get
			{
				var missing = new Dictionary<int, int>();
				foreach (ItemQuantityMessage requirement in _message.baseOrder.requirements ?? new List<ItemQuantityMessage>())
				{
					UserItemMessage stored;
					int count = BoardStorageManager.Instance.UserItems.TryGetValue(requirement.itemId, out stored) ? stored.count : 0;
					if (count < requirement.quantity)
					{
						missing[requirement.itemId] = requirement.quantity - count;
					}
				}
				return missing;
			}
		}

		/// <summary>
		/// Ready, with every item it asks for in storage.
		/// </summary>
		public bool CanDeliver()
		{
			return IsReady && MissingItems.Count == 0;
		}

		/// <summary>
		/// Ready, with items missing that the user can buy with gems.
		/// </summary>
		public bool CanDeliverPartialOrder()
		{
			return IsReady && MissingItems.Count > 0
				&& CurrencyManager.Instance.CheckIfUserCanAfford(S8SystemManager<AppOrderManager>.Instance.GetPartialCompleteFavorCost(Hash), CurrencyType.Favor);
		}
	}

	/// <summary>
	/// Hands the user's orders to the businesses: each registered business gets an order for its
	/// industry, is told how it stands as time passes and storage changes, and gets the next one
	/// once it is delivered or discarded. Delivering takes the items from storage and pays the
	/// coins and items the order gives; the server hears of each step. When a business is left
	/// with no order for its industry, the server is asked to refill the orders, and the
	/// businesses without an order get the next ones.
	/// </summary>
	public class AppOrderManager : S8SystemManager<AppOrderManager>
	{
		private const string kOrdersPropertyName = "Orders";

		/// <summary>
		/// Raised when a business gets a new order.
		/// </summary>
		public static event Action OnOrderAssigned = delegate { };

		/// <summary>
		/// Raised when an order is delivered or discarded.
		/// </summary>
		public static event Action OnOrderCompleted = delegate { };

		private enum OrderState
		{
			None,
			Refreshing,
			Active,
			RequirementsMet
		}

		private readonly List<IOrderActionDelegate> _delegates = new List<IOrderActionDelegate>();
		private readonly Dictionary<IOrderActionDelegate, OrderState> _toldStates = new Dictionary<IOrderActionDelegate, OrderState>();
		private bool _refillWanted;

		private void Awake()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			base.OnDestroy();
		}

		public void RegisterOrderActionDelegate(IOrderActionDelegate orderActionDelegate)
		{
			if (_delegates.Contains(orderActionDelegate))
			{
				return;
			}
			_delegates.Add(orderActionDelegate);
			_delegates.Sort((a, b) => a.GetCell().CellId.CompareTo(b.GetCell().CellId));
			AppCellMessage cell = orderActionDelegate.GetCell().AppCellInfo;
			if (string.IsNullOrEmpty(cell.activeOrderHash))
			{
				AssignNextOrder(orderActionDelegate.GetCell(), 0, false);
			}
			TellState(orderActionDelegate);
		}

		public void UnregisterOrderActionDelegate(IOrderActionDelegate orderActionDelegate)
		{
			_delegates.Remove(orderActionDelegate);
			_toldStates.Remove(orderActionDelegate);
		}

		/// <summary>
		/// The registered business after the cell, by cell id and round again; null when there is
		/// no other.
		/// </summary>
		public IOrderActionDelegate GetNextRegisteredOrderActionDelegate(ulong cellId)
		{
			List<IOrderActionDelegate> others = _delegates.Where(other => other.GetCell().CellId != cellId).ToList();
			return others.FirstOrDefault(other => other.GetCell().CellId > cellId) ?? others.FirstOrDefault();
		}

		public IOrderActionDelegate GetPreviousRegisteredOrderActionDelegate(ulong cellId)
		{
			List<IOrderActionDelegate> others = _delegates.Where(other => other.GetCell().CellId != cellId).ToList();
			return others.LastOrDefault(other => other.GetCell().CellId < cellId) ?? others.LastOrDefault();
		}

		/// <summary>
		/// The registered businesses, by cell id.
		/// </summary>
		public IEnumerator<KeyValuePair<ulong, IOrderActionDelegate>> GetOrderActionDelegatesEnumerator()
		{
			return _delegates.Select(registered => new KeyValuePair<ulong, IOrderActionDelegate>(registered.GetCell().CellId, registered)).GetEnumerator();
		}

		public AppOrder GetActiveOrder(string hash)
		{
			AppOrderMessage message = FindOrder(hash);
			return message == null ? null : new AppOrder(message);
		}

		/// <summary>
		/// The gems for the missing items: their coin price, in gems as the coin packages sell
		/// coins.
		/// </summary>
		public int GetPartialCompleteFavorCost(string hash)
		{
			int coins = new AppOrder(FindOrder(hash)).MissingItems.Sum(missing => missing.Value * ItemFactory.LoadById<ICellBoardItem>(missing.Key).CashCost);
			return coins <= 0 ? 0 : CurrencyManager.Instance.FavorCostForCurrency(coins, CurrencyType.Cash);
		}

		/// <summary>
		/// The gems to make the order deliverable at time (now when null), prorated over its wait.
		/// </summary>
		public int GetFavorCostToSpeedUpOrder(string hash, long? time)
		{
			AppOrder order = GetActiveOrder(hash);
			int timeLeft = (int)(order.ReadyTime - (time ?? TimeUtils.Now));
			return CurrencyConverterFactory.GetConverter().ProratedFertilizeCost((int)SubmitRefreshTime(), 0, timeLeft);
		}

		/// <summary>
		/// Delivers (all items from storage, or the missing ones bought with gems when partial) or
		/// discards the cell's ready order; false when it is not the cell's order, is not ready, or
		/// cannot be delivered. The cell then gets the next order for its industry, unless
		/// nextMasteryRewardIsAvailable is false (the business is mastered by this order).
		/// </summary>
		public bool CompleteOrder(string hash, ulong cellId, bool shouldDiscard, bool shouldBuyMissingItems, bool nextMasteryRewardIsAvailable)
		{
			AppOrderMessage message = FindOrder(hash);
			AppCell cell = CellRegistry.Instance.GetCellById(cellId) as AppCell;
			if (message == null || cell == null || cell.AppCellInfo.activeOrderHash != hash || !new AppOrder(message).IsReady)
			{
				return false;
			}
			AppOrder order = new AppOrder(message);
			int favorCost = 0;
			if (!shouldDiscard)
			{
				if (shouldBuyMissingItems ? !order.CanDeliverPartialOrder() : !order.CanDeliver())
				{
					return false;
				}
				favorCost = shouldBuyMissingItems ? GetPartialCompleteFavorCost(hash) : 0;
				if (!CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyType.Favor))
				{
					return false;
				}
				Deliver(message);
			}
			AppOrderList.Instance.Orders.Remove(message);
			cell.AppCellInfo.activeOrderHash = null;
			string nextHash = nextMasteryRewardIsAvailable ? AssignNextOrder(cell, TimeUtils.Now + (shouldDiscard ? GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderDiscardRefreshTime : SubmitRefreshTime()), shouldDiscard) : null;
			var changeEvent = new OrderManagerCompleteOrderChangeEventMessage();
			changeEvent.Initialize(hash, nextHash, shouldDiscard, cellId, new Dictionary<int, int>(), false, shouldBuyMissingItems, favorCost);
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			IOrderActionDelegate orderActionDelegate = _delegates.FirstOrDefault(registered => registered.GetCell() == cell);
			if (orderActionDelegate != null)
			{
				orderActionDelegate.SetOrderCompleted();
				TellState(orderActionDelegate);
			}
			OnOrderCompleted();
			if (!shouldDiscard)
			{
				EventManager.BroadcastEvent(SubmitOrderOnCellEvent.GetSharedEvent());
			}
			return true;
		}

		/// <summary>
		/// Pays gems to make the cell's waiting order deliverable at once.
		/// </summary>
		public bool FertilizeCooldownOnOrder(string hash, ulong cellId, long? time)
		{
			AppOrderMessage message = FindOrder(hash);
			AppCell cell = CellRegistry.Instance.GetCellById(cellId) as AppCell;
			if (message == null || cell == null || cell.AppCellInfo.activeOrderHash != hash || new AppOrder(message).IsReady)
			{
				return false;
			}
			int favorCost = GetFavorCostToSpeedUpOrder(hash, time);
			if (!CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyType.Favor))
			{
				return false;
			}
			message.baseOrder.readyTime = time ?? TimeUtils.Now;
			var changeEvent = new OrderManagerFertilizeCooldownOnOrderChangeEventMessage();
			changeEvent.Initialize(hash, time ?? TimeUtils.Now, favorCost);
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			return true;
		}

		/// <summary>
		/// Asks the server to refill the orders once a business was left without one, then tells
		/// each business how its order stands.
		/// </summary>
		private void Update()
		{
			if (_refillWanted)
			{
				_refillWanted = false;
				ServerConnection.Send(new OrderManagerRefillBufferedOrdersMessage(false), response =>
				{
					if (response.HasError)
					{
						Debug.LogError("Order refill refused: {0}", response.ErrorMessage.message);
						return;
					}
					Singleton<GameContextController>.Instance.ApplyResponse(response);
				});
			}
			foreach (IOrderActionDelegate orderActionDelegate in _delegates.ToList())
			{
				TellState(orderActionDelegate);
			}
		}

		/// <summary>
		/// Tells the business how its order stands, when that changed since it was last told.
		/// </summary>
		private void TellState(IOrderActionDelegate orderActionDelegate)
		{
			AppOrder order = GetActiveOrder(orderActionDelegate.GetCell().AppCellInfo.activeOrderHash);
			OrderState state = order == null ? OrderState.None : !order.IsReady ? OrderState.Refreshing : order.CanDeliver() ? OrderState.RequirementsMet : OrderState.Active;
			OrderState told;
			if (_toldStates.TryGetValue(orderActionDelegate, out told) && told == state)
			{
				return;
			}
			_toldStates[orderActionDelegate] = state;
			switch (state)
			{
			case OrderState.Refreshing:
				orderActionDelegate.SetOrderRefreshing();
				break;
			case OrderState.Active:
				orderActionDelegate.SetOrderActive();
				break;
			case OrderState.RequirementsMet:
				orderActionDelegate.SetOrderRequirementsMet();
				break;
			default:
				orderActionDelegate.ActiveOrderHash = null;
				break;
			}
		}

		/// <summary>
		/// Gives the cell the first order for its industry that no cell has; a readyTime after 0
		/// makes it wait until then. The hash given, or null when there is none (the orders are
		/// then to be refilled).
		/// </summary>
		private string AssignNextOrder(AppCell cell, long readyTime, bool afterDiscard)
		{
			int industry = ItemFactory.LoadById<IAppItem>(cell.ItemId).SubCategory;
			HashSet<string> assigned = new HashSet<string>(GameContextModel<BoardMessage, AppBoard>.Instance.Cells.Select(boardCell => boardCell.activeOrderHash).Where(activeHash => activeHash != null));
			AppOrderList orders = AppOrderList.Instance;
			AppOrderMessage next = orders == null ? null : orders.Orders.FirstOrDefault(order => order.industrySubCategory == industry && !assigned.Contains(order.baseOrder.hash));
			if (next == null)
			{
				_refillWanted = true;
				return null;
			}
			if (readyTime > 0)
			{
				next.baseOrder.readyTime = readyTime;
			}
			next.orderDiscardComponentMessage = new OrderDiscardComponentMessage(afterDiscard);
			cell.AppCellInfo.activeOrderHash = next.baseOrder.hash;
			var changeEvent = new OrderManagerAssignCellWithOrderChangeEventMessage();
			changeEvent.Initialize(next.baseOrder.hash, cell.CellId, false);
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			OnOrderAssigned();
			return next.baseOrder.hash;
		}

		/// <summary>
		/// Takes the order's items from storage and pays its coins and items.
		/// </summary>
		private static void Deliver(AppOrderMessage message)
		{
			foreach (ItemQuantityMessage requirement in message.baseOrder.requirements ?? new List<ItemQuantityMessage>())
			{
				for (int i = 0; i < requirement.quantity && BoardStorageManager.Instance.UnstoreItem(requirement.itemId); i++)
				{
				}
			}
			CurrencyManager.Instance.AddCurrency(message.baseOrder.coinReward, CurrencyType.Cash);
			if (message.orderItemRewardsComponentMessage != null && message.orderItemRewardsComponentMessage.itemRewards != null)
			{
				foreach (ItemQuantityMessage reward in message.orderItemRewardsComponentMessage.itemRewards)
				{
					for (int i = 0; i < reward.quantity; i++)
					{
						BoardStorageManager.Instance.StoreBoardItem(reward.itemId);
					}
				}
			}
		}

		/// <summary>
		/// The wait after a delivery at the user's city hall level: the schedule's entry for the
		/// highest level reached.
		/// </summary>
		private static long SubmitRefreshTime()
		{
			int level = GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.CityHallLevel;
			return GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderSubmitRefreshTimePerCityHallLevelSchedule
				.Where(entry => entry.Key <= level).OrderBy(entry => entry.Key).Select(entry => (long)entry.Value).LastOrDefault();
		}

		/// <summary>
		/// The refilled orders go to the registered businesses without one, as at registration;
		/// those still without wait for the next business left without one.
		/// </summary>
		private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (!updatedKeys.ContainsKey(kOrdersPropertyName))
			{
				return;
			}
			foreach (IOrderActionDelegate orderActionDelegate in _delegates.Where(registered => string.IsNullOrEmpty(registered.GetCell().AppCellInfo.activeOrderHash)).ToList())
			{
				AssignNextOrder(orderActionDelegate.GetCell(), 0, false);
				TellState(orderActionDelegate);
			}
			_refillWanted = false;
		}

		private static AppOrderMessage FindOrder(string hash)
		{
			AppOrderList orders = AppOrderList.Instance;
			return hash == null || orders == null ? null : orders.Orders.FirstOrDefault(order => order.baseOrder.hash == hash);
		}
	}
}
