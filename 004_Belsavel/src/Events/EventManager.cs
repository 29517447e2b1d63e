/*
 * Delivers game events through two separate static registries: by the type argument given at the
 * call, to listeners attached for that type, and by identifier string, to listeners attached
 * through any event carrying that identifier. A listener attached one way never hears broadcasts
 * made the other way. Attaching a listener twice adds it once, and detaching one that is not
 * attached does nothing.
 */
using System;
using System.Collections.Generic;

namespace Belsavel.Events
{
	/// <summary>
	/// An event that listeners find by its identifier.
	/// </summary>
	public interface IEvent
	{
		string GetEventIdentifier();
	}

	public interface IEventListener<T>
	{
		void OnEventReceived(T eventReceived);
		void AttachToEvents();
		void DetachFromEvents();
	}

	/// <summary>
	/// Delivers game events two ways: by type, to the listeners of that event type, and by
	/// identifier, to the listeners attached to an event with the same identifier.
	/// </summary>
	public static class EventManager
	{
		/// <summary>
		/// Keyed by typeof(T) as written at the call, not by the event's runtime type, so
		/// Broadcast&lt;object&gt;(e) reaches only listeners attached as
		/// IEventListener&lt;object&gt;.
		/// </summary>
		private static readonly Dictionary<Type, List<object>> _typedListeners = new Dictionary<Type, List<object>>();
		private static readonly Dictionary<string, List<IEventListener<IEvent>>> _namedListeners = new Dictionary<string, List<IEventListener<IEvent>>>();

		public static void AttachListener<T>(IEventListener<T> listener)
		{
			List<object> listeners;
			if (!_typedListeners.TryGetValue(typeof(T), out listeners))
			{
				_typedListeners[typeof(T)] = listeners = new List<object>();
			}
			if (!listeners.Contains(listener))
			{
				listeners.Add(listener);
			}
		}

		public static void DetachListener<T>(IEventListener<T> listener)
		{
			List<object> listeners;
			if (_typedListeners.TryGetValue(typeof(T), out listeners))
			{
				listeners.Remove(listener);
			}
		}

		public static void Broadcast<T>(T eventReceived)
		{
			List<object> listeners;
			if (_typedListeners.TryGetValue(typeof(T), out listeners))
			{
				// The cast holds because only AttachListener<T> fills this type's list. The
				// snapshot lets listeners detach or attach while handling an event without
				// breaking the loop, and a listener attached now first hears the next broadcast.
				foreach (IEventListener<T> listener in listeners.ToArray())
				{
					listener.OnEventReceived(eventReceived);
				}
			}
		}

		public static void AttachListenerToEvent(IEvent sharedEvent, IEventListener<IEvent> listener)
		{
			List<IEventListener<IEvent>> listeners;
			if (!_namedListeners.TryGetValue(sharedEvent.GetEventIdentifier(), out listeners))
			{
				// Any later event with the same identifier finds this list, and the event instance
				// itself is not kept.
				_namedListeners[sharedEvent.GetEventIdentifier()] = listeners = new List<IEventListener<IEvent>>();
			}
			if (!listeners.Contains(listener))
			{
				listeners.Add(listener);
			}
		}

		public static void DetachListenerForEvent(IEvent sharedEvent, IEventListener<IEvent> listener)
		{
			List<IEventListener<IEvent>> listeners;
			if (_namedListeners.TryGetValue(sharedEvent.GetEventIdentifier(), out listeners))
			{
				listeners.Remove(listener);
			}
		}

		public static void BroadcastEvent(IEvent eventReceived)
		{
			List<IEventListener<IEvent>> listeners;
			if (_namedListeners.TryGetValue(eventReceived.GetEventIdentifier(), out listeners))
			{
				foreach (IEventListener<IEvent> listener in listeners.ToArray())
				{
					listener.OnEventReceived(eventReceived);
				}
			}
		}
	}
}
