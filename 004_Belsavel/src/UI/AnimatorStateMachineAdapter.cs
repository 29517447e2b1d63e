/*
 * Lets code drive the Animator on the same object by parameter name, and run callbacks when named
 * states raise events. The parameter setters hash the name and do nothing while the component is
 * inactive or disabled. Callbacks are stored per state name and event kind under one combined
 * hash. The state name is also kept by its short-name hash, so OnAnimatorStateEvent can rebuild
 * the key from the shortNameHash sent by the relay behaviours. A state must be registered through
 * AddAnimatorStateCallback before any of its events reach a callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI {
    /// <summary>
    /// Defines an adapter for MonoBehaviour's callbacks (e.g. OnAnimatorMove()) to AnimatorStateMachine's 
    /// equivalents (e.g. StateMachineEnter())
    /// </summary>
    [RequireComponent(typeof(Animator))]
    [DisallowMultipleComponent]
    public class AnimatorStateMachineAdapter : MonoBehaviour {
        /// <summary>
        /// :hashCode is used rather than :Name because :StringToHash is relatively efficient (:GetCurrentAnimatorStateInfo()->hashCode is
        /// less efficient)
        /// </summary>
        private Dictionary<int, string> _stateNames = new Dictionary<int, string>();

        /// <summary>
        /// Keyed by GetCallbackId. Each value combines every delegate for that state and event
        /// kind, and it can be null after removals.
        /// </summary>
        private Dictionary<int, StateEventCallback> _eventCallbacks = new Dictionary<int, StateEventCallback>();

        /// <summary>
        /// Silently skipped while the object is inactive or the component is disabled, so a trigger
        /// sent then is lost.
        /// </summary>
        public void SetTrigger(string name) {
            Animator animator = GetComponent<Animator>();
            if (animator && isActiveAndEnabled) {
                animator.SetTrigger(Animator.StringToHash(name));
            }
        }

        public void ResetTrigger(string name) {
            Animator animator = GetComponent<Animator>();
            if (animator && isActiveAndEnabled) {
                animator.ResetTrigger(Animator.StringToHash(name));
            }
        }

        public void SetBool(string name, bool value) {
            Animator animator = GetComponent<Animator>();
            if (animator && isActiveAndEnabled) {
                animator.SetBool(Animator.StringToHash(name), value);
            }
        }

        public void SetInteger(string name, int value) {
            Animator animator = GetComponent<Animator>();
            if (animator && isActiveAndEnabled) {
                animator.SetInteger(Animator.StringToHash(name), value);
            }
        }

        public void SetFloat(string name, float value) {
            Animator animator = GetComponent<Animator>();
            if (animator && isActiveAndEnabled) {
                animator.SetFloat(Animator.StringToHash(name), value);
            }
        }

        /// <summary>
        /// Returns false when inactive or disabled instead of reading the Animator.
        /// </summary>
        public bool IsInState(string stateName, int layerIndex = 0) {
            Animator animator = GetComponent<Animator>();
            if (animator && isActiveAndEnabled) {
                return animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(stateName);
            }
            return false;
        }

        /// <summary>
        /// True only while the component is active and enabled and the given layer is
        /// mid-transition.
        /// </summary>
        public bool IsInTransition(int layerIndex = 0) {
            Animator animator = GetComponent<Animator>();
            return animator && isActiveAndEnabled && animator.IsInTransition(layerIndex);
        }

        /// <summary>
        /// Registers a callback for the given state and event(s); callbacks for the same state and
        /// event(s) are combined
        /// </summary>
        /// <param name="stateName">State name.</param>
        /// <param name="eventBitmask">Event(s) to listen for:
        ///  - OnStateEnter()
        ///  - OnStateExit()
        /// </param>
        /// <param name="callback">Callback.</param>
        public void AddAnimatorStateCallback(string stateName, AnimatorStateEventBitmask eventBitmask, StateEventCallback callback) {
            // Events carry only the hash, so the name is stored under it for the later lookup.
            int stateNameId = Animator.StringToHash(stateName);
            _stateNames[stateNameId] = stateName;

            // Registering the same delegate twice for one state and event adds it twice, so it
            // then runs twice.
            int callbackId = GetCallbackId(stateName, eventBitmask);
            if (_eventCallbacks.ContainsKey(callbackId)) {
                // Combining keeps earlier callbacks; if an entry was nulled by RemoveAll, it
                // becomes just the new callback.
                _eventCallbacks[callbackId] += callback;
            } else {
                _eventCallbacks[callbackId] = callback;
            }
        }

        /// <summary>
        /// Returns null when nothing was registered for this pair or its entry was cleared.
        /// </summary>
        public StateEventCallback GetAnimatorStateCallback(string stateName, AnimatorStateEventBitmask eventBitmask) {
            int callbackId = GetCallbackId(stateName, eventBitmask);
            if (_eventCallbacks.ContainsKey(callbackId)) {
                return _eventCallbacks[callbackId];
            }
            return null;
        }

        /// <summary>
        /// Removes one delegate instance; the entry stays in the dictionary even once it becomes
        /// null.
        /// </summary>
        public void RemoveAnimatorStateCallback(string stateName, AnimatorStateEventBitmask eventBitmask, StateEventCallback callback) {
            int callbackId = GetCallbackId(stateName, eventBitmask);
            if (_eventCallbacks.ContainsKey(callbackId)) {
                _eventCallbacks[callbackId] -= callback;
            }
        }

        /// <summary>
        /// Nulls the entry instead of removing it, and keeps the state name mapping.
        /// </summary>
        public void RemoveAllAnimatorStateEventCallbacks(string stateName, AnimatorStateEventBitmask eventBitmask) {
            int callbackId = GetCallbackId(stateName, eventBitmask);
            if (_eventCallbacks.ContainsKey(callbackId)) {
                _eventCallbacks[callbackId] = null;
            }
        }

        /// <summary>
        /// Clears callbacks only; _stateNames keeps its entries, so later events still resolve the
        /// name and then find no callback.
        /// </summary>
        public void RemoveAllAnimatorStateEventCallbacks() {
            _eventCallbacks.Clear();
        }

        /// <summary>
        /// Wrapper around animator event callback; OnStateEvent should only call registered callbacks
        /// </summary>
        /// <param name="stateInfo">State info.</param>
        /// <param name="layerIndex">Layer index.</param>
        /// <param name="eventBitmask">Event(s) to listen for:
        ///  - OnStateEnter()
        ///  - OnStateExit()
        ///  - OnStateIK() (OnAnimatorIK())
        ///  - OnStateMove() (OnAnimatorMove())
        ///  - OnStateUpdate() (Update())
        /// </param>
        public void OnAnimatorStateEvent(AnimatorStateInfo stateInfo, int layerIndex, AnimatorStateEventBitmask eventBitmask) {
            // Events for states never registered stop here, before any key is built.
            int stateNameId = stateInfo.shortNameHash;
            if (!_stateNames.ContainsKey(stateNameId)) {
                return;
            }

            // Must build the key exactly as AddAnimatorStateCallback does, from the stored name
            // and this event kind.
            int callbackId = GetCallbackId(_stateNames[stateNameId], eventBitmask);
            if (_eventCallbacks.ContainsKey(callbackId) && _eventCallbacks[callbackId] != null) {
                _eventCallbacks[callbackId].Invoke();
            }
        }

        /// <summary>
        /// A wrapper around animator state machine event callback; OnStateMachineEvent should only call registered callbacks
        /// </summary>
        /// <param name="stateInfo">State info.</param>
        /// <param name="layerIndex">Layer index.</param>
        /// <param name="eventBitmask">Event(s) to listen for:
        ///  - StateMachineEnter()
        ///  - StateMachineExit()
        /// </param>
        public void OnAnimatorStateMachineEvent(AnimatorStateInfo stateInfo, int layerIndex, AnimatorStateEventBitmask eventBitmask) {
            // Uses the same lookup and keys as OnAnimatorStateEvent, so both methods share
            // registrations.
            int stateNameId = stateInfo.shortNameHash;
            if (!_stateNames.ContainsKey(stateNameId)) {
                return;
            }

            int callbackId = GetCallbackId(_stateNames[stateNameId], eventBitmask);
            if (_eventCallbacks.ContainsKey(callbackId) && _eventCallbacks[callbackId] != null) {
                _eventCallbacks[callbackId].Invoke();
            }
        }

        /// <summary>
        /// Joins the state name with the event kind's enum member name and hashes the result; for
        /// example, state Idle with StateEnter hashes the string IdleStateEnter.
        /// </summary>
        private int GetCallbackId(string stateName, AnimatorStateEventBitmask eventBitmask) {
            return Animator.StringToHash(stateName + System.Enum.GetName(typeof(AnimatorStateEventBitmask), eventBitmask));
        }

        /// <summary>
        /// x &amp; -x keeps only the lowest set bit, so it equals x only when a single bit is set.
        /// For example, 4 &amp; -4 is 4, but 6 &amp; -6 is 2. Zero also returns true.
        /// </summary>
        public static bool IsSingleBitSet(int bitmask) {
            return (bitmask & -bitmask) == bitmask;
        }
    }
}
