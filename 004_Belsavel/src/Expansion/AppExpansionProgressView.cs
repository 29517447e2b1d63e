/*
 * Displays an expansion's name, images, progress bar, countdown and two cost buttons, all read
 * from an AppExpansionProgressViewController passed to Configure. Configure stores the controller
 * and registers UpdateTimeDependentUI with the countdown label, so the bar and buttons are redrawn
 * from the controller's current values. Button taps are forwarded straight back to the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Library;

namespace Belsavel.Expansion
{
	public class AppExpansionProgressView : MonoBehaviour, IConfigurable<AppExpansionProgressViewController>
	{
		[SerializeField] private FontController _expansionName;
		[SerializeField] private Image _expansionImage;
		[SerializeField] private Image _expansionBackgroundImage;
		
		[SerializeField] private Button _quickServeButton;
		[SerializeField] private Button _speedUpButton;
		[SerializeField] private FontController _quickServeButtonText;
		[SerializeField] private FontController _speedUpButtonText;
		
		[SerializeField] private Slider _progressBar;
		[SerializeField] private CountdownLabel _progressTimer;

		private AppExpansionProgressViewController _controller;
		
		/// <summary>
		/// Must run before any tap, since both tap handlers read _controller.
		/// </summary>
		public void Configure(AppExpansionProgressViewController controller)
		{
			_controller = controller;

			_expansionName.text = controller.ExpansionName;
			_expansionImage.AsyncLoadSprite(controller.ExpansionImageName);
			_expansionBackgroundImage.AsyncLoadSprite(controller.ExpansionBackgroundImageName);

			// The immediate call below draws the bar and buttons once without waiting for the
			// countdown to call back.
			_progressTimer.SetupCountdown(_controller.TimeLeft, UpdateTimeDependentUI);
			UpdateTimeDependentUI();
		}

		public void OnQuickServeTapped()
		{
			_controller.OnQuickServeTapped();
		}

		public void OnSpeedUpTapped()
		{
			_controller.OnSpeedUpTapped();
		}

		/// <summary>
		/// The timeLeft argument is never read; each call re-reads progress, costs and enabled
		/// flags from the controller. The default value lets Configure call it with no argument.
		/// </summary>
		private void UpdateTimeDependentUI(long timeLeft = 0)
		{
			UpdateProgressBar();
			UpdateQuickServeButton();
			UpdateSpeedUpButton();
		}

		private void UpdateQuickServeButton()
		{
			// The button is only updated while quick serve is enabled; otherwise its enabled state
			// and text are left as they were.
			if (_controller.QuickServeEnabled)
			{
				_quickServeButton.enabled = _controller.QuickServeEnabled;
				_quickServeButtonText.text = CurrencyManager.Instance.FormatCurrencyString(_controller.QuickServeValue);
			}
		}

		private void UpdateSpeedUpButton()
		{
			_speedUpButton.enabled = _controller.SpeedUpEnabled;
			_speedUpButtonText.text = CurrencyManager.Instance.FormatCurrencyString(_controller.SpeedUpValue);
		}
		
		private void UpdateProgressBar()
		{
			_progressBar.value = _controller.GetProgress();
		}
	}
}
