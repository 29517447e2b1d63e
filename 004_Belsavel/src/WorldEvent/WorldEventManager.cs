using System;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Loot;
using Belsavel.Rewards;
using Belsavel.WorldEvent.ChangeEvents;

namespace Belsavel.WorldEvent
{
	/// <summary>
	/// A world event as the game context holds it.
	/// </summary>
	public interface IWorldEventModel
	{
		BaseWorldEvent BaseWorldEvent { get; }
		int ResourceBuyCount { get; }
		int ResourceBuyFavorCost { get; }
	}

	/// <summary>
	/// What a world event message says.
	/// </summary>
	public class BaseWorldEvent
	{
		private readonly WorldEventMessage _message;

		public BaseWorldEvent(WorldEventMessage message)
		{
			_message = message;
		}

		public int Id { get { return _message.id; } }
		public string Name { get { return _message.name; } }
		public int ItemId { get { return _message.itemId; } }
		public string HeaderImageName { get { return _message.headerImageName; } }
		public string BackgroundImageName { get { return _message.backgroundImageName; } }
		public string SubHeaderText { get { return _message.subHeaderText; } }
		public string DescriptionText { get { return _message.descriptionText; } }
		public long StartTime { get { return _message.startTime; } }
		public long EndRewardTime { get { return _message.endRewardTime; } }

		/// <summary>
		/// The counts of the event's item at which the user wins each reward, in rising order.
		/// </summary>
		public int[] UserThresholds
		{
			get { return _message.userThresholds ?? new int[0]; }
		}

		/// <summary>
		/// The rewards, one for each threshold.
		/// </summary>
		public WorldEventItemReward[] UserRewards
		{
			get { return (_message.userRewards ?? new WorldEventItemRewardMessage[0]).Select(reward => new WorldEventItemReward(reward)).ToArray(); }
		}
	}

	public class WorldEventItemReward
	{
		private readonly WorldEventItemRewardMessage _message;

		public WorldEventItemReward(WorldEventItemRewardMessage message)
		{
			_message = message;
		}

		public int ItemId { get { return _message.itemId; } }
		public int ItemQuantity { get { return _message.itemQuantity; } }
		public bool IsUnlock { get { return _message.isUnlock; } }
	}

	/// <summary>
	/// How much of the event's item the user has collected ("UserWorldEvent").
	/// </summary>
	public class UserWorldEvent : GameContextModel<UserWorldEventMessage, UserWorldEvent>
	{
		/// <summary>
		/// 0, and kept at 0, while the game context holds no count.
		/// </summary>
		public int UserCount
		{
			get { return HasData() ? Data.userCount : 0; }
			set
			{
				if (HasData())
				{
					Data.userCount = value;
				}
			}
		}
	}

	/// <summary>
	/// Runs the world event the game context holds while it is on: the user collects its item,
	/// buys more of it with gems, and wins a reward at each threshold the count passes.
	/// </summary>
	public abstract class WorldEventManager
	{
		private const string kWorldEventPropertyName = "WorldEvent";

		protected WorldEventManager()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
		}

		/// <summary>
		/// The world event that is on now, or null.
		/// </summary>
		protected IWorldEventModel ActiveWorldEvent
		{
			get
			{
				IWorldEventModel worldEvent = Singleton<GameContextController>.Instance.FindModel<IWorldEventModel>();
				long now = TimeUtils.Now;
				return worldEvent != null && worldEvent.BaseWorldEvent != null && worldEvent.BaseWorldEvent.StartTime <= now && now < worldEvent.BaseWorldEvent.EndRewardTime ? worldEvent : null;
			}
		}

		/// <summary>
		/// The user's count; a count of nothing until the game context holds one.
		/// </summary>
		protected UserWorldEvent UserWorldEvent
		{
			get { return UserWorldEvent.Instance ?? new UserWorldEvent(); }
		}

		public virtual bool IsWorldEventActive(int worldEventId)
		{
			IWorldEventModel worldEvent = ActiveWorldEvent;
			return worldEvent != null && worldEvent.BaseWorldEvent.Id == worldEventId;
		}

		public abstract bool BuyWorldEventResource(bool isBuyThreshold);

