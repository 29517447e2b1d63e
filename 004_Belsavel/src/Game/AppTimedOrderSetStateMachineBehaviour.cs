/*
 * Base class for every timed order set animator state. Entering a state hooks the set's tap event
 * to that state's HandleOrderBoardWasTapped, raises StateEntered with the concrete type, and shows
 * a CTA when ctaStateName is set. Exiting or destroying the state undoes the hook and hides the
 * CTA it owns.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.JalneLio;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppTimedOrderSetStateMachineBehaviour : StateMachineBehaviour, ICTATap
    {
		/// <summary>
		/// Starts with an empty handler, so it can be raised without a null check even when nothing
		/// has subscribed.
		/// </summary>
		public event Action<Type> StateEntered = (type) => {};

        /// <summary>
        /// Must be assigned before the animator enters the state, because OnStateEnter and Cleanup
        /// use it without a null check.
        /// </summary>
        public AppTimedOrderSetBehaviour TimedOrderSetBehaviour { get; set; }
        /// <summary>
        /// Left empty, this state shows no CTA.
        /// </summary>
        public string ctaStateName = string.Empty;

        void OnDestroy()
        {
            Cleanup();
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            TimedOrderSetBehaviour.TimedOrderSetWasTapped += HandleOrderBoardWasTapped;

			this.StateEntered(this.GetType());

            if (string.IsNullOrEmpty(ctaStateName) == false)
            {
                TimedOrderSetBehaviour.ShowCTA(ctaStateName, this);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Cleanup();
        }

        protected virtual void Cleanup()
        {
            TimedOrderSetBehaviour.TimedOrderSetWasTapped -= HandleOrderBoardWasTapped;
            // A late exit leaves the CTA of the state that replaced this one.
            if (ReferenceEquals(TimedOrderSetBehaviour.CTATap, this))
            {
                TimedOrderSetBehaviour.HideCTA();
            }
        }

        public void OnCTATap()
        {
            // Always zero, so CTA taps are logged with Id 0 rather than the item id that the
            // cell-tap handlers send.
            int trackerId = 0;

            var tracker = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);

            if (tracker != null)
            {
                tracker.ChannelName = "BoardTaps";
                tracker.ViewName = "TimedOrderWallDecoCTA";
                tracker.Action = "Click";
                tracker.Id = trackerId;

                tracker.Send();
            }

            // Sends the CTA tap through the same state-specific handler as a tap on the set
            // itself, then selects the set's game object.
            HandleOrderBoardWasTapped();

            SelectionManager.Instance.SelectObject(TimedOrderSetBehaviour.gameObject);
        }

        protected virtual void HandleOrderBoardWasTapped()
        {
        }
    }
}
