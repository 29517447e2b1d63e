/*
 * The quest complete slider view. Configure fills the title and guide image from the controller
 * and shows either the reward container or the no-reward container. When the show begins, the view
 * hands its collection view to the controller and starts a timer that closes the slider after
 * _dismissDelay seconds. Dismissal clears the controller reference. The view subscribes to the
 * ViewShowHideHelper on the same object in Awake and unsubscribes in OnDestroy.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestCompleteView : MonoBehaviour, IConfigurable<QuestCompleteViewController>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber
    {
        [SerializeField]
        private float _dismissDelay;
        [SerializeField]
        private FontController _nameLabel;
        [SerializeField]
        private Image _guideImage;
        [SerializeField]
        private GameObject _noRewardContainer;
        [SerializeField]
        private GameObject _rewardContainer;
        [SerializeField]
        private QuestCompleteCollectionView _collectionView;

        private QuestCompleteViewController _controller;

        private void Awake()
        {
            this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(QuestCompleteViewController data)
        {
            _controller = data;

            _nameLabel.text = _controller.QuestTitle;
            _guideImage.AsyncLoadSprite(_controller.QuestImage, null, true, true);

            var rewardCount = _controller.RewardCount;
            // The two containers exclude each other, so a reward count of 0 shows only the
            // no-reward container.
            _rewardContainer.SetActive(rewardCount > 0);
            _noRewardContainer.SetActive(rewardCount <= 0);
        }

        public void OnViewShowBegin(GameObject view)
        {
            _controller.PresentCollectionViewController(_collectionView);
            // The coroutine runs on this MonoBehaviour, so Unity stops it if the object is
            // deactivated or destroyed before the delay ends.
            StartCoroutine(DismissAfterDelay(_dismissDelay));
        }

        private IEnumerator DismissAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            // CloseSlider does nothing once the slider reference is cleared, so an earlier close
            // button tap makes this call harmless.
            _controller.CloseSlider();
        }

        public void OnViewDismiss(GameObject view)
        {
            // The view keeps no controller after dismissal, so it needs another Configure before
            // it is shown again.
            _controller = null;
        }

        public void OnCloseClicked()
        {
            _controller.CloseSlider();
        }
    }
}
