/*
 * Responds to a tap on a locked order set by immediately presenting the locked dialog, built from
 * the set's unlock level.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using Belsavel.JalneLio;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppTimedOrderSetLockedStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
        protected override void HandleOrderBoardWasTapped()
        {
            var controller = new TimedOrderSetLockedViewController(TimedOrderSetBehaviour.UnlockLevel);
            TimedOrderSetLockedViewController.Present(controller, ViewPresentation.Immediate);
        }
    }
}
