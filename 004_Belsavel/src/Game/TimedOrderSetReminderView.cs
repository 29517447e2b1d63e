/*
 * Popup reminder that shows a countdown and closes itself after a set delay. Both the timed close
 * and the action button go to the delegate given in Configure.
 */
namespace Belsavel.Game
{
	using System.Collections;
	using Belsavel.Core;
	using Belsavel.UI;
	using UnityEngine;

	public class TimedOrderSetReminderView : MonoBehaviour, IConfigurable<TimedOrderSetReminderViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField]
		private float _dismissDelay = 5f;

		[SerializeField]
		private CountdownLabel _countdownLabel;

		private ITimedOrderSetReminderViewDelegate _delegate;

		private void Awake()
		{
			// Subscribing in Awake makes OnViewShowBegin start the timer each time the view begins
			// showing.
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
		}

		private void OnDestroy()
		{
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void Configure(TimedOrderSetReminderViewConfig config)
		{
			this._delegate = config.Delegate;
			this._countdownLabel.SetupCountdown(config.TimeLeft, null, null, null);
		}

		public void OnViewShowBegin(GameObject view)
		{
			// Configure must have run before the view shows, because the timer and the button both
			// call _delegate.
			base.StartCoroutine(this.DismissAfterDelay(this._dismissDelay));
		}

		private IEnumerator DismissAfterDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			this._delegate.Dismiss();
			yield break;
		}

		public void ActionButtonPressed()
		{
			this._delegate.PerformAction();
		}
	}
}
