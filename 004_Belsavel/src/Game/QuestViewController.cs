/*
 * Runs the quest details dialog: a list of active quests plus the selected quest's header, tasks
 * and rewards. The constructor picks which quest starts selected, and Present queues ShowView,
 * which reuses or creates the dialog, hides the HUD, configures QuestView and subscribes to its
 * events. When showing begins, QuestView asks this controller to create the list and task
 * controllers and refresh the reward pool, and a tap in the list changes the selection and
 * refreshes all of them. While the dialog is shown, any quest completion closes it; on dismissal
 * the pool, HUD, presentation entry, event handler and task controller are released.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using UnityEngine;

namespace Belsavel.Game
{
    public class QuestViewController : IViewControllerPoolDelegate<RewardViewController>, IViewEventSubscriber, IViewShowBeginSubscriber , IViewDismissSubscriber
    {
        private QuestListCollectionViewController           _questListCollectionViewController = null;
        private QuestTaskCollectionViewController           _taskViewController = null;
        
        private QuestView                             _questView;
        private ViewControllerPool<RewardViewController>    _rewardViewControllerPool;
        /// <summary>
        /// Position of the selected quest in ActiveQuests; it changes only on selection, not when
        /// that list changes.
        /// </summary>
        private int                                         _selectedQuestIndex;
        /// <summary>
        /// Set to the list entry on selection and replaced by the looked-up copy on each
        /// SelectedQuest read.
        /// </summary>
        private IQuest                                      _selectedQuest;
        /// <summary>
        /// Set when a new quest with a preview closes this dialog, so the quest UI status is
        /// refreshed after dismissal.
        /// </summary>
        private bool                                        _shouldRefreshQuestListOnDismiss;
        /// <summary>
        /// Parent for reward views; set by PresentRewardViewControllers before the pool first
        /// builds them.
        /// </summary>
        private GameObject                                  _rewardsParent;
        
        #region Triggering Presentation
        /// <summary>
        /// FindIndex falls back to 0 for a null or absent quest, so the first active quest is
        /// selected then; with an empty list no quest is selected at all.
        /// </summary>
        public QuestViewController( IQuest selectedQuest )
        {
            _selectedQuestIndex = FindIndex( selectedQuest );
            _selectedQuest = ActiveQuests.Count > 0 ? ActiveQuests[_selectedQuestIndex] : null;
            _rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
        }
        #endregion
        #region Presentation
        /// <summary>
        /// Pushes ShowView directly; OnViewDismiss removes the same method.
        /// </summary>
        public static void Present(QuestViewController controller, ViewPresentation type )
        {
            Singleton<ViewPresentationManager>.Instance.Push( controller.ShowView,
                                                              type );
        }
        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestDialog",
                                                                              (reusableDialog) => {

                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                _questView = reusableDialog.GetComponent<QuestView>();

                RefreshQuestView();

                reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                // Reset on every show so only a preview opened during this showing triggers the
                // status refresh.
                _shouldRefreshQuestListOnDismiss = false;

                reusableDialog.SubscribeToViewEvents(this);

                reusableDialog.Show();
            });
        }
        #endregion
        #region Dismiss method
        /// <summary>
        /// Nulling _questView makes repeated calls do nothing and turns RefreshCurrentQuest into a
        /// no-op until the dialog is shown again.
        /// </summary>
        public void Dismiss()
        {
            if( _questView != null)
            {
                _questView.GetComponent<ReusableDialog>().Hide();
                _questView = null;
            }
        }
        #endregion
        #region Getting Quest Info
        /// <summary>
        /// Read from VisibleQuestList each time, never kept, so indexes into it are only valid
        /// against its current contents.
        /// </summary>
        public List<IQuest> ActiveQuests
        {
            get
            {
                return VisibleQuestList.Instance.QuestList;
            }
        }

        public int SelectedActiveQuestIndex
        {
            get
            {
                return _selectedQuestIndex;
            }
        }

        /// <summary>
        /// The tasks of the selected quest as looked up by id on this read.
        /// </summary>
        public List<IQuestTask> SelectedQuestTasks
        {
            get
            {
                return SelectedQuest.Tasks;
            }
        }

        private int SelectedQuestId
        {
            get
            {
                // The quest selected keeps its id when it completes (its last task skipped) and
                // leaves the active list.
                return _selectedQuest.Id;
            }
        }

        private IQuest SelectedQuest
        {
            // The quest is looked up by id each time, so properties always reflect the quest
            // manager's current copy.
            // A completed quest has no copy there, and keeps the copy last read.
            get { return _selectedQuest = QuestManager.Instance.LoadQuestById(SelectedQuestId) ?? _selectedQuest; }
        }
        #endregion
        #region Analytics

        /// <summary>
        /// Reads the skip cost of the task at the given index and logs it with the skip result, the
        /// selected index and the active quest count.
        /// </summary>
        public void LogSkipQuestTask(int taskIndex, bool success)
        {
            IQuestTask task = SelectedQuestTasks[taskIndex];

            AppQuestUtils.LogQuest(AppQuestUtils.EntryChannel,
                                   "QuestSpecific",
                                   "SkipQuest",
                                   success ? "Success" : "Fail",
                                   SelectedQuestId,
                                   SelectedActiveQuestIndex,
                                   ActiveQuests.Count,
                                   task.SkipCost);
        }
        #endregion
        #region Quest list UI callbacks
        /// <summary>
        /// The quest is set before SelectedQuestId is read, so the log and the refresh use the
        /// newly selected quest.
        /// </summary>
        public void OnActiveQuestSelected( int index )
        {
            _selectedQuestIndex = index;
            _selectedQuest = ActiveQuests[index];

            int currentQuestId = SelectedQuestId;

            AppQuestUtils.LogQuest(AppQuestUtils.EntryChannel,
                                   "QuestMain",
                                   "Click",
                                   string.Empty,
                                   currentQuestId,
                                   SelectedActiveQuestIndex,
                                   ActiveQuests.Count);

            RefreshCurrentQuest();
        }
        /// <summary>
        /// Matches by Id, not by reference. Example: with active quests whose ids are 7, 12 and 30,
        /// a quest with id 12 gives 1, and one with id 99 gives 0.
        /// </summary>
        private int FindIndex( IQuest quest )
        {
            if ( quest == null )
                return 0;

            int index = 0;
            foreach( IQuest q in ActiveQuests )
            {
                if ( q.Id == quest.Id )
                    return index;
                index++;
            }

            return 0;
        }
        #endregion

        #region Refreshing the quest view

        /// <summary>
        /// Does nothing while the dialog isn't showing; otherwise updates the header, seen state,
        /// list, tasks and rewards in that order.
        /// </summary>
        private void RefreshCurrentQuest()
        {
            if( _questView != null )
            {
                RefreshQuestView();
                MarkSelectedQuestSeen();
                _questListCollectionViewController.ReloadData();
                _taskViewController.ReloadData();
                _rewardViewControllerPool.Refresh();
            }
        }

        /// <summary>
        /// A new quest with a preview closes this dialog and opens the quest UI for it before being
        /// marked seen; a new quest without a preview is only marked seen. Each SelectedQuest read
        /// looks the quest up again, so IsNew is cleared on the object returned by the latest
        /// lookup.
        /// </summary>
        private void MarkSelectedQuestSeen()
        {
            if( SelectedQuest.IsNew )
            {
                if (QuestUIManager.Instance.HasPreview(SelectedQuest))
                {
                    _shouldRefreshQuestListOnDismiss = true;

                    Dismiss();

                    QuestUIManager.Instance.ShowQuestUI(SelectedQuest.Id);
                }

                SelectedQuest.IsNew = false;
            }
        }
        #endregion
        #region IViewControllerPoolDelegate method
        /// <summary>
        /// Reward count of the selected quest, read by the reward pool through its delegate
        /// interface.
        /// </summary>
        public int PoolCount {
            get { return SelectedQuest.Rewards.Count; }
        }
        #endregion
        #region IViewEventSubscriber delegate methods

        /// <summary>
        /// _questListCollectionViewController must already exist here; it is created when
        /// QuestView's own show handler calls PresentListCollectionViewController. The subscription
        /// below pairs with the unsubscription in OnViewDismiss.
        /// </summary>
        public void OnViewShowBegin(UnityEngine.GameObject view)
        {
            if( SelectedQuest.IsNew )
            {
                MarkSelectedQuestSeen();
                _questListCollectionViewController.ReloadData();
            }

            QuestManager.OnQuestComplete += OnQuestComplete;
        }

        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            _rewardViewControllerPool.Clear();

            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

            if ( _shouldRefreshQuestListOnDismiss)
            {
                QuestUIManager.Instance.OnQuestUIStatusUpdate();
            }

            QuestManager.OnQuestComplete -= OnQuestComplete;

            // Only the task controller is cleaned up; the list controller is replaced by a new one
            // the next time the view shows.
            if (_taskViewController != null)
            {
                _taskViewController.Cleanup();
                _taskViewController = null;
            }

            // Uses the view passed in, because _questView may already be null after Dismiss.
            view.GetComponent<ReusableDialog>().UnsubscribeToViewEvents(this);
        }

        /// <summary>
        /// Completion of any quest, not only the selected one, closes the dialog.
        /// </summary>
        private void OnQuestComplete(IQuest quest)
        {
            Dismiss();
        }
        #endregion
        #region Cell pre-configure methods init
        /// <summary>
        /// Each SelectedQuest read looks the quest up again; hasRewards is true when it has at
        /// least one reward.
        /// </summary>
        private void RefreshQuestView()
        {
            _questView.Configure(new QuestViewConfig() {
                                                           controller = this,
                                                           hasRewards = SelectedQuest.Rewards.Count > 0,
                                                           questName = SelectedQuest.GetData().title,
                                                           flavorText = SelectedQuest.GetData().detailsView.text,
                                                           questGiverImagePath = SelectedQuest.GetData().detailsView.image
            });
        }

        /// <summary>
        /// A new controller is made each time the view starts showing, so its tapped flag starts
        /// false again.
        /// </summary>
        public void PresentListCollectionViewController(QuestListCollectionView view)
        {
            _questListCollectionViewController = new QuestListCollectionViewController( view, this );
            _questListCollectionViewController.ReloadData();
        }

        public void PresentTaskCollectionViewController(QuestTaskCollectionView view)
        {
            _taskViewController = new QuestTaskCollectionViewController( view, this );
            _taskViewController.ReloadData();
        }

        public void PresentRewardViewControllers(GameObject rewardsParent)
        {
            _rewardsParent = rewardsParent;
            _rewardViewControllerPool.Refresh();
        }
        #endregion

        #region RewardViewController delegate methods
        /// <summary>
        /// Builds a reward view under _rewardsParent for the reward at index;
        /// ConfigurePoolableViewController instead points an already made controller at the reward
        /// at index.
        /// </summary>
        public RewardViewController MakePoolableViewController(int index)
        {
            IReward reward = SelectedQuest.Rewards[index];
            return new RewardViewController(_rewardsParent, 
                                            "QuestRewardView", 
                                            reward);
        }

        public void ConfigurePoolableViewController(RewardViewController viewController, int index)
        {
            viewController.Reward = SelectedQuest.Rewards[index];
        }
        #endregion
    }
}
