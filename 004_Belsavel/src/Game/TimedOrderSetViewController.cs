using System.Linq;
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.GlobalCraftQueue;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The timed order set's dialog: the time the set has left and its orders, or, while the set
	/// cools down, the pictures of its orders with the time until the next set and its refresh.
	/// </summary>
	public class TimedOrderSetView : MonoBehaviour, IConfigurable<TimedOrderSetViewController>
	{
		[SerializeField] private TimedOrderSetItemCollectionView _orderCollectionView;
		[SerializeField] private TimedOrderSetItemCollectionView _cooldownCollectionView;
		[SerializeField] private CountdownLabel _timeLeftLabel;
		[SerializeField] private CountdownLabel _refreshTimeLabel;

		private TimedOrderSetViewController _controller;

		public void Configure(TimedOrderSetViewController controller)
		{
			_controller = controller;
			bool onCooldown = controller.TimedOrderSetViewDelegate.IsOnCooldown();
			_orderCollectionView.gameObject.SetActive(!onCooldown);
			_cooldownCollectionView.gameObject.SetActive(onCooldown);
			_timeLeftLabel.SetupCountdown(AppTimedOrderSetManager.Instance.TimeLeft);
			_refreshTimeLabel.SetupCountdown(controller.TimedOrderSetViewDelegate.GetRefreshTime());
			controller.PresentOrders(_orderCollectionView, _cooldownCollectionView);
		}

		public void OnRefreshPressed()
		{
			_controller.OnRefreshPressed();
		}

		public void OnRewardInfoPressed()
		{
			TimedOrderSetRewardInfoViewController.Present(new TimedOrderSetRewardInfoViewController(), ViewPresentation.Immediate);
		}

		public void OnClosePressed()
		{
			_controller.Dismiss();
		}
	}

	/// <summary>
	/// The timed order set's dialog ("BoardwalkDialog"), opened from its building: orders are
	/// delivered or bought with gems in their cells; "make" and "collect" go where the order's
	/// item comes from; the cooldown can be cut short for gems. Delivering the last order closes
	/// the dialog for the order-complete dialog, then the reward balloons.
	/// </summary>
	public class TimedOrderSetViewController : DialogViewController<TimedOrderSetViewController>, ITimedOrderSetViewDelegateGetter
	{
		private ITimedOrderSetViewDelegate _delegate;
		private TimedOrderSetItemCollectionViewController _orders;
		private TimedOrderSetCooldownItemCollectionViewController _cooldownOrders;

		public TimedOrderSetViewController() : base("BoardwalkDialog")
		{
		}

		public ITimedOrderSetViewDelegate TimedOrderSetViewDelegate
		{
			get { return _delegate ?? (_delegate = AppTimedOrderSetManager.Instance); }
		}

		public void ClearDelegate()
		{
			_delegate = null;
		}

		public static void Present(TimedOrderSetViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}

		protected override void HandleDialogLoaded(Dialog dialog)
		{
			HUDStack.Instance.Push(HUDStack.State.Boardwalk);
			dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
		}

		/// <summary>
		/// Fills the order list and the cooldown list.
		/// </summary>
		public void PresentOrders(TimedOrderSetItemCollectionView orderView, TimedOrderSetItemCollectionView cooldownView)
		{
			_orders = new TimedOrderSetItemCollectionViewController(orderView, this)
			{
				ListenerOnDeliver = HandleOrderFulfilled,
				ListenerOnItemBuy = HandleOrderFulfilled,
				ListenerOnItemPerformAction = GoToSource,
				ListenerOnCollect = GoToSource,
				ListenerOnExpiredBuy = Dismiss
			};
			TimedOrderSetItemCollectionViewController.Present(_orders);
			_cooldownOrders = new TimedOrderSetCooldownItemCollectionViewController(cooldownView, this);
			TimedOrderSetCooldownItemCollectionViewController.Present(_cooldownOrders);
		}

		/// <summary>
		/// Asks to confirm the refresh's gems; once confirmed (and paid), the next set comes.
		/// </summary>
		public void OnRefreshPressed()
		{
			var confirm = new TimedOrderSetRefreshConfirmViewController(this);
			confirm.ListenerOnConfirmRefresh = () =>
			{
				if (AppTimedOrderSetManager.Instance.SpeedUpCooldownWithFavor())
				{
					Dismiss();
				}
			};
			TimedOrderSetRefreshConfirmViewController.Present(confirm, ViewPresentation.Immediate);
		}

		public override void OnViewDismiss(GameObject view)
		{
			_orders.Cleanup();
			_cooldownOrders.Cleanup();
			HUDStack.Instance.Remove(HUDStack.State.Boardwalk);
			base.OnViewDismiss(view);
		}

		/// <summary>
		/// The order that completed the set closes the dialog for the order-complete dialog, and
		/// that for the reward balloons.
		/// </summary>
		private void HandleOrderFulfilled(IAppTimedOrder order)
		{
			if (!TimedOrderSetViewDelegate.IsOnCooldown())
			{
				return;
			}
			Dismiss();
			TimedOrderSetOrderCompleteViewController.Present(new TimedOrderSetOrderCompleteViewController(() =>
				TimedOrderSetRewardViewController.Present(new TimedOrderSetRewardViewController(AppTimedOrderSetManager.Instance.CompletedOrderSetRewards), ViewPresentation.Immediate)),
				ViewPresentation.Immediate);
		}

		/// <summary>
		/// Closes the dialog for the building on the board that crafts the order's item, else for
		/// the market at the item.
		/// </summary>
		private void GoToSource(IAppTimedOrder order)
		{
			Dismiss();
			int itemId = order.GetAnyRequirement().ItemId;
			Cell building = GlobalCraftQueueManagerFactory.GetGlobalCraftQueueManager().GlobalCraftQueuesForProductItemId(itemId)
				.SelectMany(queue => CellRegistry.Instance.Cells.Where(cell => IsQueueBuilding(cell, queue.BaseGlobalCraftQueue)))
				.FirstOrDefault();
			if (building == null)
			{
				new GameActionHighlightItemInMarket(itemId, true).Execute();
				return;
			}
			new GameActionCenterCameraOnTransform(building.transform).Execute();
			SelectionManager.Instance.SelectObject(building.gameObject);
		}

		private static bool IsQueueBuilding(Cell cell, GlobalCraftQueueMessage queue)
		{
			ICellBoardItem item = ItemFactory.LoadById<ICellBoardItem>(cell.ItemId);
			return item != null && item.Category == queue.category && item.SubCategory == queue.subcategory;
		}
	}
}
