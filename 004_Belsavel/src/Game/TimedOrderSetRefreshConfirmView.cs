/*
 * Config and view for the refresh confirmation dialog: Configure shows the favor cost and refresh
 * time and keeps the delegate, to which the confirm and close buttons forward.
 */
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
    public class TimedOrderSetRefreshConfirmViewConfig {
        public int FavorCost;
        /// <summary>
        /// Shown through TimeUtils.FormatShortTimeString.
        /// </summary>
        public int RefreshTime;

        public ITimedOrderSetRefreshConfirmViewDelegate Delegate;
    }

    public class TimedOrderSetRefreshConfirmView : MonoBehaviour, IConfigurable<TimedOrderSetRefreshConfirmViewConfig> {

        // -----------------------------------------------------------------------
        // Public

        public void Configure(TimedOrderSetRefreshConfirmViewConfig config) {
            // Both button handlers call this delegate, so Configure must run before any press.
            _delegate = config.Delegate;
            _favorCostLabel.text = CurrencyManager.Instance.FormatCurrencyString(config.FavorCost);
            _refreshTimeLabel.text = TimeUtils.FormatShortTimeString(config.RefreshTime);
        }

        public void OnConfirmRefreshPressed() {
            _delegate.ConfirmRefresh();
        }

        public void OnClosePressed() {
            _delegate.Dismiss();
        }

        // -----------------------------------------------------------------------
        // Private

        [SerializeField] private FontController _favorCostLabel;
        [SerializeField] private FontController _refreshTimeLabel;
        
        private ITimedOrderSetRefreshConfirmViewDelegate _delegate;
    }
}
