using System.Collections.Generic;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// What the locked timed order set dialog shows.
	/// </summary>
	public class TimedOrderSetLockedViewConfig
	{
		public ITimedOrderSetLockedViewDelegate Delegate;
		public int UnlockLevel;
		public bool ReachedLevelRequirement;
	}

	public interface ITimedOrderSetLockedViewDelegate
	{
		void Dismiss();
	}

	/// <summary>
	/// What the repair dialog of the timed order set's building shows.
	/// </summary>
	public class TimedOrderSetRepairViewConfig
	{
		public long RepairTime;
		public int RepairCost;
		public ITimedOrderSetRepairViewDelegate Delegate;
	}

	public interface ITimedOrderSetRepairViewDelegate
	{
		void HandleClosePressed();
		void HandleBuildPressed();
	}

	/// <summary>
	/// The building the repair dialog repairs.
	/// </summary>
	public interface ITimedOrderSetRepairViewControllerDelegate
	{
		long RepairTime { get; }
		int RepairCost { get; }
		bool RepairItem();
	}

	public static class BoardwalkConstants
	{
		/// <summary>
		/// The stand-in an order cell shows while its prefab loads.
		/// </summary>
		public const string orderCellStandinKey = "BoardwalkOrderCellStandin";
	}

	/// <summary>
	/// Hands the timed order set's screens the set they show (ITimedOrderSetViewDelegate), looked
	/// up again after ClearDelegate.
	/// </summary>
	public interface ITimedOrderSetViewDelegateGetter
	{
		ITimedOrderSetViewDelegate TimedOrderSetViewDelegate { get; }
		void ClearDelegate();
	}

	/// <summary>
	/// The timed order set as its screens see it (see AppTimedOrderSetManager).
	/// </summary>
	public interface ITimedOrderSetViewDelegate
	{
		bool CompleteOrder(int key);
		bool CompleteOrderWithFavor(int key);
		List<IAppTimedOrder> GetCurrentOrders();
		int GetFavorSpeedupCostForOrder(int key);
		int GetFavorSpeedupCostRefreshOrderset();
		int GetRefreshTime();
		int GetScheduleIndex();
		bool IsExpired();
		bool IsOnCooldown();
	}

	/// <summary>
	/// What an order cell shows.
	/// </summary>
	public class TimedOrderSetItemViewConfig
	{
		public TimedOrderSetItemView.Mode Mode;
		public int FavorCostSpeedUp;
		public string ItemImageName;
		public int CurrentAmount;
		public int RequiredCount;
		public int RewardAmount;
		public bool IsCraftingOrReady;
		public long TimeWhenCraftReady;
		public ITimedOrderSetItemViewDelegate Delegate;
	}

	/// <summary>
	/// The buttons of an order cell.
	/// </summary>
	public interface ITimedOrderSetItemViewDelegate
	{
		void PerformAction();
		void BuyItem();
		void DeliverOrder();
		void Collect();
	}

	/// <summary>
	/// The order an order cell's controller shows, and whom it tells.
	/// </summary>
	public class TimedOrderSetItemViewControllerConfig
	{
		public IAppTimedOrder Order;
		public ITimedOrderSetItemViewControllerDelegate ViewControllerDelegate;
		public ITimedOrderSetViewDelegateGetter TimedOrderSetDelegateGetter;
	}

	/// <summary>
	/// What an order cell's controller tells the order list.
	/// </summary>
	public interface ITimedOrderSetItemViewControllerDelegate
	{
		void OnItemPerformAction(IAppTimedOrder order);
		void OnItemBuy(IAppTimedOrder order);
		void OnCollect(IAppTimedOrder order);
		void OnDelivered(IAppTimedOrder order);
		void OnConfirmExpiredBuy();
		void ReloadIndex(int index);
	}

	public class TimedOrderSetItemCollectionViewConfig
	{
		public ICollectionViewDataProvider DataProvider;
		public ICollectionElementCallbackSubscriber CallbackSubscriber;
	}

	public class TimedOrderSetCooldownItemViewConfig
	{
		public string ImageName;
	}

	public class TimedOrderSetReminderViewConfig
	{
		public ITimedOrderSetReminderViewDelegate Delegate;
		public long TimeLeft;
	}

	public interface ITimedOrderSetReminderViewDelegate
	{
		void Dismiss();
		void PerformAction();
	}

	public interface ITimedOrderSetRefreshConfirmViewDelegate
	{
		void ConfirmRefresh();
		void Dismiss();
	}

	/// <summary>
	/// The tickets of each reward tier, and the tier the set reached.
	/// </summary>
	public class TimedOrderSetRewardInfoViewConfig
	{
		public ITimedOrderSetRewardInfoViewDelegate Delegate;
		public int[] Quantities;
		public int RewardTier;
	}

	public interface ITimedOrderSetRewardInfoViewDelegate
	{
		void Dismiss();
	}

	public interface ITimedOrderSetRewardViewDelegate
	{
		void PresentRewardCells();
	}

	/// <summary>
	/// What a reward balloon shows.
	/// </summary>
	public class TimedOrderSetRewardItemViewConfig
	{
		public int RewardAmount;
		public string RewardImage;
		public Color BalloonColor;
		public bool IsEmpty;
		public ITimedOrderSetRewardItemViewDelegate Delegate;
	}

	public interface ITimedOrderSetRewardItemViewDelegate
	{
		void AnimateReward();
	}

	/// <summary>
	/// A reward balloon's reward, colour and row, and whom its controller tells once the reward
	/// is collected.
	/// </summary>
	public class TimedOrderSetRewardItemViewControllerConfig
	{
		public GameObject ParentObject;
		public IReward Reward;
		public Color BalloonColor;
		public ITimedOrderSetRewardItemViewControllerDelegate Delegate;
	}

	public interface ITimedOrderSetRewardItemViewControllerDelegate
	{
		void RewardCollected(bool isEmpty);
	}
}
