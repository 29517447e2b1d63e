using Belsavel.UI;
using Belsavel.CurrencyShop;
using Belsavel.Core;
using System.Collections;
using UnityEngine;

namespace Belsavel.BundlePacks.UI {
    /// <summary>
    /// Bundle pack button, creates a normal button with a sale label on top of it
    /// </summary>
    public class BundlePackButton : MonoBehaviour {
        /// <summary>
        /// The Sale timer object
        /// </summary>
        [SerializeField]
        private GameObject _saleTimer;

        /// <summary>
        /// The sale countdown.
        /// </summary>
        [SerializeField]
        private CountdownLabel _saleCountdown;

        /// <summary>
        /// The no timer label. Used in place of the sale countdown label if we don't want a countdown timer.
        /// </summary>
        [SerializeField]
        private FontController _noTimerLabel;

        /// <summary>
        /// The value displayed on the off icon
        /// </summary>
        [SerializeField]
        private FontController _discountLabel;

        private ICoroutineHelper _hideButtonOnDurationEndCoroutine;

        /// <summary>
        /// Hidden until products load; Refresh shows the button again only after a successful
        /// product request.
        /// </summary>
        private void Start() {
            gameObject.SetActive(false);
            BundlePacksManager.OnBundlePacksUpdated += HandleOnBundlePacksUpdated;
            Refresh();
        }

        private void OnDestroy() {
            BundlePacksManager.OnBundlePacksUpdated -= HandleOnBundlePacksUpdated;
        }

        private void HandleOnBundlePacksUpdated() {
            Refresh();
        }

        private void Refresh() {
            if (BundlePacksManager.Instance.ShouldShowBundlePack()) {
                // Prices come from the product request, so the button is shown only once it
                // succeeds; an error keeps it hidden.
                RequestProducts(OnProductRequestSuccessful);
            } else {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Request products, otherwise the price will be 0.00
        /// </summary>
        /// <param name="successCallback">Success callback.</param>
        private void RequestProducts(System.Action successCallback) {
            BundlePacksManager.Instance.RequestProducts((IStoreProduct product, IStoreProduct baseProduct) => {
                successCallback();
            }, ErrorCallback);
        }

        private void OnProductRequestSuccessful() {
            // Stops any earlier polling coroutine so repeated refreshes do not stack watchers.
            if (_hideButtonOnDurationEndCoroutine != null) {
                _hideButtonOnDurationEndCoroutine.Stop();
            }
            gameObject.SetActive(true);

            var bundlePacksManager = BundlePacksManager.Instance;

            if (_saleTimer != null) {
                _saleTimer.SetActive(true);
                if (_saleCountdown) {
                    if (bundlePacksManager.ShouldShowTimer) {
                        _saleCountdown.gameObject.SetActive(true);
                        // Refresh runs as the completion callback, so the button re-evaluates
                        // itself when the countdown ends.
                        _saleCountdown.SetupCountdown(bundlePacksManager.TimeLeft, bundlePacksManager.FormatTimeLeftString, null, Refresh);
                        if (_noTimerLabel) { _noTimerLabel.gameObject.SetActive(false); }
                        _saleCountdown.RestartCountdown();
                    } else {
                        if (!string.IsNullOrEmpty(bundlePacksManager.LabelInPlaceOfTimer)) {
                            if (_noTimerLabel) {
                                _noTimerLabel.gameObject.SetActive(true);
                                _noTimerLabel.text = bundlePacksManager.LabelInPlaceOfTimer;
                            }
                            // Without a no-timer label the countdown is still hidden, so only the
                            // discount shows.
                            _saleCountdown.gameObject.SetActive(false);
                        } else {
                            _saleTimer.SetActive(false);
                        }
                        // With no visible countdown, this polls once per second instead, so the
                        // button still hides when the offer ends.
                        _hideButtonOnDurationEndCoroutine = CoroutineHelper.StartCoroutine(HideButtonOnDurationEnds(), null, false);
                    }
                }
            }

            // Off sale amount label
            if (_discountLabel != null) {
                _discountLabel.gameObject.SetActive(true);
                // The localized string is used as a format string, so it must hold a {0}
                // placeholder for the discount.
                string discountText = string.Format(GameContextModel<GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("BUNDLEPACKS:PERCENT_OFF"), bundlePacksManager.DisplayedDiscount);
                _discountLabel.text = discountText;
            }
        }

        private void ErrorCallback() {
            gameObject.SetActive(false);
        }

        private IEnumerator HideButtonOnDurationEnds() {
            // Checked once per second, so hiding may lag the true end by up to a second.
            while (BundlePacksManager.Instance.TimeLeft > 0) {
                yield return new WaitForSeconds(1);
            }
            Refresh();
        }

        /// <summary>
        /// Callback functions for when the button is pressed, shows the bundle pack screen
        /// </summary>
        public void OnButtonPressed() {
            if (BundlePacksManager.Instance.ShouldShowBundlePack()) {
                // A null item with true opens the whole pack screen rather than a single item.
                BundlePackViewController controller = new BundlePackViewController(null /* No bundle pack item */, true);
                controller.Present(ViewPresentation.Immediate);
            }
        }
    }
}
