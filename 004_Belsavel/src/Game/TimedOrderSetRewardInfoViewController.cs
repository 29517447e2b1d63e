/*
 * Controller for the reward info dialog. Present queues ShowView, which reuses or creates the
 * dialog and subscribes to its dismissal. It configures the dialog with quantities from the app
 * constants' balloon schedule and the manager's current reward tier. Dismiss hides the dialog;
 * OnViewDismiss removes the queued entry and unsubscribes.
 */
namespace Belsavel.Game
{
	using System;
	using System.Collections.Generic;
	using Belsavel.Core;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetRewardInfoViewController : ITimedOrderSetRewardInfoViewDelegate, IViewEventSubscriber, IViewDismissSubscriber
	{
		private TimedOrderSetRewardInfoView _view;
		
		public TimedOrderSetRewardInfoViewController()
		{
		}

		public static void Present(TimedOrderSetRewardInfoViewController controller, ViewPresentation mode)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, mode);
		}
		
		private void ShowView()
		{
			ViewManagerExtensions.PostViewCreationCallback<ReusableDialog> action = delegate(ReusableDialog reusableDialog)
			{
				this._view = reusableDialog.GetComponent<TimedOrderSetRewardInfoView>();
				// Quantities and tier are read fresh on every show, so a reused dialog is never
				// stale.
				this._view.Configure(new TimedOrderSetRewardInfoViewConfig
				{
					Delegate = this, 
					Quantities = this.GetQuantities(), 
					RewardTier = this.RewardTier
				});
				reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				reusableDialog.SubscribeToViewEvents(this);
				reusableDialog.Show();
			};
			ViewManagerRegistry.MainViewManager.ReuseOrCreate("BoardwalkRewardInfoDialog", action);
		}

		public void Dismiss()
		{
			if (this._view != null)
			{
				this._view.GetComponent<ReusableDialog>().Hide();
				this._view = null;
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			Singleton<ViewPresentationManager>.Instance.Remove(new Action(this.ShowView));
			view.GetComponent<ReusableDialog>().UnsubscribeToViewEvents(this);
		}

		private int[] GetQuantities()
		{
			// Only the schedule dictionary's values are taken and its keys are dropped, so the
			// array follows the dictionary's enumeration order.
			Dictionary<int, int>.ValueCollection balloonCounts = Belsavel.Core.GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetBalloonSchedule.Values;

			// The array is sized to the value count, so CopyTo fills it exactly from index 0. An
			// empty schedule yields an empty array.
			int[] quantities = new int[balloonCounts.Count];
			balloonCounts.CopyTo(quantities, 0);
			return quantities;
		}

		private int RewardTier
		{
			get
			{
				// Read from the manager on every access rather than cached.
				return Singleton<AppTimedOrderSetManager>.Instance.RewardTier;
			}
		}
	}
}
