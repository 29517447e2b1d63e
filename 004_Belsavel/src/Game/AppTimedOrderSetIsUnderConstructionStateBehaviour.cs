/*
 * Responds to a tap on a timed order set that is under construction. It logs a view of the unlock
 * dialog when tracking data is available, then opens the repair view for this set.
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
    public class AppTimedOrderSetIsUnderConstructionStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
        protected override void HandleOrderBoardWasTapped()
        {
            var tracker = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);

            // Tracking is skipped when no track data exists for the category, but the repair view
            // still opens.
            if (tracker != null)
            {
                tracker.ChannelName = "BoardTaps";
                tracker.ViewName = "UnlockDialog";
                tracker.Action = "View";

                tracker.Send();
            }

            var controller = new TimedOrderSetRepairViewController(TimedOrderSetBehaviour);
            TimedOrderSetRepairViewController.Present(controller, ViewPresentation.Immediate);
        }
    }
}
