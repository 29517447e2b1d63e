using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A view a ViewManager made from a prefab. Show shows it and tells the subscribers ShowBegin;
	/// Hide tells them HideBegin, HideEnd and Dismiss, then destroys the view, or keeps it hidden
	/// for reuse when it is a reusable one. Hiding a hidden view does nothing.
	/// </summary>
	[RequireComponent(typeof(ViewShowHideHelper))]
	public class View : MonoBehaviour
	{
		private bool _showing;

		/// <summary>
		/// Shown and not yet hidden.
		/// </summary>
		internal bool IsShowing
		{
			get { return _showing; }
		}

		/// <summary>
		/// Kept hidden under its ViewManager after a Hide, for the next ReuseOrCreate.
		/// </summary>
		protected virtual bool IsReusable
		{
			get { return false; }
		}

		public void SubscribeToViewEvents(IViewEventSubscriber subscriber)
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(subscriber);
		}

		public void UnsubscribeToViewEvents(IViewEventSubscriber subscriber)
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Unsubscribe(subscriber);
		}

		public void Show()
		{
			gameObject.SetActive(true);
			_showing = true;
			this.GetOrAddComponent<ViewShowHideHelper>().Notify<IViewShowBeginSubscriber>(s => s.OnViewShowBegin(gameObject));
		}

		public void Hide()
		{
			if (!_showing)
			{
				return;
			}
			_showing = false;
			ViewShowHideHelper helper = this.GetOrAddComponent<ViewShowHideHelper>();
			helper.Notify<IViewHideBeginSubscriber>(s => s.OnViewHideBegin(gameObject));
			helper.Notify<IViewHideEndSubscriber>(s => s.OnViewHideEnd(gameObject));
			helper.Notify<IViewDismissSubscriber>(s => s.OnViewDismiss(gameObject));
			if (IsReusable)
			{
				gameObject.SetActive(false);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// A modal view.
	/// </summary>
	public class Dialog : View
	{
	}

	/// <summary>
	/// A dialog kept for reuse once hidden.
	/// </summary>
	public class ReusableDialog : Dialog
	{
		protected override bool IsReusable
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A non-modal view (such as a slider on the HUD) kept for reuse once hidden.
	/// </summary>
	public class ReusableView : View
	{
		protected override bool IsReusable
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A short-lived view shown over the others.
	/// </summary>
	public class Popup : View
	{
	}
}
