/*
 * Counts mastery stars gained for a quest. It listens to the shared gain mastery star event and
 * adds each event's Delta to progress, so one event can advance progress by more than one.
 */
using Belsavel.Events;
using Belsavel.Quests;

namespace Belsavel.Game
{
    // Quest Task Gain Mastery Stars 
    internal class GainMasteryStarQuestTask : QuestTask
    {
        public GainMasteryStarQuestTask(GameContext.QuestTaskMessage message, IQuest quest) : base(message, quest) {}

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(GainMasteryStarEvent.GetSharedEvent(), this);
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(GainMasteryStarEvent.GetSharedEvent(), this);
        }
        
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            GainMasteryStarEvent gameEvent = eventReceived as GainMasteryStarEvent;
            if (gameEvent != null)
            {
                // Progress grows by Delta rather than by one, so an event reporting 2 stars gained
                // moves progress from 3 to 5.
                AddToProgress(gameEvent.Delta);
                return true;
            }

            return false;
        }

        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskGainMasteryStar;
        }

        protected override void SetSendChangeEventMode()
        {
            // This task never sends progress change events.
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
