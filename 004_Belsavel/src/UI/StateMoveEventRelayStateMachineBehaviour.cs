/*
 * Relays only state move events, tagged StateMove, through RelayEvent to the nearest
 * AnimatorStateMachineAdapter on or above the Animator.
 */
using UnityEngine;

namespace Belsavel.UI {
    public class StateMoveEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineMoveEventRelay {
        public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateMove);
        }
    }
}
