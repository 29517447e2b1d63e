/*
 * Holds the ready-to-deliver state while IsReadyToDeliver returns true and asks the set behaviour
 * to refresh its animator state once it does not. Taps log a cell click and open the timed order
 * set view.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.JalneLio;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppTimedOrderSetReadyToDeliverStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateUpdate(animator, stateInfo, layerIndex);

			if(TimedOrderSetBehaviour.IsReadyToDeliver() == false)
			{
				TimedOrderSetBehaviour.RefreshAnimatorState();
			}
		}

		protected override void HandleOrderBoardWasTapped()
		{
			var tracker = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);

			if (tracker != null)
			{
				tracker.ChannelName = "BoardTaps";
				tracker.ViewName = "TimedOrderCell";
				tracker.Action = "Click";
				// The id is the same item id from the shared app constants on every tap.
				tracker.Id = GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetItemId;

				tracker.Send();
			}

			var controller = new TimedOrderSetViewController();
			TimedOrderSetViewController.Present(controller, ViewPresentation.Immediate);
		}
	}
}
