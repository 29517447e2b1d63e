using UnityEngine;
using Belsavel.CellBoard;
using System;
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Items;

namespace Belsavel.Game
{
  /// <summary>
  /// Controller for the storage dialog that exposes a StorageCellBehaviour to StorageView and the
  /// collection view and turns taps into calls on that behaviour. Present queues ShowView with the
  /// ViewPresentationManager; ShowView pauses the canvas snapshot, creates the dialog, configures
  /// the view and subscribes to its events. It is also the delegate of a pool of parts-needed item
  /// views sized by PartsForUpgrade. A successful discard or upgrade triggers Refresh, and
  /// dismissal clears the pool, removes ShowView from the presentation manager and cleans up the
  /// collection controller.
  /// </summary>
  public class StorageViewController : IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
  {
    StorageView _storageView;
    StorageCellBehaviour _behaviour;
    RectTransform _partsContainer;
    
    ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
    public StorageViewController(StorageCellBehaviour behaviour)
    {
      _behaviour = behaviour;
      _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
    }
    
    void OnDestroy()
    {
      NotEnoughGemsViewController.OnPurchaseComplete -= OnCloseTapped;
    }
    
    /// <summary>
    /// Becomes true once the dialog creation callback in ShowView assigns the view.
    /// </summary>
    public bool IsViewShown { get { return _storageView != null; } }
    public bool IsDiscardingEnabled { get { return _behaviour.IsDiscardingEnabled; } }
    public int CurrentStorageCount { get { return _behaviour.CurrentStorageCount; } }
    public int StorageCapacity { get { return _behaviour.GetCapacity(); } }
    public int CurrentTotalItemCount { get { return _behaviour.CurrentTotalItemCount; } }
    public bool NeedsParts { get { return _behaviour.NeedsParts; } }
    public bool NeedsOnlyCurrency { get { return _behaviour.PartsForUpgrade.NeedsOnlyCurrency; } }
    public int BuyAllCost { get { return _behaviour.BuyAllCost; } }
    public bool HasUpgrade { get { return _behaviour.HasUpgrade; } }
    public int UpgradeCapacity { get { return _behaviour.UpgradeCapacity; } }
    /// <summary>
    /// Extra capacity an upgrade adds: an upgrade capacity of 150 over a current 100 gives 50.
    /// </summary>
    public int UpgradeIncreaseCapacity { get { return UpgradeCapacity - StorageCapacity; } }
    
    /// <summary>
    /// Initialised with an empty delegate so OnCloseTapped can raise it with no subscribers and no
    /// null check.
    /// </summary>
    public static event Action OnStorageClosed = delegate {};
                          
    /// <summary>
    /// Builds a controller for the default storage cell; also passed as the reopen callback to the
    /// gem upsell below.
    /// </summary>
    public static void DisplayDefaultViewController()
    {
      var behaviour = AppStorageCellBehaviour.GetDefaultCellBehaviour();
      Present(new StorageViewController (behaviour), ViewPresentation.Immediate);
    }
    
    public int GetNumberInStorage(int itemId)
    {
      return _behaviour.GetNumberInStorage(itemId);
    }
    
    public int GetItemIdFromIndex(int index)
    {
      return _behaviour.GetItemIdFromIndex(index);
    }
    
    public string GetItemThumbnail(int itemId)
    {
      return _behaviour.GetItemThumbnail(itemId);
    }
    
    public string GetItemName(int itemId)
    {
      return _behaviour.GetItemName(itemId);
    }
    
    public string GetMoreItemPrefabName(int itemId)
    {
      return _behaviour.GetMoreItemThumbnail(itemId);
    }
    
    public string GetMoreItemText(int itemId)
    {
      return _behaviour.GetMoreItemName(itemId);
    }

    public bool DiscardItem(int itemId, int amount)
    {
      // The view and lists are refreshed only when the behaviour reports the discard succeeded.
      if( _behaviour.DiscardItem(itemId, amount) )
      {
        Refresh();
        return true;
      }

      return false;
    }

    public static void Present(StorageViewController controller, ViewPresentation type)
    {
      // The method itself is pushed, so OnViewDismiss can remove this same ShowView delegate from
      // the presentation manager.
      Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }
    
