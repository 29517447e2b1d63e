// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject; forwards lookups and messages to it.</summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        /// <summary>Awake has been sent (or the engine component initialised).</summary>
        [NonSerialized] internal bool awoken;

        /// <summary>OnEnable has been sent and OnDisable not yet.</summary>
        [NonSerialized] internal bool enabledState;

        /// <summary>The GameObject this component is attached to.</summary>
        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        /// <summary>The Transform of the GameObject.</summary>
        public Transform transform
        {
            get { return owner != null ? owner.transform : null; }
        }

        internal override string GetName()
        {
            return owner != null ? owner.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        /// <summary>The GameObject's tag.</summary>
        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        /// <summary>True when the GameObject's tag equals the given one.</summary>
        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        /// <summary>See <see cref="GameObject.GetComponent{T}"/>.</summary>
        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        /// <summary>See <see cref="GameObject.GetComponent(Type)"/>.</summary>
        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        /// <summary>See <see cref="GameObject.GetComponents{T}"/>.</summary>
        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        /// <summary>See <see cref="GameObject.GetComponentInChildren{T}()"/>.</summary>
        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>(false);
        }

        /// <summary>See <see cref="GameObject.GetComponentInChildren{T}(bool)"/>.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        /// <summary>See <see cref="GameObject.GetComponentsInChildren{T}()"/>.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        /// <summary>See <see cref="GameObject.GetComponentsInChildren{T}(bool)"/>.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>See <see cref="GameObject.GetComponentInParent{T}"/>.</summary>
        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        /// <summary>See <see cref="GameObject.GetComponentsInParent{T}"/>.</summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInParent<T>(includeInactive);
        }

        /// <summary>See <see cref="GameObject.SendMessage(string)"/>.</summary>
        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        /// <summary>See <see cref="GameObject.SendMessage(string, object)"/>.</summary>
        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        /// <summary>See <see cref="GameObject.SendMessage(string, object, SendMessageOptions)"/>.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessage(methodName, value, options);
        }

        /// <summary>See <see cref="GameObject.SendMessage(string, SendMessageOptions)"/>.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, options);
        }

        /// <summary>See <see cref="GameObject.BroadcastMessage(string)"/>.</summary>
        public void BroadcastMessage(string methodName)
        {
            owner.BroadcastMessage(methodName);
        }

        /// <summary>See <see cref="GameObject.BroadcastMessage(string, object)"/>.</summary>
        public void BroadcastMessage(string methodName, object parameter)
        {
            owner.BroadcastMessage(methodName, parameter);
        }

        /// <summary>See <see cref="GameObject.BroadcastMessage(string, object, SendMessageOptions)"/>.</summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            owner.BroadcastMessage(methodName, parameter, options);
        }

        /// <summary>See <see cref="GameObject.BroadcastMessage(string, SendMessageOptions)"/>.</summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            owner.BroadcastMessage(methodName, options);
        }

        /// <summary>See <see cref="GameObject.SendMessageUpwards(string, SendMessageOptions)"/>.</summary>
        public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessageUpwards(methodName, options);
        }

        /// <summary>See <see cref="GameObject.SendMessageUpwards(string, object, SendMessageOptions)"/>.</summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessageUpwards(methodName, value, options);
        }

        /// <summary>The component's own enabled flag; always true for plain components.</summary>
        internal virtual bool EnabledFlag
        {
            get { return true; }
        }

        /// <summary>Engine hook: first activation (MonoBehaviour sends Awake).</summary>
        internal virtual void EngineAwake()
        {
        }

        /// <summary>Engine hook: became active and enabled (MonoBehaviour sends OnEnable).</summary>
        internal virtual void EngineEnable()
        {
        }

        /// <summary>Engine hook: stopped being active and enabled (MonoBehaviour sends OnDisable).</summary>
        internal virtual void EngineDisable()
        {
        }

        /// <summary>Engine hook: being destroyed (MonoBehaviour sends OnDestroy).</summary>
        internal virtual void EngineDestroy()
        {
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;

        /// <summary>Enabling or disabling an active component sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (owner != null && !isDestroyed)
                {
                    Scene.RefreshComponent(this);
                }
            }
        }

        /// <summary>True when enabled and its GameObject is active in the hierarchy.</summary>
        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !isDestroyed && owner != null && owner.activeInHierarchy; }
        }

        internal override bool EnabledFlag
        {
            get { return enabledFlag; }
        }
    }
}
