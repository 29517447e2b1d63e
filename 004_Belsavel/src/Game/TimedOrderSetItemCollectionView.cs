/*
 * Grid view for timed order set items. Configure finds the ICollectionView component on the same
 * game object, connects the given data provider and callback subscriber, and reloads all cells.
 * Cleanup clears the collection view and disconnects both, and it also runs on destroy.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class TimedOrderSetItemCollectionView : MonoBehaviour, IConfigurable<TimedOrderSetItemCollectionViewConfig>
    {

        #region Properties

        public GridLayoutGroup Layout
        {
            get { return _layout; }
        }

        #endregion
        #region Protected Members

        [SerializeField]
        GridLayoutGroup _layout;

        ICollectionView _collectionView;

        #endregion

        public void OnDestroy()
        {
            Cleanup();
        }

        public void Configure(TimedOrderSetItemCollectionViewConfig config)
        {
            // Looked up on each Configure. Until the first call, Cleanup and ReloadIndex have no
            // collection view to work on.
            _collectionView = base.gameObject.GetComponent<ICollectionView>();

            _collectionView.ElementCallbackSubscriber = config.CallbackSubscriber;
            _collectionView.DataProvider = config.DataProvider;

            _collectionView.ReloadData();
        }

        #region ICollectionViewDelegate overrides

        public void Cleanup()
        {
            _collectionView.Cleanup();
            _collectionView.ElementCallbackSubscriber = null;
            _collectionView.DataProvider = null;
        }

        #endregion // ICollectionViewDelegate overrides

        public void ReloadIndex(int index)
        {
            _collectionView.ReloadIndex(index);
        }
    }
}
