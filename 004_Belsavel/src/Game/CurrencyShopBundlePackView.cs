/*
 * Fills one bundle-pack cell in the currency shop from a CurrencyShopBundleConfig and forwards its
 * button press to the controller that configured it.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class CurrencyShopBundlePackView : MonoBehaviour, IConfigurable<CurrencyShopBundleConfig>
    {
        [SerializeField] private FontController _bundlePackTitle;
        [SerializeField] private CountdownLabel _bundlePackTimer;
        [SerializeField] private Image _bundlePackImage;
        [SerializeField] private FontController _discountLabel;

        private CurrencyShopBundlePackViewController _controller;

        public void Configure(CurrencyShopBundleConfig data)
        {
            this._controller = data.controller;

            this._bundlePackTitle.text = data.Title;

            this._bundlePackTimer.SetupCountdown(data.TimeLeft, null, null, null);

            // An empty ImagePath skips loading, so the image keeps the sprite it already has.
            if (string.IsNullOrEmpty(data.ImagePath) == false)
                this._bundlePackImage.AsyncLoadSprite(data.ImagePath);

            // The discount label may be absent from the prefab. When it is present, it is shown
            // only for a discount above 0, using the localized percent-off string.
            if(this._discountLabel != null)
            {
                if (data.DisplayedDiscount > 0)
                {
                    this._discountLabel.gameObject.SetActive(true);
                    string discountText = string.Format(AppStrings.Instance.StringForKey("BUNDLEPACKS:PERCENT_OFF"), data.DisplayedDiscount);
                    this._discountLabel.text = discountText;
                }
                else
                {
                    this._discountLabel.gameObject.SetActive(false);
                }
            }   
        }

        public void OnBundlePackButtonPressed()
        {
            // Configure must run first, because the press goes to the controller that Configure
            // stored.
            _controller.OnBundlePackButtonPressed();
        }
    }
}
