/*
 * Shows the quest complete slider for one quest. Present asks the suppresser singleton whether
 * this quest's slider should appear and, if so, queues ShowView with the presentation manager.
 * ShowView reuses or creates the QuestCompleteSlider view, logs the collect, configures the
 * QuestCompleteView, subscribes to its events, shows it and marks the quest as seen complete. On
 * dismissal the queued ShowView is removed and the subscription is dropped.
 */
using Belsavel.Core.GameContext;
using Belsavel.Quests;
using Belsavel.Rewards;
using Belsavel.Stats;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class QuestCompleteViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private ReusableView _reusableSliderView;

        /// <summary>
        /// Title, image and reward count fall back to an empty string or 0 when no quest is held.
        /// </summary>
        public string QuestTitle
        {
            get
            {
                return _quest != null ? _quest.GetData().title : string.Empty;
            }
        }

        public string QuestImage
        {
            get
            {
                return _quest != null ? _quest.GetData().rewardView.image : string.Empty;
            }
        }

        public int RewardCount
        {
            get
            {
                return _quest != null ? _quest.Rewards.Count : 0;
            }
        }

        private IQuest _quest;
        public QuestCompleteViewController(IQuest quest)
        {
            _quest = quest;
        }



        #region Pushing and Showing and Closing

        public static void Present(QuestCompleteViewController controller, ViewPresentation type)
        {
            // Returns without queuing anything when the suppresser rejects this quest id.
            if (!Singleton<QuestCompletePopupSliderSuppresser>.Instance.ShouldPopupSlider(controller._quest.Id))
            {
                return;
            }

            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("QuestCompleteSlider", (reusableView) =>
            {
                _reusableSliderView = reusableView;

                int questId = _quest.Id;
                // The log call runs before the view is configured and shown.
                AppQuestUtils.LogQuest("AutoCollect", "QuestComplete", "Collect", string.Empty, questId, 0, 0, 0);

                var view = reusableView.GetComponent<QuestCompleteView>();
                view.Configure(this);

                _reusableSliderView.SubscribeToViewEvents(this);
                _reusableSliderView.Show();

                // This is set inside the callback, after Show, so it only becomes true once a view
                // has been obtained and shown.
                _quest.SeenComplete = true;
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Removes the same ShowView method group that Present pushed, taking it out of the
            // presentation queue.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
        }

        public void CloseSlider()
        {
            // The reference is cleared after hiding, so a second call from the timer or the close
            // button does nothing.
            if (_reusableSliderView != null)
            {
                _reusableSliderView.Hide();
                _reusableSliderView = null;
            }
        }

        public void PresentCollectionViewController(QuestCompleteCollectionView view)
        {
            // The quest's reward list itself is passed to the new controller.
            QuestCompleteCollectionViewController.Present(
                new QuestCompleteCollectionViewController(view, this._quest.Rewards));
        }

        #endregion
    }
}
