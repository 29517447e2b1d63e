// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene: a name, a layer, a tag, an active flag, and a list of components whose
    /// first entry is its Transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private Transform transformComponent;
        private bool activeSelfFlag = true;
        private int layerValue;
        private string tagValue = "Untagged";

        /// <summary>True for a prefab template (registered asset): it stays out of the player loop.</summary>
        internal bool isAsset;

        /// <summary>Creates an active, empty object at the scene root.</summary>
        public GameObject(string name) : this(name, false, typeof(Transform))
        {
        }

        /// <summary>Creates an active object at the scene root and adds the given components.</summary>
        public GameObject(string name, params Type[] components) : this(name, false, typeof(Transform))
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool asAsset, Type transformType)
        {
            this.name = name;
            isAsset = asAsset;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            transformComponent = t;
            components.Add(t);
            Scene.objects.Add(this);
            Scene.roots.Add(t);
        }

        /// <summary>The object's Transform (a RectTransform once one has been added).</summary>
        public Transform transform
        {
            get { return transformComponent; }
        }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        /// <summary>True when this object and all its parents are active and it is not a prefab template.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag || isAsset || isDestroyed)
                {
                    return false;
                }
                Transform parent = transformComponent.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Active in the tree, ignoring the prefab-template flag (for component searches).</summary>
        internal bool activeInTree
        {
            get
            {
                if (!activeSelfFlag)
                {
                    return false;
                }
                Transform parent = transformComponent.parent;
                return parent == null || parent.gameObject.activeInTree;
            }
        }

        /// <summary>Layer index 0..31.</summary>
        public int layer
        {
            get { return layerValue; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                layerValue = value;
            }
        }

        /// <summary>The tag ("Untagged" by default); Camera.main looks for "MainCamera".</summary>
        public string tag
        {
            get { return tagValue; }
            set { tagValue = value ?? "Untagged"; }
        }

        /// <summary>True when the object's tag equals the given one.</summary>
        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        /// <summary>The GameObject itself (as on a component).</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Activates or deactivates the object; components of objects that become active get Awake
        /// (first time) and OnEnable, those that become inactive get OnDisable and lose their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (isDestroyed || activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            Scene.RefreshTree(this);
        }

        /// <summary>The first active object with the given name, or a path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
                foreach (Transform root in Scene.roots.ToArray())
                {
                    if (root.name != rootName || !root.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root : root.Find(trimmed.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in Scene.objects.ToArray())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a component of type T (and first any [RequireComponent] types it lacks). On an active
        /// object the component gets Awake and OnEnable at once and Start before its first Update.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of the given type; see <see cref="AddComponent{T}"/>.</summary>
        public Component AddComponent(Type componentType)
        {
            if (isDestroyed)
            {
                throw new InvalidOperationException("The GameObject has been destroyed.");
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                foreach (Component existing in components)
                {
                    if (existing.GetType() == componentType)
                    {
                        Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                        return null;
                    }
                }
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null && !required.IsAbstract)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            Scene.Register(component);
            Scene.RefreshComponent(component);
            return component;
        }

        private Component ReplaceTransform(Type transformType)
        {
            if (transformType.IsInstanceOfType(transformComponent))
            {
                return transformComponent;
            }
            Transform old = transformComponent;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            t.TakeOver(old);
            components[0] = t;
            transformComponent = t;
            old.MarkDestroyed();
            return t;
        }

        /// <summary>The first component assignable to T (classes or interfaces), or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>The first component assignable to the given type, or null.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Every component assignable to T, in order.</summary>
        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>The first T on this object or its descendants (active ones only), depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>The first T on this object or its descendants, depth first.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Scene.Subtree(this))
            {
                if (includeInactive || go.activeInTree)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Every T on this object and its descendants (active ones only), depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Every T on this object and its descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Scene.Subtree(this))
            {
                if (includeInactive || go.activeInTree)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>The first T on this object or its parents (active objects only).</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                if (t.gameObject.activeInTree)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Every T on this object and its parents, nearest first.</summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInTree)
                {
                    found.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>Calls the named method (private ones too) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            Messenger.Send(new[] { this }, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the named method with one argument on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            Messenger.Send(new[] { this }, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the named method with one argument on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messenger.Send(new[] { this }, methodName, value, true, options);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messenger.Send(new[] { this }, methodName, null, false, options);
        }

        /// <summary>Calls the named method on this object and its active descendants.</summary>
        public void BroadcastMessage(string methodName)
        {
            Messenger.Send(Messenger.BroadcastTargets(this), methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the named method with one argument on this object and its active descendants.</summary>
        public void BroadcastMessage(string methodName, object parameter)
        {
            Messenger.Send(Messenger.BroadcastTargets(this), methodName, parameter, true, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the named method with one argument on this object and its active descendants.</summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Messenger.Send(Messenger.BroadcastTargets(this), methodName, parameter, true, options);
        }

        /// <summary>Calls the named method on this object and its active descendants.</summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Messenger.Send(Messenger.BroadcastTargets(this), methodName, null, false, options);
        }

        /// <summary>Calls the named method on this object and each of its parents.</summary>
        public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messenger.Send(Messenger.UpwardTargets(this), methodName, null, false, options);
        }

        /// <summary>Calls the named method with one argument on this object and each of its parents.</summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messenger.Send(Messenger.UpwardTargets(this), methodName, value, true, options);
        }

        internal void SetActiveSilently(bool value)
        {
            activeSelfFlag = value;
        }

        internal void CopyHeaderFrom(GameObject source)
        {
            layerValue = source.layerValue;
            tagValue = source.tagValue;
            activeSelfFlag = source.activeSelfFlag;
        }
    }

    /// <summary>Whether SendMessage logs an error when no method receives it.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>Finds and calls message methods by name, private ones included (cached per type).</summary>
    internal static class Messenger
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static IEnumerable<GameObject> BroadcastTargets(GameObject root)
        {
            List<GameObject> targets = new List<GameObject>();
            Collect(root, targets, true);
            return targets;
        }

        private static void Collect(GameObject go, List<GameObject> targets, bool isRoot)
        {
            if (!isRoot && !go.activeSelf)
            {
                return;
            }
            targets.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, targets, false);
            }
        }

        internal static IEnumerable<GameObject> UpwardTargets(GameObject start)
        {
            List<GameObject> targets = new List<GameObject>();
            for (Transform t = start.transform; t != null; t = t.parent)
            {
                targets.Add(t.gameObject);
            }
            return targets;
        }

        internal static void Send(IEnumerable<GameObject> targets, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!mb || !go)
                    {
                        continue;
                    }
                    MethodInfo method = Find(mb.GetType(), methodName, value);
                    if (method == null)
                    {
                        continue;
                    }
                    received = true;
                    object[] args = method.GetParameters().Length == 0 ? null : new[] { hasValue ? value : DefaultOf(method.GetParameters()[0].ParameterType) };
                    Scene.Invoke(mb, method, args);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static MethodInfo Find(Type type, string methodName, object value)
        {
            MethodInfo[] candidates;
            if (!cache.TryGetValue((type, methodName), out candidates))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                candidates = list.ToArray();
                cache[(type, methodName)] = candidates;
            }
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    return m;
                }
            }
            foreach (MethodInfo m in candidates)
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            return null;
        }
    }
}
