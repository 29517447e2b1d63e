using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Turns a value about a target into the value to use, e.g. the part of a currency gain that
	/// fits under its cap.
	/// </summary>
	public interface IHook<T, V>
	{
		V GetValue(T target, V baseValue);
	}

	/// <summary>
	/// Leaves the value as it is.
	/// </summary>
	public class NullHook<T, V> : IHook<T, V>
	{
		public V GetValue(T target, V baseValue)
		{
			return baseValue;
		}
	}

	/// <summary>
	/// Hooks applied in turn, each to the value the one before it gave.
	/// </summary>
	public class HookList<T, V>
	{
		protected readonly List<IHook<T, V>> _hooks = new List<IHook<T, V>>();

		public virtual V Apply(T target, V baseValue)
		{
			V value = baseValue;
			foreach (IHook<T, V> hook in _hooks)
			{
				value = hook.GetValue(target, value);
			}
			return value;
		}
	}

	/// <summary>
	/// The base value plus what each hook gives for it.
	/// </summary>
	public class SummatedLongHookList<T> : HookList<T, long>
	{
		public override long Apply(T target, long baseValue)
		{
			long sum = baseValue;
			foreach (IHook<T, long> hook in _hooks)
			{
				sum += hook.GetValue(target, baseValue);
			}
			return sum;
		}
	}
}
