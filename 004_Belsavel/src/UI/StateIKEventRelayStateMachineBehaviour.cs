/*
 * Relays only state IK events, tagged StateIK, through RelayEvent to the nearest
 * AnimatorStateMachineAdapter on or above the Animator.
 */
using UnityEngine;

namespace Belsavel.UI {
    public class StateIKEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineIKEventRelay {
        public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateIK);
        }
    }
}
