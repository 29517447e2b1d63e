using UnityEngine;

namespace Belsavel.UI {
    /// <summary>
    /// Base state machine behaviour that forwards animator state events to the
    /// AnimatorStateMachineAdapter found on the animator or its parents
    /// </summary>
    public class EventRelayStateMachineBehaviour : StateMachineBehaviour, IStateMachineEventRelay {
        /// <summary>
        /// Searches the animator's object and its parents on each event; with no adapter found, the
        /// event is dropped silently.
        /// </summary>
        public void RelayEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorStateEventBitmask eventMask) {
            AnimatorStateMachineAdapter adapter = animator.GetComponentInParent<AnimatorStateMachineAdapter>();
            if (adapter != null) {
                adapter.OnAnimatorStateEvent(stateInfo, layerIndex, eventMask);
            }
        }
    }
}
