using System.Collections.Generic;

namespace Belsavel.Core
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// The first item, or the default when there is none.
		/// </summary>
		public static T GetFirst<T>(this IList<T> list)
		{
			return list.Count > 0 ? list[0] : default(T);
		}

		/// <summary>
		/// True when the index lies within the list (or array).
		/// </summary>
		public static bool ContainsIndex<T>(this IList<T> list, int index)
		{
			return index >= 0 && index < list.Count;
		}

		public static bool IsEmpty<T>(this ICollection<T> collection)
		{
			return collection.Count == 0;
		}

		public static void AddIfNotNull<T>(this List<T> list, T item) where T : class
		{
			if (item != null)
			{
				list.Add(item);
			}
		}
	}
}
