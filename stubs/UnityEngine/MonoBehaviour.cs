// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. The player loop sends Awake, OnEnable, Start, FixedUpdate, Update,
    /// LateUpdate, OnDisable and OnDestroy to methods of those names found by reflection on the runtime
    /// type and its bases (private ones included).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool startQueued;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        [NonSerialized] private MessageSet messageSet;

        internal MessageSet Messages
        {
            get { return messageSet ?? (messageSet = MessageSet.For(GetType())); }
        }

        /// <summary>
        /// Runs the routine at once up to its first yield and then from the player loop; returns a
        /// handle that can be yielded or stopped. Fails (null) when the GameObject is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (isDestroyed || owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        /// <summary>Stops a coroutine started by this behaviour.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                Coroutines.Stop(routine);
            }
        }

        /// <summary>Stops the coroutine running the given enumerator, if this behaviour started it.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.root == routine)
                {
                    Coroutines.Stop(c);
                }
            }
        }

        /// <summary>Stops every coroutine started by this behaviour.</summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                Coroutines.Stop(c);
            }
        }

        internal override void EngineAwake()
        {
            Scene.Invoke(this, Messages.awake, null);
        }

        internal override void EngineEnable()
        {
            Scene.Invoke(this, Messages.onEnable, null);
        }

        internal override void EngineDisable()
        {
            Scene.Invoke(this, Messages.onDisable, null);
        }

        internal override void EngineDestroy()
        {
            Scene.Invoke(this, Messages.onDestroy, null);
        }

        internal void RunStart()
        {
            started = true;
            IEnumerator routine = Scene.Invoke(this, Messages.start, null) as IEnumerator;
            if (routine != null && this && owner.activeInHierarchy)
            {
                Coroutines.Start(this, routine);
            }
        }
    }

    /// <summary>The message methods of one script type, found once.</summary>
    internal sealed class MessageSet
    {
        private static readonly Dictionary<Type, MessageSet> cache = new Dictionary<Type, MessageSet>();

        internal MethodInfo awake;
        internal MethodInfo onEnable;
        internal MethodInfo start;
        internal MethodInfo fixedUpdate;
        internal MethodInfo update;
        internal MethodInfo lateUpdate;
        internal MethodInfo onDisable;
        internal MethodInfo onDestroy;

        internal static MessageSet For(Type type)
        {
            MessageSet set;
            if (!cache.TryGetValue(type, out set))
            {
                set = new MessageSet
                {
                    awake = Find(type, "Awake"),
                    onEnable = Find(type, "OnEnable"),
                    start = Find(type, "Start"),
                    fixedUpdate = Find(type, "FixedUpdate"),
                    update = Find(type, "Update"),
                    lateUpdate = Find(type, "LateUpdate"),
                    onDisable = Find(type, "OnDisable"),
                    onDestroy = Find(type, "OnDestroy"),
                };
                cache[type] = set;
            }
            return set;
        }

        /// <summary>The most derived parameterless instance method of that name below MonoBehaviour.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition && !m.IsAbstract)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
