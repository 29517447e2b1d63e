/*
 * Shows one bundle pack offer from a BundlePackConfig that the controller fills in. Configure
 * picks one of three timer states: a live countdown, fixed replacement text, or neither. It shows
 * a percent-off sale tag when a discount is set. It then shows either the old price with the new
 * price, or one plain price, depending on whether there is old price text. Item slots come from
 * one layout container or from a fixed array read by index. The buy button is forwarded to the
 * stored controller, so Configure must run before it.
 */
using Belsavel.UI;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.BundlePacks.UI {
    /// <summary>
    /// Bundle pack config. Used to configure the view when it's set up.
    /// </summary>
    public class BundlePackConfig {
        public BundlePackViewController controller;
        /// <summary>
        /// A countdown appears only when this is above zero and ShouldShowTimer is also set.
        /// </summary>
        public int TimeLeft;
        public bool ShouldShowTimer;
        /// <summary>
        /// Shown instead of the countdown when no countdown applies; when it is null or empty, both
        /// timer labels are hidden.
        /// </summary>
        public string LabelInPlaceOfTimer;
        /// <summary>
        /// Null or empty selects the single-price layout with _priceLabelNoSale.
        /// </summary>
        public string OldPriceText;
        public string NewPriceText;
        public string Title;
        /// <summary>
        /// Zero or less hides the sale tag.
        /// </summary>
        public int DisplayedDiscount;
    }

    /// <summary>
    /// Bundle pack view. Handles animating items in and out, and setting up
    /// the view at the beginning. The bundle packs UI uses the same prefab
    /// as the bundle upsell prompt, which is why we have "ItemContainers"
    /// as both a layoutGroup and array item.
    /// </summary>
    public class BundlePackView : MonoBehaviour, IConfigurable<BundlePackConfig> {
        private BundlePackViewController _controller;

        #region Inspector
        [SerializeField]
        private FontController _newPriceLabel;

        [SerializeField]
        private FontController _priceLabelNoSale;

        [SerializeField]
        private CountdownLabel _timerLabel;

        [SerializeField]
        private FontController _timerLabelReplacement;

        [SerializeField]
        private GameObject _saleTag;

        [SerializeField]
        private GameObject _originalPriceTag;

        [SerializeField]
        private FontController _titleLabel;

        [SerializeField]
        [Header("Layout group container:")]
        private GameObject _itemContainer;

        [SerializeField]
        [Header("Or specific locations:")]
        private GameObject[] _itemContainers;
        #endregion

        public GameObject ItemContainer {
            get {
                return _itemContainer;
            }
        }

        public GameObject ItemContainerAtIndex(int index) {
            return _itemContainers.ContainsIndex(index) ? _itemContainers[index] : null;
        }

        public void Configure(BundlePackConfig config) {
            _controller = config.controller;

            #region Timer Label
            // Both conditions are needed, so TimeLeft 0 with ShouldShowTimer true falls through to
            // the replacement text, or to hiding both labels.
            if (config.TimeLeft > 0 && config.ShouldShowTimer) {
                if (_timerLabel != null) {
                    _timerLabel.gameObject.SetActive(true);
                    // Each countdown value is rendered through FormatTime, which places it inside
                    // the localized ends-in string.
                    _timerLabel.TimeFormatter = FormatTime;
                    _timerLabel.SetupCountdown(config.TimeLeft, null, null, null);
                }

                if (_timerLabelReplacement != null) {
                    _timerLabelReplacement.gameObject.SetActive(false);
                }
            } else if (!string.IsNullOrEmpty(config.LabelInPlaceOfTimer)) {
                if (_timerLabelReplacement != null) {
                    _timerLabelReplacement.gameObject.SetActive(true);
                    _timerLabelReplacement.text = config.LabelInPlaceOfTimer;
                }
                if (_timerLabel != null) {
                    _timerLabel.gameObject.SetActive(false);
                }
            } else {
                if (_timerLabelReplacement != null) {
                    _timerLabelReplacement.gameObject.SetActive(false);
                }
                if (_timerLabel != null) {
                    _timerLabel.gameObject.SetActive(false);
                }
            }
            #endregion

            #region Sale Tag and Old Price 
            // _saleTag is toggled here without a null check, unlike most other fields, so the
            // prefab must assign it.
            if (config.DisplayedDiscount > 0) {
                _saleTag.SetActive(true);
                // Writes to the first FontController under the tag, counting inactive ones, with
                // the discount as the argument of the localized percent-off string.
                _saleTag.GetComponentsInChildren<FontController>(includeInactive: true)[0].text =
                    GameContextModel<GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey(
                        "BUNDLEPACKS:PERCENT_OFF",
                        config.DisplayedDiscount);
            } else {
                _saleTag.SetActive(false);
            }

            // With old price text, the old price tag and _newPriceLabel show; without it, only
            // _priceLabelNoSale shows. Both price labels still receive NewPriceText.
            bool showOldPrice = !string.IsNullOrEmpty(config.OldPriceText);
            if (_originalPriceTag != null) {
                _originalPriceTag.SetActive(showOldPrice);
                // The text is written even when the tag is hidden.
                _originalPriceTag.GetComponentsInChildren<FontController>(true)[0].text = config.OldPriceText;
            }

            if (_priceLabelNoSale != null) {
                _priceLabelNoSale.gameObject.SetActive(!showOldPrice);
                _priceLabelNoSale.text = config.NewPriceText;
            }
            #endregion

            // _newPriceLabel and _titleLabel have no null checks and must be assigned in the
            // prefab.
            _newPriceLabel.gameObject.SetActive(showOldPrice);
            _newPriceLabel.text = config.NewPriceText;
            _titleLabel.text = config.Title;
        }

        /// <summary>
        /// Formats the seconds with TimeUtils.FormatInHMS and passes the result as the argument of
        /// the localized ends-in string.
        /// </summary>
        private string FormatTime(int seconds) {
            return GameContextModel<GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey(
                "BUNDLEPACKS:ENDS_IN",
                TimeUtils.FormatInHMS(seconds));
        }

        /// <summary>
        /// Callback for buy button press
        /// </summary>
        public void OnBuyButtonTapped() {
            // _controller is set only by Configure.
            _controller.OnBuyButtonTapped();
        }
    }
}
