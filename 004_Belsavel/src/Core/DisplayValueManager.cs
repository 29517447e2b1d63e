using System;
using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// A counter the HUD shows: the actual value, and the value shown, which may lag behind it
	/// while rewards are on their way. Listeners hear of each change: true when the shown value was
	/// adjusted, false when the actual value changed.
	/// </summary>
	public interface IDisplayValue<T>
	{
		T ActualValue { get; }
		T Value { get; }
		void Adjust(T delta);
		void AddListener(Action<bool> listener);
		void RemoveListener(Action<bool> listener);
	}

	/// <summary>
	/// A display value read through getValue, whose deltas add up with add; it follows the source's
	/// change event, through subscribe and unsubscribe, while anyone listens.
	/// </summary>
	public class DisplayValue<T> : IDisplayValue<T>
	{
		private readonly Func<T> _getValue;
		private readonly Func<T, T, T> _add;
		private readonly Action<Action> _subscribe;
		private readonly Action<Action> _unsubscribe;
		private readonly List<Action<bool>> _listeners = new List<Action<bool>>();
		private T _adjustment;

		public DisplayValue(Func<T> getValue, Func<T, T, T> add, Action<Action> subscribe, Action<Action> unsubscribe)
		{
			_getValue = getValue;
			_add = add;
			_subscribe = subscribe;
			_unsubscribe = unsubscribe;
		}

		public T ActualValue
		{
			get { return _getValue(); }
		}

		public T Value
		{
			get { return _add(_getValue(), _adjustment); }
		}

		public void Adjust(T delta)
		{
			_adjustment = _add(_adjustment, delta);
			Notify(true);
		}

		public void AddListener(Action<bool> listener)
		{
			if (_listeners.Count == 0)
			{
				_subscribe(HandleSourceChanged);
			}
			_listeners.Add(listener);
		}

		public void RemoveListener(Action<bool> listener)
		{
			if (_listeners.Remove(listener) && _listeners.Count == 0)
			{
				_unsubscribe(HandleSourceChanged);
			}
		}

		private void HandleSourceChanged()
		{
			Notify(false);
		}

		private void Notify(bool adjusted)
		{
			foreach (Action<bool> listener in _listeners.ToArray())
			{
				listener(adjusted);
			}
		}
	}

	/// <summary>
	/// The display values by key. The legacy coin balance is registered here; the game registers its
	/// own counters.
	/// </summary>
	public class DisplayValueManager
	{
		public static readonly string kCashKey = "Cash";

		private static readonly Dictionary<string, object> _displayValues = new Dictionary<string, object>();
		private static event Action UserInfoChanged = delegate { };

		static DisplayValueManager()
		{
			UserInfo.OnUserInfoChanged += key => UserInfoChanged();
			RegisterIDisplayValue(kCashKey, new DisplayValue<int>(
				delegate { return UserInfo.Instance.Cash; },
				delegate(int left, int right) { return left + right; },
				delegate(Action action) { UserInfoChanged += action; },
				delegate(Action action) { UserInfoChanged -= action; }));
		}

		protected DisplayValueManager()
		{
		}

		public static void RegisterIDisplayValue<T>(string key, IDisplayValue<T> displayValue)
		{
			_displayValues[key] = displayValue;
		}

		/// <summary>
		/// The value shown under the key; default when nothing is registered under it.
		/// </summary>
		public static T GetDisplayValue<T>(string key)
		{
			IDisplayValue<T> displayValue = Find<T>(key);
			return displayValue == null ? default(T) : displayValue.Value;
		}

		public static T GetActualValue<T>(string key)
		{
			IDisplayValue<T> displayValue = Find<T>(key);
			return displayValue == null ? default(T) : displayValue.ActualValue;
		}

		/// <summary>
		/// Moves the value shown under the key by delta; nothing when nothing is registered under it.
		/// </summary>
		public static void AdjustDisplayValue(string key, int delta)
		{
			IDisplayValue<int> displayValue = Find<int>(key);
			if (displayValue != null)
			{
				displayValue.Adjust(delta);
			}
		}

		public static void RegisterOnValueChanged<T>(string key, Action<bool> callback)
		{
			IDisplayValue<T> displayValue = Find<T>(key);
			if (displayValue != null)
			{
				displayValue.AddListener(callback);
			}
		}

		public static void UnregisterOnValueChanged<T>(string key, Action<bool> callback)
		{
			IDisplayValue<T> displayValue = Find<T>(key);
			if (displayValue != null)
			{
				displayValue.RemoveListener(callback);
			}
		}

		/// <summary>
		/// E.g. currency 3 gives "CurrencyId3Key".
		/// </summary>
		public static string GetKeyForCurrencyId(int currencyId)
		{
			return string.Format("CurrencyId{0}Key", currencyId);
		}

		private static IDisplayValue<T> Find<T>(string key)
		{
			object displayValue;
			return key != null && _displayValues.TryGetValue(key, out displayValue) ? displayValue as IDisplayValue<T> : null;
		}
	}
}
