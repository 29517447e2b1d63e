/*
 * Relays the per-frame state update events, tagged StateUpdate, through RelayEvent to the nearest
 * AnimatorStateMachineAdapter on or above the Animator.
 */
using UnityEngine;

namespace Belsavel.UI {
    public class StateUpdateEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineUpdateEventRelay {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateUpdate);
        }
    }
}
