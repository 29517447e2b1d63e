/*
 * Controller for the reminder popup. Present queues ShowView, which creates a new popup,
 * configures it with the manager's time left and this controller as delegate, and listens for
 * dismissal. The action centres the camera on the stored behaviour, passing a simulated tap on it
 * as the camera action's callback, then dismisses the popup.
 */
namespace Belsavel.Game
{
	using System;
	using Belsavel.Actions;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetReminderViewController : ITimedOrderSetReminderViewDelegate, IViewEventSubscriber, IViewDismissSubscriber
	{
		private TimedOrderSetReminderView _view;
		private AppTimedOrderSetBehaviour _behaviour;

		public TimedOrderSetReminderViewController(AppTimedOrderSetBehaviour behaviour)
		{
			this._behaviour = behaviour;
		}

		public static void Present(TimedOrderSetReminderViewController controller, ViewPresentation mode)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, mode);
		}

		public void ShowView()
		{
			ViewManagerExtensions.PostViewCreationCallback<Popup> action = delegate(Popup popup)
			{
				this._view = popup.GetComponent<TimedOrderSetReminderView>();
				this._view.Configure(new TimedOrderSetReminderViewConfig
				{
					Delegate = this, 
					TimeLeft = Singleton<AppTimedOrderSetManager>.Instance.TimeLeft
				});
				popup.SubscribeToViewEvents(this);
				popup.Show();
			};
			// A new popup is created on each show rather than reused.
			ViewManagerRegistry.MainViewManager.Create("BoardwalkReminderSlider", action);
		}

		public void Dismiss()
		{
			if (this._view != null)
			{
				this._view.GetComponent<Popup>().Hide();
				this._view = null;
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			// The new delegate equals the one Present queued, which lets the manager remove it.
			Singleton<ViewPresentationManager>.Instance.Remove(new Action(this.ShowView));
			view.GetComponent<Popup>().UnsubscribeToViewEvents(this);
		}

		public void PerformAction()
		{
			new GameActionCenterCameraOnTransform(this._behaviour.transform, default(Vector3), delegate
			{
				this._behaviour.SimulateTap();
			}).Execute();
			// Dismiss is called as soon as Execute returns; it does not wait for the tap callback.
			this.Dismiss();
		}
	}
}
