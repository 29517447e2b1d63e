using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// A bar over an object of the board filling up as a wait runs out, e.g. a cooldown.
	/// </summary>
	public class ProgressBarViewController
	{
		public const string kPrefabName = "ProgressBar";

		private readonly Transform _target;
		private long _endTime;
		private long _totalTime;
		private ProgressBarView _view;

		public ProgressBarViewController(Transform target, long timeLeft, long totalTime)
		{
			_target = target;
			Reset(timeLeft, totalTime);
		}

		public Transform Target
		{
			get { return _target; }
		}

		/// <summary>
		/// From 0 as the wait starts to 1 once it is over.
		/// </summary>
		public float Progress
		{
			get { return _totalTime <= 0 ? 1f : Mathf.Clamp01(1f - (float)(_endTime - TimeUtils.Now) / _totalTime); }
		}

		/// <summary>
		/// Starts the wait again, with timeLeft of totalTime seconds left.
		/// </summary>
		public void Reset(long timeLeft, long totalTime)
		{
			_endTime = TimeUtils.Now + timeLeft;
			_totalTime = totalTime;
		}

		/// <summary>
		/// Shows the bar on the main canvas behind its other views.
		/// </summary>
		public static void PresentViewAtBottomOfHierarchy(ProgressBarViewController controller)
		{
			ViewManagerRegistry.MainViewManager.Create<ProgressBarView>(kPrefabName, view =>
			{
				controller._view = view;
				view.transform.SetAsFirstSibling();
				view.Configure(controller);
			});
		}

		public void Dismiss()
		{
			if (_view != null)
			{
				Object.Destroy(_view.gameObject);
				_view = null;
			}
		}
	}

	/// <summary>
	/// The bar: it stays over its object and shows the controller's progress.
	/// </summary>
	public class ProgressBarView : MonoBehaviour, IConfigurable<ProgressBarViewController>
	{
		[SerializeField] private Slider _slider;

		private ProgressBarViewController _controller;

		public float Value
		{
			get { return _slider.value; }
		}

		public void Configure(ProgressBarViewController controller)
		{
			_controller = controller;
			Update();
		}

		private void Update()
		{
			if (_controller != null && _controller.Target != null)
			{
				transform.position = _controller.Target.position;
				_slider.value = _controller.Progress;
			}
		}
	}
}
