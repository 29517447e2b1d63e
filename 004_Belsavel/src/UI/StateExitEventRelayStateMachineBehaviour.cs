/*
 * Relays only state exit events, tagged StateExit, through RelayEvent to the nearest
 * AnimatorStateMachineAdapter on or above the Animator.
 */
using UnityEngine;

namespace Belsavel.UI {
    public class StateExitEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineExitEventRelay {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateExit);
        }
    }
}
