/*
 * Quest task whose progress is the number of board items matching any of its criteria, recounted
 * from scratch each time. It recounts when an added-or-removed, have-item or upgrade event arrives
 * through the base class, or when the game context reports a change to the "Board" key. It allows
 * updates after completion, so progress can drop again. AttachToEvents and DetachFromEvents must
 * be paired, since the game context handler is a static event subscription.
 */
using Belsavel.Events;
using Belsavel.Core.GameContext;
using Belsavel.CellBoard;
using System.Collections.Generic;

namespace Belsavel.Quests
{
    internal class HaveItemOnBoardQuestTask : QuestTaskBase<object>,
        IEventListener<UpgradeItemEvent>,
        IEventListener<UpdateHaveItemEvent>,
        IEventListener<ItemAddedOrRemovedFromBoardEvent>
    {
        public HaveItemOnBoardQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
            _sendCEMode = SendQTChangeEventMode.SendOnCompletion;
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListener<ItemAddedOrRemovedFromBoardEvent>(this);
            EventManager.AttachListener<UpdateHaveItemEvent>(this);
            EventManager.AttachListener<UpgradeItemEvent>(this);
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListener<ItemAddedOrRemovedFromBoardEvent>(this);
            EventManager.DetachListener<UpdateHaveItemEvent>(this);
            EventManager.DetachListener<UpgradeItemEvent>(this);
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
        }

        protected override QuestTaskCriterionType CriterionType 
        {
            get { return QuestTaskCriterionType.OR; }
        }

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            // Only board changes matter here, and OnTaskProgressed runs only when the count
            // actually changed.
            if (updatedKeys.ContainsKey("Board") && UpdateProgress())
            {
                OnTaskProgressed();
            }
        }

        public void OnEventReceived(ItemAddedOrRemovedFromBoardEvent eventReceieved)
        {
            base.OnEventReceived(eventReceieved);
        }
        
        public void OnEventReceived(UpdateHaveItemEvent eventReceieved)
        {
            base.OnEventReceived(eventReceieved);
        }

        public void OnEventReceived(UpgradeItemEvent eventReceieved)
        {
            base.OnEventReceived(eventReceieved);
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
            // Progress is set to the recount, not incremented. With 4 matching items and progress
            // 2, progress becomes 4 and true is returned; an equal count returns false.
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
            // Uses on-board counts only, so stored items and cells under construction or being
            // built are left out.
            Dictionary<int, int> itemCounts = Singleton<CellBoardUtilsFactory>.Instance.GetCellBoardUtils().GetOnBoardItemCounts();
            // One GainItemEvent is reused as a probe that each item id is set on. The first
            // matching criterion adds that id's whole count, and break stops an id matched by two
            // criteria from counting twice. With null criteria the total is 0.
            GainItemEvent testEvent = new GainItemEvent();
            int itemAmount = 0;
            foreach (int itemId in itemCounts.Keys)
            {
                testEvent.ItemId = itemId;
                if (_criteria != null)
                {
                    foreach (var criterion in _criteria)
                    {
                        if (criterion.Matches(testEvent))
                        {
                            itemAmount += itemCounts[itemId];
                            break;
                        }
                    }
                }
            }
            return itemAmount;
        }
        
        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskOnBoardCompleteItemHave;
        }

    }
}
