/*
 * Dialog view for the city hall level-up rewards. Configure makes the controller both the data
 * provider and the element callback subscriber of the collection view, and writes the city hall
 * level into the label. Each time the view begins showing, the collection reloads, but only once a
 * controller has been set. The view subscribes to show and hide notifications in Awake and
 * unsubscribes in OnDestroy, and the close button hands off to the controller.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.Game
{
    public class CityHallLevelUpView : MonoBehaviour, IConfigurable<CityHallLevelUpViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        private CityHallLevelUpViewController _controller;

        [SerializeField] private CollectionView _collectionView;
        [SerializeField] private FontController _cityHallLevelText;

        /// <summary>
        /// The defaults of 1 and 0.25 can be overridden in the inspector. Other code reads them
        /// only through the read-only properties below.
        /// </summary>
        [SerializeField] private float _flyingAnimationDuration = 1f;
        [SerializeField] private float _flyingAnimationDelay = 0.25f;

        public float FlyingAnimationDuration { get { return _flyingAnimationDuration; } }
        public float FlyingAnimationDelay { get { return _flyingAnimationDelay; } }

        private void Awake()
        {
            // GetOrAddComponent ensures the helper exists, so the GetComponent call in OnDestroy
            // finds the same instance.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void OnViewShowBegin(GameObject view)
        {
            // Skips the reload when the view is shown before Configure, because at that point the
            // collection view has no data provider yet.
            if (_controller != null)
            {
                _collectionView.ReloadData();
            }
        }

        public void Configure(CityHallLevelUpViewController controller)
        {
            _controller = controller;

            _collectionView.ElementCallbackSubscriber = _controller;
            _collectionView.DataProvider = _controller;

            _cityHallLevelText.text = _controller.CityHallLevel.ToString();
        }

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }
    }
}
