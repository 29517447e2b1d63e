/*
 * Holds the ready state until the set goes on cooldown or has orders ready to deliver in full or
 * in part, then asks the set behaviour to refresh its animator state. Taps log a cell click with
 * the configured item id and open the timed order set view.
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
    public class AppTimedOrderSetReadyStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            // Ready lasts only while none of these three conditions is true. Any one of them hands
            // the choice of the next state to RefreshAnimatorState.
            if(TimedOrderSetBehaviour.IsOnCooldown() || TimedOrderSetBehaviour.IsReadyToDeliver()
                || TimedOrderSetBehaviour.IsReadyToDeliverPartial
            )
            {
                TimedOrderSetBehaviour.RefreshAnimatorState();
            }
        }

        protected override void HandleOrderBoardWasTapped()
        {
            OpenTimedOrderUI();
        }

        void OpenTimedOrderUI()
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
