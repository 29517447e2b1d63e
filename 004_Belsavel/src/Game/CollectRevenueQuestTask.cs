/*
 * Counts revenue collections for a quest. While the task is attached to the shared collect revenue
 * event, each event it receives adds one to progress. DetachFromEvents removes the same listener,
 * so counting stops after detaching.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest Task Collect Revenue -- when the user collects revenue, thus satisfying a behavior requirement
    internal class CollectRevenueQuestTask : QuestTask
    {
        public CollectRevenueQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}


        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(CollectRevenueEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            // Any other event type returns false and leaves progress untouched.
            if (eventReceived is CollectRevenueEvent)
            {
                AddToProgress(1.0f);
                return true;
            }

            return false;
        }
        
        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(CollectRevenueEvent.GetSharedEvent(), this);
        }
        
        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskCollectRevenue;
        }

        protected override void SetSendChangeEventMode()
        {
            // The base class is told never to send change events for this task's progress changes.
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }       
    }
}
