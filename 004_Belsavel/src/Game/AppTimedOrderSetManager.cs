using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.EntityComponentSystem;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.TimedOrderset;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.Rewards;

namespace Belsavel.Game
{
	/// <summary>
	/// An item a timed order asks for: how many, and how many have been given.
	/// </summary>
	public class ItemRequirement
	{
		private readonly AppTimedOrderRequirementMessage _message;

		public ItemRequirement(AppTimedOrderRequirementMessage message)
		{
			_message = message;
		}

		public int ItemId
		{
			get { return _message.itemId; }
		}

		public int GetRequiredCount()
		{
			return _message.requiredCount;
		}

		public string Thumbnail
		{
			get { return ItemFactory.LoadById<ICellBoardItem>(ItemId).Thumbnail; }
		}

		/// <summary>
		/// How many are still to be given.
		/// </summary>
		public int RemainingCount
		{
			get { return Math.Max(0, _message.requiredCount - _message.fulfilledCount); }
		}

		/// <summary>
		/// How many of those still to be given are not in storage.
		/// </summary>
		public int MissingCount
		{
			get { return Math.Max(0, RemainingCount - BoardStorageManager.Instance.GetNumberInStorage(ItemId)); }
		}

		/// <summary>
		/// Gives what is still to be given, taking from storage what it holds of it.
		/// </summary>
		public void Fulfill()
		{
			BoardStorageManager.Instance.RemoveItem(ItemId, RemainingCount - MissingCount);
			_message.fulfilledCount = _message.requiredCount;
		}
	}

	/// <summary>
	/// An order of the timed order set.
	/// </summary>
	public interface IAppTimedOrder
	{
		/// <summary>
		/// The order's place in its set.
		/// </summary>
		int Key { get; }
		int CoinReward { get; }
		bool IsFulfilled { get; }
		/// <summary>
		/// Not fulfilled, and storage holds every item it still asks for.
		/// </summary>
		bool IsReadyToDeliver { get; }
		List<ItemRequirement> GetRequirements();
		ItemRequirement GetAnyRequirement();
	}

	public class AppTimedOrder : IAppTimedOrder
	{
		private readonly AppTimedOrderMessage _message;

		public AppTimedOrder(int key, AppTimedOrderMessage message)
		{
			Key = key;
			_message = message;
		}

		public int Key { get; private set; }

		public int CoinReward
		{
			get { return _message.coinReward; }
		}

		public bool IsFulfilled
		{
			get { return GetRequirements().All(requirement => requirement.RemainingCount == 0); }
		}

		public bool IsReadyToDeliver
		{
			get { return !IsFulfilled && GetRequirements().All(requirement => requirement.MissingCount == 0); }
		}

		public List<ItemRequirement> GetRequirements()
		{
			ItemRequirementComponentMessage component = _message.itemRequirementComponentMessage;
			return component == null || component.requirements == null ? new List<ItemRequirement>()
				: component.requirements.Select(requirement => new ItemRequirement(requirement)).ToList();
		}

		public ItemRequirement GetAnyRequirement()
		{
			return GetRequirements().FirstOrDefault();
		}

		/// <summary>
		/// The coin price of the items not in storage.
		/// </summary>
		public int MissingItemsCoinCost
		{
			get { return GetRequirements().Sum(requirement => requirement.MissingCount * ItemFactory.LoadById<ICellBoardItem>(requirement.ItemId).CashCost); }
		}
	}

	/// <summary>
	/// Runs the timed order set (the boardwalk) the game context holds ("TimedOrderSet"): the set
	/// starts once its building is ready and runs until its timeout; each order is delivered from
	/// storage, or with gems for the items missing, for its coins; the last one completes the set,
	/// which gives the tickets of its reward tier and drops the loot of its loot entry, and the set
	/// goes on cooldown. Once the cooldown is over (or sped up with gems), or the set expired, the
	/// server is asked for the next set. The server hears of each step.
	/// </summary>
	public class AppTimedOrderSetManager : Singleton<AppTimedOrderSetManager>, ITimedOrderSetViewDelegate
	{
		private const string kOrderSetPropertyName = "TimedOrderSet";

		public static event Action OnOrderSetStarted = delegate { };
		public static event Action OnOrderFulfilled = delegate { };

		/// <summary>
		/// Raised when the server sends a new set.
		/// </summary>
		public static event Action OnOrderSetRefreshed = delegate { };

		private AppTimedOrdersetEntity _replacedEntity;

		/// <summary>
		/// What the last set completed gave besides its loot: the tickets of its reward tier (none
		/// for a tier without tickets).
		/// </summary>
		public List<IReward> CompletedOrderSetRewards { get; private set; }

		private static AppTimedOrdersetEntity Entity
		{
			get { return AppTimedOrderset.Instance == null ? null : AppTimedOrderset.Instance.OrdersetEntity; }
		}

		private static AppConstants Constants
		{
			get { return GameContextModel<AppConstantsMessage, AppConstants>.Instance; }
		}

