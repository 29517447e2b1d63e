using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// The subscribers to the show and hide events of the view on this object: the controllers that
	/// subscribe through View.SubscribeToViewEvents and the view scripts that subscribe themselves.
	/// </summary>
	[DisallowMultipleComponent]
	public class ViewShowHideHelper : MonoBehaviour
	{
		private readonly List<IViewEventSubscriber> _subscribers = new List<IViewEventSubscriber>();

		public void Subscribe(IViewEventSubscriber subscriber)
		{
			if (!_subscribers.Contains(subscriber))
			{
				_subscribers.Add(subscriber);
			}
		}

		public void Unsubscribe(IViewEventSubscriber subscriber)
		{
			_subscribers.Remove(subscriber);
		}

		/// <summary>
		/// Tells each subscriber of kind T, in the order they subscribed; one that unsubscribes
		/// during the event (or is unsubscribed by another) is not told.
		/// </summary>
		internal void Notify<T>(Action<T> send) where T : class, IViewEventSubscriber
		{
			foreach (IViewEventSubscriber subscriber in _subscribers.ToArray())
			{
				T target = subscriber as T;
				if (target != null && _subscribers.Contains(subscriber))
				{
					send(target);
				}
			}
		}
	}
}
