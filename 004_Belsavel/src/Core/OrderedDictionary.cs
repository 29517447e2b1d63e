using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// A dictionary that keeps its keys in the order they were first added, so its values can also
	/// be read by position.
	/// </summary>
	public class OrderedDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();
		private readonly List<TKey> _keys = new List<TKey>();

		public int Count
		{
			get { return _keys.Count; }
		}

		public TValue this[TKey key]
		{
			get { return _values[key]; }
			set
			{
				if (!_values.ContainsKey(key))
				{
					_keys.Add(key);
				}
				_values[key] = value;
			}
		}

		/// <summary>
		/// The value of the key at that position.
		/// </summary>
		public TValue this[int index]
		{
			get { return _values[_keys[index]]; }
		}

		public bool ContainsKey(TKey key)
		{
			return _values.ContainsKey(key);
		}
	}
}
