/*
 * Unity view for the storage dialog that renders state read from a StorageViewController and
 * forwards button taps back to it. Configure sets button visibility and label text from the
 * controller's properties; the controller calls it again after a discard or upgrade. When the show
 * animation begins, the view hands its parts container and collection view to the controller to
 * build the item views. Awake subscribes to ViewShowHideHelper and OnDestroy unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
  /// <summary>
  /// Guarantees Awake's GetRequiredComponent finds the show/hide delegate that plays the increase
  /// animation.
  /// </summary>
  [RequireComponent(typeof(StorageViewShowHideDelegate))]
  public class StorageView : MonoBehaviour, IConfigurable<StorageViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
  {
    StorageViewController _controller;
    StorageViewShowHideDelegate _showHideDelegate;
    
    [SerializeField] FontController _storageTitleText;
    [SerializeField] FontController _buyAllText;
    [SerializeField] FontController _upgradeAmountText;
    [SerializeField] FontController _upgradeAmountIncreaseText;
    
    [SerializeField] StorageCollectionView _collectionView;
    [SerializeField] GameObject _buyAllButton;
    [SerializeField] GameObject _upgradeButton;
    [SerializeField] GameObject _upgradeDescriptionContainer;
    [SerializeField] GameObject _partsInfoView;
    [SerializeField] RectTransform _partsContainer;

    void Awake()
    {
      _showHideDelegate = gameObject.GetRequiredComponent<StorageViewShowHideDelegate>();
      this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
    }
    
    void OnDestroy()
    {
      this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
    }
    
    public void Configure(StorageViewController controller)
    {
      _controller = controller;
      
      // While parts are still needed, buy-all replaces the upgrade button, and the parts info view
      // is hidden when the only requirement is currency.
      if(_controller.NeedsParts)
      {
        _buyAllButton.SetActive(true);
        _upgradeButton.SetActive(false);
        _partsInfoView.SetActive(_controller.NeedsOnlyCurrency ? false : true);
        _buyAllText.text = string.Format("{0}", Singleton<Belsavel.Currency.CurrencyManager>.Instance.FormatCurrencyString(_controller.BuyAllCost));
      }
      else
      {
        _buyAllButton.SetActive(false);
        _upgradeButton.SetActive(_controller.HasUpgrade);
        _partsInfoView.SetActive(false);
      }

      _upgradeDescriptionContainer.SetActive(_controller.HasUpgrade);

      // The increase label stays hidden until an upgrade tap fills it in and triggers the
      // animation.
      _upgradeAmountIncreaseText.gameObject.SetActive(false);
      _upgradeAmountText.text = string.Format("{0}", _controller.UpgradeCapacity.ToString("n0"));

      // "n0" adds group separators and no decimals, so 1200 of 5000 shows as "1,200/5,000" under
      // an English culture.
      _storageTitleText.text = string.Format("{0}/{1}", _controller.CurrentStorageCount.ToString("n0"), _controller.StorageCapacity.ToString("n0"));
    }
    
    public void OnViewShowBegin(GameObject view)
    {
      // The container must be set first, because the controller's pool builds the parts item views
      // under it.
      _controller.InitializeItemViews(_partsContainer);
      _controller.PresentStorageCollectionView(_collectionView);
    }
    
    public void OnUpgradeStorageTapped()
    {
      // Computed before the controller's upgrade call runs, from UpgradeCapacity minus
      // StorageCapacity: 150 and 100 show "+50".
      _upgradeAmountIncreaseText.text = string.Format("+{0}", _controller.UpgradeIncreaseCapacity.ToString("n0"));
      _showHideDelegate.BeginStorageIncrease();
      _controller.OnUpgradeStorageTapped();
    }

    public void OnBuyAllTapped()
    {
      _controller.OnBuyAllTapped();
    }

    public void OnPartInfoClicked()
    {
      _controller.OnShowPartInfo();
    }

    public void OnCloseTapped()
    {
      _controller.OnCloseTapped();
    }
  }
}
