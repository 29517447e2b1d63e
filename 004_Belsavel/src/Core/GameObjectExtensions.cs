using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Core
{
	public static class GameObjectExtensions
	{
		public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			return component != null ? component : gameObject.AddComponent<T>();
		}

		public static T GetOrAddComponent<T>(this Component component) where T : Component
		{
			return component.gameObject.GetOrAddComponent<T>();
		}

		/// <summary>
		/// The component, which the object must have: a missing one throws.
		/// </summary>
		public static T GetRequiredComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				throw new InvalidOperationException(gameObject.name + " has no " + typeof(T).Name);
			}
			return component;
		}

		public static T GetRequiredComponent<T>(this Component component) where T : Component
		{
			return component.gameObject.GetRequiredComponent<T>();
		}

		public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
		}

		/// <summary>
		/// Puts the object and its children on the layer, leaving those whose layer is in
		/// excludedLayers where they are.
		/// </summary>
		public static void SetLayerRecursively(this GameObject gameObject, int layer, HashSet<int> excludedLayers = null)
		{
			if (excludedLayers == null || !excludedLayers.Contains(gameObject.layer))
			{
				gameObject.layer = layer;
			}
			foreach (Transform child in gameObject.transform)
			{
				child.gameObject.SetLayerRecursively(layer, excludedLayers);
			}
		}

		/// <summary>
		/// The components of the named types, added where missing; names that are no component type
		/// are skipped with a warning.
		/// </summary>
		public static IEnumerable<Component> GetOrAddComponentsFromStringArray(this GameObject gameObject, string[] typeNames)
		{
			var components = new List<Component>();
			foreach (string typeName in typeNames)
			{
				Type type = Type.GetType(typeName);
				if (type == null || !typeof(Component).IsAssignableFrom(type))
				{
					Debug.LogWarning("No component type named " + typeName);
					continue;
				}
				Component component = gameObject.GetComponent(type);
				components.Add(component != null ? component : gameObject.AddComponent(type));
			}
			return components;
		}

		/// <summary>
		/// A new child object with the given name.
		/// </summary>
		public static GameObject AddChild(this Transform transform, string name)
		{
			var child = new GameObject(name);
			child.transform.SetParent(transform, false);
			return child;
		}

		public static T GetAttribute<T>(this Type type) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(type, typeof(T));
		}

		/// <summary>
		/// True when the other rectangle lies wholly inside this one.
		/// </summary>
		public static bool Contains(this Rect rect, Rect other)
		{
			return other.xMin >= rect.xMin && other.xMax <= rect.xMax && other.yMin >= rect.yMin && other.yMax <= rect.yMax;
		}
	}
}
