/*
 * Counts order submissions at a cell. While the task listens to the shared submit order on cell
 * event, each such event adds one to progress, whatever the order contained.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest task to handle submitting an order at the cell
    internal class CompleteOrderOnCellQuestTask : QuestTask
    {
        public CompleteOrderOnCellQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(SubmitOrderOnCellEvent.GetSharedEvent(), this);
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(SubmitOrderOnCellEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            // The as-cast returns null for any other event type, and then the method returns false
            // with no progress change.
            SubmitOrderOnCellEvent gameEvent = eventReceived as SubmitOrderOnCellEvent;
            if (gameEvent != null)
            {
                AddToProgress(1f);
                return true;
            }

            return false;
        }

        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskSubmitOrderOnCell;
        }

        protected override void SetSendChangeEventMode()
        {
            // This task never sends progress change events.
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
