/*
 * Feeds the cooldown item grid. Present configures the view with this controller as both its data
 * provider and its element callback subscriber. The collection view then asks this controller how
 * many cells to build, which prefab and size each cell uses, and how to fill it. Counts and cell
 * data are read afresh from the delegate's current orders on every call, so a reload shows the
 * latest orders. Cleanup clears the view.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class TimedOrderSetCooldownItemCollectionViewController : ICollectionElementDataProvider<TimedOrderSetCooldownItemViewConfig>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
    {
        TimedOrderSetItemCollectionView _view;
        ITimedOrderSetViewDelegateGetter _delegateGetter;

        public TimedOrderSetCooldownItemCollectionViewController(TimedOrderSetItemCollectionView view, ITimedOrderSetViewDelegateGetter delegateGetter)
        {
            _view = view;
            _delegateGetter = delegateGetter;
        }

        public static void Present(TimedOrderSetCooldownItemCollectionViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            _view.Configure(new TimedOrderSetItemCollectionViewConfig()
                {
                    DataProvider = this,
                    CallbackSubscriber = this
                }
            );
        }

        public void Cleanup()
        {
            _view.Cleanup();
        }

        #region ICollectionElementCallbackSubscriber Members

        public void OnSetupElement( ICollectionViewElement element )
        {
            // Every element the grid builds must be a TimedOrderSetCooldownItemView for this
            // configure call to work.
            TimedOrderSetCooldownItemView itemView = element as TimedOrderSetCooldownItemView;
            itemView.Configure(GetElementData(element.Index));

        }

        public void OnCleanupElement( ICollectionViewElement element )
        {
            // Do Nothing
        }

        #endregion

        #region ICollectionViewDataProvider

        public int GetElementsCount()
        {
            // An expired set shows an empty grid, whatever orders it still holds.
            if(_delegateGetter.TimedOrderSetViewDelegate.IsExpired())
            {
                return 0;
            }

            // One cell per current order; with three orders, indices 0 to 2 are requested.
            return _delegateGetter.TimedOrderSetViewDelegate.GetCurrentOrders().Count;
        }

        public string GetElementName( int index )
        {
            return "BoardwalkCooldownCell";
        }

        public string GetStandinName( int index )
        {
            return "----------";
        }

        public Size GetElementSize( int index )
        {
            // Size and minimum size both come from the grid layout's cell size, and both flexible
            // values are zero. Every cell is therefore fixed at that size.
            return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
        }

        public Size GetElementMinSize( int index )
        {
            return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
        }

        public int GetElementFlexibleWidth( int index )
        {
            return 0;
        }

        public int GetElementFlexibleHeight( int index )
        {
            return 0;
        }

        #endregion

        public TimedOrderSetCooldownItemViewConfig GetElementData(int index)
        {
            // The index is used directly, so it must be below the count that GetElementsCount
            // returned for the same orders.
            var orders = _delegateGetter.TimedOrderSetViewDelegate.GetCurrentOrders();

            var data = new TimedOrderSetCooldownItemViewConfig
            {
                ImageName = orders[index].GetAnyRequirement().Thumbnail
            };
            
            return data;
        }
    }
}
