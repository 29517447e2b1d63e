using System;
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
	}
}
