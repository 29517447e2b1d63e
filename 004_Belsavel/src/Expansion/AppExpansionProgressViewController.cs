/*
 * Adapts an AppExpansionSignBehaviour into the values AppExpansionProgressView displays, and loads
 * that view as the reusable HUD view named ExpansionProgressSlider. Configure must set the sign
 * behaviour before Present, because the load callback configures the view and every property reads
 * the behaviour. Once loaded, the view is kept in _reusableSliderView so a later Configure
 * refreshes it in place, and OnViewDismiss drops that reference.
 */
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Expansion
{
	public class AppExpansionProgressViewController : IContextualCellViewController, IConfigurable<MonoBehaviour>,
		IViewEventSubscriber, IViewDismissSubscriber
	{
		private AppExpansionSignBehaviour _expansionBehaviour;
		private ReusableView _reusableSliderView = null;
		
		private ViewLoadRequest _viewLoadRequest = new ViewLoadRequest();

		public string ExpansionName 
		{ 
			// Shows the expansion number minus one, so ExpansionNumber 3 gives "Expansion 2".
			get { return "Expansion " + (_expansionBehaviour.ExpansionNumber - 1); } 
		}

		public string ExpansionImageName 
		{ 
			get { return string.Empty; } 
		}

		public string ExpansionBackgroundImageName 
		{ 
			get { return string.Empty; }
		}

		public long ProgressTime
		{
			get { return _expansionBehaviour.TimeElapsed; }
		}

		public long TotalTime
		{
			get { return _expansionBehaviour.Maturity; }
		}

		public long TimeLeft
		{
			get { return _expansionBehaviour.TimeLeft; }
		}

		public int QuickServeValue
		{
			get { return _expansionBehaviour.FertilizeCost; }
		}

		/// <summary>
		/// Reads the same fertilize cost as QuickServeValue; a speed-up tap fertilizes the
		/// expansion.
		/// </summary>
		public int SpeedUpValue
		{
			get { return _expansionBehaviour.FertilizeCost; }
		}

		public bool QuickServeEnabled
		{
			get { return false; }
		}

		public bool SpeedUpEnabled
		{
			get { return true; }
		}

		public float GetProgress()
		{
			// Returns elapsed time over maturity as a fraction, so 30 elapsed of 120 gives 0.25. A
			// zero total returns 0 instead of dividing, and a negative total also logs a warning
			// before returning 0.
			if (TotalTime > 0)
			{
				return (float)ProgressTime / (float)TotalTime;
			}
			
			if (TotalTime < 0)
			{
				Log.Warning("Parent maturity time is less than the total maturity time!" );
			}
			
			return 0f;
		}

		public void OnQuickServeTapped()
		{
			// No quick serve in expansion
		}
		
		public void OnSpeedUpTapped()
		{
			_expansionBehaviour.ExpansionFertilize();
		}

		public void Present()
		{
			ShowView();
		}

		private void ShowView()
		{
			_viewLoadRequest = ViewManagerRegistry
				.NamedViewManager("HUDViewManager")
				.ReuseOrCreate<ReusableView>("ExpansionProgressSlider", 
					reusableView =>
					{
						_reusableSliderView = reusableView;
						Refresh();
						_reusableSliderView.SubscribeToViewEvents(this);
						_reusableSliderView.Show();

					});
		}

		private void Refresh()
		{
			if (_reusableSliderView != null)
			{
				AppExpansionProgressView expansionProgressView = _reusableSliderView.GetComponent<AppExpansionProgressView>();
				expansionProgressView.Configure(this);
			}
		}

		public void Dismiss()
		{
			// Cancels any view load still pending before hiding the view, which exists only once
			// the load callback has run.
			_viewLoadRequest.Cancel();
			
			if (_reusableSliderView != null)
			{
				_reusableSliderView.Hide();
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			_reusableSliderView.UnsubscribeToViewEvents(this);
			_reusableSliderView = null;
		}

		public void Configure(MonoBehaviour data)
		{
			_expansionBehaviour = (AppExpansionSignBehaviour)data;

			if (_reusableSliderView != null)
			{
				Refresh();
			}
		}
	}
}
