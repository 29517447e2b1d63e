using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Something told about a view's show and hide; it implements the interfaces below for the
	/// events it wants. Each event hands over the view's GameObject.
	/// </summary>
	public interface IViewEventSubscriber
	{
	}

	public interface IViewShowBeginSubscriber : IViewEventSubscriber
	{
		void OnViewShowBegin(GameObject view);
	}

	public interface IViewHideBeginSubscriber : IViewEventSubscriber
	{
		void OnViewHideBegin(GameObject view);
	}

	public interface IViewHideEndSubscriber : IViewEventSubscriber
	{
		void OnViewHideEnd(GameObject view);
	}

	/// <summary>
	/// Told last when a view hides, once it is done with: a Dialog is then destroyed, a reusable
	/// view kept for the next ReuseOrCreate.
	/// </summary>
	public interface IViewDismissSubscriber : IViewEventSubscriber
	{
		void OnViewDismiss(GameObject view);
	}
}
