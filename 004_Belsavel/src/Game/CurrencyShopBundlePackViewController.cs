/*
 * Loads the bundle-pack cell prefab under a parent object and fills it from BundlePacksManager.
 * Present loads the prefab asynchronously and runs Refresh when it arrives. Later Refresh calls
 * read the manager again, and Dismiss destroys the instance.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.BundlePacks;

namespace Belsavel.Game
{
    /// <summary>
    /// Data passed from the controller to CurrencyShopBundlePackView.Configure: TimeLeft drives the
    /// countdown, and a DisplayedDiscount above 0 shows the discount label.
    /// </summary>
    public class CurrencyShopBundleConfig
    {
        public long TimeLeft;
        public string Title;
        public string ImagePath;
        public CurrencyShopBundlePackViewController controller;
        public int DisplayedDiscount;
    }

    public class CurrencyShopBundlePackViewController : IPoolableViewController
    {
        private GameObject _parentObject;
        private CurrencyShopBundlePackView _view;
        private CurrencyShopViewController _parentViewController;

        private static string kPrefabName = "CurrencyShopBundlePackCell";

        public CurrencyShopBundlePackViewController(GameObject parentObject, CurrencyShopViewController parentViewController)
        {
            this._parentObject = parentObject;
            this._parentViewController = parentViewController;
        }

        #region IPresentable implement
        public void Present()
        {
            ShowView();
        }
        #endregion

        private void ShowView()
        {
            PrefabLoader.InstantiateOnObject(_parentObject, kPrefabName, (GameObject obj) =>
            {
                _view = obj.GetComponent<CurrencyShopBundlePackView>();
                Refresh();
            });
        }
        
        #region IRefreshable implement
        public void Refresh()
        {
            // Before the prefab has loaded, or after Dismiss, _view is null and Refresh does
            // nothing.
            if(_view != null)
            {
                BundlePacksManager bundlePacksManager = BundlePacksManager.Instance;

                // ImagePath is always empty here, so the view skips loading an image.
                _view.Configure(new CurrencyShopBundleConfig()
                {
                    TimeLeft = bundlePacksManager.TimeLeft,
                    Title = bundlePacksManager.Title,
                    DisplayedDiscount = bundlePacksManager.DisplayedDiscount,
                    ImagePath = string.Empty,
                    controller = this
                });
            }
        }
        #endregion

        #region IDismissable implement
        public void Dismiss()
        {
            if (_view != null)
            {
                PrefabLoader.DestroyObject(_view.gameObject, kPrefabName, BundleLoseBehaviorType.UNLOAD_UNUSED);
                // Clearing _view turns later Refresh and Dismiss calls into no-ops until Present
                // loads a new instance.
                _view = null;
            }
        }
        #endregion
        
        public void OnBundlePackButtonPressed()
        {
            // Button presses are handled by the owning CurrencyShopViewController.
            _parentViewController.OnBundlePackButtonPressed();
        }
    }
}
