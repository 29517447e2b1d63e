using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Objects of one type found by name across the game.
	/// </summary>
	public class Registry<T> where T : class
	{
		private static Registry<T> _instance;

		public static Registry<T> Instance
		{
			get { return _instance ?? (_instance = new Registry<T>()); }
		}

		private readonly Dictionary<string, T> _objects = new Dictionary<string, T>();

		public void Register(string name, T obj)
		{
			_objects[name] = obj;
		}

		/// <summary>
		/// Removes the name only while it still names this object.
		/// </summary>
		public void Unregister(string name, T obj)
		{
			T current;
			if (_objects.TryGetValue(name, out current) && current == obj)
			{
				_objects.Remove(name);
			}
		}

		public void Unregister(string name)
		{
			_objects.Remove(name);
		}

		public bool HasObject(string name)
		{
			return _objects.ContainsKey(name);
		}

		public T NamedObject(string name)
		{
			T obj;
			_objects.TryGetValue(name, out obj);
			return obj;
		}
	}
}
