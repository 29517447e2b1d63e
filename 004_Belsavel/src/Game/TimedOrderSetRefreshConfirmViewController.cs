/*
 * Shows a confirmation dialog for refreshing a timed order set at a gem cost. It runs a listener
 * supplied by the caller only when the player can afford that cost. Present queues ShowView with
 * the presentation manager. When the dialog exists, ShowView pushes the currency HUD state, fills
 * the view from the delegate getter and subscribes for dismissal. OnViewDismiss undoes those three
 * steps. Dismiss hides the dialog and drops the view reference.
 */
namespace Belsavel.Game
{
	using System;
	using Belsavel.Core;
	using Belsavel.Currency;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetRefreshConfirmViewController : ITimedOrderSetRefreshConfirmViewDelegate, IViewEventSubscriber, IViewDismissSubscriber
	{
		/// <summary>
		/// Starts as an empty delegate, so ConfirmRefresh can invoke it without a null check even
		/// if no listener was set.
		/// </summary>
		private Action _listenerOnConfirmRefresh = delegate {};
		private ITimedOrderSetViewDelegateGetter _delegateGetter;
		private TimedOrderSetRefreshConfirmView _view;

		public TimedOrderSetRefreshConfirmViewController(ITimedOrderSetViewDelegateGetter delegateGetter)
		{
			this._delegateGetter = delegateGetter;
		}

		public Action ListenerOnConfirmRefresh
		{
			set
			{
				// A null value is replaced with an empty delegate, which keeps the field non-null.
				this._listenerOnConfirmRefresh = value ?? delegate {};
			}
		}
		
		public static void Present(TimedOrderSetRefreshConfirmViewController controller, ViewPresentation type)
		{
			Action onViewRequested = controller.ShowView;
			Singleton<ViewPresentationManager>.Instance.Push(onViewRequested, type);
		}

		private void ShowView()
		{
			ViewManagerExtensions.PostViewCreationCallback<ReusableDialog> action = delegate(ReusableDialog reusableDialog)
			{
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
				this._view = reusableDialog.GetComponent<TimedOrderSetRefreshConfirmView>();
				TimedOrderSetRefreshConfirmViewConfig timedOrderSetRefreshConfirmViewConfig = new TimedOrderSetRefreshConfirmViewConfig();
				// Cost and refresh time are read from the delegate getter each time the dialog is
				// shown, so a reused dialog shows current values.
				timedOrderSetRefreshConfirmViewConfig.FavorCost = this._delegateGetter.TimedOrderSetViewDelegate.GetFavorSpeedupCostRefreshOrderset();
				timedOrderSetRefreshConfirmViewConfig.RefreshTime = this._delegateGetter.TimedOrderSetViewDelegate.GetRefreshTime();
				timedOrderSetRefreshConfirmViewConfig.Delegate = this;
				this._view.Configure(timedOrderSetRefreshConfirmViewConfig);
				reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				reusableDialog.SubscribeToViewEvents(this);
				reusableDialog.Show();
			};
			ViewManagerRegistry.MainViewManager.ReuseOrCreate("BoardwalkDeleteConfirmDialog", action);
		}

		public void OnViewDismiss(GameObject view)
		{
			Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
			// new Action(this.ShowView) has the same target and method as the delegate that
			// Present pushed, so it compares equal and the manager can find the queued entry.
			Singleton<ViewPresentationManager>.Instance.Remove(new Action(this.ShowView));
			view.GetComponent<ReusableDialog>().UnsubscribeToViewEvents(this);
		}

		public void ConfirmRefresh()
		{
			// The gem cost is read again at confirm time rather than taken from the view. If the
			// player can't afford it, the gem upsell opens with ConfirmRefresh as its callback, so
			// the whole check runs again after a purchase.
			if (Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(this._delegateGetter.TimedOrderSetViewDelegate.GetFavorSpeedupCostRefreshOrderset(), CurrencyType.GEMS))
			{
				// The dialog is hidden first, then the listener runs.
				this.Dismiss();
				this._listenerOnConfirmRefresh();
			}
			else
			{
				Singleton<AppUpsellManager>.Instance.DisplayGemUpsell(this._delegateGetter.TimedOrderSetViewDelegate.GetFavorSpeedupCostRefreshOrderset(), null, new Action(this.ConfirmRefresh));
			}
		}

		public void Dismiss()
		{
			if (this._view != null)
			{
				this._view.GetComponent<ReusableDialog>().Hide();
				this._view = null;
			}
		}
	}
}
