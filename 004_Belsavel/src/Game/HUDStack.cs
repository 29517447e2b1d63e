/*
 * Keeps one stack of HUD states per state category in a single shared instance. The constructor
 * finds the public nested StateBase subclasses by reflection and gives each an empty
 * ListenerStack, keyed by that concrete type. Every generic method then indexes the dictionary
 * with typeof(TState) to push, remove, read the top, or subscribe to changes. Each state is a
 * named static instance whose name is what ToString returns.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using Belsavel.Core;

using Belsavel.Game;

namespace Belsavel.Game
{
    public class HUDStack : Singleton<HUDStack>
    {
        /// <summary>
        /// Keys are the concrete nested types State and WorldEventState. A TState that is neither
        /// of them, StateBase included, makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Type, ListenerStack<StateBase>> _stateStacks;

        private HUDStack()
        {
            _stateStacks = new Dictionary<Type, ListenerStack<StateBase>>();
            // GetNestedTypes looks at the runtime type, and IsSubclassOf is false for StateBase
            // itself, so only the derived categories get a stack.
            foreach (Type t in GetType().GetNestedTypes(BindingFlags.Public))
            {
                if (t.IsSubclassOf(typeof(StateBase)))
                {
                    _stateStacks[t] = new ListenerStack<StateBase>();
                }
            }
        }

        /// <summary>
        /// Empties every stack through Reset when a level load is reported; the level index itself
        /// is not used.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {
            Reset();
        }

        /// <summary>
        /// TState has no constraint here, but it must still be an exact key such as State, or the
        /// lookup throws before the callback is attached.
        /// </summary>
        public void RegisterListener<TState>(Action<ListenerStackActionType, int> onStackChangedCallback)
        {
            _stateStacks[typeof(TState)].OnStackChanged += onStackChangedCallback;
        }

        public void UnregisterListener<TState>(Action<ListenerStackActionType, int> onStackChangedCallback)
        {
            _stateStacks[typeof(TState)].OnStackChanged -= onStackChangedCallback;
        }

        /// <summary>
        /// Form for callers that hold a Type, such as HUDView.RefreshAnimationState. It returns
        /// ItemList as is, without the per-item cast the generic overload does.
        /// </summary>
        public List<StateBase> GetStateList(Type stateType)
        {
            return _stateStacks[stateType].ItemList;
        }

        /// <summary>
        /// A copy of the stack's states as TState, the top first.
        /// </summary>
        public List<TState> GetStateList<TState>() where TState : StateBase
        {
            return _stateStacks[typeof(TState)].ItemList.ConvertAll(state => (TState)state);
        }

        public StateBase GetCurrentState(Type stackType)
        {
            return _stateStacks[stackType].Peek();
        }

        /// <summary>
        /// Uses as, so a top entry that is not a TState comes back as null instead of throwing.
        /// </summary>
        public TState GetCurrentState<TState>() where TState : StateBase
        {
            return _stateStacks[typeof(TState)].Peek() as TState;
        }

        public void Initialize<TState>(params TState[] items) where TState : StateBase
        {
            _stateStacks[typeof(TState)].Initialize(items);
        }

        public void Reset()
        {
            foreach (KeyValuePair<Type, ListenerStack<StateBase>> kvp in _stateStacks)
            {
                kvp.Value.Clear();
            }
        }

        /// <summary>
        /// TState is inferred from the argument, so Push(State.Market) goes to the State stack and
        /// Push(WorldEventState.Hidden) goes to the WorldEventState stack.
        /// </summary>
        public void Push<TState>(TState item) where TState : StateBase
        {
            _stateStacks[typeof(TState)].Push(item);
            RefreshEditor();
        }

        public TState Remove<TState>(TState item) where TState : StateBase
        {
            TState removedItem = _stateStacks[typeof(TState)].Remove(item) as TState;
            RefreshEditor();
            return removedItem;
        }

        private void RefreshEditor()
        {
        }

        /// <summary>
        /// Base for the state categories. Each subclass has a private constructor, so its public
        /// static fields hold the whole set of its values.
        /// </summary>
        public abstract class StateBase
        {
            private readonly string _name;

            protected StateBase(string name)
            {
                _name = name;
            }

            /// <summary>
            /// Collects the public static fields whose type is exactly TState, which skips the
            /// private _allStates list. For State this yields its 12 named instances and for
            /// WorldEventState two, in whatever order GetFields returns.
            /// </summary>
            protected static List<TState> GetAllStates<TState>() where TState : StateBase
            {
                List<TState> states = new List<TState>();
                foreach(FieldInfo field in typeof(TState).GetFields (BindingFlags.Public | BindingFlags.Static))
                {
                    if(field.FieldType == typeof(TState))
                    {
                        TState state = (TState)field.GetValue(null);
                        states.Add (state);
                    }
                }
                return states;
            }

            /// <summary>
            /// HUDView sends this name as the animator trigger, so renaming a state changes which
            /// trigger fires.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }
        }

        public class State : StateBase
        {
            private State(string name) : base(name)
            {}

            /// <summary>
            /// Filled by reflection on the first read and reused afterwards.
            /// </summary>
            public static List<State> AllStates {
                get
                {
                    if(_allStates == null)
                    {
                        _allStates = GetAllStates <State>();
                    }
                    return _allStates;
                }
            }

            public readonly static State Idle = new State ("Idle");
            public readonly static State Hidden = new State("Hidden");
            public readonly static State Currency = new State("Currency");
            public readonly static State Market = new State("Market");
            public readonly static State MarketEdit = new State("MarketEdit");
            public readonly static State MarketLandmark = new State("MarketLandmark");
            public readonly static State Neighbor = new State("Neighbor");
            public readonly static State Social = new State("Social");
            public readonly static State RoadEditMode = new State("RoadEditMode");
            public readonly static State ContainerMode = new State("ContainerMode");
            public readonly static State Boardwalk = new State("Boardwalk");
            public readonly static State BoardwalkReward = new State("BoardwalkReward");

            private static List<State> _allStates = null;
        }

        public class WorldEventState : StateBase
        {
            private WorldEventState(string name) : base(name)
            { }

            public static List<WorldEventState> AllStates
            {
                get
                {
                    if (_allStates == null)
                    {
                        _allStates = GetAllStates<WorldEventState>();
                    }
                    return _allStates;
                }
            }

            /// <summary>
            /// The names differ from the field names, so the trigger sent for Visible is
            /// WorldEventVisible.
            /// </summary>
            public readonly static WorldEventState Visible = new WorldEventState("WorldEventVisible");
            public readonly static WorldEventState Hidden = new WorldEventState("WorldEventHidden");

            private static List<WorldEventState> _allStates = null;
        }
    }
}
