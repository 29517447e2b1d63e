// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies objects for Instantiate. A GameObject hierarchy is copied object by object; each
    /// component is created (running its field initialisers) and then gets the field values of its
    /// original: engine objects inside the copied hierarchy are replaced by their copies, arrays,
    /// lists and [Serializable] classes or structs are copied deeply, delegates and [NonSerialized]
    /// fields are not copied, and any other reference keeps the copy's own initial value unless that
    /// is null (then the original's reference is shared).
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceRoot == null && sourceComponent == null)
            {
                return original.CloneAsset();
            }
            if (sourceComponent != null)
            {
                sourceRoot = sourceComponent.gameObject;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sourceObjects = Scene.Subtree(sourceRoot);
            foreach (GameObject source in sourceObjects)
            {
                Transform sourceTransform = source.transform;
                GameObject copy = new GameObject(source == sourceRoot ? source.name + "(Clone)" : source.name, false, sourceTransform.GetType());
                copy.CopyHeaderFrom(source);
                Transform t = copy.transform;
                Scene.roots.Remove(t);
                if (source == sourceRoot)
                {
                    t.Attach(parent);
                }
                else
                {
                    t.Attach((Transform)map[sourceTransform.parent]);
                }
                t.localPositionValue = sourceTransform.localPositionValue;
                t.localRotationValue = sourceTransform.localRotationValue;
                t.localScaleValue = sourceTransform.localScaleValue;
                map[source] = copy;
                map[sourceTransform] = t;
                foreach (Component c in source.components)
                {
                    if (c is Transform)
                    {
                        continue;
                    }
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.gameObject = copy;
                    map[c] = cc;
                }
            }
            foreach (GameObject source in sourceObjects)
            {
                GameObject copy = (GameObject)map[source];
                foreach (Component c in source.components)
                {
                    Component cc = (Component)map[c];
                    CopyFields(c, cc, map);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)cc).enabledFlag = b.enabledFlag;
                    }
                    if (!(c is Transform))
                    {
                        copy.components.Add(cc);
                        Scene.Register(cc);
                    }
                }
            }
            GameObject rootCopy = (GameObject)map[sourceRoot];
            if (setPose)
            {
                rootCopy.transform.position = position;
                rootCopy.transform.rotation = rotation;
            }
            Scene.RefreshTree(rootCopy);
            return sourceComponent != null ? (Object)map[sourceComponent] : rootCopy;
        }

        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                {
                    // Every instance field is taken, private ones included, unless it is
                    // [NonSerialized] or a delegate. Unity's Instantiate copies only serialized
                    // fields (public or [SerializeField]), so a private field without that
                    // attribute, such as an auto-property's backing field, is copied here but
                    // keeps its initial value in Unity.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                object value = f.GetValue(source);
                object current = f.GetValue(target);
                object copied;
                if (TryCopy(value, map, out copied))
                {
                    f.SetValue(target, copied);
                }
                else if (current == null)
                {
                    // A value TryCopy rejects, such as a Dictionary, is shared with the original
                    // when the copy's initialiser left the field null. Unity does not serialize
                    // such fields, so there the field stays null.
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>Copies a value by the rules above; false for "other" references.</summary>
        private static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string)
            {
                return true;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                copy = mapped;
                return true;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                return true;
            }
            if (type.IsValueType)
            {
                if (type.IsPrimitive || type.IsEnum || type.Assembly == typeof(Object).Assembly || !IsUserSerializable(type))
                {
                    return true;
                }
                copy = CopyObject(value, type, map);
                return true;
            }
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    return true;
                }
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    TryCopy(array.GetValue(i), map, out element);
                    newArray.SetValue(element, i);
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    object element;
                    TryCopy(item, map, out element);
                    list.Add(element);
                }
                copy = list;
                return true;
            }
            if (IsUserSerializable(type) && !(value is Delegate))
            {
                copy = CopyObject(value, type, map);
                return true;
            }
            return false;
        }

        /// <summary>A [Serializable] type of the game's own (not a system or engine type).</summary>
        private static bool IsUserSerializable(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != typeof(object).Assembly
                && type.Assembly != typeof(Object).Assembly
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        private static object CopyObject(object value, Type type, Dictionary<object, object> map)
        {
            object target = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            if (!type.IsValueType)
            {
                // Because the copy is entered in map, two fields sharing one [Serializable]
                // instance end up sharing one copy. Unity serializes such instances inline, so
                // without [SerializeReference] each field gets its own copy.
                map[value] = target;
            }
            CopyFields(value, target, map);
            return target;
        }
    }
}
