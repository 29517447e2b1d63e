/*
 * Loads the city hall tooltip asynchronously through the main view manager, sets it to show
 * population or mastery, and anchors it to the west of a parent rect. Dismiss cancels a pending
 * load and hides a tooltip that is already shown.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CityHallInfoTooltipViewController
    {
        private CityHallInfoTooltipView _view;
        private RectTransform _parentTransform;
        private bool _isPopulationView;

        private ViewLoadRequest _viewLoadRequest = new ViewLoadRequest();
        
        public CityHallInfoTooltipViewController(RectTransform inParent, bool isPopulation)
        {
            _parentTransform = inParent;
            _isPopulationView = isPopulation;
        }

        public bool IsShowing()
        {
            // True only after the load callback has run and until Dismiss clears the reference, so
            // it stays false while a load is still pending.
            return _view != null;
        }

        public static void Present(CityHallInfoTooltipViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            // Each call replaces the stored request, so Dismiss cancels only the most recent load.
            _viewLoadRequest = ViewManagerRegistry.MainViewManager.Create<Tooltip>("CityHallTooltip", (tooltip) =>
            {
                _view = tooltip.GetComponent<CityHallInfoTooltipView>();
                _view.Configure(_isPopulationView);
                tooltip.AddIgnoreTouchArea(_parentTransform);
                tooltip.ShowOnView(_parentTransform, Direction.West);
            });
        }

        public void Dismiss()
        {
            // Cancelled before checking _view, so a load still in flight is covered as well as a
            // tooltip already on screen.
            _viewLoadRequest.Cancel();
            if (_view != null)
            {
                _view.GetComponent<Tooltip>().Hide();
                _view = null;
            }
        }
    }
}
