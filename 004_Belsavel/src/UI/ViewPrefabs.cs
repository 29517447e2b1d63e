using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Belsavel.UI
{
	/// <summary>
	/// Builds in code the prefabs that views, cells and collection elements are made from (no
	/// prefab files exist) and registers them under the names the game loads them by.
	/// </summary>
	public static class ViewPrefabs
	{
		/// <summary>
		/// Registers under the name a prefab holding the components in order (the container, such as
		/// Dialog or ReusableView, then the view). Every serialized field (public, or
		/// [SerializeField]) of a Component or GameObject type that is still null, on these
		/// components and on the game's components added for such fields, gets a new child object
		/// named after the field, holding a component of the field's type; missing art stays blank.
		/// Returns the prefab, to add to.
		/// </summary>
		public static GameObject Register(string name, params Type[] components)
		{
			GameObject prefab = StandIn.CreatePrefab(name);
			foreach (Type type in components)
			{
				FillFields(prefab.AddComponent(type), new List<Type>());
			}
			StandIn.RegisterAsset(name, prefab);
			return prefab;
		}

		/// <summary>
		/// Fills the component's null serialized Component and GameObject fields; path holds the
		/// types being filled, so that types referring to each other stop.
		/// </summary>
		private static void FillFields(Component component, List<Type> path)
		{
			if (component == null || path.Contains(component.GetType()))
			{
				return;
			}
			path.Add(component.GetType());
			for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsNotSerialized && !field.IsInitOnly;
					bool fillable = field.FieldType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract);
					if (!serialized || !fillable || (Object)field.GetValue(component) != null)
					{
						continue;
					}
					GameObject child = new GameObject(field.Name);
					child.transform.SetParent(component.transform, false);
					if (field.FieldType == typeof(GameObject))
					{
						field.SetValue(component, child);
						continue;
					}
					Component value = child.AddComponent(field.FieldType);
					field.SetValue(component, value);
					if (field.FieldType.Assembly != typeof(Object).Assembly)
					{
						FillFields(value, path);
					}
				}
			}
			path.Remove(component.GetType());
		}
	}
}
