/*
 * Recomputes progress instead of accumulating it: progress is the number of the board's purchased
 * item ids that match any of the task's criteria. A recount runs on each purchase item event and
 * whenever a game context update includes a Board key. AttachToEvents adds both subscriptions and
 * DetachFromEvents removes both. Progress is read and written through the progress message at this
 * task's index.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Quests;

namespace Belsavel.Quests
{
    // Quest Task Purchase Item Quest Task -- when the user purchases an Item,
    // thus satisfying a behavior requirement
    internal class PurchaseItemQuestTask : QuestTask
    {
        public PurchaseItemQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}


        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(PurchaseItemEvent.GetSharedEvent(), this);
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            PurchaseItemEvent gameEvent = eventReceived as PurchaseItemEvent;
            if (gameEvent == null)
            {
                return false;
            }

            return UpdateProgress();
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(PurchaseItemEvent.GetSharedEvent(), this);
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
        }

        private void HandleOnGameContextUpdated(Dictionary<string,object> updatedKeys)
        {
            // Other updated keys are ignored. The boolean result is discarded, so this path does
            // not report progress on its own.
            if (updatedKeys.ContainsKey("Board"))
            {
                UpdateProgress();
            }
        }


        public override bool UpdateProgress()
        {
            int count = CountRelevantItems();

            // Writes only when the count differs from stored progress. For example, stored 2 and
            // three matching ids sets 3 and returns true.
            if (count != _progressMessage.GetProgressForTaskIndex(_taskMessage.taskIndex))
            {
                _progressMessage.SetProgressForTaskIndex(_taskMessage.taskIndex, count);
                return true;
            }

            return false;
        }

        private int CountRelevantItems()
        {
            // One event object is reused for every purchased id, so each id can be tested with the
            // matchers' Matches method, which takes an event.
            PurchaseItemEvent gameEvent = new PurchaseItemEvent();
            int count = 0;

            foreach (int itemId in GameContextModel<BoardMessage, Game.AppBoard>.Instance.UserPurchasedItems)
            {
                gameEvent.ItemId = itemId;

                // Breaking on the first match counts each list entry at most once, even when
                // several criteria match it. An id that appears twice in UserPurchasedItems still
                // counts twice.
                foreach (IRequirementMatcher matcher in _criteria)
                {
                    if (matcher.Matches(gameEvent))
                    {
                        count++;
                        break;
                    }
                }
            }
            return count;
        }

        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskPurchaseItem;
        }

        protected override void SetSendChangeEventMode()
        {
            // Unlike the other tasks here, this one sends a change event on completion.
            _sendCEMode = SendQTChangeEventMode.SendOnCompletion;
        }

    }
}
