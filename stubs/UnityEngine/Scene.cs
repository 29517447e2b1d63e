// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The one scene: registries of live objects, the lifecycle rules and the player loop.</summary>
    internal static class Scene
    {
        internal const int PhaseStart = 0;
        internal const int PhaseFixed = 1;
        internal const int PhaseUpdate = 2;
        internal const int PhaseCoroutines = 3;
        internal const int PhaseAnimators = 4;
        internal const int PhaseLate = 5;
        internal const int PhaseEndOfFrame = 6;
        internal const int PhaseDestroy = 7;

        internal static bool inFrame;
        internal static int phase = -1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb:
                    behaviours.Add(mb);
                    break;
                case Animator a:
                    animators.Add(a);
                    break;
                case Camera cam:
                    cameras.Add(cam);
                    break;
                case Collider col:
                    colliders.Add(col);
                    break;
            }
        }

        private static void Unregister(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb:
                    behaviours.Remove(mb);
                    pendingStart.Remove(mb);
                    break;
                case Animator a:
                    animators.Remove(a);
                    break;
                case Camera cam:
                    cameras.Remove(cam);
                    break;
                case Collider col:
                    colliders.Remove(col);
                    break;
            }
        }

        /// <summary>The object and all its descendants, parents before children.</summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transform, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                AddSubtree(child, list);
            }
        }

        /// <summary>Brings every component of the subtree in line with its active state.</summary>
        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.components.ToArray())
                {
                    RefreshComponent(c);
                }
            }
        }

        /// <summary>Sends Awake (first activation), OnEnable or OnDisable as the component's state requires.</summary>
        internal static void RefreshComponent(Component c)
        {
            if (c.isDestroyed || c.owner == null)
            {
                return;
            }
            if (!c.awoken && c.owner.activeInHierarchy)
            {
                c.awoken = true;
                c.EngineAwake();
                if (c.isDestroyed)
                {
                    return;
                }
            }
            bool want = c.awoken && c.owner.activeInHierarchy && c.EnabledFlag;
            if (want && !c.enabledState)
            {
                c.enabledState = true;
                c.EngineEnable();
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.started && !mb.startQueued)
                {
                    mb.startQueued = true;
                    pendingStart.Add(mb);
                }
            }
            else if (!want && c.enabledState)
            {
                c.enabledState = false;
                c.EngineDisable();
            }
            if (!c.owner.activeInHierarchy && c is MonoBehaviour behaviour && behaviour.coroutines.Count > 0)
            {
                Coroutines.StopAll(behaviour);
            }
        }

        /// <summary>Calls a message method, logging (not throwing) what it throws, as Unity does.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Destroys an object now: OnDisable, then OnDestroy, then it equals null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj || obj.destroying)
            {
                return;
            }
            obj.destroying = true;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    g.destroying = true;
                    foreach (Component c in g.components)
                    {
                        c.destroying = true;
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Disable(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.isDestroyed)
                        {
                            c.EngineDestroy();
                        }
                    }
                }
                go.transform.DetachForDestroy();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        Unregister(c);
                        c.MarkDestroyed();
                    }
                    g.MarkDestroyed();
                    objects.Remove(g);
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                Disable(component);
                if (component.awoken)
                {
                    component.EngineDestroy();
                }
                if (component.owner != null)
                {
                    component.owner.components.Remove(component);
                }
                Unregister(component);
                component.MarkDestroyed();
                return;
            }
            obj.MarkDestroyed();
        }

        private static void Disable(Component c)
        {
            if (c.enabledState)
            {
                c.enabledState = false;
                c.EngineDisable();
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
        }

        /// <summary>Live objects of the given type (GameObjects or components) on active scene objects.</summary>
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && c)
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        internal static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            inFrame = true;
            try
            {
                phase = PhaseStart;
                RunStarts();
                phase = PhaseFixed;
                // FixedUpdate and the fixed-step coroutines run exactly once in every frame here,
                // unlike Unity, which runs this step zero or more times per frame, depending on
                // how many fixed timesteps fit into the elapsed time.
                Send(PhaseFixed);
                Coroutines.Run(PhaseFixed);
                phase = PhaseUpdate;
                Send(PhaseUpdate);
                phase = PhaseCoroutines;
                Coroutines.Run(PhaseCoroutines);
                phase = PhaseAnimators;
                foreach (Animator animator in animators.ToArray())
                {
                    if (animator.isActiveAndEnabled)
                    {
                        animator.Tick(Time.deltaTime);
                    }
                }
                phase = PhaseLate;
                Send(PhaseLate);
                phase = PhaseEndOfFrame;
                // No frame is rendered before the end-of-frame coroutines here, since this stub
                // draws nothing; in Unity they resume only after the frame has been rendered.
                Coroutines.Run(PhaseEndOfFrame);
                phase = PhaseDestroy;
                ProcessDestroys();
            }
            finally
            {
                inFrame = false;
                phase = -1;
                Time.EndFrame();
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in pendingStart.ToArray())
            {
                if (mb.isDestroyed)
                {
                    pendingStart.Remove(mb);
                    continue;
                }
                if (mb.isActiveAndEnabled)
                {
                    pendingStart.Remove(mb);
                    mb.startQueued = false;
                    mb.RunStart();
                }
            }
        }

        private static void Send(int loopPhase)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MessageSet messages = mb.Messages;
                MethodInfo method = loopPhase == PhaseFixed ? messages.fixedUpdate : loopPhase == PhaseUpdate ? messages.update : messages.lateUpdate;
                if (method != null && mb.started && mb.isActiveAndEnabled)
                {
                    Invoke(mb, method, null);
                }
            }
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    obj.destroyQueued = false;
                    DestroyNow(obj);
                }
            }
        }

        /// <summary>Destroys everything at once and clears all pending work.</summary>
        internal static void Clear()
        {
            // OnDestroy may create objects, so sweep a few times before dropping what is left.
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go && go.transform.parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    c.MarkDestroyed();
                }
                go.MarkDestroyed();
            }
            objects.Clear();
            roots.Clear();
            behaviours.Clear();
            animators.Clear();
            cameras.Clear();
            colliders.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            inFrame = false;
            phase = -1;
        }
    }
}
