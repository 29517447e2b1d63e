/*
 * Provides the currency shop's per-item cells and the purchase confirmation dialog. Each
 * CurrencyShopItemViewController loads its prefab under a parent and builds a
 * CurrencyShopItemViewConfig from its shop item and data source. CurrencyShopItemView fills the
 * labels from that config and routes the buy button through the controller to the shop delegate.
 * The confirmation controller queues its dialog, configures CurrencyShopConfirmationView with the
 * bought amount, and on dismissal leaves the queue and runs an optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.CurrencyShop;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.BundlePacks;
using Belsavel.UI.Snapshotter;
using Belsavel.Audio;

namespace Belsavel.Game {
    /// <summary>
    /// Values for one shop cell: an amount of 0 or less leaves the amount text blank, and a
    /// bonusAmount of 0 or less hides the bonus view.
    /// </summary>
    public class CurrencyShopItemViewConfig
    {
        public int index;
        public int amount;
        public int bonusAmount;
        public string packageName;
        public string cost;
        public string imagePath;
        public CurrencyShopItemViewController controller;
    }

    public class CurrencyShopItemView : MonoBehaviour, IConfigurable<CurrencyShopItemViewConfig>
    {
        [SerializeField] private GameObject _bonusView;
        [SerializeField] private Image _itemImage;
        [SerializeField] private FontController _nameText;
        [SerializeField] private FontController _bonusAmountText;
        [SerializeField] private FontController _amountText;
        [SerializeField] private FontController _costText;
        private CurrencyShopItemViewController _controller;
        /// <summary>
        /// The cell's position, used to build its registry key.
        /// </summary>
        private int _index;

        public void Configure(CurrencyShopItemViewConfig config)
        {
            this._controller = config.controller;
            this._index = config.index;
            
            // Registration runs after _index is set, so the key matches this configuration.
            this.UpdateRegistry();
            this._nameText.text = config.packageName;
            // n0 groups thousands with no decimals in the current culture, so 12500 shows as
            // 12,500 under an English culture.
            this._amountText.text = config.amount > 0 ? config.amount.ToString("n0") : string.Empty;

            if (config.bonusAmount > 0)
            {
                this._bonusView.SetActive(true);
                this._bonusAmountText.text = string.Format(AppSharedStrings.CurrencyBonusAmount, config.bonusAmount.ToString("n0"));
            }
            else
            {
                this._bonusView.SetActive(false);
            }
            this._costText.text = config.cost;

            this._itemImage.AsyncLoadSprite(config.imagePath);
        }

        private void UpdateRegistry()
        {
            // Unregistering first replaces any earlier entry under the same key, such as one from
            // an earlier Configure, with this RectTransform. Each key is the shared prefix plus
            // the index.
            Registry<RectTransform>.Instance.Unregister(CurrencyShopViewController.kCurrencyShopItemRectTransformRegistryPrefix + _index.ToString());
            Registry<RectTransform>.Instance.Register(CurrencyShopViewController.kCurrencyShopItemRectTransformRegistryPrefix + _index.ToString(), this.GetComponent<RectTransform>());
        }

        public void OnBuyButtonPressed()
        {
            // The press goes to the controller stored by Configure.
            _controller.OnBuyButtonPressed();
        }
    }

    public class CurrencyShopItemViewController : IPoolableViewController
    {
        /// <summary>
        /// Empty item used in place of a null item, so the cell can render with zero amounts and
        /// empty strings. Its Purchase does nothing.
        /// </summary>
        private class DefaultItem : ICurrencyShopItem
        {
            public string Name { get { return string.Empty; } }
            public int Price { get { return 0; } }
            public string PriceString { get { return string.Empty; } }
            public string PriceImage { get { return string.Empty; } }
            public string PriceCurrencyName { get { return string.Empty; } }
            public int RewardAmount { get { return 0; } }
            public CurrencyType RewardType { get { return CurrencyType.Coin; } }
            public int ItemId { get { return 0; } }
            public int Discount { get { return 0; } }
            public string ProductId { get { return null; } }
            public Belsavel.Shop.StoreProductType ProductType { get { return Belsavel.Shop.StoreProductType.Bundle; } }
            public string Image { get { return string.Empty; } }

            public StoreProductBannerType BannerType { get { return StoreProductBannerType.None; } }

            public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
            {
            }
        }

        private GameObject _parentObject;
        private ICurrencyShopItem _item;
        private string _prefabName;
        private bool _isFavor;
        private int _index;
        private ICurrencyShopDelegate _currencyShopDelegate;
        private ICurrencyShopItemDataSource _currencyShopItemDataSource;
        private CurrencyShopItemView _view;

        public CurrencyShopItemViewController(GameObject parentObject, ICurrencyShopDelegate currencyShopDelegate, ICurrencyShopItemDataSource currencyShopItemDataSource,ICurrencyShopItem item, string prefabName, bool isFavor, int index)
        {
            this._parentObject = parentObject;
            this._currencyShopDelegate = currencyShopDelegate;
            this._currencyShopItemDataSource = currencyShopItemDataSource;
            this._item = item;
            this._prefabName = prefabName;
            this._isFavor = isFavor;
            this._index = index;
        }

        private void ShowView()
        {
            // A null item is swapped for DefaultItem before loading, so Refresh and the properties
            // below always have an item to read.
            _item = _item ?? new DefaultItem();

            // The prefab loads asynchronously, and _view is set and filled only in this callback.
            PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, (GameObject obj) =>
            {
                _view = obj.GetComponent<CurrencyShopItemView>();
                Refresh();
            });
        }

        #region IPresentable implement
        public void Present()
        {
            ShowView();
        }
        #endregion

        #region IRefreshable implement
        public void Refresh()
        {
            // Before the prefab loads, or after Dismiss, _view is null and Refresh does nothing.
            if (_view != null)
            {
                _view.Configure(new CurrencyShopItemViewConfig()
                {
                    packageName = PackageName,
                    amount = RewardAmount,
                    cost = Cost,
                    imagePath = ImagePath,
                    bonusAmount = BonusAmount,
                    controller = this,
                    index = _index
                });
            }
        }
        #endregion

        #region IDismissable implement
        public void Dismiss()
        {
            if (_view != null)
            {
                // Destroys the instance under the prefab name it was loaded with, then clears
                // _view so repeated Dismiss calls do nothing.
                PrefabLoader.DestroyObject(_view.gameObject, _prefabName, BundleLoseBehaviorType.UNLOAD_UNUSED);
                _view = null;
            }
        }
        #endregion

        public bool IsFavor
        {
            get { return _isFavor; }
        }

        private string PackageName
        {
            get
            {
                return _item.Name;
            }
        }

        public int RewardAmount
        {
            get
            {
                return _item.RewardAmount;
            }
        }

        private string Cost
        {
            get
            {
                return _item.PriceString;
            }
        }

        /// <summary>
        /// With no item image, index 0 maps to iap_coin_1.png, or to iap_gem_1.png for a favor
        /// reward.
        /// </summary>
        public string ImagePath
        {
            get
            {
                return AppCurrencyShopUtil.GetCurrencyImagePath(_item, this._index);
            }
        }

        private int BonusAmount
        {
            get
            {
                // Coin cells never show a bonus, and favor cells ask the data source for the bonus
                // at their index.
                if(!IsFavor)
                    return 0;

                return _currencyShopItemDataSource.BonusAmount(this._index);
            }
        }
        
        public void OnBuyButtonPressed()
        {
            // The delegate receives this cell's item and index, and after ShowView a null item has
            // become DefaultItem.
            _currencyShopDelegate.OnPurchasePressed(this._item, this._index);
        }
    }

    /// <summary>
    /// isFavor selects the favor or coin wording and sound in the confirmation view.
    /// </summary>
    public class CurrencyShopConfirmationViewConfig
    {
        public string itemImagePath;
        public int itemAmount;
        public bool isFavor;
    }

    public class CurrencyShopConfirmationView : MonoBehaviour, IConfigurable<CurrencyShopConfirmationViewConfig>
    {
        private const string kPurchaseCoinsAudioAction = "purchaseCoins";
        private const string kPurchaseFavorAudioAction = "purchaseGems";
        [SerializeField] private Image _itemImage;
        [SerializeField] private FontController _itemPurchased;

        public void Configure(CurrencyShopConfirmationViewConfig config)
        {
            this._itemImage.AsyncLoadSprite(config.itemImagePath);
            // Each Configure call plays the matching purchase sound once, and the amount is
            // formatted with n0.
            if(config.isFavor)
            {
                _itemPurchased.text = string.Format(AppSharedStrings.CurrencyPurchaseFavorAmountConfirmation, config.itemAmount.ToString("n0"));
                AudioController.Instance.PlaySFXForAction(kPurchaseFavorAudioAction, 1f);
            }
            else
            {
                _itemPurchased.text = string.Format(AppSharedStrings.CurrencyPurchaseCurrencyAmountConfirmation, config.itemAmount.ToString("n0"));
                AudioController.Instance.PlaySFXForAction(kPurchaseCoinsAudioAction, 1f);
            }
        }
    }

    public class CurrencyShopConfirmationViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private string _itemImagePath;
        private int _itemAmount;
        private bool _isFavor;
        /// <summary>
        /// Optional callback, run on dismissal before the controller unsubscribes from the dialog.
        /// </summary>
        Action _viewDismissedCallback;

        public CurrencyShopConfirmationViewController(string itemImagePath, int itemAmount, bool isFavor, Action viewDismissedCallback)
        {
            this._itemImagePath = itemImagePath;
            this._itemAmount = itemAmount;
            this._isFavor = isFavor;
            this._viewDismissedCallback = viewDismissedCallback;
        }

        /// <summary>
        /// Leaves the dismissal callback null, and OnViewDismiss skips it.
        /// </summary>
        public CurrencyShopConfirmationViewController()
        {
        }

        public static void Present(CurrencyShopConfirmationViewController controller, ViewPresentation type)
        {
            // The dialog is built only when the presentation manager runs ShowView.
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerRegistry.MainViewManager.Create<Dialog>("CurrencyShopConfirmationDialog", (Dialog dialog) =>
            {
                dialog.GetComponent<CurrencyShopConfirmationView>().Configure(new CurrencyShopConfirmationViewConfig()
                {
                    itemImagePath = this._itemImagePath,
                    itemAmount = this._itemAmount,
                    isFavor = this._isFavor
                });
                // Unlike CurrencyNeededViewController, this dialog does not hide the HUD.
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Removes the ShowView entry queued in Present, runs the callback if one was given,
            // then stops listening to the dismissed dialog.
            ViewPresentationManager.Instance.Remove(ShowView);
            if (this._viewDismissedCallback != null)
                this._viewDismissedCallback();

            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
    }
}
