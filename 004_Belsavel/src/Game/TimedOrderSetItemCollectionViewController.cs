/*
 * Feeds a collection view with one cell per current timed order and relays each cell's user
 * actions outward. ShowView configures the view with this object as both data provider and
 * callback subscriber; the view then asks GetElementsCount and GetElementData, and calls
 * OnSetupElement and OnCleanupElement as cells are bound and released. Each TimedOrderSetItemView
 * gets one TimedOrderSetItemViewController, kept in a dictionary and reused when the same view is
 * set up again, while a separate set marks views currently released. Item controllers report back
 * through the ITimedOrderSetItemViewControllerDelegate methods, which forward to listener actions
 * set by the owner, and AnimateRemainingCoins counts coin animations to raise one completion
 * callback.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.GlobalCraftQueue;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game {
    public class TimedOrderSetItemCollectionViewController :
        ICollectionElementDataProvider<TimedOrderSetItemViewControllerConfig>, ITimedOrderSetItemViewControllerDelegate,
        ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
    {
        // -----------------------------------------------------------------------
        // Public

        public Action<IAppTimedOrder> ListenerOnItemPerformAction {
            // Assigning null stores a no-op instead, so the forwarding methods below can invoke
            // each listener without a null check; the other listener setters follow the same rule.
            set { _listenerOnItemPerformAction = value ?? (a => {}); }
        }

        public Action<IAppTimedOrder> ListenerOnDeliver {
            set { _listenerOnDelivered = value ?? (a => {}); }
        }

        public Action<IAppTimedOrder> ListenerOnItemBuy {
            set { _listenerOnItemBuy = value ?? (a => {}); }
        }

        public Action<IAppTimedOrder> ListenerOnCollect {
            set { _listenerOnCollect = value ?? (a => {}); }
        }

        public TimedOrderSetItemCollectionViewController(TimedOrderSetItemCollectionView view, 
                                                         ITimedOrderSetViewDelegateGetter delegateGetter)
        {
            _delegateGetter = delegateGetter;
            _view = view;
        }

        public Action ListenerOnCoinAnimationsComplete
        {
            set { _listenerOnCoinAnimationsComplete = value ?? (() => {}); }
        }

        public Action ListenerOnExpiredBuy
        {
            set { _listenerOnExpiredBuy = value ?? (() => {}); }
        }

        /// <summary>
        /// The view is not configured until Present is called.
        /// </summary>
        public static void Present(TimedOrderSetItemCollectionViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            // Registers this object as both the source of cell data and the receiver of cell setup
            // and cleanup callbacks.
            _view.Configure(new TimedOrderSetItemCollectionViewConfig { DataProvider = this, CallbackSubscriber = this });
        }

        public void Cleanup()
        {
            _view.Cleanup();
        }

        public void OnSetupElement(ICollectionViewElement element)
        {
            var orderView = element as TimedOrderSetItemView;
            // A view that is set up again is no longer treated as released, so
            // AnimateRemainingCoins will consider it again.
            _cleanedUpViews.Remove(orderView);
            // A reused cell view keeps its controller: only the index changes and the data
            // reloads, e.g. a view that showed index 0 and is rebound to index 3 reads order 3. A
            // new view gets a controller whose Present call loads its data immediately.
            if (_viewControllers.ContainsKey(orderView))
            {
                _viewControllers[orderView].Index = element.Index;
                _viewControllers[orderView].ReloadData();
            }
            else
            {
                TimedOrderSetItemViewController viewController = new TimedOrderSetItemViewController(orderView, this, element.Index);
                TimedOrderSetItemViewController.Present(viewController);
                _viewControllers[orderView] = viewController;
            }
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
            var orderView = element as TimedOrderSetItemView;
            // Only views that have a controller are marked; the controller stays in the dictionary
            // so a later setup can reuse it.
            if (_viewControllers.ContainsKey(orderView)) {
                _cleanedUpViews.Add(orderView);
                _viewControllers[orderView].Cleanup();
            }
        }

        public int GetElementsCount()
        {
            // An expired set shows no cells at all, however many orders the delegate still holds.
            if (_delegateGetter.TimedOrderSetViewDelegate.IsExpired())
            {
                return 0;
            }
            
            return _delegateGetter.TimedOrderSetViewDelegate.GetCurrentOrders().Count;
        }

        public string GetElementName(int index)
        {
            // Every cell uses the same prefab name and standin key, whatever the index.
            return "BoardwalkOrderCell";
        }

        public string GetStandinName(int index)
        {
            return BoardwalkConstants.orderCellStandinKey;
        }

        public Size GetElementSize(int index)
        {
            // Each cell uses the fixed cell size from the view's layout as both preferred and
            // minimum size, with zero flexible width and height, so cells do not stretch.
            return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public TimedOrderSetItemViewControllerConfig GetElementData(int index)
        {
            // Indexes the delegate's current order list directly, so index must be below
            // GetElementsCount. The config also passes this controller and the delegate getter on
            // to the item controller.
            return new TimedOrderSetItemViewControllerConfig
            {
                Order = _delegateGetter.TimedOrderSetViewDelegate.GetCurrentOrders()[index],
                ViewControllerDelegate = this,
                TimedOrderSetDelegateGetter = _delegateGetter,
            };
        }

        public void OnConfirmExpiredBuy()
        {
            _listenerOnExpiredBuy();   
        }

        public void OnItemPerformAction(IAppTimedOrder order)
        {
            _listenerOnItemPerformAction(order);
        }

        public void OnItemBuy(IAppTimedOrder order)
        {
            _listenerOnItemBuy(order);
        }

        public void OnCollect(IAppTimedOrder order)
        {
            _listenerOnCollect(order);
        }

        public void OnDelivered(IAppTimedOrder order)
        {
            _listenerOnDelivered(order);
        }

        public void ReloadIndex(int index)
        {
            _view.ReloadIndex(index);
        }

        /// <summary>
        /// Starts a coin animation on each bound, unreleased cell whose order is in
        /// unfulfilledOrders and counts them; e.g. three matching cells set the counter to 3, and
        /// the completion listener fires when the third callback brings it back to 0.
        /// </summary>
        public void AnimateRemainingCoins(List<IAppTimedOrder> unfulfilledOrders)
        {
            _remainingCoinAnimations = 0;

            var enumerator = _viewControllers.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var viewController = enumerator.Current.Value;
                // Skips released cells and controllers whose index is out of range. When the set
                // is expired the count is 0, so every cell is skipped.
                if (_cleanedUpViews.Contains(enumerator.Current.Key) || viewController.Index >= GetElementsCount())
                {
                    continue;
                }
                IAppTimedOrder order = _delegateGetter.TimedOrderSetViewDelegate.GetCurrentOrders()[viewController.Index];
                // List.Contains compares with Equals, so matching depends on how the order objects
                // compare.
                if (unfulfilledOrders.Contains(order))
                {
                    _remainingCoinAnimations++;
                    viewController.CoinAnimation(CoinAnimationComplete);
                }
            }
        }

        private void CoinAnimationComplete()
        {
            // The listener fires once the counter reaches zero or goes below it.
            _remainingCoinAnimations--;
            if (_remainingCoinAnimations <= 0)
            {
                _listenerOnCoinAnimationsComplete();
            }
        }

        // -----------------------------------------------------------------------
        // Private

        private TimedOrderSetItemCollectionView _view;
        private ITimedOrderSetViewDelegateGetter _delegateGetter;

        /// <summary>
        /// Keyed by view instance, so there is one controller per pooled cell view rather than per
        /// order index.
        /// </summary>
        private Dictionary<TimedOrderSetItemView, TimedOrderSetItemViewController> _viewControllers =
            new Dictionary<TimedOrderSetItemView, TimedOrderSetItemViewController>();
        private HashSet<TimedOrderSetItemView> _cleanedUpViews = new HashSet<TimedOrderSetItemView>();

        private Action<IAppTimedOrder> _listenerOnItemPerformAction = a => {};
        private Action<IAppTimedOrder> _listenerOnDelivered = a => {};
        private Action<IAppTimedOrder> _listenerOnItemBuy = a => {};
        private Action<IAppTimedOrder> _listenerOnCollect = a => {};
        private Action _listenerOnCoinAnimationsComplete = () => {};
        private Action _listenerOnExpiredBuy = () => {};
        private int _remainingCoinAnimations;
    }
}
