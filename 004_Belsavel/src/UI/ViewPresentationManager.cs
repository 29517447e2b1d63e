using System;
using System.Collections.Generic;

namespace Belsavel.UI
{
	/// <summary>
	/// How a view is presented: at once, or once no other presented view is active.
	/// </summary>
	public enum ViewPresentation
	{
		Immediate,
		Background
	}

	/// <summary>
	/// What the presentation queue runs to present a view.
	/// </summary>
	public interface IPresentationAction
	{
		void Present();
	}

	/// <summary>
	/// Presents by calling a delegate. Two such actions are equal when their delegates are, so an
	/// action can be removed through the delegate it was made from.
	/// </summary>
	public class DelegatePresentationAction : IPresentationAction
	{
		private readonly Action _action;

		public DelegatePresentationAction(Action action)
		{
			_action = action;
		}

		public virtual void Present()
		{
			_action();
		}

		public override bool Equals(object obj)
		{
			DelegatePresentationAction other = obj as DelegatePresentationAction;
			return other != null && Equals(_action, other._action);
		}

		public override int GetHashCode()
		{
			return _action != null ? _action.GetHashCode() : 0;
		}
	}

	/// <summary>
	/// The queue of views to present. A pushed action is active from just before it presents until
	/// its controller removes it, as the view is dismissed. Immediate actions present at once;
	/// Background ones wait, in order, until no action is active.
	/// </summary>
	public class ViewPresentationManager : Singleton<ViewPresentationManager>
	{
		private readonly List<IPresentationAction> _active = new List<IPresentationAction>();
		private readonly List<IPresentationAction> _waiting = new List<IPresentationAction>();
		private bool _presentingWaiting;

		public void Push(IPresentationAction action, ViewPresentation presentation)
		{
			if (presentation == ViewPresentation.Immediate)
			{
				_active.Add(action);
				action.Present();
			}
			else
			{
				_waiting.Add(action);
				PresentWaiting();
			}
		}

		/// <summary>
		/// Removes the action (or an equal one), active or waiting, then presents what waits if
		/// nothing is left active.
		/// </summary>
		public void Remove(IPresentationAction action)
		{
			if (!_active.Remove(action))
			{
				_waiting.Remove(action);
			}
			PresentWaiting();
		}

		private void PresentWaiting()
		{
			// An action that removes itself while presenting comes back here; the loop below
			// carries on with the next one instead.
			if (_presentingWaiting)
			{
				return;
			}
			_presentingWaiting = true;
			try
			{
				while (_active.Count == 0 && _waiting.Count > 0)
				{
					IPresentationAction action = _waiting[0];
					_waiting.RemoveAt(0);
					_active.Add(action);
					action.Present();
				}
			}
			finally
			{
				_presentingWaiting = false;
			}
		}
	}

	public static class ViewPresentationManagerExtensions
	{
		public static void Push(this ViewPresentationManager manager, Action action, ViewPresentation presentation)
		{
			manager.Push(new DelegatePresentationAction(action), presentation);
		}

		public static void Remove(this ViewPresentationManager manager, Action action)
		{
			manager.Remove(new DelegatePresentationAction(action));
		}
	}
}
