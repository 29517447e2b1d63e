/*
 * Relays only state enter events, tagged StateEnter, through RelayEvent to the nearest
 * AnimatorStateMachineAdapter on or above the Animator.
 */
using UnityEngine;

namespace Belsavel.UI {
    public class StateEnterEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineEnterEventRelay {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateEnter);
        }
    }
}
