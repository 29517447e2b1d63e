/*
 * Controller for the repair dialog. Present queues ShowView, which snapshots and pauses the main
 * canvas, creates the dialog, hides the HUD and fills the view from the repair delegate. On build,
 * it checks coins, repairs through the delegate, and on success logs a tracking event and closes.
 * OnViewDismiss pops the hidden HUD state, removes the queued entry and unsubscribes.
 */
namespace Belsavel.Game
{
	using System;
	using Belsavel.Core;
	using Belsavel.Currency;
	using Belsavel.JalneLio;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetRepairViewController : ITimedOrderSetRepairViewDelegate, IViewEventSubscriber, IViewDismissSubscriber
	{
		private ITimedOrderSetRepairViewControllerDelegate _delegate;
		private TimedOrderSetRepairView _view;

		public TimedOrderSetRepairViewController(ITimedOrderSetRepairViewControllerDelegate repairDelegate)
		{
			this._delegate = repairDelegate;
		}
		
		public static void Present(TimedOrderSetRepairViewController controller, ViewPresentation type)
		{
			Action onViewRequested = controller.ShowView;
			Singleton<ViewPresentationManager>.Instance.Push(onViewRequested, type);
		}
		
		private void ShowView()
		{
			// The snapshot is taken before the dialog is created. The SnapshotRemovalBehavior is
			// added to the dialog afterwards, in the creation callback.
			Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();
			ViewManagerExtensions.PostViewCreationCallback<Dialog> action = delegate(Dialog dialog)
			{
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

				this._view = dialog.GetComponent<TimedOrderSetRepairView>();
				// _view must be assigned first, because Refresh configures it directly.
				this.Refresh();

				dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			};
			ViewManagerRegistry.MainViewManager.Create("BoardwalkUnlockedDialog", action);
		}

		private void Refresh()
		{
			// Repair time and cost are read from the delegate at the moment Refresh runs.
			this._view.Configure(new TimedOrderSetRepairViewConfig
				{
					RepairTime = this._delegate.RepairTime, 
					RepairCost = this._delegate.RepairCost, 
					Delegate = this
				});
		}

		private void Dismiss()
		{
			if (this._view != null)
			{
				this._view.GetComponent<Dialog>().Hide();
				this._view = null;
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
			Singleton<ViewPresentationManager>.Instance.Remove(new Action(this.ShowView));
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

		public void HandleBuildPressed()
		{
			// The upsell callback is HandleBuildPressed itself, so the affordability check runs
			// again after a purchase.
			if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(this._delegate.RepairCost, CurrencyType.COINS))
			{
				Singleton<AppUpsellManager>.Instance.DisplayCoinUpsell(this._delegate.RepairCost, new Action(this.HandleBuildPressed));
				return;
			}
			// When RepairItem returns false, nothing is logged and the dialog stays open.
			if (this._delegate.RepairItem())
			{
				TimedOrderTrackData trackDataWithCategory = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<TimedOrderTrackData>("com.belsavel.prod.timed_order");
				// Tracking is skipped when the logger returns no data for that category.
				if (trackDataWithCategory != null)
				{
					trackDataWithCategory.ChannelName = "ActionButton";
					trackDataWithCategory.ViewName = "UnlockDialog";
					trackDataWithCategory.Action = "Click";
					trackDataWithCategory.Send();
				}
				this.Dismiss();
			}
		}

		public void HandleClosePressed()
		{
			// Closing only hides the dialog; the HUD, queue and subscription cleanup happens in
			// OnViewDismiss.
			this.Dismiss();
		}
	}
}
