// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false,
    /// like Unity's native-backed objects.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] private int instanceId = ++nextInstanceId;
        [NonSerialized] private string objectName = "";
        [NonSerialized] internal bool isDestroyed;
        [NonSerialized] internal bool destroyQueued;
        [NonSerialized] internal bool destroying;

        /// <summary>The object's name; for a component, the name of its GameObject.</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        /// <summary>A number unique to this object for the life of the process.</summary>
        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return !this;
            }
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>False for null and for destroyed objects.</summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.isDestroyed;
        }

        /// <summary>
        /// Copies an object. A GameObject (or a component's GameObject) is copied with its whole
        /// hierarchy and components; references inside the copy are pointed at the copies, and Awake
        /// and OnEnable run once the whole copy exists. Other objects are copied field by field.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>Copies an object and places the copy's root at the given world pose.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>Typed form of <see cref="Instantiate(Object)"/>.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>Copies an object as a child of the parent, keeping the original's local pose.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Destroys the object at the end of the current frame (the next one when called between
        /// frames): OnDisable then OnDestroy are sent, after which the object equals null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj || obj.destroyQueued || obj.destroying)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            obj.destroyQueued = true;
            Scene.pendingDestroy.Add(obj);
        }

        /// <summary>Destroys the object at once (OnDisable, OnDestroy).</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            Scene.DestroyNow(obj);
        }

        /// <summary>No scenes are loaded or unloaded here, so this does nothing.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>The first live component of type T on an active scene object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Scene.FindObjects(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        /// <summary>Every live component (or GameObject) of type T on active scene objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Scene.FindObjects(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextInstanceId;
            copy.isDestroyed = false;
            copy.destroyQueued = false;
            copy.destroying = false;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        internal void MarkDestroyed()
        {
            isDestroyed = true;
            destroyQueued = true;
        }
    }
}
