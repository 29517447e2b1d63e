/*
 * Drives the "need parts" dialog: it is pushed onto the presentation manager, creates and
 * configures the dialog when its turn comes, and fills the part list through a view-controller
 * pool indexed by the needed parts. Buying all spends gems equal to the summed BuyNowFavorCost,
 * grants each part, records a change event, then runs the supplied action callback and closes.
 * When the user cannot afford it, a gem upsell is shown instead. Dismissal undoes the HUD push and
 * presentation entry made when the dialog was shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Items;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Currency;

namespace Belsavel.Game
{
  public class NeedPartsViewController : ICraftNavigationSubscriber, IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
  {
    private NeedPartsView _view;                                                          // view displaying everything
    private int _targetIdForTracking;                                                     // used for tracking what we are trying to craft. 
    private int _trackingSource;                                                          // tracking point for money expenses
    private List<ConstructablePart> _neededParts;                                         // all the parts that are needed
    private Action _actionCallback;                                                       // action to execute once the parts are bought
    private ulong _gemPurchaseReselectCellId = 0;                                         // these two are for a weird reselect the cell functionality after
                                                                                          // navigate to source then come back from the building
    private string _actionButtonTitle;                                                    // title of the button to go through with action

    private RectTransform _partsContainer;                                                // container for the items
    private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
    private ICraftNavigationSubscriber _craftNavigationSubscriber; 

    public NeedPartsViewController(List<ConstructablePart> partsList, int targetIdForTracking, int trackingSource, Action actionCallback, string actionString, 
      ICraftNavigationSubscriber subscriber = null, ulong gemPurchaseReselectCellId = 0)
    {
      _neededParts = partsList;
      _targetIdForTracking = targetIdForTracking;
      _trackingSource = trackingSource;
      _actionCallback = actionCallback;
      _actionButtonTitle = actionString;
      // The pool calls back into this object to create, configure and count its item controllers.
      _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
      _craftNavigationSubscriber = subscriber;
      _gemPurchaseReselectCellId = gemPurchaseReselectCellId;
    }

    public int BuyAllCost
    {
      get
      {
        return GetCraftPerformCost();
      }
    }

    public static void Present(NeedPartsViewController controller, ViewPresentation type)
    {
      // Nothing is shown yet; ShowView runs when the presentation manager reaches this entry.
      Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    void ShowView()
    {
      MainCanvasSnapshotter.PauseAndDisplay();

      ViewManagerRegistry.MainViewManager.Create<Dialog>("NeedPartsDialog", (dialog) =>
      {
        // Paired with the Remove in OnViewDismiss, so each shown dialog pushes and removes the
        // currency HUD state once.
        Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);

        _view = dialog.GetComponent<NeedPartsView>();
        _view.Configure(this, _actionButtonTitle);

        dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
        dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
        // This subscription is what routes OnViewDismiss back to this controller.
        dialog.SubscribeToViewEvents(this);
        dialog.Show();
      });
    }

    void RefreshView()
    {
      // Rebuilds the pooled items, then configures the view again so the cost text matches the
      // current parts.
      _partsNeededViewControllerPool.Refresh();
      _view.Configure(this, _actionButtonTitle);
    }

    public void OnViewDismiss(GameObject view)
    {
      Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
      // Removes this controller's ShowView entry so the presentation manager does not show the
      // dialog again.
      Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
      _view = null;
      view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }

    public PartsNeededItemViewController MakePoolableViewController(int index)
    {
      // Uses _partsContainer, which InitializeItemViews sets, so the pool must not create items
      // before that call.
      PartsNeededItemViewController controller = new PartsNeededItemViewController(_partsContainer.gameObject, _neededParts[index], "PartsNeededItemCell", this);
      return controller;
    }

    public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index)
    {
      // A reused item controller is pointed at the part with the same index.
      viewController.Part = _neededParts[index];
    }

    public int PoolCount
    {
      get
      {
        return _neededParts.Count;
      }
    }

    public void OnNavigateToSourceBuilding(int itemId)
    {
      // Closes the dialog before forwarding, and clears the subscriber so the navigation is
      // forwarded at most once.
      CloseDialog();
      if ( null != _craftNavigationSubscriber )
      {
        _craftNavigationSubscriber.OnNavigateToSourceBuilding(itemId);
        _craftNavigationSubscriber = null;
      }
    }

    public void InitializeItemViews(RectTransform partsContainer)
    {
      _partsContainer = partsContainer;
      _partsNeededViewControllerPool.Refresh();
    }

    public void CloseDialog()
    {
      // The dialog must be showing: _view is null before ShowView's callback and after dismissal.
      _view.GetComponent<Dialog>().Hide();
    }

    public int GetCraftPerformCost()
    {
      int cost = 0;
      foreach(ConstructablePart part in _neededParts)
      {
        // Example: parts costing 5, 0 and 12 give a total of 17 gems.
        cost += part.BuyNowFavorCost;
      }

      return cost;
    }

    public void OnBuyAll()
    {
      int cost = GetCraftPerformCost();

      // Affordability is checked first; if SpendCurrency then reports failure, nothing else
      // happens and the dialog stays open.
      if ( Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(cost, CurrencyType.Gems) )
      {
        if ( Singleton<CurrencyManager>.Instance.SpendCurrency(cost, CurrencyType.Gems) )
        {
          // Tracking.
          BuyAllItemsChangeEventMessage buyAllEvent = new BuyAllItemsChangeEventMessage(_trackingSource);
          buyAllEvent.targetItemId = _targetIdForTracking;
          buyAllEvent.itemIds = new List<int>();
          buyAllEvent.quantities = new List<int>();

          foreach ( ConstructablePart part in _neededParts )
          {
            // Each purchase item adds one entry to both lists, so itemIds and quantities stay
            // aligned by index.
            foreach(IItem item in part.PurchaseItemList)
            {
              buyAllEvent.itemIds.Add(item.ItemId);
              buyAllEvent.quantities.Add(item.Quantity);
            }
            part.GrantAll();
          }
          Singleton<ChangeEventController>.Instance.AddChangeEvent(buyAllEvent);

          // The action callback only runs on this path after a successful spend; OnRepair also
          // closes the dialog.
          OnRepair();
        }
      }
      else
      {
        // The upsell receives the full cost and the reselect cell id, with CloseDialog handed over
        // as its callback.
        Singleton<AppUpsellManager>.Instance.DisplayGemUpsellWithCellReselect(cost, _gemPurchaseReselectCellId, null, CloseDialog);
      }
    }

    public void OnRepair()
    {
      // _actionCallback must not be null, since Invoke is called on it directly; the repair button
      // reaches here without any purchase.
      _actionCallback.Invoke();
      CloseDialog();
    }
  }
}
