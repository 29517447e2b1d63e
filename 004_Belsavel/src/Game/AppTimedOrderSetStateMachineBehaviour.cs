using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.JalneLio;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Base for every order set animator state: wires board taps and the CTA for as long as the
    /// state is active.
    /// </summary>
    public class AppTimedOrderSetStateMachineBehaviour : StateMachineBehaviour, ICTATap
    {
		public event Action<Type> StateEntered = (type) => {};

        /// <summary>
        /// Must be set before the animator enters a state; OnStateEnter and Cleanup dereference it
        /// without a check.
        /// </summary>
        public AppTimedOrderSetBehaviour TimedOrderSetBehaviour { get; set; }
        public string ctaStateName = string.Empty;

        // The state whose CTA is currently shown on each order set, so a late exit does not hide
        // the CTA of the state that replaced it.
        private static readonly Dictionary<AppTimedOrderSetBehaviour, AppTimedOrderSetStateMachineBehaviour> ctaOwners =
            new Dictionary<AppTimedOrderSetBehaviour, AppTimedOrderSetStateMachineBehaviour>();

        /// <summary>
        /// Detaches if the behaviour is destroyed without an exit callback, so the tap event holds
        /// no dead handler.
        /// </summary>
        void OnDestroy()
        {
            Cleanup();
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Paired with the removal in Cleanup; entering twice without an exit would run the
            // handler twice per tap.
            TimedOrderSetBehaviour.TimedOrderSetWasTapped += HandleOrderBoardWasTapped;

			this.StateEntered(this.GetType());

            // An empty name means this state shows no CTA.
            if (string.IsNullOrEmpty(ctaStateName) == false)
            {
                ctaOwners[TimedOrderSetBehaviour] = this;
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
            AppTimedOrderSetStateMachineBehaviour owner;
            if (ctaOwners.TryGetValue(TimedOrderSetBehaviour, out owner) && ReferenceEquals(owner, this))
            {
                ctaOwners.Remove(TimedOrderSetBehaviour);
                TimedOrderSetBehaviour.HideCTA();
            }
        }

        /// <summary>
        /// CTA taps always log id 0, unlike the cell taps that log the set item id.
        /// </summary>
        public void OnCTATap()
        {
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

            HandleOrderBoardWasTapped();

            // Selecting the board after handling matches the selection a direct tap on the board
            // gives.
            SelectionManager.Instance.SelectObject(TimedOrderSetBehaviour.gameObject);
        }

        /// <summary>
        /// Default: taps are ignored in states that do not override this.
        /// </summary>
        protected virtual void HandleOrderBoardWasTapped()
        {
        }
    }
}
