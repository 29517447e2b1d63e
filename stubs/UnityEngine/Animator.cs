// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>Kind of an animator parameter.</summary>
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    /// <summary>A parameter of an animator controller.</summary>
    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        internal float defaultFloat;
        internal int defaultInt;
        internal bool defaultBool;

        /// <summary>Animator.StringToHash(name).</summary>
        public int nameHash
        {
            get { return Animator.StringToHash(name); }
        }
    }

    /// <summary>The state an animator layer is in.</summary>
    public struct AnimatorStateInfo
    {
        internal int shortHash;
        internal int fullHash;
        internal float normalized;
        internal float stateLength;

        /// <summary>StringToHash of the state's name.</summary>
        public int shortNameHash
        {
            get { return shortHash; }
        }

        /// <summary>StringToHash of "Base Layer." followed by the state's name.</summary>
        public int fullPathHash
        {
            get { return fullHash; }
        }

        /// <summary>Time in the state divided by its length (goes past 1 while the state lasts).</summary>
        public float normalizedTime
        {
            get { return normalized; }
        }

        /// <summary>Length of the state in seconds.</summary>
        public float length
        {
            get { return stateLength; }
        }

        /// <summary>True for the state's short name or its "Base Layer."-prefixed full name.</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == shortHash || hash == fullHash;
        }
    }

    /// <summary>
    /// Base of the scripts attached to animator states; each Animator gets its own copies of the
    /// controller's behaviours.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// An animator state machine with one layer ("Base Layer"). No asset files exist here, so the
    /// stand-in builds controllers in code: <see cref="AddParameter"/>, <see cref="AddState"/>,
    /// <see cref="AddTransition"/>, <see cref="AddAnyStateTransition"/> and <see cref="defaultState"/>.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        /// <summary>How a transition condition tests its parameter.</summary>
        public enum ConditionMode
        {
            /// <summary>Bool is true, or trigger is set.</summary>
            If,
            /// <summary>Bool is false.</summary>
            IfNot,
            /// <summary>Float or int is greater than the threshold.</summary>
            Greater,
            /// <summary>Float or int is less than the threshold.</summary>
            Less,
            /// <summary>Int equals the threshold.</summary>
            Equal,
            /// <summary>Int differs from the threshold.</summary>
            NotEqual
        }

        /// <summary>A transition between states; add conditions with <see cref="When"/>.</summary>
        public sealed class Transition
        {
            internal State from;
            internal State to;
            internal readonly List<(string parameter, int hash, ConditionMode mode, float threshold)> conditions = new List<(string, int, ConditionMode, float)>();
            internal float? exitTime;
            internal bool toSelf;

            internal Transition()
            {
            }

            /// <summary>Adds a condition; all conditions must hold for the transition to be taken.</summary>
            public Transition When(string parameter, ConditionMode mode, float threshold = 0f)
            {
                conditions.Add((parameter, Animator.StringToHash(parameter), mode, threshold));
                return this;
            }

            /// <summary>The transition also waits until the state's normalized time reaches this value.</summary>
            public Transition WithExitTime(float normalizedTime)
            {
                exitTime = normalizedTime;
                return this;
            }

            /// <summary>An any-state transition that may also lead to the state it is in (Unity's canTransitionToSelf).</summary>
            public Transition CanTransitionToSelf()
            {
                toSelf = true;
                return this;
            }
        }

        internal sealed class State
        {
            internal string name;
            internal int shortHash;
            internal int fullHash;
            internal float length;
            internal StateMachineBehaviour[] behaviours;
        }

        internal List<AnimatorControllerParameter> parameterList = new List<AnimatorControllerParameter>();
        internal List<State> states = new List<State>();
        internal List<Transition> transitions = new List<Transition>();
        private string defaultStateName;

        /// <summary>An empty controller (stand-in: Unity loads controllers from assets).</summary>
        public RuntimeAnimatorController()
        {
        }

        /// <summary>An empty controller with a name (stand-in).</summary>
        public RuntimeAnimatorController(string name)
        {
            this.name = name;
        }

        /// <summary>Adds a parameter with its default value (bools: non-zero is true).</summary>
        public void AddParameter(string name, AnimatorControllerParameterType type, float defaultValue = 0f)
        {
            parameterList.Add(new AnimatorControllerParameter
            {
                name = name,
                type = type,
                defaultFloat = type == AnimatorControllerParameterType.Float ? defaultValue : 0f,
                defaultInt = type == AnimatorControllerParameterType.Int ? (int)defaultValue : 0,
                defaultBool = type == AnimatorControllerParameterType.Bool && defaultValue != 0f,
            });
        }

        /// <summary>
        /// Adds a state of the given length in seconds with the behaviours attached to it (templates:
        /// each Animator works on its own copies). The first state added is the default state.
        /// </summary>
        public void AddState(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State
            {
                name = name,
                shortHash = Animator.StringToHash(name),
                fullHash = Animator.StringToHash("Base Layer." + name),
                length = length > 0f ? length : 1f,
                behaviours = behaviours ?? new StateMachineBehaviour[0],
            });
            if (defaultStateName == null)
            {
                defaultStateName = name;
            }
        }

        /// <summary>The state entered when the animator starts (the first state added, unless set).</summary>
        public string defaultState
        {
            get { return defaultStateName; }
            set { defaultStateName = value; }
        }

        /// <summary>Adds a transition from one state to another; conditions are added on the result.</summary>
        public Transition AddTransition(string fromState, string toState)
        {
            Transition t = new Transition { from = FindState(fromState, true), to = FindState(toState, true) };
            transitions.Add(t);
            return t;
        }

        /// <summary>Adds a transition from any state (except the target itself, unless CanTransitionToSelf) to a state; checked before the others.</summary>
        public Transition AddAnyStateTransition(string toState)
        {
            Transition t = new Transition { from = null, to = FindState(toState, true) };
            transitions.Add(t);
            return t;
        }

        internal State FindState(string stateName, bool required)
        {
            int hash = Animator.StringToHash(stateName ?? "");
            foreach (State s in states)
            {
                if (s.name == stateName || s.shortHash == hash || s.fullHash == hash)
                {
                    return s;
                }
            }
            if (required)
            {
                throw new ArgumentException("No state named '" + stateName + "' in the controller.");
            }
            return null;
        }

        internal override Object CloneAsset()
        {
            RuntimeAnimatorController copy = (RuntimeAnimatorController)base.CloneAsset();
            copy.parameterList = new List<AnimatorControllerParameter>(parameterList);
            copy.states = new List<State>(states);
            copy.transitions = new List<Transition>(transitions);
            return copy;
        }
    }

    /// <summary>
    /// Runs a RuntimeAnimatorController once per frame (after Update and the coroutines, before
    /// LateUpdate): enters the default state on its first update after being enabled, takes at most
    /// one transition per frame (any-state transitions first, triggers used by it are consumed), and
    /// sends OnStateExit/OnStateEnter, or OnStateUpdate, OnStateMove and OnStateIK while it stays.
    /// Transitions are instant, so it is never in transition.
    /// </summary>
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;

        [NonSerialized] private Runtime runtime;

        private sealed class Runtime
        {
            internal RuntimeAnimatorController controller;
            internal readonly Dictionary<int, (AnimatorControllerParameterType type, float value)> values = new Dictionary<int, (AnimatorControllerParameterType, float)>();
            internal readonly Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]> behaviours = new Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]>();
            internal readonly List<StateMachineBehaviour> allBehaviours = new List<StateMachineBehaviour>();
            internal RuntimeAnimatorController.State current;
            internal RuntimeAnimatorController.State pendingPlay;
            internal float time;
        }

        /// <summary>The controller; setting it gives this animator fresh copies of the state behaviours.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                runtime = null;
                Build();
            }
        }

        private Runtime Build()
        {
            if (runtime != null && ReferenceEquals(runtime.controller, controller))
            {
                return runtime;
            }
            if (!controller)
            {
                runtime = null;
                return null;
            }
            runtime = new Runtime { controller = controller };
            foreach (AnimatorControllerParameter p in controller.parameterList)
            {
                float value = p.type == AnimatorControllerParameterType.Float ? p.defaultFloat
                    : p.type == AnimatorControllerParameterType.Int ? p.defaultInt
                    : p.defaultBool ? 1f : 0f;
                runtime.values[p.nameHash] = (p.type, value);
            }
            foreach (RuntimeAnimatorController.State s in controller.states)
            {
                StateMachineBehaviour[] copies = new StateMachineBehaviour[s.behaviours.Length];
                for (int i = 0; i < copies.Length; i++)
                {
                    copies[i] = (StateMachineBehaviour)s.behaviours[i].CloneAsset();
                    copies[i].name = s.behaviours[i].name;
                    runtime.allBehaviours.Add(copies[i]);
                }
                runtime.behaviours[s] = copies;
            }
            return runtime;
        }

        /// <summary>The controller's parameters (empty without a controller).</summary>
        public AnimatorControllerParameter[] parameters
        {
            get { return controller ? controller.parameterList.ToArray() : new AnimatorControllerParameter[0]; }
        }

        /// <summary>A deterministic hash of a name (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        public void SetBool(string name, bool value) { Set(StringToHash(name), name, value ? 1f : 0f); }
        public void SetBool(int id, bool value) { Set(id, null, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(StringToHash(name), name) != 0f; }
        public bool GetBool(int id) { return Get(id, null) != 0f; }
        public void SetInteger(string name, int value) { Set(StringToHash(name), name, value); }
        public void SetInteger(int id, int value) { Set(id, null, value); }
        public int GetInteger(string name) { return (int)Get(StringToHash(name), name); }
        public int GetInteger(int id) { return (int)Get(id, null); }
        public void SetFloat(string name, float value) { Set(StringToHash(name), name, value); }
        public void SetFloat(int id, float value) { Set(id, null, value); }
        public float GetFloat(string name) { return Get(StringToHash(name), name); }
        public float GetFloat(int id) { return Get(id, null); }

        /// <summary>Sets a trigger; it stays set until a transition uses it or it is reset.</summary>
        public void SetTrigger(string name) { Set(StringToHash(name), name, 1f); }
        public void SetTrigger(int id) { Set(id, null, 1f); }
        public void ResetTrigger(string name) { Set(StringToHash(name), name, 0f); }
        public void ResetTrigger(int id) { Set(id, null, 0f); }

        private void Set(int id, string name, float value)
        {
            Runtime rt = Build();
            if (rt == null)
            {
                return;
            }
            (AnimatorControllerParameterType type, float value) entry;
            if (!rt.values.TryGetValue(id, out entry))
            {
                Debug.LogWarning("Parameter '" + (name ?? "Hash " + id) + "' does not exist.");
                return;
            }
            if (entry.type == AnimatorControllerParameterType.Int)
            {
                value = (float)Math.Truncate(value);
            }
            rt.values[id] = (entry.type, value);
        }

        private float Get(int id, string name)
        {
            Runtime rt = Build();
            (AnimatorControllerParameterType type, float value) entry;
            if (rt == null || !rt.values.TryGetValue(id, out entry))
            {
                if (rt != null)
                {
                    Debug.LogWarning("Parameter '" + (name ?? "Hash " + id) + "' does not exist.");
                }
                return 0f;
            }
            return entry.value;
        }

        /// <summary>The current state of the layer (the default state, at time 0, before the first update).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Runtime rt = Build();
            if (rt == null)
            {
                return default(AnimatorStateInfo);
            }
            if (rt.current == null)
            {
                return Info(rt.controller.FindState(rt.controller.defaultState, false), 0f);
            }
            return Info(rt.current, rt.time);
        }

        /// <summary>Always false: transitions are instant here.</summary>
        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        /// <summary>Switches to the named state at the next animator update (OnStateExit, then OnStateEnter).</summary>
        public void Play(string stateName)
        {
            Runtime rt = Build();
            if (rt == null)
            {
                return;
            }
            RuntimeAnimatorController.State state = rt.controller.FindState(stateName, false);
            if (state == null)
            {
                Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
                return;
            }
            rt.pendingPlay = state;
        }

        /// <summary>This animator's first state behaviour of type T, or null.</summary>
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            Runtime rt = Build();
            if (rt != null)
            {
                foreach (StateMachineBehaviour b in rt.allBehaviours)
                {
                    if (b is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>This animator's state behaviours of type T (its own copies), in state order.</summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> found = new List<T>();
            Runtime rt = Build();
            if (rt != null)
            {
                foreach (StateMachineBehaviour b in rt.allBehaviours)
                {
                    if (b is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        internal override void EngineDisable()
        {
            if (runtime != null)
            {
                runtime.current = null;
                runtime.pendingPlay = null;
                runtime.time = 0f;
            }
        }

        private static AnimatorStateInfo Info(RuntimeAnimatorController.State state, float time)
        {
            if (state == null)
            {
                return default(AnimatorStateInfo);
            }
            return new AnimatorStateInfo { shortHash = state.shortHash, fullHash = state.fullHash, normalized = time / state.length, stateLength = state.length };
        }

        /// <summary>One animator update of deltaTime seconds.</summary>
        internal void Tick(float deltaTime)
        {
            Runtime rt = Build();
            if (rt == null || rt.controller.states.Count == 0)
            {
                return;
            }
            if (rt.current == null)
            {
                RuntimeAnimatorController.State first = rt.pendingPlay ?? rt.controller.FindState(rt.controller.defaultState, false) ?? rt.controller.states[0];
                rt.pendingPlay = null;
                Enter(rt, first);
                return;
            }
            if (rt.pendingPlay != null)
            {
                RuntimeAnimatorController.State next = rt.pendingPlay;
                rt.pendingPlay = null;
                Switch(rt, next);
                return;
            }
            rt.time += deltaTime;
            RuntimeAnimatorController.Transition taken = FindTransition(rt, true) ?? FindTransition(rt, false);
            if (taken != null)
            {
                foreach (var condition in taken.conditions)
                {
                    (AnimatorControllerParameterType type, float value) entry;
                    if (rt.values.TryGetValue(condition.hash, out entry) && entry.type == AnimatorControllerParameterType.Trigger)
                    {
                        rt.values[condition.hash] = (entry.type, 0f);
                    }
                }
                Switch(rt, taken.to);
                return;
            }
            RuntimeAnimatorController.State state = rt.current;
            foreach (StateMachineBehaviour b in rt.behaviours[state])
            {
                Call(b, 0, state, rt.time);
            }
            foreach (StateMachineBehaviour b in rt.behaviours[state])
            {
                Call(b, 1, state, rt.time);
                Call(b, 2, state, rt.time);
            }
        }

        private RuntimeAnimatorController.Transition FindTransition(Runtime rt, bool anyState)
        {
            float normalized = rt.time / rt.current.length;
            foreach (RuntimeAnimatorController.Transition t in rt.controller.transitions)
            {
                if (anyState ? t.from != null || (t.to == rt.current && !t.toSelf) : t.from != rt.current)
                {
                    continue;
                }
                if (t.exitTime.HasValue && normalized < t.exitTime.Value)
                {
                    continue;
                }
                bool ok = true;
                foreach (var c in t.conditions)
                {
                    (AnimatorControllerParameterType type, float value) entry;
                    if (!rt.values.TryGetValue(c.hash, out entry) || !Holds(c.mode, entry.value, c.threshold))
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok)
                {
                    return t;
                }
            }
            return null;
        }

        private static bool Holds(RuntimeAnimatorController.ConditionMode mode, float value, float threshold)
        {
            switch (mode)
            {
                case RuntimeAnimatorController.ConditionMode.If: return value != 0f;
                case RuntimeAnimatorController.ConditionMode.IfNot: return value == 0f;
                case RuntimeAnimatorController.ConditionMode.Greater: return value > threshold;
                case RuntimeAnimatorController.ConditionMode.Less: return value < threshold;
                case RuntimeAnimatorController.ConditionMode.Equal: return value == threshold;
                default: return value != threshold;
            }
        }

        private void Switch(Runtime rt, RuntimeAnimatorController.State next)
        {
            RuntimeAnimatorController.State old = rt.current;
            float oldTime = rt.time;
            foreach (StateMachineBehaviour b in rt.behaviours[old])
            {
                Call(b, 3, old, oldTime);
            }
            if (!ReferenceEquals(runtime, rt))
            {
                return;
            }
            Enter(rt, next);
        }

        private void Enter(Runtime rt, RuntimeAnimatorController.State state)
        {
            rt.current = state;
            rt.time = 0f;
            foreach (StateMachineBehaviour b in rt.behaviours[state])
            {
                Call(b, 4, state, 0f);
            }
        }

        private void Call(StateMachineBehaviour b, int kind, RuntimeAnimatorController.State state, float time)
        {
            AnimatorStateInfo info = Info(state, time);
            try
            {
                switch (kind)
                {
                    case 0: b.OnStateUpdate(this, info, 0); break;
                    case 1: b.OnStateMove(this, info, 0); break;
                    case 2: b.OnStateIK(this, info, 0); break;
                    case 3: b.OnStateExit(this, info, 0); break;
                    default: b.OnStateEnter(this, info, 0); break;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>A curve of values over time.</summary>
    public class AnimationCurve
    {
        private readonly float timeStart;
        private readonly float valueStart;
        private readonly float timeEnd;
        private readonly float valueEnd;

        private AnimationCurve(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            this.timeStart = timeStart;
            this.valueStart = valueStart;
            this.timeEnd = timeEnd;
            this.valueEnd = valueEnd;
        }

        /// <summary>A curve from (timeStart, valueStart) to (timeEnd, valueEnd) with flat ends.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);
        }

        /// <summary>The value at a time; constant before the start and after the end.</summary>
        public float Evaluate(float time)
        {
            if (timeEnd <= timeStart)
            {
                return time < timeStart ? valueStart : valueEnd;
            }
            float s = Mathf.Clamp01((time - timeStart) / (timeEnd - timeStart));
            return valueStart + (valueEnd - valueStart) * s * s * (3f - 2f * s);
        }
    }
}