		/// <summary>
		/// Whether the game context holds a set.
		/// </summary>
		public bool HasOrderSet
		{
			get { return Entity != null; }
		}

		public bool IsStarted
		{
			get { return Entity != null && Entity.Started; }
		}

		/// <summary>
		/// Started, not complete and not expired: its orders can be delivered.
		/// </summary>
		private bool IsRunning
		{
			get { return IsStarted && Entity.Cooldown == 0 && !IsExpired(); }
		}

		public int ScheduleIndex
		{
			get { return AppTimedOrderset.Instance.Orderset.scheduleIndex; }
		}

		public int RewardTier
		{
			get { return AppTimedOrderset.Instance.Orderset.rewardTier; }
		}

		/// <summary>
		/// Seconds until the running set expires.
		/// </summary>
		public long TimeLeft
		{
			get { return IsStarted ? Math.Max(0, Entity.Timeout - TimeUtils.Now) : 0; }
		}

		/// <summary>
		/// Badges show while a set runs.
		/// </summary>
		public bool ShouldShowBadges()
		{
			return IsRunning;
		}

		public List<IAppTimedOrder> GetCurrentOrders()
		{
			List<AppTimedOrderMessage> orders = HasOrderSet ? AppTimedOrderset.Instance.Orderset.orders : null;
			return orders == null ? new List<IAppTimedOrder>() : orders.Select((order, index) => (IAppTimedOrder)new AppTimedOrder(index, order)).ToList();
		}

		public List<IAppTimedOrder> GetUnfulfilledOrders()
		{
			return GetCurrentOrders().Where(order => !order.IsFulfilled).ToList();
		}

		public int GetScheduleIndex()
		{
			return ScheduleIndex;
		}

		/// <summary>
		/// The set ran out of time before its last order was delivered.
		/// </summary>
		public bool IsExpired()
		{
			return IsStarted && Entity.Cooldown == 0 && TimeUtils.Now >= Entity.Timeout;
		}

		public bool IsOnCooldown()
		{
			return Entity != null && Entity.Cooldown > TimeUtils.Now;
		}

		/// <summary>
		/// Running, with every order left ready to deliver.
		/// </summary>
		public bool IsReadyToDeliver()
		{
			List<IAppTimedOrder> orders = GetUnfulfilledOrders();
			return IsRunning && orders.Count > 0 && orders.All(order => order.IsReadyToDeliver);
		}

		/// <summary>
		/// Running, with some orders left ready to deliver but not all.
		/// </summary>
		public bool IsReadyToDeliverPartial
		{
			get
			{
				List<IAppTimedOrder> orders = GetUnfulfilledOrders();
				return IsRunning && orders.Any(order => order.IsReadyToDeliver) && !orders.All(order => order.IsReadyToDeliver);
			}
		}

		public long CooldownTimeLeft()
		{
			return IsOnCooldown() ? Entity.Cooldown - TimeUtils.Now : 0;
		}

		public long CooldownTotalTime()
		{
			return Constants.TimedOrderSetCooldown;
		}

		/// <summary>
		/// The gems for the items of the order that are not in storage: their coin price, in gems
		/// as the coin packages sell coins.
		/// </summary>
		public int GetFavorSpeedupCostForOrder(int key)
		{
			AppTimedOrder order = FindOrder(key);
			int coins = order == null ? 0 : order.MissingItemsCoinCost;
			return coins <= 0 ? 0 : CurrencyManager.Instance.FavorCostForCurrency(coins, CurrencyType.Cash);
		}

		/// <summary>
		/// The gems to end the cooldown now, prorated over its length.
		/// </summary>
		public int GetFavorSpeedupCostRefreshOrderset()
		{
			return CurrencyConverterFactory.GetConverter().ProratedFertilizeCost((int)CooldownTotalTime(), Constants.TimedOrderSetCooldownFavorCost, (int)CooldownTimeLeft());
		}

		public int GetRefreshTime()
		{
			return (int)CooldownTimeLeft();
		}

		/// <summary>
		/// Starts the set the game context holds, when it has not started: it runs for the set
		/// timeout from now.
		/// </summary>
		public void StartOrderSet()
		{
			if (!HasOrderSet || IsStarted || Entity.Cooldown != 0)
			{
				return;
			}
			AppTimedOrderset.Instance.Orderset.AppTimerComponentMessage.started = true;
			Entity.StartTime = TimeUtils.Now;
			Entity.Timeout = TimeUtils.Now + Constants.TimedOrderSetTimeout;
			ChangeEventController.Instance.AddChangeEvent(new TimedOrderStartOrderSetChangeEventMessage());
			OnOrderSetStarted();
		}

		/// <summary>
		/// Delivers the order from storage; false when the set is not running, or the order is
		/// delivered already or not ready.
		/// </summary>
		public bool CompleteOrder(int key)
		{
			return CompleteOrder(key, false);
		}

