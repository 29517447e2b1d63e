/*
 * Feeds the selected quest's tasks to the task list and carries out the two things a task cell can
 * ask for: skipping the task for gems or running its action. The task list is read through
 * QuestViewController on every access, so each reload reflects the quest's current tasks. A
 * successful skip reloads the cells, a failed one may open the gem upsell, and an action closes
 * the quest dialog before running. Cleanup detaches the view, after which ReloadData does nothing.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.QuestActions;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class QuestTaskCollectionViewController : ICollectionElementDataProvider<IQuestTask>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
    {
        private const string kTrackingViewDetail = "QuestTaskSkip";

        private QuestViewController            _questViewController;
        private QuestTaskCollectionView        _taskView;
        
        #region Initializations and Configuration

        public QuestTaskCollectionViewController(QuestTaskCollectionView inView, QuestViewController inController)
        {
            _questViewController = inController;
            _taskView = inView;
        }
        

        /// <summary>
        /// Goes through QuestViewController, which looks the selected quest up by id, so the list
        /// is never held here.
        /// </summary>
        private List<IQuestTask>  TaskList
        {
            get
            {
                return _questViewController.SelectedQuestTasks;
            }
        }
        
        public void ReloadData() {
            if( _taskView != null){
                _taskView.Configure(this);
            }
        }

        public void Cleanup()
        {
            if( _taskView != null)
            {
                _taskView.Cleanup();
                _taskView = null;
            }
            
        }

        #endregion

        #region ICollectionElementCallbackSubscriber
        /// <summary>
        /// A missing task or missing task data leaves the cell as it was.
        /// </summary>
        public void OnSetupElement( ICollectionViewElement element)
        {
            QuestTaskItemView view = element as QuestTaskItemView;

            IQuestTask task = GetElementData(element.Index);

            if (task == null)
                return;

            GameContext.QuestTaskMessage taskMessage = task.GetData();
            if ( taskMessage == null )
                return;

            double taskProgress = task.GetProgress();
            double taskTarget = task.GetTarget();
            string imageName = taskMessage.image;

            // Cross-promo tasks show only done or not done: any progress above 0 becomes 1 of 1,
            // so progress 3 of target 5 shows as 1/1 and 0 of 5 as 0/1. Their image name becomes a
            // thumbnail URL.
            if ( task.IsCrossPromoQuestTask ) {
                taskProgress = (taskProgress > 0) ? 1 : 0;
                taskTarget = 1;
                imageName = LegacyImageUtils.CrossPromoQuestThumbnailImageUrlWithFileName(imageName);
            }

            // hasAction asks QuestActionManager whether it can run the task's action; the cell
            // hides its action button otherwise.
            view.Configure(new QuestTaskItemViewConfig() {
                                                             controller = this,
                                                             taskProgress = taskProgress,
                                                             taskTarget = taskTarget,
                                                             skipCost = task.SkipCost,
                                                             isComplete = task.IsComplete(),
                                                             prefabName = taskMessage.prefabName,
                                                             imageUrl = imageName,
                                                             actionButtonText = taskMessage.actionButtonText,
                                                             title = taskMessage.text,
                                                             hint = taskMessage.hint,
                                                             hasAction = QuestActionManager.Instance.IsValidAction( taskMessage.action )
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
            QuestTaskItemView view = element as QuestTaskItemView;
            
            view.Cleanup();
        }

        public int GetElementsCount()
        {
            return TaskList.Count;
        }
        #endregion

        #region ICollectionViewDataProvider
        public string GetElementName(int index)
        {
            return "QuestTaskCell";
        }

        public string GetStandinName(int index)
        {
            return "----------";
        }

        public Size GetElementSize(int index)
        {
            return new Size(730.0f, 140.0f);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(730.0f, 140.0f);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        /// <summary>
        /// Returns null for an index outside the current task list, which the callers here treat as
        /// nothing to do.
        /// </summary>
        public IQuestTask GetElementData(int index)
        {
            if( TaskList.ContainsIndex(index) )
            {
                return TaskList[index];
            }
            return null;

        }
        

        /// <summary>
        /// The skip is tried first and logged with its result. On failure the gem upsell appears
        /// only when the user can't afford the skip cost in gems; a failure for any other reason
        /// shows nothing. On success the whole list is reconfigured so the cells show the tasks'
        /// new state.
        /// </summary>
        public void SkipTaskAtIndex(int index)
        {
            IQuestTask task = GetElementData(index);
            
            if( task == null)
            {
                return;
            }
            
            bool success = task.Skip();
            _questViewController.LogSkipQuestTask(index, success);
            
            if (!success)
            {
                if(!CurrencyManager.Instance.CheckIfUserCanAfford(task.SkipCost, CurrencyType.Gems))
                {
                    AppUpsellManager.Instance.DisplayGemUpsell(task.SkipCost);
                }
            }
            else
            {
                ReloadData();
            }
        }

        /// <summary>
        /// The quest dialog is dismissed even when the task has no data, and before the action
        /// runs, so the action starts with the dialog already hiding.
        /// </summary>
        public void PerformActionForTaskAtIndex(int index)
        {
            IQuestTask task = GetElementData(index);

            if( task == null)
            {
                return;
            }

            GameContext.QuestTaskMessage taskMessage = task.GetData();

            _questViewController.Dismiss();
            
            if( taskMessage != null)
            {
                QuestActionManager.Instance.PerformAction( taskMessage.action );
            }
        }
        
        #endregion
    }
}
