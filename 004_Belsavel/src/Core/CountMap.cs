#pragma warning disable 1591

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Belsavel.Core {
	public class CountMap<T> : IEnumerable, IEnumerable<KeyValuePair<T, int>>
	{
		private Dictionary<T, int> _counts;
		
		public CountMap ()
		{
			_counts = new Dictionary<T, int> ();
		}
		
		/// Not a typical CountMap method, used for IEnumerable interface
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return this.GetEnumerator ();
		}

		/// <summary>
		/// Increments the count of the value.
		/// </summary>
		/// <param name='item'>
		/// Item.
		/// </param>
		public void Increment (T item)
		{
			// Missing keys start at zero so the first Increment leaves a count of 1.
			if (!_counts.ContainsKey (item))
				_counts[item] = 0;
			_counts[item]++;
		}
		
		/// <summary>
		/// Removes 1 from the count of the speicfied value.  Does not contain a key-value
		/// pair once the count reaches zero.  Does not cause an exception if the key
		/// was previously not in the Map.
		/// </summary>
		/// <param name='item'>
		/// Item.
		/// </param>
		public void Decrement (T item)
		{
			if (!_counts.ContainsKey (item))
				return;
			
			// A count of 1 drops the key instead of storing zero, keeping the rule that every
			// stored item has a count of at least 1.
			if (_counts[item] == 1) {
				_counts.Remove (item);
				return;
			}
			_counts[item]--;
		}
		
		/// <summary>
		/// Removes the key-value pair for 'item'. If the key doesn't exist, this funciton will not
		/// cause an exception.
		/// </summary>
		/// <returns><c>true</c>, if item was removed, <c>false</c> otherwise.</returns>
		/// <param name="item">Item.</param>
		public bool Remove (T item)
		{
			return _counts.Remove (item);
		}

		/// <summary>
		/// Removes all keys from the map.  Makes the CountMap empty.  A cleared map cannot be
		/// distinguished from a newly instantiated map without further accessing methods.
		/// </summary>
		public void Clear ()
		{
			_counts.Clear ();
		}

		/// <summary>
		/// If the key doesn't exist it creates (Sets) the key-value pair. It is assumed that
		/// one would never 'Set' a count for any value to zero, as 'Remove' is provided to remove
		/// any given item, and all of CountMap infrastructure assumes that any item within a counted
		/// all has a count of at least 1.  If you supply a 'value' that is 0 or less, this could break
		/// many things.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="value">Value.</param>
		public void SetCount (T item, int value)
		{
			// No check is made here, so a zero or negative value is stored as given and then
			// counted by GetTotalCount, Length and IsEmpty.
			_counts[item] = value;
		}
		
		/// <summary>
		/// Returns zero if the item has not been incremented or set previously. (Because incrementing
		/// an item creates it in the hash table with a value of 1, this means that zero always refers
		/// to an item that has either not been entered, or has been removed.)
		/// </summary>
		/// <returns>The count.</returns>
		/// <param name="item">Item.</param>
		public int GetCount (T item)
		{
			if (!_counts.ContainsKey (item))
				return 0;
			return _counts[item];
		}
		
		/// <summary>
		/// Sum of the counts of all items.
		/// </summary>
		/// <returns>The total count.</returns>
		public int GetTotalCount ()
		{
			int totalCount = 0;
			
			// Each entry is looked up again through GetCount; the sum can overflow int with no
			// check.
			IEnumerator<KeyValuePair<T, int>> keyEnumerator = this.GetEnumerator();
			while (keyEnumerator.MoveNext ()) {
				totalCount += this.GetCount (keyEnumerator.Current.Key);
			}
			return totalCount;
		}

		public int Length {
			get {
				return _counts.Count;	
			}
		}
		
		public bool IsEmpty ()
		{
			return _counts.IsEmpty ();
		}
		
		/// <summary>
		/// Returns default(T) when the map is empty or every count is zero or less. On ties the
		/// first entry met in dictionary order wins, and that order is not defined.
		/// </summary>
		public T Max ()
		{
			int maxCount = 0;
			T maxItem = default(T);
			foreach (KeyValuePair<T, int> entry in _counts) {
				if (entry.Value > maxCount) {
					maxCount = entry.Value;
					maxItem = entry.Key;
				}
			}
			return maxItem;
		}

		/// <summary>
		/// Required by 'IEnumerable'.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<KeyValuePair<T, int>> GetEnumerator ()
		{
			return _counts.GetEnumerator ();
		}
	}
}
