/*
 * Hosts the task list's collection view and hands it to a task controller, which becomes both data
 * provider and callback receiver before the list reloads; selection is limited to one cell that
 * can't be cleared.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{ 
    public class QuestTaskCollectionView : MonoBehaviour, IConfigurable<QuestTaskCollectionViewController>
    {
        private QuestTaskCollectionViewController _controller;
        
        private ICollectionView _collectionView;
        
        #region Initializations and Configuration
        private void Awake()
        {
            // Cached in Awake; Configure needs it set first, while Cleanup skips when it is
            // missing.
            _collectionView = gameObject.GetComponent<ICollectionView>();
        }

        public void Configure(QuestTaskCollectionViewController controller)
        {
            _controller = controller;
        
            _collectionView.ElementCallbackSubscriber = _controller;
            _collectionView.DataProvider = _controller;
            _collectionView.ElementSelector.AllowDeselection = false;
            _collectionView.ElementSelector.AllowMultiselection = false;
            _collectionView.ReloadData();
        }

        public void Cleanup()
        {
            if(_collectionView != null)
            {
                _collectionView.Cleanup();    
            }
            
        }
        #endregion

    }
}
