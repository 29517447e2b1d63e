/*
 * Drives the scrolling list of active quests. Configure makes the controller both the data source
 * and the cell callback receiver, limits selection to exactly one cell at the given index, and
 * reloads. When layout finishes the list scrolls to the selected cell, unless the config says a
 * quest was tapped.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class QuestListCollectionViewConfig
    {
        public QuestListCollectionViewController controller;
        public int initialSelectionIndex;
        public bool questListTapped;
    }
    
    
    public class QuestListCollectionView : MonoBehaviour, IConfigurable<QuestListCollectionViewConfig>, ICollectionViewCallbackSubscriber
    {
        private QuestListCollectionViewController _controller;
        private CollectionView _collectionView;

        private bool _questListTapped;
        
        #region Initializations and Configuration
        /// <summary>
        /// Caches the CollectionView on the same object; Configure and Cleanup rely on it being
        /// set.
        /// </summary>
        private void Awake()
        {
            _collectionView = gameObject.GetComponent<CollectionView>();
        }

        public void Configure(QuestListCollectionViewConfig config)
        {
            _controller = config.controller;

            _questListTapped = config.questListTapped;

            _collectionView.ElementCallbackSubscriber = _controller;
            _collectionView.DataProvider = _controller;
            // One quest is always selected: cells can't be deselected or selected together.
            _collectionView.ElementSelector.AllowDeselection = false;
            _collectionView.ElementSelector.AllowMultiselection = false;
            _collectionView.ElementSelector.SelectedIndex = config.initialSelectionIndex;
            _collectionView.ReloadData();
        }

        public void Cleanup()
        {
            _collectionView.Cleanup();
        }

        public void OnCollectionLayoutComplete(ICollectionView collectionView)
        {
            // don't scroll if quest is being confirmed. Otherwise the arrow between the cells overlaps with the modal
            if ( !_questListTapped )
            {
                _collectionView.SpatialHandler.MoveToIndex( _collectionView.ElementSelector.SelectedIndex );
            }
        }
        #endregion
    }
}
