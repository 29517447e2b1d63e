// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;

namespace UnityEngine
{
    /// <summary>A data object that lives outside GameObjects.</summary>
    public class ScriptableObject : Object
    {
        /// <summary>Creates an instance (non-public constructors allowed) and sends it Awake and OnEnable.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Creates an instance of the given type and sends it Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Scene.Invoke(instance, MessageSet.Find(type, "Awake"), null);
            Scene.Invoke(instance, MessageSet.Find(type, "OnEnable"), null);
            return instance;
        }
    }
}
