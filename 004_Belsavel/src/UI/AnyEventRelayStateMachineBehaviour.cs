using UnityEngine;

namespace Belsavel.UI {
    /// <summary>
    /// Relays all five state callbacks. StateIK, StateMove and StateUpdate fire every frame, so use
    /// a narrower relay when only enter or exit is needed.
    /// </summary>
    public class AnyEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineEnterEventRelay, IStateMachineExitEventRelay, IStateMachineIKEventRelay, IStateMachineMoveEventRelay, IStateMachineUpdateEventRelay {
        /// <summary>
        /// Called when the state machine's active state has completed a transition and 
        /// the state was entered.
        /// </summary>
        /// <param name="animator">The Animator that holds this state machine</param>
        /// <param name="stateInfo">Info about the state that was entered</param>
        /// <param name="layerIndex">That layer which contains the state</param>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            // Forwards to the adapter's per-state callbacks, keyed by StateEnter.
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateEnter);
        }

        /// <summary>
        /// Called when the state machine's active state has transitioning away from 
        /// a given state.
        /// </summary>
        /// <param name="animator">The Animator that holds this state machine.</param>
        /// <param name="stateInfo">Info about the state that was left.</param>
        /// <param name="layerIndex">That layer which contains the state.</param>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            // Forwards to the adapter's per-state callbacks, keyed by StateExit.
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateExit);
        }

        /// <summary>
        /// Fires only when the animator layer has IK pass enabled.
        /// </summary>
        public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateIK);
        }

        /// <summary>
        /// Overriding OnStateMove can make the animator treat root motion as handled by script.
        /// </summary>
        public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateMove);
        }

        /// <summary>
        /// Runs every frame while the state is active, so registered callbacks run every frame as
        /// well.
        /// </summary>
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateUpdate);
        }
    }
}
