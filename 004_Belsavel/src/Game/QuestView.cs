/*
 * Shows the quest details dialog's content and builds its child controllers when it appears. Awake
 * subscribes to the object's show/hide helper; when showing begins, QuestViewController creates
 * the list, task and reward controllers for this view's children. Configure must run before then,
 * since the show handler uses the controller it sets, and QuestViewController configures the view
 * before calling Show.
 */
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestViewConfig
    {
        public string questGiverImagePath;
        public string questName;
        public string flavorText;
        public bool hasRewards;
        public QuestViewController controller;
    }
    
    public class QuestView : MonoBehaviour, IConfigurable<QuestViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField] private QuestListCollectionView _listCollectionView;
        [SerializeField] private QuestTaskCollectionView _taskCollectionView;
        [SerializeField] private GameObject _questRewardsContainer;
        [SerializeField] private Image _questGiverImage;
        [SerializeField] private FontController _questNameLabel;
        [SerializeField] private FontController _questFlavorLabel;
        [SerializeField] private GameObject _questRewardsLabel;
        

        private QuestViewController _controller;
        
        #region Initializations and Configuration
        private void Awake()
        {
            // GetOrAdd so the helper exists before subscribing; OnDestroy unsubscribes from the
            // same helper.
            gameObject.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(QuestViewConfig config)
        {
            _controller = config.controller;

            _questGiverImage.AsyncLoadSprite(config.questGiverImagePath);
            _questNameLabel.text = config.questName;
            _questFlavorLabel.text = config.flavorText;
            _questRewardsLabel.SetActive(config.hasRewards);
        }
        #endregion
        
        #region UI callbacks
        public void OnViewShowBegin(GameObject view)
        {
            _controller.PresentListCollectionViewController(_listCollectionView);
            _controller.PresentTaskCollectionViewController(_taskCollectionView);
            _controller.PresentRewardViewControllers(_questRewardsContainer);
        }
        
        /// <summary>
        /// Closing goes through the controller so its reference to this view is cleared as well.
        /// </summary>
        public void OnCloseButtonTapped()
        {
            _controller.Dismiss();
        }
        #endregion
    }
}