		/// <summary>
		/// Buys count of the event's item for favorCost gems; false when no event is on or the gems
		/// cannot be paid.
		/// </summary>
		protected bool BuyWorldEventResource(int itemId, int count, int favorCost, bool isThreshold)
		{
			IWorldEventModel worldEvent = ActiveWorldEvent;
			if (worldEvent == null || !CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyType.Favor))
			{
				return false;
			}
			ChangeEventController.Instance.AddChangeEvent(new BuyWorldEventResourceChangeEventMessage(worldEvent.BaseWorldEvent.Id, itemId, count, favorCost, isThreshold));
			IncrementWorldEventUserCount(count);
			return true;
		}

		/// <summary>
		/// Collects count of the event's resource, as loot gives it; false when no event is on,
		/// the item is not its resource, or its last threshold is reached.
		/// </summary>
		public bool CollectWorldEventResource(int itemId, int count)
		{
			IWorldEventModel worldEvent = ActiveWorldEvent;
			if (worldEvent == null || worldEvent.BaseWorldEvent.ItemId != itemId || count <= 0 || !GetNextThresholdIndex().HasValue)
			{
				return false;
			}
			IncrementWorldEventUserCount(count);
			return true;
		}

		/// <summary>
		/// Adds to the user's count and grants the reward of each threshold it passes; the server
		/// hears of each reward.
		/// </summary>
		protected virtual void IncrementWorldEventUserCount(int increment)
		{
			UserWorldEvent userWorldEvent = UserWorldEvent;
			int before = userWorldEvent.UserCount;
			userWorldEvent.UserCount = before + increment;
			BaseWorldEvent baseWorldEvent = ActiveWorldEvent.BaseWorldEvent;
			int[] thresholds = baseWorldEvent.UserThresholds;
			WorldEventItemReward[] rewards = baseWorldEvent.UserRewards;
			for (int i = 0; i < thresholds.Length && i < rewards.Length; i++)
			{
				if (before < thresholds[i] && thresholds[i] <= before + increment)
				{
					WorldEventItemReward reward = rewards[i];
					IReward prize = reward.IsUnlock ? new AppUnlockItemReward(reward.ItemId) : LootDropManager.MakeReward(reward.ItemId, reward.ItemQuantity);
					prize.Apply();
					var rewardMessage = new WorldEventItemRewardMessage { itemId = reward.ItemId, itemQuantity = reward.ItemQuantity, isUnlock = reward.IsUnlock };
					ChangeEventController.Instance.AddChangeEvent(new ReceiveWorldEventPrizeChangeEventMessage(baseWorldEvent.Id, rewardMessage, thresholds[i], before + increment, false));
					HandleGainCompletedReward(i);
				}
			}
		}

		protected abstract void HandleGainCompletedReward(int completedRewardIndex);

		protected abstract void HandleWorldEventUpdated();

		/// <summary>
		/// The first threshold the user has not reached, or null.
		/// </summary>
		public int? GetNextThreshold()
		{
			int? index = GetNextThresholdIndex();
			return index.HasValue ? ActiveWorldEvent.BaseWorldEvent.UserThresholds[index.Value] : (int?)null;
		}

		public int? GetNextThresholdIndex()
		{
			IWorldEventModel worldEvent = ActiveWorldEvent;
			if (worldEvent == null)
			{
				return null;
			}
			int[] thresholds = worldEvent.BaseWorldEvent.UserThresholds;
			int count = UserWorldEvent.UserCount;
			for (int i = 0; i < thresholds.Length; i++)
			{
				if (thresholds[i] > count)
				{
					return i;
				}
			}
			return null;
		}

		public int GetNumberOfResourceNeededToThreshold(int threshold)
		{
			return Math.Max(0, threshold - UserWorldEvent.UserCount);
		}

		/// <summary>
		/// The gems for the items missing to the next threshold, at the event's bundle price per
		/// item, rounded up; 0 when there is none.
		/// </summary>
		public int GetFavorCostToBuyResourceNeededToNextThreshold()
		{
			int? threshold = GetNextThreshold();
			IWorldEventModel worldEvent = ActiveWorldEvent;
			if (!threshold.HasValue || worldEvent.ResourceBuyCount <= 0)
			{
				return 0;
			}
			int needed = GetNumberOfResourceNeededToThreshold(threshold.Value);
			return (int)Math.Ceiling((double)needed * worldEvent.ResourceBuyFavorCost / worldEvent.ResourceBuyCount);
		}

		private void HandleGameContextUpdated(System.Collections.Generic.Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey(kWorldEventPropertyName))
			{
				HandleWorldEventUpdated();
			}
		}
	}
}
