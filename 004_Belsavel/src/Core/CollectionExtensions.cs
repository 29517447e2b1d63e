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
		/// The last item, or the default when there is none.
		/// </summary>
		public static T GetLast<T>(this IList<T> list)
		{
			return list.Count > 0 ? list[list.Count - 1] : default(T);
		}

		/// <summary>
		/// The items written out with the separator between them; empty for no list.
		/// </summary>
		public static string Join<T>(this List<T> list, string separator)
		{
			return list == null ? string.Empty : string.Join(separator, list);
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
