using System;
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Makes the game's objects for a change event: each change event message type is registered
	/// with the wrapper class built for it, which takes the message through IChangeEventWrapper.
	/// </summary>
	public static class ChangeEventFactory
	{
		private static readonly Dictionary<Type, Type> _wrapperTypes = new Dictionary<Type, Type>();

		public static void RegisterChangeEventWrapper(Type changeEventType, Type wrapperType)
		{
			_wrapperTypes[changeEventType] = wrapperType;
		}

		/// <summary>
		/// A new wrapper holding the change event, as T; null when the event's type has no wrapper
		/// registered or its wrapper is no T.
		/// </summary>
		public static T CreateWrapper<T>(IChangeEvent changeEvent) where T : class
		{
			Type wrapperType;
			if (changeEvent == null || !_wrapperTypes.TryGetValue(changeEvent.GetType(), out wrapperType) || !typeof(T).IsAssignableFrom(wrapperType))
			{
				return null;
			}
			object wrapper = Activator.CreateInstance(wrapperType);
			Type wrapperInterface = wrapperType.GetInterfaces().First(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IChangeEventWrapper<>)
				&& type.GetGenericArguments()[0].IsInstanceOfType(changeEvent));
			wrapperInterface.GetMethod("SetChangeEvent").Invoke(wrapper, new object[] { changeEvent });
			return (T)wrapper;
		}
	}
}
