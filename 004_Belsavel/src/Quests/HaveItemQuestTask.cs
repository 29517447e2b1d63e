/*
 * Two quest tasks that track how many owned items match their criteria, counting items on the
 * board and in storage together. HaveItemQuestTask recounts on gain, have-item and upgrade events
 * and on game context updates to "Board" or "UserItems", and it keeps updating after completion.
 * HaveItemOnceQuestTask inherits all of that but stops changing its progress once it is complete.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.CellBoard;
using Belsavel.Events;
using System.Collections.Generic;

namespace Belsavel.Quests
{
    internal class HaveItemOnceQuestTask : HaveItemQuestTask
    {
        public HaveItemOnceQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest) { }

        protected override bool CanStillUpdateWhenComplete()
        {
            return false;
        }

        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskItemHaveOnce;
        }

        public override bool UpdateProgress()
        {
            // IsComplete is checked first, so once the task is complete the count is not
            // recomputed and false is returned.
            return !IsComplete() && base.UpdateProgress();
        }
    }

    internal class HaveItemQuestTask : QuestTaskBase<object>,
        IEventListener<GainItemEvent>,
        IEventListener<UpdateHaveItemEvent>,
        IEventListener<UpgradeItemEvent>,
        ICraftQuestTask
    {
        public HaveItemQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
            _sendCEMode = SendQTChangeEventMode.SendOnCompletion;
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListener<GainItemEvent>(this);
            EventManager.AttachListener<UpdateHaveItemEvent>(this);
            EventManager.AttachListener<UpgradeItemEvent>(this);
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListener<GainItemEvent>(this);
            EventManager.DetachListener<UpdateHaveItemEvent>(this);
            EventManager.DetachListener<UpgradeItemEvent>(this);
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
        }

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            // Either key triggers a recount, since the total spans board cells and stored items.
            if (updatedKeys.ContainsKey("Board") || updatedKeys.ContainsKey("UserItems"))
            {
                if (UpdateProgress())
                {
                    OnTaskProgressed();
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base Criteria list to ICraftQuestTask
        /// callers.
        /// </summary>
        List<IRequirementMatcher> ICraftQuestTask.Criteria
        {
            get
            {
                return this.Criteria;
            }
        }

        public void OnEventReceived(GainItemEvent inEvent)
        {
            base.OnEventReceived(inEvent);
        }

        public void OnEventReceived(UpdateHaveItemEvent inEvent)
        {
            base.OnEventReceived(inEvent);
        }

        public void OnEventReceived(UpgradeItemEvent inEvent)
        {
            base.OnEventReceived(inEvent);
        }

        protected override bool HandleReceivedEvent(object eventReceived)
        {
            return UpdateProgress();
        }

        protected override bool CanStillUpdateWhenComplete()
        {
            return true;
        }

        public override bool UpdateProgress()
        {
            // Progress becomes the recount itself. If matching items fall from 5 to 3, progress is
            // set to 3 and true is returned, which lets progress go down.
            int itemCount = CountRelevantItems();
            if (itemCount != GetProgress())
            {
                SetProgress(itemCount);
                return true;
            }
            return false;
        }
        
        private int CountRelevantItems()
        {
            // The counts merge board and storage, so 2 on the board plus 3 stored for one id give
            // 5.
            Dictionary<int, int> itemCounts = Singleton<CellBoardUtilsFactory>.Instance.GetCellBoardUtils().GetOnAndOffBoardItemCounts();
            GainItemEvent testEvent = new GainItemEvent();
            int itemAmount = 0;
            foreach (int itemId in itemCounts.Keys) 
            {
                testEvent.ItemId = itemId;
                // Each id adds its count once, at the first criterion that matches it.
                foreach (var criterion in _criteria)
                {
                    if (criterion.Matches(testEvent))
                    {
                        itemAmount += itemCounts[itemId];
                        break;
                    }
                }
            }
            return itemAmount;
        }

        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskItemHave;
        }

    }
}
