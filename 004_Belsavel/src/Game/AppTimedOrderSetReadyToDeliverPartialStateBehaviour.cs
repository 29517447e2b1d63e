/*
 * Keeps the set in its partial-delivery state only while IsReadyToDeliverPartial stays true. As
 * soon as it turns false, the state hands over to RefreshAnimatorState. A tap sends the same
 * cell-click tracking as the ready states and opens the timed order set view.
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
    public class AppTimedOrderSetReadyToDeliverPartialStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            // This is checked on every update, so the switch happens on the first frame after the
            // flag clears.
            if (!TimedOrderSetBehaviour.IsReadyToDeliverPartial)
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
                tracker.Id = GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderSetItemId;

                tracker.Send();
            }

            var controller = new TimedOrderSetViewController();
            TimedOrderSetViewController.Present(controller, ViewPresentation.Immediate);
        }
    }
}
