using System;
using System.Collections.Generic;

namespace Belsavel.S8Linq
{
	/// <summary>
	/// Filters and maps that give lists, for callers that index the result.
	/// </summary>
	public static class S8LinqExtensions
	{
		public static IList<T> GetWhereEnumerable<T>(this IList<T> list, Func<T, bool> predicate)
		{
			var result = new List<T>();
			foreach (T item in list)
			{
				if (predicate(item))
				{
					result.Add(item);
				}
			}
			return result;
		}

		public static IList<TResult> Select<T, TResult>(this IList<T> list, Func<T, TResult> selector)
		{
			var result = new List<TResult>(list.Count);
			foreach (T item in list)
			{
				result.Add(selector(item));
			}
			return result;
		}
	}
}
