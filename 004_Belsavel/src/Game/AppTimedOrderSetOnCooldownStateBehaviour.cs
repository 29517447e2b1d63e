/*
 * Drives the order set while it cools down. On entry it shows a progress bar at the set's cell
 * pivot and keeps it in step with order-set refreshes. Each update it asks the set behaviour to
 * refresh its animator state once the cooldown has ended. On exit it dismisses the bar and drops
 * the refresh subscription. Taps are logged as a cell click and open the timed order set view.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Game;
using Belsavel.Core;
using Belsavel.JalneLio;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppTimedOrderSetOnCooldownStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
		/// <summary>
		/// Null until the first ResetProgressBar and again after Cleanup. While it is set,
		/// ResetProgressBar resets it instead of presenting a second bar.
		/// </summary>
		private ProgressBarViewController _progressBarViewController = null;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            if(TimedOrderSetBehaviour.IsOnCooldown() == false)
            {
                TimedOrderSetBehaviour.RefreshAnimatorState();
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, animatorStateInfo, layerIndex);

			// The manager event is static, so this subscription outlives the state unless Cleanup
			// removes it. Without that, a refresh after exit would rebuild the bar.
			AppTimedOrderSetManager.OnOrderSetRefreshed += this.ResetProgressBar;

			this.ResetProgressBar();
        }

        protected override void Cleanup()
        {
            base.Cleanup();

			// Cleanup can run twice, on exit and on destroy. The null check, and removing a
			// handler that is no longer attached, make the second pass do nothing.
			if (_progressBarViewController != null)
			{
				this._progressBarViewController.Dismiss();
				this._progressBarViewController = null;
			}

			AppTimedOrderSetManager.OnOrderSetRefreshed -= this.ResetProgressBar;
        }

        protected override void HandleOrderBoardWasTapped()
        {
            var tracker = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);

            if (tracker != null)
            {
                tracker.ChannelName = "BoardTaps";
                tracker.ViewName = "TimedOrderCell";
                tracker.Action = "Click";
                tracker.Id = GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetItemId;

                tracker.Send();
            }

            var controller = new TimedOrderSetViewController();
            TimedOrderSetViewController.Present(controller, ViewPresentation.Immediate);
        }

		private void ResetProgressBar()
		{
			// Get the current progress of the order set.
			if (this._progressBarViewController != null)
				this._progressBarViewController.Reset(TimedOrderSetBehaviour.CooldownTimeLeft(), TimedOrderSetBehaviour.CooldownTotalTime());
			else
			{
				this._progressBarViewController = new ProgressBarViewController(TimedOrderSetBehaviour.CellPivot, TimedOrderSetBehaviour.CooldownTimeLeft(), TimedOrderSetBehaviour.CooldownTotalTime());
				ProgressBarViewController.PresentViewAtBottomOfHierarchy(this._progressBarViewController);
			}
		}
    }
}
