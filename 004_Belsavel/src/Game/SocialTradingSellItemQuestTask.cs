/*
 * Counts items sold through social trading. The task listens to the shared sell item event and
 * adds the quantity from each event to progress.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest task to handle selling items from social trading
    public class SocialTradingSellItemQuestTask : QuestTask
    {
        public SocialTradingSellItemQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent (SocialTradingSellItemEvent.GetSharedEvent(), this);
        }
        
        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent (SocialTradingSellItemEvent.GetSharedEvent(), this);
        }
        
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            // The as-cast returns null for any other event type, and then the method returns false
            // with no progress change.
            SocialTradingSellItemEvent gameEvent = eventReceived as SocialTradingSellItemEvent;
            if (gameEvent != null)
            {
                // Adds the event's Quantity, so selling 4 items in one trade advances progress
                // from 6 to 10.
                AddToProgress(gameEvent.Quantity);
                return true;
            }
            
            return false;
        }
        
        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskSocialTradingSellItem;
        }

        protected override void SetSendChangeEventMode()
        {
            // This task never sends progress change events.
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
        
    }
}
