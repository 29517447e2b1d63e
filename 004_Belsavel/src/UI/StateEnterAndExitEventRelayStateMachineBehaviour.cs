/*
 * Relays only the enter and exit events of the state it is attached to, tagged StateEnter or
 * StateExit, through RelayEvent to the nearest AnimatorStateMachineAdapter; no other state events
 * are relayed.
 */
using UnityEngine;

namespace Belsavel.UI {
    public class StateEnterAndExitEventRelayStateMachineBehaviour : EventRelayStateMachineBehaviour, IStateMachineEnterEventRelay, IStateMachineExitEventRelay {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateEnter);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            this.RelayEvent(animator, stateInfo, layerIndex, AnimatorStateEventBitmask.StateExit);
        }
    }
}
