/*
 * Events of zero to three arguments, each held as one multicast delegate in a class instance, so a
 * static field can hold the event and any code can raise it.
 */
using System;

namespace Belsavel.Core
{
	/// <summary>
	/// A static-friendly event: handlers are added and removed with += and -= on the field that
	/// holds it, and Invoke calls them in the order they were added.
	/// </summary>
	public class S8Event
	{
		private Action _handlers;

		/// <summary>
		/// Changes this instance and returns it, so evt += h stores back the same object; the field
		/// must already hold an instance, as a null one throws.
		/// </summary>
		public static S8Event operator +(S8Event evt, Action handler)
		{
			evt._handlers += handler;
			return evt;
		}

		/// <summary>
		/// Removes the last added copy of the handler; a handler never added leaves the list as it
		/// was.
		/// </summary>
		public static S8Event operator -(S8Event evt, Action handler)
		{
			evt._handlers -= handler;
			return evt;
		}

		public void Invoke()
		{
			// With no handlers the call does nothing; a handler that throws stops the ones after
			// it.
			if (_handlers != null)
			{
				_handlers();
			}
		}
	}

	public class S8Event<T>
	{
		private Action<T> _handlers;

		public static S8Event<T> operator +(S8Event<T> evt, Action<T> handler)
		{
			evt._handlers += handler;
			return evt;
		}

		public static S8Event<T> operator -(S8Event<T> evt, Action<T> handler)
		{
			evt._handlers -= handler;
			return evt;
		}

		public void Invoke(T arg)
		{
			if (_handlers != null)
			{
				_handlers(arg);
			}
		}
	}

	public class S8Event<T1, T2>
	{
		private Action<T1, T2> _handlers;

		public static S8Event<T1, T2> operator +(S8Event<T1, T2> evt, Action<T1, T2> handler)
		{
			evt._handlers += handler;
			return evt;
		}

		public static S8Event<T1, T2> operator -(S8Event<T1, T2> evt, Action<T1, T2> handler)
		{
			evt._handlers -= handler;
			return evt;
		}

		public void Invoke(T1 arg1, T2 arg2)
		{
			if (_handlers != null)
			{
				_handlers(arg1, arg2);
			}
		}
	}

	public class S8Event<T1, T2, T3>
	{
		private Action<T1, T2, T3> _handlers;

		public static S8Event<T1, T2, T3> operator +(S8Event<T1, T2, T3> evt, Action<T1, T2, T3> handler)
		{
			evt._handlers += handler;
			return evt;
		}

		public static S8Event<T1, T2, T3> operator -(S8Event<T1, T2, T3> evt, Action<T1, T2, T3> handler)
		{
			evt._handlers -= handler;
			return evt;
		}

		public void Invoke(T1 arg1, T2 arg2, T3 arg3)
		{
			if (_handlers != null)
			{
				_handlers(arg1, arg2, arg3);
			}
		}
	}
}