    //Using snapshotter because dialog animation is at the same time as canvas paused snapshot.
    public void ShowView()
    {
      Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

      ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "StorageDialog", (dialog) =>
      {
        Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);

        // Added on every show and removed on dismiss, so a completed gem purchase closes this
        // dialog while it is open.
        NotEnoughGemsViewController.OnPurchaseComplete += OnCloseTapped;

        _storageView = dialog.GetComponent<StorageView>();
        _storageView.Configure(this);

        dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
        dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
              
        // Needed for the hide and dismiss callbacks below to run.
        dialog.SubscribeToViewEvents(this);
        dialog.Show();
      });
    }
    
    void Refresh()
    {
      // Assumes the view exists; both callers run only after the view is configured.
      _partsNeededViewControllerPool.Refresh();
      _storageView.Configure(this);

      if(_storageCollectionViewController != null)
      {
        _storageCollectionViewController.Refresh();
      }
    }
    
    public void OnViewHideBegin(GameObject view)
    {
      // The HUD singleton is checked because its instance may be null when the dialog hides.
      if(Singleton<HUDStack>.Instance != null)
      {
        Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
      }
    }
    
    public void OnViewDismiss(GameObject view)
    {
      _partsNeededViewControllerPool.Clear();
      Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
      NotEnoughGemsViewController.OnPurchaseComplete -= OnCloseTapped;

      if(_storageCollectionViewController != null)
      {
        _storageCollectionViewController.Cleanup();
        _storageCollectionViewController = null;
      }

      // Unsubscribing last keeps this controller from receiving events of a dialog it has finished
      // with.
      view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }
    
    public PartsNeededItemViewController MakePoolableViewController(int index)
    {
      // Creates the item under the container from InitializeItemViews, so that call must precede
      // the first pool refresh.
      var controller = new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForUpgrade[index], "PartsNeededItemNoButtonsCell", null);

      return controller;
    }
    
    public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index)
    {
      // A reused controller only swaps in the part at its new index.
      viewController.Part = _behaviour.PartsForUpgrade[index];
    }
    
    /// <summary>
    /// Pool size equals the number of parts the upgrade requires.
    /// </summary>
    public int PoolCount { get { return _behaviour.PartsForUpgrade.Count; } }

    StorageCollectionViewController _storageCollectionViewController;

    public void PresentStorageCollectionView(StorageCollectionView collectionView)
    {
      // A new collection controller is made on every show and cleaned up and cleared in
      // OnViewDismiss.
      _storageCollectionViewController = new StorageCollectionViewController(collectionView, this);

      StorageCollectionViewController.Present(_storageCollectionViewController);
    }

    public void InitializeItemViews(RectTransform partsContainer)
    {
      _partsContainer = partsContainer;
      _partsNeededViewControllerPool.Refresh();
    }
    
    public void OnBuyAllTapped()
    {
      if(_behaviour.BuyAllParts())
      {
        // Buying all parts leads straight into the upgrade, which refreshes on success.
        OnUpgradeStorageTapped();
      }
      //Not enough currency, show credit manager
      else if(!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(BuyAllCost, CurrencyType.Gems))
      {
        // The upsell is shown only when gems fall short; a failed purchase for another reason
        // does nothing. Reopening goes through the default storage cell.
        int upgradedItemID = ItemUpgradeManager.Instance.NextLevelItemId(_behaviour.Cell.item.ItemId);
        // The upsell receives the cost and the cell item's next-level id.
        Singleton<AppUpsellManager>.Instance.DisplayGemUpsell(BuyAllCost, upgradedItemID, DisplayDefaultViewController);
      }
    }
    
    public void OnUpgradeStorageTapped()
    {
      // Refresh runs only if the behaviour reports the upgrade succeeded.
      if (_behaviour.UpgradeStorage())
      {
        Refresh();
      }
    }

    public void OnShowPartInfo()
    {
      PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
    }

    public void OnCloseTapped()
    {
      // Hides the dialog, then tells static OnStorageClosed listeners.
      _storageView.GetComponent<Dialog>().Hide();
      OnStorageClosed();
    }
  }
}