		/// <summary>
		/// Delivers the order, buying the items missing from storage with gems; false, spending
		/// nothing, when the set is not running, the order is delivered already, or the gems
		/// cannot be paid.
		/// </summary>
		public bool CompleteOrderWithFavor(int key)
		{
			return CompleteOrder(key, true);
		}

		/// <summary>
		/// Ends the cooldown now for its gems and asks the server for the next set; false when
		/// there is no cooldown or the gems cannot be paid.
		/// </summary>
		public bool SpeedUpCooldownWithFavor()
		{
			int favorCost = GetFavorSpeedupCostRefreshOrderset();
			if (!IsOnCooldown() || !CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyType.Favor))
			{
				return false;
			}
			Entity.Cooldown = TimeUtils.Now;
			ChangeEventController.Instance.AddChangeEvent(new TimedOrderSpeedUpCooldownWithFavorChangeEventMessage(favorCost));
			RequestOrderSet(true);
			return true;
		}

		private void Awake()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			base.OnDestroy();
		}

		/// <summary>
		/// An expired set, or a set whose cooldown is over, is replaced by the server's next set;
		/// the server is asked once for each set.
		/// </summary>
		private void Update()
		{
			if (Entity == null || Entity == _replacedEntity)
			{
				return;
			}
			if (IsExpired())
			{
				ChangeEventController.Instance.AddChangeEvent(new TimedOrderExpireOrderSetChangeEventMessage());
				RequestOrderSet(false);
			}
			else if (Entity.Cooldown != 0 && !IsOnCooldown())
			{
				RequestOrderSet(false);
			}
		}

		private bool CompleteOrder(int key, bool buyMissingItems)
		{
			AppTimedOrder order = FindOrder(key);
			if (order == null || !IsRunning || order.IsFulfilled || (!buyMissingItems && !order.IsReadyToDeliver))
			{
				return false;
			}
			int favorCost = buyMissingItems ? GetFavorSpeedupCostForOrder(key) : 0;
			if (!CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyType.Favor))
			{
				return false;
			}
			order.GetRequirements().ForEach(requirement => requirement.Fulfill());
			CurrencyManager.Instance.AddCurrency(order.CoinReward, CurrencyType.Cash);
			ChangeEventController.Instance.AddChangeEvent(buyMissingItems ? (IChangeEvent)new TimedOrderCompleteOrderWithFavorChangeEventMessage(favorCost, key) : new TimedOrderCompleteOrderChangeEventMessage(key));
			CoinFlowTrackUtils.LogCoinflow(true, CoinFlowTrackUtils.kActionBoardwalkOrder, new List<int> { order.GetAnyRequirement().ItemId }, null, string.Empty, 0, order.CoinReward);
			OnOrderFulfilled();
			EventManager.BroadcastEvent(TimedOrdersetCompleteOrderEvent.GetSharedEvent());
			if (GetUnfulfilledOrders().Count == 0)
			{
				CompleteOrderSet();
			}
			return true;
		}

		/// <summary>
		/// Gives the tickets of the set's reward tier and drops the loot of its loot entry, then
		/// starts the cooldown.
		/// </summary>
		private void CompleteOrderSet()
		{
			int tickets;
			Constants.TimedOrderSetBalloonSchedule.TryGetValue(RewardTier, out tickets);
			CompletedOrderSetRewards = new List<IReward> { new CurrencyReward(Constants.TimedOrderSetRewardCurrencyId, tickets) };
			if (tickets > 0)
			{
				CompletedOrderSetRewards[0].Apply();
			}
			LootEntryList lootEntries = LootEntryList.Instance;
			Dictionary<int, int> loot = lootEntries == null ? new Dictionary<int, int>() : lootEntries.ItemsForEntry(Entity.LootEntryKey);
			var changeEvent = new TimedOrderCompleteOrdersetChangeEventMessage();
			changeEvent.Initialize(loot, Entity.LootEntryKey + Entity.StartTime);
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			LootDropManager.Instance.DropLoot(changeEvent, loot);
			Entity.Cooldown = TimeUtils.Now + Constants.TimedOrderSetCooldown;
			EventManager.BroadcastEvent(TimedOrdersetCompleteOrdersetEvent.GetSharedEvent());
		}

		/// <summary>
		/// Asks the server for the next set; forceRefresh when the cooldown was cut short.
		/// </summary>
		private void RequestOrderSet(bool forceRefresh)
		{
			_replacedEntity = Entity;
			ServerConnection.Send(new TimedOrderRequestOrderMessage(forceRefresh, TimeUtils.Now), response =>
			{
				if (response.HasError)
				{
					Debug.LogError("Timed order set refused: {0}", response.ErrorMessage.message);
					return;
				}
				Singleton<GameContextController>.Instance.ApplyResponse(response);
			});
		}

		private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey(kOrderSetPropertyName))
			{
				OnOrderSetRefreshed();
			}
		}

		private AppTimedOrder FindOrder(int key)
		{
			return GetCurrentOrders().FirstOrDefault(order => order.Key == key) as AppTimedOrder;
		}
	}
}
