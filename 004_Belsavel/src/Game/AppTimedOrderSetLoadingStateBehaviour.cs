/*
 * Responds to a tap while the order set is loading by floating a localized loading message in
 * world space at the set's cell pivot. No order view is opened.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppTimedOrderSetLoadingStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
		private const string kFloatingTextPrefab = "FloatingText";

        protected override void HandleOrderBoardWasTapped()
        {
            // The base handler is empty, so the floating text is the whole response to the tap.
            base.HandleOrderBoardWasTapped();

            var floatingTextController = new WorldSpaceFloatingTextViewController(kFloatingTextPrefab, TimedOrderSetBehaviour.CellPivot.transform.position, AppStrings.Instance.StringForKey("TIMED_ORDER_SET:FLOATING_LOADING_TEXT"));

            WorldSpaceFloatingTextViewController.Present(floatingTextController);
        }
	}
}
