/*
 * Finds the ICollectionView on the same GameObject in Awake. Configure then makes the controller
 * both the data provider and the element callback subscriber, and reloads the list, so Configure
 * must run after Awake.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestCompleteCollectionView : MonoBehaviour, IConfigurable<QuestCompleteCollectionViewController>
    {
        public ICollectionView collectionView;
        /// <summary>
        /// The controller reads this grid's cell size as the size of every element.
        /// </summary>
        public GridLayoutGroup Layout;

        private QuestCompleteCollectionViewController _controller;

        private void Awake()
        {
            collectionView = gameObject.GetComponent<ICollectionView>();
        }

        public void Configure(QuestCompleteCollectionViewController data)
        {
            _controller = data;
            collectionView.ElementCallbackSubscriber = _controller;
            collectionView.DataProvider = _controller;
            collectionView.ReloadData();
        }
	}
} // Game
