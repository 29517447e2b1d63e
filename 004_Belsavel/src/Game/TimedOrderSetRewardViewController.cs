/*
 * Shows the reward balloons of a completed set. Present queues ShowView with the presentation
 * manager, which loads the dialog, pushes a HUD state, and hands the view this controller. When
 * the view calls PresentRewardCells, the pool builds one balloon per reward through PoolCount and
 * the make/configure members. Each balloon reports back through RewardCollected, and the last one
 * starts a delayed hide. OnViewDismiss undoes the HUD state, the queue entry and the subscription.
 */
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The reward balloons of a completed timed order set ("BoardwalkRewardDialog"): one balloon
	/// for each reward the set gave, held back on the HUD until its balloon is popped and the
	/// reward flies there; once every balloon is popped, the dialog closes after its delay.
	/// </summary>
	public class TimedOrderSetRewardViewController : ITimedOrderSetRewardViewDelegate, ITimedOrderSetRewardItemViewControllerDelegate,
		IViewControllerPoolDelegate<TimedOrderSetRewardItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
	{
		private readonly List<IReward> _rewards;
		private readonly ViewControllerPool<TimedOrderSetRewardItemViewController> _balloons;
		private Dialog _dialog;
		private TimedOrderSetRewardView _view;
		/// <summary>
		/// Never reset here, so one controller instance serves a single showing.
		/// </summary>
		private int _collected;

		public TimedOrderSetRewardViewController(List<IReward> rewards)
		{
			_rewards = rewards;
			_balloons = new ViewControllerPool<TimedOrderSetRewardItemViewController>(this);
		}

		public static void Present(TimedOrderSetRewardViewController controller, ViewPresentation presentation)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, presentation);
		}

		private void ShowView()
		{
			// The HUD state is pushed only once the prefab has loaded, and it is removed in
			// OnViewDismiss.
			ViewManagerRegistry.MainViewManager.Create<Dialog>("BoardwalkRewardDialog", dialog =>
			{
				HUDStack.Instance.Push(HUDStack.State.BoardwalkReward);
				_dialog = dialog;
				_view = dialog.GetComponent<TimedOrderSetRewardView>();
				_view.Configure(this);
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		public void PresentRewardCells()
		{
			// This runs before Refresh, so each reward leaves the shown totals before its balloon
			// appears.
			_rewards.ForEach(reward => reward.RemoveFromDisplayValue());
			_balloons.Refresh();
		}

		public int PoolCount
		{
			// Index i pairs _rewards[i] with row container i.
			get { return _rewards.Count; }
		}

		public TimedOrderSetRewardItemViewController MakePoolableViewController(int index)
		{
			return new TimedOrderSetRewardItemViewController(MakeConfig(index));
		}

		public void ConfigurePoolableViewController(TimedOrderSetRewardItemViewController viewController, int index)
		{
			viewController.Configure(MakeConfig(index));
		}

		private TimedOrderSetRewardItemViewControllerConfig MakeConfig(int index)
		{
			return new TimedOrderSetRewardItemViewControllerConfig
			{
				ParentObject = _view.GetRewardContainer(index),
				Reward = _rewards[index],
				BalloonColor = _view.GetRandomColor(),
				Delegate = this
			};
		}

		public void RewardCollected(bool isEmpty)
		{
			_collected++;
			// Equality rather than >= means calls past the count start no second hide.
			if (_collected == _rewards.Count)
			{
				CoroutineHelper.StartCoroutine(DismissAfterDelay(_view.DismissDelay));
			}
		}

		private IEnumerator DismissAfterDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			// The dialog can be dismissed during the wait, because OnViewDismiss sets it to null.
			if (_dialog != null)
			{
				_dialog.Hide();
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			_dialog = null;
			_balloons.Clear();
			HUDStack.Instance.Remove(HUDStack.State.BoardwalkReward);
			// Takes ShowView out of the presentation queue so it is not shown again.
			ViewPresentationManager.Instance.Remove(ShowView);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
	}
}
