using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Answers the Android back button (the Escape key) for the view on its object. Only the most
	/// recently enabled one answers a press, once.
	/// </summary>
	public abstract class AndroidBackBehaviourBase : MonoBehaviour
	{
		private static readonly List<AndroidBackBehaviourBase> _enabled = new List<AndroidBackBehaviourBase>();
		private static int _handledFrame = -1;

		protected abstract void OnBackPressed();

		private void OnEnable()
		{
			_enabled.Add(this);
		}

		private void OnDisable()
		{
			_enabled.Remove(this);
			if (_enabled.Count == 0)
			{
				_handledFrame = -1;
			}
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && _handledFrame != Time.frameCount && _enabled[_enabled.Count - 1] == this)
			{
				_handledFrame = Time.frameCount;
				OnBackPressed();
			}
		}
	}

	/// <summary>
	/// Hides the view when the back button is pressed.
	/// </summary>
	public class AndroidBackDefaultHideBehavior : AndroidBackBehaviourBase
	{
		protected override void OnBackPressed()
		{
			GetComponent<View>().Hide();
		}
	}

	/// <summary>
	/// Calls Callback when the back button is pressed.
	/// </summary>
	public class AndroidBackCallbackBehaviour : AndroidBackBehaviourBase
	{
		public Action Callback { get; set; }

		protected override void OnBackPressed()
		{
			if (Callback != null)
			{
				Callback();
			}
		}
	}
}
