/*
 * Counts items bought through social trading. The task listens to the shared buy item event and
 * adds the quantity from each event to progress.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest task to handle buying items from social trading
    public class SocialTradingBuyItemQuestTask : QuestTask
    {
        public SocialTradingBuyItemQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent (SocialTradingBuyItemEvent.GetSharedEvent(), this);
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent (SocialTradingBuyItemEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            // The as-cast returns null for any other event type, and then the method returns false
            // with no progress change.
            SocialTradingBuyItemEvent gameEvent = eventReceived as SocialTradingBuyItemEvent;
            if (gameEvent != null)
            {
                // Adds the event's Quantity, so buying 5 items in one trade advances progress by
                // 5.
                AddToProgress(gameEvent.Quantity);
                return true;
            }
                
            return false;
        }
        
        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskSocialTradingBuyItem;
        }

        protected override void SetSendChangeEventMode()
        {
            // This task never sends progress change events.
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }

    }
}
