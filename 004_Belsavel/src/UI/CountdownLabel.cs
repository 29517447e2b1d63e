using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Counts the seconds left down to zero on the game clock (TimeUtils.Now) and shows them in the
	/// label on the same object, through TimeFormatter (h:mm:ss when none). onTick gets the seconds
	/// left each time they change; onComplete runs on the first frame they are zero.
	/// </summary>
	[RequireComponent(typeof(FontController))]
	public class CountdownLabel : MonoBehaviour
	{
		public delegate string Formatter(int seconds);

		private long _timeLeft;
		private long _endTime;
		private long _shownTimeLeft;
		private bool _running;
		private Action<long> _onTick;
		private Action _onComplete;

		public Formatter TimeFormatter { get; set; }

		/// <summary>
		/// Starts counting down from timeLeft seconds; a formatter given here replaces TimeFormatter.
		/// </summary>
		public void SetupCountdown(long timeLeft, Formatter formatter = null, Action<long> onTick = null, Action onComplete = null)
		{
			if (formatter != null)
			{
				TimeFormatter = formatter;
			}
			_timeLeft = timeLeft;
			_onTick = onTick;
			_onComplete = onComplete;
			RestartCountdown();
		}

		public void SetupCountdown(long timeLeft, Action<long> onTick)
		{
			SetupCountdown(timeLeft, null, onTick, null);
		}

		/// <summary>
		/// Counts down again from the time last set up.
		/// </summary>
		public void RestartCountdown()
		{
			_endTime = TimeUtils.Now + _timeLeft;
			_shownTimeLeft = -1;
			_running = true;
			ShowTimeLeft();
		}

		private void Update()
		{
			if (_running && ShowTimeLeft() == 0)
			{
				_running = false;
				if (_onComplete != null)
				{
					_onComplete();
				}
			}
		}

		private long ShowTimeLeft()
		{
			long timeLeft = Math.Max(0, _endTime - TimeUtils.Now);
			if (timeLeft != _shownTimeLeft)
			{
				_shownTimeLeft = timeLeft;
				GetComponent<FontController>().text = TimeFormatter != null
					? TimeFormatter((int)timeLeft)
					: string.Format("{0}:{1:00}:{2:00}", timeLeft / 3600, timeLeft / 60 % 60, timeLeft % 60);
				if (_onTick != null)
				{
					_onTick(timeLeft);
				}
			}
			return timeLeft;
		}
	}
}
